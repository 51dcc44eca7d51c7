// Stand-in for UnityEngine.NavMeshPath: the corners of a computed path; none, since there is no navmesh to path over.
namespace UnityEngine
{
	public class NavMeshPath
	{
		public Vector3[] corners
		{
			get { return new Vector3[0]; }
		}
	}
}
