using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The battle HUD, over the dungeon HUD while a battle runs; Instance is set while it is up. It shows
/// the turn, the action chosen for the member to act and the buttons that choose it (basic attack,
/// skill, team skill), and the battle's end toasts (win, lose).
/// </summary>
public class BattlePanel : MonoBehaviour
{
	public static BattlePanel Instance = null;

	public UILabel m_lblTurn;
	public UILabel m_lblAction;
	public UIButton m_btnAttack;
	public UIButton m_btnSkill;
	public UIButton m_btnTeamSkill;
	// The skills the skill buttons cast; a press on one shows its tooltip.
	public BattleSkillIcon m_SkillIcon;
	public BattleSkillIcon m_TeamSkillIcon;

	// How long an end toast stays before it hides.
	const float TOAST_TIME = 2f;

	public static BattlePanel Create()
	{
		GameObject go = NGUIScene.AddChild("Prefabs/In_Asset/UI/Dungeon/BattlePanel", true);
		go.name = "BattlePanel";
		BattlePanel panel = go.GetComponent<BattlePanel>();
		if (panel == null)
			panel = go.AddComponent<BattlePanel>();
		return panel;
	}

	void Awake()
	{
		Instance = this;
		EventDelegate.Add(m_btnAttack.onClick, OnBtnAttack);
		EventDelegate.Add(m_btnSkill.onClick, OnBtnSkill);
		EventDelegate.Add(m_btnTeamSkill.onClick, OnBtnTeamSkill);
	}

	void OnBtnAttack()
	{
		BattleManager.instance.SelectAction(BattleManager.ActionTypes.BasicAttack);
	}

	void OnBtnSkill()
	{
		BattleManager.instance.SelectAction(BattleManager.ActionTypes.Skill);
	}

	void OnBtnTeamSkill()
	{
		BattleManager.instance.SelectAction(BattleManager.ActionTypes.TeamSkill);
	}

	public void SetTurn(int turn)
	{
		m_lblTurn.text = turn.ToString();
	}

	// The name of the action the member to act will do.
	public void ShowAction(string actionName)
	{
		m_lblAction.text = actionName;
	}

	// The skill of the member to act and the party's team skill on their buttons; none hides its icon.
	public void ShowSkills(CSkill skill, TeamSkill teamSkill)
	{
		m_SkillIcon.gameObject.SetActive(skill != null);
		if (skill != null)
			m_SkillIcon.SetSkill(skill);
		m_TeamSkillIcon.gameObject.SetActive(teamSkill != null);
		if (teamSkill != null)
			m_TeamSkillIcon.SetSkill(teamSkill.GetData(), teamSkill.Level);
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	/// <summary>
	/// Shows the toast T (its prefab is named after it) on this panel; once it has hidden, onHide
	/// runs as a coroutine.
	/// </summary>
	public void ShowToast<T>(Func<IEnumerator> onHide) where T : MonoBehaviour
	{
		gameObject.SetActive(true);
		GameObject go = NGUIScene.AddChild("Prefabs/In_Asset/UI/Dungeon/" + typeof(T).Name, transform);
		go.name = typeof(T).Name;
		if (go.GetComponent<T>() == null)
			go.AddComponent<T>();
		StartCoroutine(eShowToast(go, onHide));
	}

	IEnumerator eShowToast(GameObject toast, Func<IEnumerator> onHide)
	{
		yield return new WaitForSeconds(TOAST_TIME);
		Destroy(toast);
		if (onHide != null)
			yield return StartCoroutine(onHide());
	}
}
