// Part of the engine stand-in: Instantiate's copy of a hierarchy with its components' serialized field values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	static class Cloner
	{
		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType))
				return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		internal static GameObject CloneHierarchy(GameObject original, Transform parent)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyObjects(original, parent, map);
			copy.name = original.name + "(Clone)";
			foreach (var pair in map)
			{
				if (pair.Key is Component from && !(from is Transform))
					CopyFields(from, (Component)pair.Value, map);
			}
			EngineLoop.Refresh(copy);
			return copy;
		}

		static GameObject CopyObjects(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name);
			copy.m_ActiveSelf = false;
			copy.tag = original.tag;
			copy.layer = original.layer;
			copy.m_Placeholder = original.m_Placeholder;
			copy.m_Described = original.m_Described;
			map[original] = copy;
			map[original.transform] = copy.transform;
			Transform t = copy.transform;
			t.m_Parent = parent;
			if (parent != null)
				parent.m_Children.Add(t);
			t.localPosition = original.transform.localPosition;
			t.localRotation = original.transform.localRotation;
			t.localScale = original.transform.localScale;
			foreach (Component c in original.m_Components)
			{
				if (!(c is Transform) && !c.m_Destroyed)
					map[c] = copy.AddComponentInternal(c.GetType());
			}
			foreach (Transform child in original.transform)
				CopyObjects(child.gameObject, t, map);
			copy.m_ActiveSelf = original.m_ActiveSelf;
			return copy;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour b)
				((Behaviour)to).m_Enabled = b.m_Enabled;
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (IsSerialized(f))
						f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o)
			{
				Object mapped;
				return map.TryGetValue(o, out mapped) ? mapped : o;
			}
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; ++i)
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			// As Unity does, a [Serializable] class of the game's or a plug-in's is copied by value: its serialized fields.
			Type type = value == null ? null : value.GetType();
			if (type != null && type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && !type.Assembly.GetName().Name.StartsWith("System") && type.Assembly != typeof(object).Assembly)
			{
				object copy = RuntimeHelpers.GetUninitializedObject(type);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (IsSerialized(f))
							f.SetValue(copy, CopyValue(f.GetValue(value), map));
					}
				}
				return copy;
			}
			// Other values are returned as is, so a public field of a type Unity does not
			// serialize, such as a Dictionary, ends up shared by original and clone; Unity would
			// leave the clone its own initial value.
			return value;
		}
	}
}
