// Stand-in for UnityEngine.GeometryUtility: a camera's view as planes, and whether a box is inside them.
namespace UnityEngine
{
	public static class GeometryUtility
	{
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			return camera.FrustumPlanes();
		}

		// False only when the box lies wholly behind one of the planes, as in Unity.
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			Vector3 min = bounds.min, max = bounds.max;
			foreach (Plane plane in planes)
			{
				Vector3 n = plane.normal;
				Vector3 far = new Vector3(n.x >= 0f ? max.x : min.x, n.y >= 0f ? max.y : min.y, n.z >= 0f ? max.z : min.z);
				if (Vector3.Dot(n, far) + plane.distance < 0f)
					return false;
			}
			return true;
		}
	}
}
