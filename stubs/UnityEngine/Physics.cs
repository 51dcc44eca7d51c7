// Stand-in for UnityEngine.Physics: there is no physics scene, so a raycast hits nothing; trigger colliders report
// what enters and leaves them (OnTriggerEnter, OnTriggerExit), as the physics step does before Update.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Physics
	{
		// The pairs (trigger, other) touching at the last step.
		static HashSet<(Collider, Collider)> ms_Touching = new HashSet<(Collider, Collider)>();

		// As Unity: a trigger and another collider whose boxes overlap, one of them with a Rigidbody on its object or
		// above, send OnTriggerEnter(the other collider) to both objects when they begin to, OnTriggerExit when they stop.
		internal static void UpdateTriggers()
		{
			List<Collider> colliders = EngineLoop.SceneObjects().Where(go => go.activeInHierarchy)
				.SelectMany(go => go.m_Components.OfType<Collider>()).Where(c => c.enabled).ToList();
			HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
			foreach (Collider trigger in colliders.Where(c => c.isTrigger))
			{
				foreach (Collider other in colliders)
				{
					if (other.gameObject == trigger.gameObject || (other.isTrigger && touching.Contains((other, trigger))))
						continue;
					if ((HasBody(trigger) || HasBody(other)) && Overlap(trigger.bounds, other.bounds))
						touching.Add((trigger, other));
				}
			}
			foreach ((Collider trigger, Collider other) in touching.Where(pair => !ms_Touching.Contains(pair)).ToList())
				Send(trigger, other, "OnTriggerEnter");
			foreach ((Collider trigger, Collider other) in ms_Touching.Where(pair => !touching.Contains(pair) && pair.Item1 != null && pair.Item2 != null).ToList())
				Send(trigger, other, "OnTriggerExit");
			ms_Touching = touching;
		}

		static bool HasBody(Collider c)
		{
			return c.GetComponentInParent<Rigidbody>() != null;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
		}

		static void Send(Collider trigger, Collider other, string message)
		{
			trigger.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
			if (other != null && other.gameObject != null)
				other.gameObject.SendMessage(message, trigger, SendMessageOptions.DontRequireReceiver);
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance)
		{
			return new RaycastHit[0];
		}
	}
}
