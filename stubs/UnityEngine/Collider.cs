// Stand-in for UnityEngine.Collider: nothing moves or collides here.
namespace UnityEngine
{
	public class Collider : Component
	{
	}
}
