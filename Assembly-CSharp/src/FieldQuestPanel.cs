using UnityEngine;

/// <summary>
/// The field HUD's quest line: the quest being played and whether its goal is met. Inst is set while
/// it is up.
/// </summary>
public class FieldQuestPanel : MonoBehaviour
{
	public static FieldQuestPanel Inst = null;

	public UILabel m_lblTitle;
	public GameObject m_goComplete;

	void Awake()
	{
		Inst = this;
	}

	void Start()
	{
		SetData();
	}

	void OnDestroy()
	{
		if (Inst == this)
			Inst = null;
	}

	/// <summary>
	/// Shows the quest in progress, or hides the line when there is none.
	/// </summary>
	public void SetData()
	{
		QuestInfo info = QuestManager.m_curQuestInfo;
		gameObject.SetActive(info != null);
		if (info == null)
			return;

		m_lblTitle.text = info.Name;
		RecvQuestInfoFromG progress = QuestManager.m_progressQuestInfoFromG;
		m_goComplete.SetActive(progress != null && progress.isComplete());
	}
}
