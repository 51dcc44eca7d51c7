using System.Collections.Generic;

/// <summary>
/// An AllyCharacterData row: one per ally character.
/// </summary>
public class AllyCharacterInfo : GameInfo
{
	public string Name;
	public string Desc;
	public string Icon;				// job icon, "icon_" + Icon in the iconJob atlas
	public string Model;				// model resource the actor is built from
	public string CharacterId;			// base name of the character's art
	public string JobId;
	public string ClassId;
	public string ElementId;			// "FIRE", "WATER" or "TREE"
	public string Hair_Color;
	public string Body_Color;
	public int Grade;
	public bool IsUsable;			// false for characters not in the game yet
	public string CollaboId;		// set for a collaboration's characters
	public List<HeroBaseEquip> BaseEquipment;	// what the ally wears when it is made
	public List<string> SceneAni;		// poses played before a skill
}
