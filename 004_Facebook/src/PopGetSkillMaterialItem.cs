/// <summary>
/// Where a skill material is got. MyInfo.ToLobby closes it with the other lobby screens; what
/// opens and fills it comes with the skill scripts.
/// </summary>
public class PopGetSkillMaterialItem : A2X_PopupBase
{
}
