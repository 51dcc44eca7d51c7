// Stand-in for UnityEngine's SocialPlatforms.GameCenter.GameCenterPlatform: Game Center is not available here; the game only holds a (null) reference to it.
namespace UnityEngine.SocialPlatforms.GameCenter
{
	public class GameCenterPlatform
	{
	}
}
