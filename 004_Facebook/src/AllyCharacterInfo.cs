using System.Collections.Generic;

/// <summary>
/// An AllyCharacterData row: one per ally character.
/// </summary>
public class AllyCharacterInfo : GameInfo
{
	public string CharacterId;			// base name of the character's art
	public List<string> SceneAni;		// poses played before a skill
}
