using UnityEngine;

// The name label over an actor: its name and rank (the account level), kept over its head on
// screen. Over a producing NPC it also holds the button that collects what is ready.
public class Label_Nickname : HasParent<CActor, Label_Nickname>
{
	const float HeadOffset = 0.3f;

	public UILabel m_Name;
	public UILabel m_Rank;
	public UIButton m_btnProduce;
	public UISprite m_sprProduce;
	public UILabel m_lblProduceCount;

	ItemProduceInfo m_ProduceInfo;

	// Makes the actor's label if it has none, and shows its name.
	public static Label_Nickname Create(CActor actor)
	{
		Label_Nickname label = Find(actor);
		if (label == null)
		{
			GameObject go = NGUIScene.AddChild("Prefabs/In_Asset/UI/Common/Label_Nickname", GetRoot(NGUIScene.guiRoot.transform, "NameLabels"));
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

	void Awake()
	{
		m_btnProduce.gameObject.SetActive(false);
		EventDelegate.Add(m_btnProduce.onClick, OnClickProduce);
	}

	// Shows the name and rank again, e.g. after the player's rank went up.
	public void UpdateName()
	{
		Refresh();
	}

	// Shows the button for the count of info's material ready at the NPC; a null info or no count
	// hides it.
	public void SetProduceBtn(ItemProduceInfo info, int count)
	{
		m_ProduceInfo = info;
		bool isShow = info != null && count > 0;
		m_btnProduce.gameObject.SetActive(isShow);
		if (!isShow)
			return;

		MaterialInfo material = GameData_EX<MaterialData, MaterialInfo>.GetData(info.MaterialId);
		m_sprProduce.atlas = NGUIScene.GetAtlas("iconMaterial");
		m_sprProduce.spriteName = material.Icon;
		m_lblProduceCount.text = count.ToString();
	}

	void OnClickProduce()
	{
		LobbyUIPanel.GetProduceItem(null, m_ProduceInfo, null);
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
