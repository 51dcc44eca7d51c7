// Stand-in for UnityEngine.RaycastHit: where a ray hit and what. A raycast hits nothing here, so none is filled.
namespace UnityEngine
{
	public struct RaycastHit
	{
		Vector3 m_Point;
		Collider m_Collider;

		public Vector3 point
		{
			get { return m_Point; }
		}

		public Collider collider
		{
			get { return m_Collider; }
		}
	}
}
