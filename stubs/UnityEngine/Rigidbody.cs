// Stand-in for UnityEngine.Rigidbody: holds its physics settings; nothing falls or moves here.
namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public bool isKinematic;
		public bool useGravity = true;
		public RigidbodyConstraints constraints = RigidbodyConstraints.None;
	}

	[System.Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionZ = 8,
		FreezeRotation = 112,
	}
}
