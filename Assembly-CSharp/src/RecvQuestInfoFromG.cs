using System.Collections.Generic;

// The field server's progress of the quest being played: a count per objective, in the quest's
// Objectives order.
public class RecvQuestInfoFromG
{
	public string quest_id;
	public List<int> counts = new List<int>();

	// Every objective has reached its Count.
	public bool isComplete()
	{
		QuestInfo info = QuestData.GetData(quest_id);
		if (info == null)
			return false;

		if (info.Objectives == null)
			return true;

		for (int i = 0; i < info.Objectives.Count; ++i)
		{
			if (i >= counts.Count || counts[i] < info.Objectives[i].Count)
				return false;
		}
		return true;
	}
}
