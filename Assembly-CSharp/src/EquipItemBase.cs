/// <summary>
/// 인벤토리 장벽, 방어구
/// </summary>
public class EquipItemBase : ItemBase
{

    public string JobId;
    public int Grade;    
    /// <summary>
    /// 컬라보 아이템인 경우에만 입력
    /// </summary>
    public string CollaboId;
    public string Model;

    /// <summary>
    /// 갖고있는 무기만 보여주기 위해서 필요함
    /// </summary>
    public int sortIndex;

    public EquipItemBase() : base()
    {

    }
}
