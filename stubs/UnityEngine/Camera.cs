// Stand-in for UnityEngine.Camera: a perspective camera that holds its settings and maps points between the world and
// its viewport (0-1 across the screen); renders nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public int cullingMask = -1;
		public float depth;
		public float fieldOfView = 60f;
		[SerializeField] float m_NearClipPlane = 0.3f;
		[SerializeField] float m_FarClipPlane = 1000f;

		// The first enabled camera on an active object tagged "MainCamera", as in Unity.
		public static Camera main
		{
			get
			{
				foreach (Camera cam in allCameras)
				{
					if (cam.gameObject.tag == "MainCamera")
						return cam;
				}
				return null;
			}
		}

		// The enabled cameras on active objects.
		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (GameObject go in EngineLoop.SceneObjects())
				{
					if (!go.activeInHierarchy)
						continue;
					foreach (Component c in go.m_Components)
					{
						if (c is Camera cam && !cam.m_Destroyed && cam.enabled)
							list.Add(cam);
					}
				}
				return list.ToArray();
			}
		}

		float TanHalfFov
		{
			get { return Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }
		}

		float Aspect
		{
			get { return (float)Screen.width / Screen.height; }
		}

		// The ray from the camera through a viewport point, starting on the near plane.
		public Ray ViewportPointToRay(Vector3 position)
		{
			Vector3 local = new Vector3((position.x * 2f - 1f) * TanHalfFov * Aspect, (position.y * 2f - 1f) * TanHalfFov, 1f);
			Transform t = transform;
			return new Ray(t.position + t.rotation * (local * m_NearClipPlane), t.rotation * local);
		}

		// x and y across the viewport, z the distance in front of the camera.
		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (position - t.position);
			return new Vector3((local.x / (local.z * TanHalfFov * Aspect) + 1f) * 0.5f, (local.y / (local.z * TanHalfFov) + 1f) * 0.5f, local.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 local = new Vector3((position.x * 2f - 1f) * TanHalfFov * Aspect * position.z, (position.y * 2f - 1f) * TanHalfFov * position.z, position.z);
			Transform t = transform;
			return t.position + t.rotation * local;
		}

		// The six planes of the view, normals inward: left, right, bottom, top, near, far (GeometryUtility's order).
		internal Plane[] FrustumPlanes()
		{
			float a = TanHalfFov * Aspect, b = TanHalfFov;
			Transform t = transform;
			Quaternion r = t.rotation;
			Vector3 p = t.position;
			return new[]
			{
				new Plane(r * new Vector3(1f, 0f, a), p),
				new Plane(r * new Vector3(-1f, 0f, a), p),
				new Plane(r * new Vector3(0f, 1f, b), p),
				new Plane(r * new Vector3(0f, -1f, b), p),
				new Plane(r * Vector3.forward, p + r * new Vector3(0f, 0f, m_NearClipPlane)),
				new Plane(r * -Vector3.forward, p + r * new Vector3(0f, 0f, m_FarClipPlane)),
			};
		}
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		Depth = 3,
	}
}
