/*
 * Skill icon that also shows a formation sprite: after the base class stores the skill, the chosen
 * level's effect supplies both the scope icon name and its flip state.
 */
using UnityEngine;

public class ActionSkillIcon : SkillIcon
{
	public UISprite _sprFormation;
	
	public ActionSkillIcon()
    {
    }


	public override void SetSkill( BaseSkillInfo skill_info, int lv )
	{
		base.SetSkill( skill_info, lv );

		SkillLevelEffect level = m_skill_info.GetLevelEffect( lv );
		_sprFormation.spriteName = ScopePatternData.GetScopeIcon( level );
		_sprFormation.flip = ScopePatternData.GetScopIconFilpState( level );
	}

	public void ShowFormation( bool isShow )
	{
		_sprFormation.gameObject.SetActive( isShow );
	}
}
