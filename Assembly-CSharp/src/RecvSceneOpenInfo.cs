// The server's record of a chapter's scene (REQ_QuestChapterList).
public class RecvSceneOpenInfo
{
	public string id;
	public bool is_active;
	// Every quest of the scene is cleared.
	public bool is_completed;
}
