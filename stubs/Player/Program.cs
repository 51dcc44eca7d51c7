// Stand-in for the Unity player, the program's start: registers the scenes the game loads, loads Splash (or the
// start scene given with --scene), runs frames, and takes a user's commands (wait, screen, click, send, longclick,
// press, move, release, drag, type, quit) from standard input or a script.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using fastJSON;

public static class Program
{
	public static int Main(string[] args)
	{
		string script = null;
		string data = "PlayerData";
		string start = "Splash";
		for (int i = 0; i < args.Length; ++i)
		{
			if (args[i] == "--data" && i + 1 < args.Length)
				data = args[++i];
			else if (args[i] == "--scene" && i + 1 < args.Length)
				start = args[++i];
			else
				script = args[i];
		}
		EngineLoop.DataFolder = Path.GetFullPath(data);
		EngineLoop.HasQuit = false;

		RegisterScenes();
		SceneManager.LoadScene(start);
		EngineLoop.RunFrame();

		TextReader input = script == null ? Console.In : new StreamReader(script);
		string line;
		while (!EngineLoop.HasQuit && (line = input.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
				continue;
			Console.WriteLine("> " + line);
			if (!Run(line))
				break;
		}
		// As Unity does on quit: OnApplicationQuit to every behaviour.
		Application.Quit();
		return 0;
	}

	// Each scene the game loads, with its root carrying the scene's class. The roots are placeholders: the
	// scenes' content is missing.
	public static void RegisterScenes()
	{
		Register<SplashScene>("Splash", "Splash");
		Register<LoginScene>("Login", "Login");
		Register<LoadingScene>("Loading", "LoadingScene");
		EngineLoop.RegisterScene("Lobby", BuildLobby);
		EngineLoop.RegisterScene("HelpBattleScene", () => { EngineLoop.CreatePlaceholder("HelpBattleScene").AddComponent<HelpBattleScene>(); CreateMainCamera(); CreateBattleField(); });
		EngineLoop.RegisterScene("PvpBattleScene", () => { EngineLoop.CreatePlaceholder("PvpBattleScene").AddComponent<PvpBattleScene>(); CreateMainCamera(); CreateBattleField(); });
		Register<ForgeScene>("Forge", "Forge");
		Register<GachaScene>("Summon_02", "Summon_02");
		// Character creation is not in this code: its scene's content is missing, rooted by the game's Scene.
		Register<Scene>("Create", "Create");
		// Tool and boot scenes that no game flow loads; a start scene (--scene) reaches them.
		Register<EffectToolScene>("EffectToolScene", "EffectToolScene");
		Register<ardenScene>("ardenScene", "ardenScene");
		RegisterMapScenes();
	}

	// The lobby, with its way out to the open field a few steps ahead of where the hero stands: a trigger the hero's body
	// (its "Player" collider) walks into.
	static void BuildLobby()
	{
		EngineLoop.CreatePlaceholder("Lobby").AddComponent<LobbyScene>();
		CreateMainCamera();
		GameObject exit = EngineLoop.CreatePlaceholder("toOpenWorld");
		exit.transform.position = new Vector3(0f, 0f, 2.5f);
		BoxCollider box = exit.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.center = new Vector3(0f, 1f, 0f);
		box.size = new Vector3(4f, 2f, 1f);
		exit.AddComponent<Rigidbody>().isKinematic = true;
		exit.AddComponent<Trigger_toOpenWorld>();
	}

	// A scene's world camera (Camera.main, PlayerControlManager.CurCamera), which the code turns off under full screens
	// and dims in battle.
	static void CreateMainCamera()
	{
		GameObject cam = new GameObject("Main Camera");
		cam.AddComponent<Camera>();
		cam.tag = "MainCamera";
	}

	// The scenes of the maps (MapInfo): a dungeon or field is rooted by DungeonSceneAttacher, with its map (RandomTile);
	// a map with no battle scene of its own fights in its scene, rooted by ContinuousBattleScene. A battle scene loads
	// beside its map, holding its battle field at Battle/Battle.
	static void RegisterMapScenes()
	{
		JsonData maps = JSON.Parse(Resources.Load<TextAsset>("MapInfo").text);
		foreach (JsonData map in maps.ListData)
		{
			string scene = map.GetString("SceneName");
			string battleScene = map.GetString("BattleSceneName");
			if (string.IsNullOrEmpty(battleScene))
			{
				Register<ContinuousBattleScene>(scene, scene);
				continue;
			}
			EngineLoop.RegisterScene(scene, () =>
			{
				GameObject root = EngineLoop.CreatePlaceholder(scene);
				CreateMainCamera();
				root.AddComponent<RandomTile>();
				MapFields.Build(scene, root);
				root.AddComponent<DungeonSceneAttacher>();
			});
			EngineLoop.RegisterScene(battleScene, CreateBattleField);
		}
	}

	// A battle scene's field, Battle/Battle, where the scene places its camera rig (P_Dummy, whose CamDummy holds the
	// battle camera) and its cells.
	static void CreateBattleField()
	{
		GameObject root = EngineLoop.CreatePlaceholder("Battle");
		EngineLoop.CreatePlaceholder("Battle").transform.SetParent(root.transform, false);
	}

	static void Register<T>(string scene, string root) where T : Component
	{
		EngineLoop.RegisterScene(scene, () => EngineLoop.CreatePlaceholder(root).AddComponent<T>());
	}

	static bool Run(string line)
	{
		string[] parts = line.Split(' ', 2);
		string rest = parts.Length > 1 ? parts[1].Trim() : string.Empty;
		switch (parts[0])
		{
			case "wait":
				Wait(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
				return true;
			case "screen":
				Screen();
				return true;
			case "click":
				WithObject(rest, go => go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver));
				return true;
			case "send":
			{
				string[] send = rest.Split(' ', 3);
				if (send.Length < 2)
					Console.WriteLine("usage: send PATH METHOD [ARG]");
				else
					WithObject(send[0], go => go.SendMessage(send[1], send.Length > 2 ? send[2] : null));
				return true;
			}
			case "longclick":
			{
				string[] hold = rest.Split(' ', 2);
				if (hold.Length < 2)
					Console.WriteLine("usage: longclick PATH METHOD");
				else
					WithObject(hold[0], go => LongClick(go, hold[1]));
				return true;
			}
			case "press":
				WithObject(rest, Press);
				return true;
			case "move":
				WithObject(rest, Move);
				return true;
			case "release":
				Release();
				EngineLoop.RunFrame();
				return true;
			case "drag":
			{
				string[] drag = rest.Split(' ', 2);
				WithObject(drag[0], Press);
				if (drag.Length > 1)
					WithObject(drag[1], Move);
				Release();
				EngineLoop.RunFrame();
				return true;
			}
			case "type":
			{
				string[] type = rest.Split(' ', 2);
				WithObject(type[0], go =>
				{
					UIInput field = go.GetComponent<UIInput>();
					if (field == null)
						Console.WriteLine("no UIInput on " + type[0]);
					else
						field.value = type.Length > 1 ? type[1] : string.Empty;
				});
				return true;
			}
			case "quit":
				return false;
			default:
				Console.WriteLine("unknown command: " + parts[0]);
				return true;
		}
	}

	// Runs frames for that much game time, paced at the engine's step in real time so the network can answer.
	static void Wait(float seconds)
	{
		float end = Time.time + seconds;
		Stopwatch clock = Stopwatch.StartNew();
		long frame = 0;
		while (Time.time < end - 0.0001f && !EngineLoop.HasQuit)
		{
			EngineLoop.RunFrame();
			++frame;
			long ahead = (long)(frame * 1000 / 30f) - clock.ElapsedMilliseconds;
			if (ahead > 0)
				Thread.Sleep((int)ahead);
		}
	}

	// A long press on the button at go: as the missing prefab's long-press wiring does, method of the nearest
	// component at or above it runs, with UIButton.current set to that button.
	static void LongClick(GameObject go, string method)
	{
		const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
		UIButton button = go.GetComponent<UIButton>();
		MonoBehaviour target = null;
		for (Transform t = go.transform; target == null && t != null; t = t.parent)
			target = t.GetComponents<MonoBehaviour>().FirstOrDefault(mb => mb.GetType().GetMethod(method, flags, Type.EmptyTypes) != null);
		if (button == null || target == null)
		{
			Console.WriteLine("no button with a long press to " + method + " at " + go.name);
			return;
		}
		UIButton.current = button;
		target.GetType().GetMethod(method, flags, Type.EmptyTypes).Invoke(target, null);
		UIButton.current = null;
	}

	// The touch, with NGUI's messages: it goes down on an object (OnPress, OnDragStart), moves over others (each
	// move 100 pixels up the screen, or left on a sideways list pressed, toward its later rows; over an object
	// outside the list pressed, across the list toward that object; the one under it
	// UICamera.hoveredObject, OnDrag to the pressed one) and goes up (OnDrop to the one under it, OnDragEnd and
	// OnPress(false) to the pressed one).
	static GameObject ms_Pressed;
	static readonly Vector3 TouchStart = new Vector3(320f, 240f, 0f);

	static void Press(GameObject go)
	{
		ms_Pressed = go;
		EngineLoop.PointerPosition = TouchStart;
		UICamera.hoveredObject = go;
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnDragStart", null, SendMessageOptions.DontRequireReceiver);
	}

	static void Move(GameObject target)
	{
		if (ms_Pressed == null)
		{
			Console.WriteLine("move: nothing pressed");
			return;
		}
		UIScrollView list = ms_Pressed.GetComponentInParent<UIScrollView>();
		Vector2 delta = list != null && list.movement == UIScrollView.Movement.Horizontal ? new Vector2(-100f, 0f) : new Vector2(0f, 100f);
		Vector3 toward = target.transform.position - ms_Pressed.transform.position;
		if (list != null && !target.transform.IsChildOf(list.transform))
			delta = delta.x != 0f ? new Vector2(0f, Mathf.Sign(toward.y) * 100f) : new Vector2(Mathf.Sign(toward.x) * 100f, 0f);
		EngineLoop.PointerPosition += (Vector3)delta;
		UICamera.hoveredObject = target;
		ms_Pressed.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
	}

	static void Release()
	{
		GameObject go = ms_Pressed;
		ms_Pressed = null;
		if (go == null)
		{
			Console.WriteLine("release: nothing pressed");
			return;
		}
		if (UICamera.hoveredObject != null)
			UICamera.hoveredObject.SendMessage("OnDrop", go, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnDragEnd", null, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		UICamera.hoveredObject = null;
		EngineLoop.PointerPosition = Vector3.zero;
	}

	static void WithObject(string path, Action<GameObject> action)
	{
		GameObject go = Find(path);
		if (go == null)
			Console.WriteLine("not found: " + path);
		else
		{
			action(go);
			EngineLoop.RunFrame();
		}
	}

	// The first active object whose path, as screen prints it, is PATH or ends in /PATH.
	static GameObject Find(string path)
	{
		foreach (KeyValuePair<string, GameObject> entry in ActiveObjects())
		{
			if (entry.Key == path || entry.Key.EndsWith("/" + path))
				return entry.Value;
		}
		return null;
	}

	// Each active object with its path. Of siblings that share a name, the second is name#1, the third name#2, ...
	static IEnumerable<KeyValuePair<string, GameObject>> ActiveObjects()
	{
		return Walk(EngineLoop.SceneRoots(), null);
	}

	static IEnumerable<KeyValuePair<string, GameObject>> Walk(IEnumerable<GameObject> siblings, string parent)
	{
		Dictionary<string, int> seen = new Dictionary<string, int>();
		foreach (GameObject go in siblings.ToArray())
		{
			int count;
			seen.TryGetValue(go.name, out count);
			seen[go.name] = count + 1;
			if (!go.activeInHierarchy)
				continue;
			string name = count == 0 ? go.name : go.name + "#" + count;
			string path = parent == null ? name : parent + "/" + name;
			yield return new KeyValuePair<string, GameObject>(path, go);
			foreach (KeyValuePair<string, GameObject> child in Walk(go.transform.Cast<Transform>().Select(t => t.gameObject), path))
				yield return child;
		}
	}

	static void Screen()
	{
		foreach (KeyValuePair<string, GameObject> entry in ActiveObjects())
			Print(entry.Value, entry.Key);
	}

	static void Print(GameObject go, string path)
	{
		StringBuilder line = new StringBuilder();
		UILabel label = go.GetComponents<UILabel>().FirstOrDefault();
		if (label != null)
			line.Append(" label=\"" + label.text.Replace("\n", "\\n") + "\"");
		UISprite sprite = go.GetComponents<UISprite>().FirstOrDefault();
		if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
			line.Append(" sprite=" + sprite.spriteName);
		UIButton button = go.GetComponents<UIButton>().FirstOrDefault();
		if (button != null)
			line.Append(button.isEnabled ? " [button]" : " [button, disabled]");
		UIToggle toggle = go.GetComponents<UIToggle>().FirstOrDefault();
		if (toggle != null)
			line.Append(toggle.value ? " [toggle, on]" : " [toggle, off]");
		UIInput field = go.GetComponents<UIInput>().FirstOrDefault();
		if (field != null)
			line.Append(" input=\"" + field.value + "\"");
		// A bar's or slider's value (a scroll bar's follows its view).
		UIProgressBar bar = go.GetComponents<UIProgressBar>().FirstOrDefault();
		if (bar != null)
			line.Append(" value=" + bar.value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
		// The clips an Animation is playing (a door opening, a trap striking).
		Animation anim = go.GetComponents<Animation>().FirstOrDefault();
		if (anim != null)
		{
			foreach (AnimationState state in anim)
			{
				if (anim.IsPlaying(state.name))
					line.Append(" anim=" + state.name + (state.speed < 0f ? " backward" : ""));
			}
		}
		// A camera's post effects that are on.
		foreach (ImageEffectBase effect in go.GetComponents<ImageEffectBase>())
		{
			if (effect.enabled)
				line.Append(" effect=" + effect.GetType().Name);
		}
		Console.WriteLine(path + line);
	}
}
