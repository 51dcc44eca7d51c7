// The stand-in engine's own entry (not a Unity API): the host registers scene builders and runs frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		class InvokeCall
		{
			public MonoBehaviour m_Owner;
			public string m_Method;
			public float m_Time;
			public float m_Repeat;
		}

		static List<GameObject> ms_Objects = new List<GameObject>();
		static List<MonoBehaviour> ms_Behaviours = new List<MonoBehaviour>();
		static List<Coroutine> ms_Coroutines = new List<Coroutine>();
		static List<InvokeCall> ms_Invokes = new List<InvokeCall>();
		static List<KeyValuePair<Object, float>> ms_Destroys = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, Action> ms_SceneBuilders = new Dictionary<string, Action>();
		static Dictionary<string, Type> ms_Types = new Dictionary<string, Type>();
		static Dictionary<string, MethodInfo> ms_Messages = new Dictionary<string, MethodInfo>();
		static string ms_PendingScene;
		static List<string> ms_PendingAdditive = new List<string>();
		static List<string> ms_LoadedScenes = new List<string>();
		static List<AsyncOperation> ms_SceneLoads = new List<AsyncOperation>();
		static int ms_MainThreadId = -1;
		// The scene being built: the objects made meanwhile belong to it.
		static string ms_BuildingScene;
		static string ms_DataFolder;

		// The folder under which persistentDataPath, temporaryCachePath and the PlayerPrefs file live.
		// Where the pointer is (Input.mousePosition); the host's input moves it.
		public static Vector3 PointerPosition { get; set; }

		public static string DataFolder
		{
			get { return ms_DataFolder ?? Path.Combine(AppContext.BaseDirectory, "PlayerData"); }
			set { ms_DataFolder = value; PlayerPrefs.Reload(); }
		}

		public static string ActiveScene { get; private set; } = "";

		// Set once Application.Quit has run: the host stops running frames (a host that starts again clears it).
		public static bool HasQuit { get; set; }

		// The thread that runs the frames (before the first frame, any thread).
		internal static bool IsMainThread
		{
			get { return ms_MainThreadId < 0 || ms_MainThreadId == Environment.CurrentManagedThreadId; }
		}

		public static void RegisterScene(string name, Action build)
		{
			ms_SceneBuilders[name] = build;
		}

		// A scene root or other stand-in for scene content that is missing.
		public static GameObject CreatePlaceholder(string name)
		{
			GameObject go = new GameObject(name);
			go.m_Placeholder = PlaceholderDepth;
			return go;
		}

		internal const int PlaceholderDepth = 6;

		// Whether go stands for missing prefab or scene content (a placeholder, or a copy or child of one).
		public static bool IsPlaceholder(GameObject go)
		{
			return go != null && go.m_Placeholder > 0;
		}

		public static void RunFrame()
		{
			ms_MainThreadId = Environment.CurrentManagedThreadId;
			Time.frameCount++;
			// Each frame advances time by the fixed Time.Step, not by real elapsed time as in
			// Unity: with a step of 0.1 and timeScale 1, WaitForSeconds(0.25) yielded at time t
			// resumes in the third frame after, however long frames take.
			Time.unscaledDeltaTime = Time.Step;
			Time.deltaTime = Time.Step * Time.timeScale;
			Time.unscaledTime += Time.Step;
			Time.time += Time.deltaTime;

			foreach (MonoBehaviour mb in ms_Behaviours.ToArray())
			{
				if (!mb.m_Started && Runs(mb))
				{
					mb.m_Started = true;
					object r = Call(mb, "Start", null);
					if (r is IEnumerator routine)
						StartCoroutine(mb, routine);
				}
			}
			Physics.UpdateTriggers();
			// Only Update and LateUpdate are sent by this loop; Unity would also send FixedUpdate
			// on its fixed timestep, and OnGUI.
			CallAll("Update");
			RunInvokes();
			ResumeCoroutines(false);
			Animation.UpdateAll(Time.deltaTime);
			CallAll("LateUpdate");
			ResumeCoroutines(true);
			// Destroys run after the end-of-frame coroutines, so those still see objects destroyed
			// this frame; in Unity such objects are gone before end-of-frame coroutines resume.
			RunDestroys();
			if (ms_PendingScene != null)
				SwapScene();
			foreach (string name in ms_PendingAdditive.ToArray())
			{
				ms_PendingAdditive.Remove(name);
				BuildScene(name);
			}
			RunSceneLoads();
		}

		static bool Runs(MonoBehaviour mb)
		{
			return !mb.m_Destroyed && mb.m_Enabled && mb.m_Awoken && mb.gameObject.activeInHierarchy;
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in ms_Behaviours.ToArray())
			{
				if (mb.m_Started && Runs(mb))
					Call(mb, message, null);
			}
		}

		internal static void Register(GameObject go)
		{
			ms_Objects.Add(go);
		}

		internal static void RegisterBehaviour(MonoBehaviour mb)
		{
			ms_Behaviours.Add(mb);
		}

		// The objects at the top of the loaded scenes, for the host to show.
		public static IEnumerable<GameObject> SceneRoots()
		{
			return SceneObjects().Where(go => go.transform.parent == null);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			return ms_Objects.Where(go => !go.m_Destroyed).ToArray();
		}

		// Brings the behaviours below go in line with their activation: Awake once, then OnEnable or OnDisable.
		internal static void Refresh(GameObject go)
		{
			if (go.m_IsAsset)
				return;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c is MonoBehaviour mb)
					Refresh(mb);
			}
			foreach (Transform child in go.transform)
				Refresh(child.gameObject);
		}

		internal static void Refresh(MonoBehaviour mb)
		{
			if (mb.m_Destroyed || mb.gameObject.m_IsAsset)
				return;
			bool active = mb.gameObject.activeInHierarchy;
			if (active && !mb.m_Awoken)
			{
				mb.m_Awoken = true;
				Call(mb, "Awake", null);
			}
			bool enabled = active && mb.m_Enabled && !mb.m_Destroyed;
			if (enabled != mb.m_EnabledState)
			{
				mb.m_EnabledState = enabled;
				Call(mb, enabled ? "OnEnable" : "OnDisable", null);
			}
			if (!active)
				StopCoroutines(mb, null);
		}

		internal static bool SendMessageTo(MonoBehaviour mb, string method, object arg)
		{
			MethodInfo m = FindMessage(mb.GetType(), method, arg != null);
			if (m == null)
				return false;
			Call(mb, m, m.GetParameters().Length == 1 ? new[] { Convert(arg, m.GetParameters()[0].ParameterType) } : null);
			return true;
		}

		/// <summary>
		/// Unlike Unity's SendMessage, the argument is converted to the parameter type: the string
		/// "2" becomes int 2, and an enum's name becomes its value.
		/// </summary>
		static object Convert(object arg, Type type)
		{
			if (arg == null || type.IsInstanceOfType(arg))
				return arg;
			if (type.IsEnum)
				return Enum.Parse(type, arg.ToString());
			return System.Convert.ChangeType(arg, type, System.Globalization.CultureInfo.InvariantCulture);
		}

		static object Call(MonoBehaviour mb, string message, object[] args)
		{
			MethodInfo m = FindMessage(mb.GetType(), message, false);
			return m == null ? null : Call(mb, m, args);
		}

		static object Call(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}

		// A message is the most derived method of that name, private ones too, as Unity finds them.
		static MethodInfo FindMessage(Type type, string name, bool withArg)
		{
			string key = type.AssemblyQualifiedName + "." + name + (withArg ? "/1" : "/0");
			MethodInfo found;
			if (ms_Messages.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int count = m.GetParameters().Length;
					if (m.Name == name && (count == 0 || (withArg && count == 1)))
					{
						found = m;
						if (count == (withArg ? 1 : 0))
							break;
					}
				}
			}
			ms_Messages[key] = found;
			return found;
		}

		internal static Type FindType(string name)
		{
			Type found;
			if (!ms_Types.TryGetValue(name, out found))
			{
				found = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null);
				ms_Types[name] = found;
			}
			return found;
		}

		internal static bool MatchesPath(GameObject go, string path)
		{
			string[] parts = path.Split('/');
			Transform t = go.transform;
			for (int i = parts.Length - 1; i >= 0; --i)
			{
				if (parts[i].Length == 0 && i == 0)
					return t == null;
				if (t == null || t.name != parts[i])
					return false;
				t = t.parent;
			}
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.m_Owner = owner;
			co.m_Stack.Push(routine);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				co.m_Done = true;
				return co;
			}
			ms_Coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Coroutine only)
		{
			foreach (Coroutine co in ms_Coroutines.ToArray())
			{
				if (co.m_Owner == owner && (only == null || co == only))
				{
					co.m_Done = true;
					ms_Coroutines.Remove(co);
				}
			}
		}

		static void Step(Coroutine co)
		{
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					co.m_Done = true;
					ms_Coroutines.Remove(co);
					return;
				}
				if (co.m_Done)
					return;
				if (!more)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0)
					{
						co.m_Done = true;
						ms_Coroutines.Remove(co);
					}
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator nested)
				{
					co.m_Stack.Push(nested);
					continue;
				}
				co.m_Wait = current;
				co.m_Frame = Time.frameCount;
				if (current is WaitForSeconds wait)
					co.m_WakeTime = Time.time + wait.m_Seconds;
				return;
			}
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in ms_Coroutines.ToArray())
			{
				if (co.m_Done || co.m_Owner.m_Destroyed)
					continue;
				object wait = co.m_Wait;
				bool ready;
				// As in Unity, a null or a wait in seconds resumes in a later frame than the one it was yielded in.
				if ((wait == null || wait is WaitForSeconds) && co.m_Frame == Time.frameCount)
					ready = false;
				else if (wait is WaitForEndOfFrame)
					ready = endOfFrame;
				else if (endOfFrame)
					ready = false;
				else if (wait is WaitForSeconds)
					ready = Time.time >= co.m_WakeTime;
				else if (wait is Coroutine inner)
					ready = inner.m_Done;
				else if (wait is AsyncOperation op)
					ready = op.isDone;
				else
					ready = true;
				if (ready)
					Step(co);
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			ms_Invokes.Add(new InvokeCall { m_Owner = owner, m_Method = method, m_Time = Time.time + time, m_Repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			ms_Invokes.RemoveAll(i => i.m_Owner == owner && (method == null || i.m_Method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return ms_Invokes.Any(i => i.m_Owner == owner && i.m_Method == method);
		}

		static void RunInvokes()
		{
			foreach (InvokeCall call in ms_Invokes.ToArray())
			{
				if (call.m_Owner.m_Destroyed)
				{
					ms_Invokes.Remove(call);
					continue;
				}
				if (Time.time < call.m_Time || !call.m_Owner.m_Enabled || !call.m_Owner.gameObject.activeInHierarchy)
					continue;
				if (call.m_Repeat > 0f)
					call.m_Time += call.m_Repeat;
				else
					ms_Invokes.Remove(call);
				Call(call.m_Owner, call.m_Method, null);
			}
		}

		internal static void QueueDestroy(Object obj, float time)
		{
			ms_Destroys.Add(new KeyValuePair<Object, float>(obj, time));
		}

		static void RunDestroys()
		{
			foreach (var pair in ms_Destroys.ToArray())
			{
				if (pair.Value <= Time.time)
				{
					ms_Destroys.Remove(pair);
					if (!Object.IsNull(pair.Key))
						DestroyNow(pair.Key);
				}
			}
		}

		// As Unity does, the whole hierarchy is disabled (each OnDisable) before anything of it is destroyed.
		internal static void DestroyNow(Object obj)
		{
			if (obj is GameObject go)
			{
				DisableNow(go);
				foreach (Transform child in go.transform)
					DestroyNow(child.gameObject);
				foreach (Component c in go.m_Components.ToArray())
					DestroyComponent(c);
				go.transform.m_Parent?.m_Children.Remove(go.transform);
				go.m_Destroyed = true;
				ms_Objects.Remove(go);
			}
			else if (obj is Transform t)
				DestroyNow(t.gameObject);
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.gameObject.m_Components.Remove(c);
			}
			else
				obj.m_Destroyed = true;
		}

		static void DisableNow(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c is MonoBehaviour mb && mb.m_EnabledState)
				{
					mb.m_EnabledState = false;
					Call(mb, "OnDisable", null);
				}
			}
			foreach (Transform child in go.transform)
				DisableNow(child.gameObject);
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.m_EnabledState)
				{
					mb.m_EnabledState = false;
					Call(mb, "OnDisable", null);
				}
				if (mb.m_Awoken)
					Call(mb, "OnDestroy", null);
				StopCoroutines(mb, null);
				CancelInvoke(mb, null);
				ms_Behaviours.Remove(mb);
			}
			c.m_Destroyed = true;
		}

		// A single load replaces every scene (and the additive loads asked for before it); an additive one is
		// built beside the scenes already there.
		internal static void LoadScene(string name, bool additive)
		{
			if (additive)
				ms_PendingAdditive.Add(name);
			else
			{
				ms_PendingScene = name;
				ms_PendingAdditive.Clear();
			}
		}

		internal static AsyncOperation LoadSceneAsync(string name, bool additive)
		{
			if (!ms_SceneBuilders.ContainsKey(name))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return null;
			}
			AsyncOperation op = new AsyncOperation { m_SceneName = name, m_Additive = additive };
			ms_SceneLoads.Add(op);
			return op;
		}

		// In the order asked: a load is at 0.9 by the end of the frame it was asked in, and is built at the end of
		// the first frame its allowSceneActivation is true; one waiting for that holds back those after it.
		static void RunSceneLoads()
		{
			while (ms_SceneLoads.Count > 0)
			{
				AsyncOperation op = ms_SceneLoads[0];
				op.progress = 0.9f;
				if (!op.allowSceneActivation)
					return;
				ms_SceneLoads.RemoveAt(0);
				if (op.m_Additive)
					BuildScene(op.m_SceneName);
				else
				{
					ms_PendingScene = op.m_SceneName;
					ms_PendingAdditive.Clear();
					SwapScene();
				}
				op.progress = 1f;
				op.isDone = true;
			}
		}

		// OnApplicationQuit to every behaviour of an active object, once.
		internal static void Quit()
		{
			if (HasQuit)
				return;
			HasQuit = true;
			foreach (MonoBehaviour mb in ms_Behaviours.ToArray())
			{
				if (mb.m_Awoken && !mb.m_Destroyed && mb.gameObject.activeInHierarchy)
					Call(mb, "OnApplicationQuit", null);
			}
		}

		// The scene new objects go to.
		internal static string SceneOfNewObjects
		{
			get { return ms_BuildingScene ?? ActiveScene; }
		}

		// Destroys the roots of a loaded scene, except those kept by DontDestroyOnLoad.
		internal static bool UnloadScene(string name)
		{
			if (!ms_LoadedScenes.Contains(name))
			{
				Debug.LogError("Scene to unload is invalid: " + name);
				return false;
			}
			foreach (GameObject go in SceneObjects())
			{
				if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroyOnLoad && go.m_Scene == name)
					DestroyNow(go);
			}
			ms_LoadedScenes.Remove(name);
			return true;
		}

		static void SwapScene()
		{
			string name = ms_PendingScene;
			ms_PendingScene = null;
			Action build;
			if (!ms_SceneBuilders.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in SceneObjects())
			{
				if (!go.m_Destroyed && go.transform.parent == null && !go.m_DontDestroyOnLoad)
					DestroyNow(go);
			}
			ms_LoadedScenes.Clear();
			ActiveScene = name;
			Build(name, build);
		}

		static void BuildScene(string name)
		{
			Action build;
			if (!ms_SceneBuilders.TryGetValue(name, out build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			Build(name, build);
		}

		static void Build(string name, Action build)
		{
			ms_LoadedScenes.Add(name);
			ms_BuildingScene = name;
			try
			{
				build();
			}
			finally
			{
				ms_BuildingScene = null;
			}
		}
	}
}
