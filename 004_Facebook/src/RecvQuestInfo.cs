// The server's record of a quest (REQ_QuestList, quest start and completion replies).
public class RecvQuestInfo
{
	public string quest_id;
	public bool is_new;
	public bool is_completed;
	public int success_count;
	// Party members who died during the last run.
	public int dead_prog_count;
}
