using UnityEngine;

public class MaterialData : GameData_EX<MaterialData, MaterialInfo>
{
	/// <summary>
	/// Any one of the materials, e.g. for a loading tip.
	/// </summary>
	public static MaterialInfo GetRandomData()
	{
		return InfoList[Random.Range(0, InfoList.Count)];
	}
}
