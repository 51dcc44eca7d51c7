using System;
using UnityEngine;

/// <summary>
/// On a card of the team skill list: the card a touch drags. The list starts the drag
/// (StartDragging) once a scroll turns into one; where the scroll view is still, the card drags
/// itself. Dropped on the team's skill (PopMyInfoTeamSetting.m_TeamSkillArea), an owned skill
/// becomes the team's.
/// </summary>
public class TeamSkillCardDrag : UIDragDropItem
{
	Action m_onEnd;

	public void StartDragging(Action onEnd)
	{
		m_onEnd = onEnd;
		StartDragging();
	}

	protected override void OnDragDropRelease(GameObject surface)
	{
		TeamSkill skill = GetComponent<TeamSkillCard>().m_teamSkill;
		PopMyInfoTeamSetting pop = PopMyInfoTeamSetting.m_Instance;
		if (skill != null && pop != null && UI_Utill.IsHoverWidget(pop.m_TeamSkillArea))
			pop.SetTeamSkill(skill);

		base.OnDragDropRelease(surface);

		Action onEnd = m_onEnd;
		m_onEnd = null;
		if (onEnd != null)
			onEnd();
	}
}
