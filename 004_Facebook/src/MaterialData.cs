public class MaterialData : GameData_EX<MaterialData, MaterialInfo>
{
}
