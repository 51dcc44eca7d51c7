/// <summary>
/// What raising a skill's mastery costs at a level: each practice takes MasteryCost, up to
/// TargetMastery practices, after which the skill can be reinforced to that level.
/// </summary>
public class SkillUpgradeChargeInfo
{
	public class Cost
	{
		public int Gold;
		public MaterialCost Material = new MaterialCost();
	}

	public class MaterialCost
	{
		// The material's id (MaterialInfo.Id, lower case).
		public string Id;
		public int Count;
	}

	public int Level;
	public int TargetMastery;
	public Cost MasteryCost = new Cost();
}
