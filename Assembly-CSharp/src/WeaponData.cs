using System.Collections.Generic;

public class WeaponData : GameData_EX<WeaponData, WeaponInfo>
{
	/// <summary>
	/// A weapon of that grade for that job, picked at random; null when the table has none.
	/// </summary>
	public static WeaponInfo GetRandom(int grade, string job)
	{
		List<WeaponInfo> list = InfoList.FindAll(info => info.Grade == grade && info.JobId == job);
		if (list.Count == 0)
			return null;
		return list[UnityEngine.Random.Range(0, list.Count)];
	}
}
