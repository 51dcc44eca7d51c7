using System.Collections;
using UnityEngine;
using Dalsanex.Net.Constants;

// The HP bar over an actor in battle: its HP, its attribute icon, the battle turn, the turns until
// its skill and, for a while, the name of the skill it uses. A boss has the boss bar.
public class BattleHP : HasParent<CActor, BattleHP>
{
	const float HeadOffset = 0.5f;
	const float SkillNameTime = 1.5f;

	public UIProgressBar m_HPBar;
	public UISprite m_AttrIcon;
	public UILabel m_SkillName;
	public UILabel m_lblTurn;
	public UILabel m_lblSkillTurn;

	Coroutine m_SkillNameRoutine;

	public static BattleHP Create(CActor actor)
	{
		CMonster monster = actor as CMonster;
		bool isBoss = monster != null && monster.Type == MonsterTypes.Boss;
		GameObject go = NGUIScene.AddChild("Prefabs/In_Asset/UI/Dungeon/" + (isBoss ? "BattleHP_Boss" : "BattleHP"), GetRoot(NGUIScene.guiRoot.transform));
		BattleHP hp = isBoss ? go.GetComponent<BattleHP_Boss>() : go.GetComponent<BattleHP>();
		hp.Attach(actor);
		hp.SetAttrbuteIcon(actor.Status.ATTR);
		hp.m_SkillName.gameObject.SetActive(false);
		hp.Refresh();
		return hp;
	}

	// attr is an element name: "Fire", "Water" or "Tree".
	public void SetAttrbuteIcon(string attr)
	{
		m_AttrIcon.spriteName = "attribute_icon_" + attr.ToLower();
	}

	public void UpdateTurn(int turn)
	{
		m_lblTurn.text = turn.ToString();
	}

	public void SetSkillTurnCount(int turnCount)
	{
		m_lblSkillTurn.text = turnCount.ToString();
	}

	public void ShowSkillName(string skillName)
	{
		m_SkillName.text = skillName;

		// A hidden bar has nothing to show it on.
		if (!gameObject.activeInHierarchy)
		{
			return;
		}

		m_SkillName.gameObject.SetActive(true);
		if (m_SkillNameRoutine != null)
		{
			StopCoroutine(m_SkillNameRoutine);
		}
		m_SkillNameRoutine = StartCoroutine(HideSkillName());
	}

	IEnumerator HideSkillName()
	{
		yield return new WaitForSeconds(SkillNameTime);
		m_SkillName.gameObject.SetActive(false);
		m_SkillNameRoutine = null;
	}

	// Hiding the bar stops the timer, so the name goes with it.
	void OnDisable()
	{
		if (m_SkillName != null)
		{
			m_SkillName.gameObject.SetActive(false);
		}
		m_SkillNameRoutine = null;
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();
		if (m_Parent != null)
		{
			Refresh();
		}
	}

	// The bar follows the actor's head on screen and shows its HP.
	void Refresh()
	{
		transform.position = m_Parent.GetHeadPosToScreen(HeadOffset);

		CStats stats = m_Parent.Stats;
		m_HPBar.value = stats.MaxHP > 0 ? (float)stats.HP / stats.MaxHP : 0f;
	}
}
