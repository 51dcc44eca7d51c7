// Stand-in for UnityEngine.Collider: holds whether it is on and a trigger; nothing moves or collides here.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		// The world-space box around the collider; empty when the collider or its object is off, as in Unity.
		public Bounds bounds
		{
			get
			{
				if (!enabled || !gameObject.activeInHierarchy)
					return new Bounds(Vector3.zero, Vector3.zero);
				return WorldBounds();
			}
		}

		internal virtual Bounds WorldBounds()
		{
			return new Bounds(transform.position, Vector3.zero);
		}
	}
}
