// Stand-in for UnityEngine.GameObject: hierarchy, components, activation, SendMessage, and the placeholder rule for missing prefabs.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_IsAsset;
		internal bool m_DontDestroyOnLoad;
		// The name of the scene the object was made in.
		internal string m_Scene;
		// Placeholder for missing prefab or scene content: 0 = not a placeholder, else the nesting left + 1.
		internal int m_Placeholder;
		// A placeholder whose components a prefab's description lists: it holds those, and GetComponent adds none.
		internal bool m_Described;
		Transform m_Transform;

		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		// Made with these components added, in order.
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type type in components)
				AddComponent(type);
		}

		internal GameObject(string name, bool isAsset)
		{
			this.name = name;
			m_IsAsset = isAsset;
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!isAsset)
			{
				m_Scene = EngineLoop.SceneOfNewObjects;
				EngineLoop.Register(this);
			}
		}

		public Transform transform
		{
			get { return m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (m_IsAsset || m_Destroyed || !m_ActiveSelf)
					return false;
				Transform parent = m_Transform.parent;
				return parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value)
				return;
			m_ActiveSelf = value;
			EngineLoop.Refresh(this);
		}

		public bool CompareTag(string tag)
		{
			return this.tag == tag;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = AddComponentInternal(type);
			if (m_Placeholder > 1)
				FillPlaceholderFields(c, m_Placeholder - 1);
			if (c is MonoBehaviour mb)
				EngineLoop.Refresh(mb);
			return c;
		}

		internal Component AddComponentInternal(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (c is MonoBehaviour mb && !m_IsAsset)
				EngineLoop.RegisterBehaviour(mb);
			return c;
		}

		// Each null serialized GameObject or Component field gets a placeholder child named after the field (the
		// child of that name, where the prefab's description made one), and so does each null element of an array
		// that the code created with a length.
		static void FillPlaceholderFields(Component c, int depth)
		{
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Cloner.IsSerialized(f) || f.IsDefined(typeof(HideInInspector), true))
						continue;
					Type ft = f.FieldType;
					// A serialized array or list of a missing prefab is empty, not null.
					if ((ft.IsArray || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))) && f.GetValue(c) == null)
					{
						f.SetValue(c, ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft));
						continue;
					}
					if (ft.IsArray && IsReferenceType(ft.GetElementType()))
					{
						Array array = (Array)f.GetValue(c);
						for (int i = 0; i < array.Length; ++i)
						{
							if (IsNull(array.GetValue(i) as Object))
								array.SetValue(PlaceholderFor(c, f.Name + i, ft.GetElementType(), depth), i);
						}
						continue;
					}
					if (!IsReferenceType(ft) || !IsNull(f.GetValue(c) as Object))
						continue;
					f.SetValue(c, PlaceholderFor(c, f.Name, ft, depth));
				}
			}
		}

		static bool IsReferenceType(Type ft)
		{
			return ft == typeof(GameObject) || (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && !ft.ContainsGenericParameters);
		}

		// The child of that name under c (made as a placeholder when there is none), as a GameObject or its component.
		internal static object PlaceholderFor(Component c, string name, Type type, int depth)
		{
			Transform found = c.transform.m_Children.Find(ch => ch.name == name);
			GameObject child = found != null ? found.gameObject : new GameObject(name, c.gameObject.m_IsAsset);
			if (found == null)
			{
				child.m_Placeholder = depth;
				child.transform.SetParent(c.transform, false);
			}
			if (type == typeof(GameObject))
				return child;
			if (type == typeof(Transform))
				return child.transform;
			return child.GetComponent(type) ?? child.AddComponent(type);
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (type.IsInstanceOfType(c) && !c.m_Destroyed)
					return c;
			}
			if (m_Placeholder > 0 && !m_Described && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters)
				return AddComponent(type);
			return null;
		}

		public Component GetComponent(string type)
		{
			Type t = EngineLoop.FindType(type);
			return t == null ? null : GetComponent(t);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
			{
				if (c is T found && !c.m_Destroyed)
					list.Add(found);
			}
			return list.ToArray();
		}

		// On a placeholder, where nothing below has a T, it adds T to the object itself.
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			if (all.Length > 0)
				return all[0];
			return m_Placeholder > 0 ? GetComponent<T>() : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (!includeInactive && !go.activeInHierarchy)
				return;
			foreach (Component c in go.m_Components)
			{
				if (c is T found && !c.m_Destroyed)
					list.Add(found);
			}
			foreach (Transform child in go.transform)
				Collect(child.gameObject, includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.parent)
			{
				foreach (Component c in t.gameObject.m_Components)
				{
					if (c is T found && !c.m_Destroyed)
						return found;
				}
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			if (activeInHierarchy)
			{
				foreach (Component c in m_Components.ToArray())
				{
					if (c is MonoBehaviour mb && !mb.m_Destroyed)
						received |= EngineLoop.SendMessageTo(mb, methodName, value);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// A primitive shape is an object named after it with a renderer in the default material; it draws nothing.
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject go = new GameObject(type.ToString());
			go.AddComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Standard"));
			return go;
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineLoop.SceneObjects())
			{
				if (go.activeInHierarchy && EngineLoop.MatchesPath(go, name))
					return go;
			}
			return null;
		}
	}
}
