// Stand-in for UnityEngine.NavMesh: no scene has a baked navmesh here, so sampling finds no point and no path is found.
// Callers fall back to their own straight line.
namespace UnityEngine
{
	public static class NavMesh
	{
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			hit = new NavMeshHit();
			return false;
		}

		public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
		{
			return false;
		}
	}
}
