using System.Collections.Generic;

/// <summary>
/// An AchievementData row: an achievement of a category (the tab it shows in: "Daily", "Ally",
/// "Item", "Normal", "Battle"), cleared mission after mission.
/// </summary>
public class AchievementInfo : GameInfo
{
	public class Mission
	{
		public class RewardInfo
		{
			// "Item" (SubType "Weapon", "Armor" or "Ally"), "Material" (SubType is the material
			// id), "Gold", "Crystal", "friend_point" or "elite_point".
			public string Type;
			public string SubType;
			public string Id;
			public int Amount;
		}

		public string Title;
		// The count the server's progress must reach.
		public int Objective;
		public RewardInfo Reward;
		// Account exp given with the reward.
		public int RewardRankExp;
	}

	public string Name;
	public string CategoryId;
	// Place in its tab among entries of the same state.
	public int Order;
	public List<Mission> Missions;
}
