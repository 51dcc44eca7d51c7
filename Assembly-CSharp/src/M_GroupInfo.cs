using System.Collections.Generic;

/// <summary>
/// A monster group of a map (MapInfo.Groups): its monsters and what they drop.
/// </summary>
public class M_GroupInfo
{
	public int GroupId;
	public int Grade;
	public int MonsterMaxLv;
	public List<M_Monsters> Monsters = new List<M_Monsters>();
	public List<M_FieldItemInfo> MonsterDropMaterials = new List<M_FieldItemInfo>();
	public List<M_DropFilter> MonsterDropFilters = new List<M_DropFilter>();
	public List<M_GradeInfo> MonsterDropEquipGrades = new List<M_GradeInfo>();
	public List<M_QualityInfo> MonsterDropEquipQualitys = new List<M_QualityInfo>();

	/// <summary>
	/// A drop filter names either item types or item ids; the list the data leaves out is empty.
	/// </summary>
	public void PrepareData()
	{
		foreach (M_DropFilter filter in MonsterDropFilters)
		{
			if (filter.Types == null)
				filter.Types = new List<string>();
			if (filter.Ids == null)
				filter.Ids = new List<string>();
		}
	}
}
