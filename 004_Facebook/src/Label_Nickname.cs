using UnityEngine;

// The name label over an actor: its name and rank (the account level), kept over its head on
// screen.
public class Label_Nickname : HasParent<CActor, Label_Nickname>
{
	const float HeadOffset = 0.3f;

	public UILabel m_Name;
	public UILabel m_Rank;

	// Makes the actor's label if it has none, and shows its name.
	public static Label_Nickname Create(CActor actor)
	{
		Label_Nickname label = Find(actor);
		if (label == null)
		{
			GameObject go = NGUIScene.AddChild("Prefabs/In_Asset/UI/Common/Label_Nickname", GetRoot(NGUIScene.guiRoot.transform));
			label = go.GetComponent<Label_Nickname>();
			label.Attach(actor);
		}
		label.Refresh();
		return label;
	}

	// Shows the actor's name and rank again after they changed; an actor without a label has none.
	public static void UpdateNickName(CActor actor)
	{
		Label_Nickname label = Find(actor);
		if (label != null)
		{
			label.Refresh();
		}
	}

	public void SetActiveUI(bool active)
	{
		gameObject.SetActive(active);
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();
		if (m_Parent != null)
		{
			Follow();
		}
	}

	void Refresh()
	{
		m_Name.text = m_Parent.Status.NAME;
		m_Rank.text = m_Parent.Status.RANK.ToString();
		Follow();
	}

	void Follow()
	{
		transform.position = m_Parent.GetHeadPosToScreen(HeadOffset);
	}
}
