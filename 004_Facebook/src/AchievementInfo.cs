using System.Collections.Generic;

/// <summary>
/// An AchievementData row: an achievement of a category (the tab it shows in: "Daily", "Ally",
/// "Item", "Normal", "Battle"), cleared mission after mission.
/// </summary>
public class AchievementInfo : GameInfo
{
	public class Mission
	{
		// The count the server's progress must reach.
		public int Objective;
	}

	public string CategoryId;
	public List<Mission> Missions;
}
