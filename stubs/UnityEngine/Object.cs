// Stand-in for UnityEngine.Object: names, Destroy at the end of the frame, Instantiate, and the "== null" of a destroyed object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool m_Destroyed;
		string m_Name = "";

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		// Held only: there is no editor to hide the object from.
		public HideFlags hideFlags { get; set; }

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj))
				return;
			EngineLoop.QueueDestroy(obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (!IsNull(obj))
				EngineLoop.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.m_DontDestroyOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, parent);
		}

		public static Object Instantiate(Object original)
		{
			return Instantiate(original, (Transform)null);
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			if (IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is GameObject go)
				return Cloner.CloneHierarchy(go, parent);
			if (original is Component c)
			{
				GameObject copy = Cloner.CloneHierarchy(c.gameObject, parent);
				return copy.m_Components[c.gameObject.m_Components.IndexOf(c)];
			}
			// Only GameObjects and Components are copied through Cloner here; any other object
			// gets a shallow memberwise copy, so list and array fields stay shared with the
			// original. Unity copies the serialized data into new instances instead.
			Object clone = (Object)original.MemberwiseClone();
			clone.name = original.name + "(Clone)";
			return clone;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Instantiate(original, (Transform)null);
			Transform t = clone as Transform ?? (clone as GameObject)?.transform ?? (clone as Component)?.transform;
			if (t != null)
			{
				t.position = position;
				t.rotation = rotation;
			}
			return clone;
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in EngineLoop.SceneObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				foreach (Component c in go.m_Components)
				{
					if (c is T found)
						return found;
				}
			}
			return null;
		}

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.m_Destroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x), yNull = IsNull(y);
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			if (other == null)
				return IsNull(this);
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}
	}
}
