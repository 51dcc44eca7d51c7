// The server's record of a quest (REQ_QuestList, quest start and completion replies).
public class RecvQuestInfo
{
	public string quest_id;
	// "Active", or "Deactive" while the quest is not open to play.
	public string status;
	public bool is_new;
	public bool is_completed;
	public int success_count;
	// Party members who died in the best clear, which gives the clear's rank.
	public int dead_count;
	// Party members who died during the last run.
	public int dead_prog_count;
}
