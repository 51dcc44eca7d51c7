/// <summary>
/// A skill's upgrade screen. MyInfo.ToLobby closes it with the other lobby screens; what opens and
/// fills it comes with the skill scripts.
/// </summary>
public class PopSkillUpgrade : A2X_PopupBase
{
}
