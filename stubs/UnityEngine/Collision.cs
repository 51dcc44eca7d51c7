// Stand-in for UnityEngine.Collision: what a collision message reports. Nothing collides here, so the engine sends none.
namespace UnityEngine
{
	public class Collision
	{
		// The collider that was hit, and its object.
		public Collider collider { get; }

		public GameObject gameObject
		{
			get { return collider.gameObject; }
		}
	}
}
