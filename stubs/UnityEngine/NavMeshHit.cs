// Stand-in for UnityEngine.NavMeshHit: the point a navmesh query found. There is no navmesh here, so none is found.
namespace UnityEngine
{
	public struct NavMeshHit
	{
		public Vector3 position { get; }
	}
}
