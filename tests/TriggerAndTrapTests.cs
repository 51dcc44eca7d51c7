/*
 * Tests for the dungeon's trigger and trap objects, run through the game's static managers.
 * Helpers build a field with a "Function_Object" child and put triggers under it, then feed
 * TriggerManager and TrapManager JSON in the server's shape. The dungeon tests sign into the test
 * server, register the scene builders and start quest Q0102. They run the engine until the
 * triggers exist, and OutOfDungeon must then clear the socket, the server and the static manager
 * state. The rule tests call the Res_* handlers directly, then check switch state, bubble texts
 * and animations; most tests call Engine.NewScene first and last because this state lives in
 * static fields.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Dalsanex.Net.Constants;
using fastJSON;
using UnityEngine;
using Xunit;

// The dungeon's field objects (triggers and traps) on a field built as the map's scene holds them, and the tool scene
// the Player starts.
public class TriggerAndTrapTests
{
	// A dungeon field with its "Function_Object" child.
	static GameObject Field()
	{
		var field = new GameObject("Field");
		// Put finds this child by name, so it must exist before any Put on the field.
		new GameObject("Function_Object").transform.parent = field.transform;
		return field;
	}

	// A trigger object on the field: an Animation with its clips, its "trigger_effect" child, and for a gate the
	// collider that blocks the way.
	static T Put<T>(GameObject field, int index, TriggerObjectTypes type, params string[] children) where T : TriggerObject
	{
		var go = new GameObject(typeof(T).Name + index);
		go.transform.parent = field.transform.Find("Function_Object");
		// Every object gets a "trigger_effect" child because EffectShown reads it through
		// Find(...).gameObject, which would throw if the child were absent.
		foreach (string name in children.Append("trigger_effect"))
			new GameObject(name).transform.parent = go.transform;
		// Only a plain TriggerObject gets the Animation with "open" and "idle" clips, so Opening
		// is used only on those, never on button or guide subclasses.
		if (typeof(T) == typeof(TriggerObject))
		{
			var anim = go.AddComponent<Animation>();
			foreach (string name in new[] { "open", "idle" })
			{
				var clip = new AnimationClip();
				clip.name = name;
				anim.AddClip(clip, name);
			}
		}
		// The gate test checks that this collider, found with GetComponentInChildren, ends up
		// disabled once the gate opens.
		if (type == TriggerObjectTypes.GATE)
		{
			var block = new GameObject("block");
			block.transform.parent = go.transform;
			block.AddComponent<BoxCollider>();
		}
		var trigger = go.AddComponent<T>();
		// The index is the number that the tests' object_id and req_objects values use for this
		// object.
		trigger.m_Index = index;
		trigger.m_TriggerType = type;
		return trigger;
	}

	// A spear trap "spear_1" on the field, with its "start" clip.
	static Animation Spear(GameObject field)
	{
		var go = new GameObject("spear");
		go.transform.parent = field.transform;
		var anim = go.AddComponent<Animation>();
		var clip = new AnimationClip();
		clip.name = "start";
		anim.AddClip(clip, "start");
		// "spear_1" is the id that the timing test's traps JSON gives this trap.
		go.AddComponent<Trap_Spear>().m_Trap_Id = "spear_1";
		return anim;
	}

	static JsonData Objects(string json)
	{
		// Wraps a bare array so JSON.Parse gets an object: "[{...}]" becomes {"objects":[{...}]}
		// and GetArray returns the list.
		return JSON.Parse("{\"objects\":" + json + "}").GetArray("objects");
	}

	static JsonData Data(string json)
	{
		return JSON.Parse(json);
	}

	static bool Opening(TriggerObject trigger)
	{
		AnimationState open = trigger.GetComponent<Animation>()["open"];
		// A positive speed separates forward opening from the clip being played in reverse, which
		// IsPlaying alone would not tell apart.
		return trigger.GetComponent<Animation>().IsPlaying("open") && open.speed > 0f;
	}

	static bool EffectShown(TriggerObject trigger)
	{
		return trigger.transform.Find("trigger_effect").gameObject.activeSelf;
	}

	static string[] Bubbles()
	{
		// Texts of every SpeechBubble under every scene root; the tests compare both the texts and
		// how many there are.
		return EngineLoop.SceneRoots().SelectMany(root => root.GetComponentsInChildren<SpeechBubble>()).Select(b => b.m_Message.text).ToArray();
	}

	static void SetHero()
	{
		// USN "1" is this client, so Res_Trigger data with usn "2" stands for another player's
		// use.
		UserAccount.USN = "1";
		PlayerHeros.Player = ActorManager.CreateHero<CHero>("Man");
	}

	static void ClearHero()
	{
		PlayerHeros.Player = null;
		Engine.NewScene();
	}

	static string ServerStatus(int objectId)
	{
		// Returns the status of the map_0101 row with that object_id in the test server's
		// maps.json, or null when there is no such row.
		foreach (JsonNode row in TestServer.ServerData("maps.json")["map_0101"]["objects"].AsArray())
		{
			if ((int)row["object_id"] == objectId)
				return (string)row["status"];
		}
		return null;
	}

	// ---- Jobs ----

	[Fact]
	public void ThePlayerStartsTheEffectToolScene()
	{
		string dataFolder = EngineLoop.DataFolder;
		// A fresh temp folder per run, so the script and the player data never collide with
		// another run.
		string playerData = Path.Combine(Path.GetTempPath(), "game-player-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(playerData);
		string script = Path.Combine(playerData, "script.txt");
		File.WriteAllLines(script, new[] { "wait 1" });
		try
		{
			Assert.Equal(0, Program.Main(new[] { "--data", playerData, "--scene", "EffectToolScene", script }));
			Assert.Equal("EffectToolScene", EngineLoop.ActiveScene);
			Assert.NotNull(UnityEngine.Object.FindObjectOfType<EffectToolScene>());
		}
		finally
		{
			// The scene's table download runs on past the script's end.
			TestServer.RunUntil(() => ResourceDB.IsLoadedFinish);
			Engine.NewScene();
			// Restores the saved data folder so that later tests read from the original one.
			EngineLoop.DataFolder = dataFolder;
		}
	}

	// ---- In the quest's dungeon, its field built as the Player builds the map's scene ----

	// The signed-in player in the dungeon of Slime Hunt's map (map_0101), entered as the quest's start enters it.
	static GameServer.Server IntoDungeon()
	{
		GameServer.Server server = TestServer.SignInWithSocket();
		// The scene builders are registered before StartQuest, which loads through "Loading" into
		// "Dungeon_0101".
		EngineLoop.RegisterScene("Loading", () => EngineLoop.CreatePlaceholder("LoadingScene").AddComponent<LoadingScene>());
		EngineLoop.RegisterScene("Dungeon_0101", () =>
		{
			GameObject root = EngineLoop.CreatePlaceholder("Dungeon_0101");
			root.AddComponent<RandomTile>();
			// The map's field objects are built under the root before DungeonSceneAttacher is
			// added.
			MapFields.Build("Dungeon_0101", root);
			root.AddComponent<DungeonSceneAttacher>();
		});
		EngineLoop.RegisterScene("Battle_Forest", () => EngineLoop.CreatePlaceholder("Battle"));
		PopQuestDetail.StartQuest(QuestData.GetData("Q0102"));
		// Waits until the dungeon scene and its triggers exist, then runs half a second more.
		TestServer.RunUntil(() => DungeonScene.Instance != null && TriggerManager.ms_Triggers.Count > 0);
		Engine.Run(0.5f);
		return server;
	}

	static void OutOfDungeon(GameServer.Server server)
	{
		ClientNet.webSocket.Disconnect();
		server.Stop();
		OtherPlayerManager.instance.ClearOtherUsers();
		// The scene is cleared before the hero is destroyed and again at the end; the static
		// quest, map and tile fields are nulled so the next IntoDungeon starts fresh.
		Engine.NewScene();
		UnityEngine.Object.DestroyImmediate(PlayerHeros.Player.gameObject);
		PlayerHeros.Player = null;
		PlayerHeros.Account = null;
		QuestManager.m_curQuestInfo = null;
		QuestManager.m_progressQuestInfo = null;
		QuestManager.ClearAllData();
		DungeonScene.ms_MapInfo = null;
		RandomTile.ms_MapDataJson = null;
		Engine.NewScene();
	}

	[Fact]
	public void TheHeroWalkingIntoTheDungeonsShutGateIsToldOfItsLeverAndPullingTheLeverOpensIt()
	{
		GameServer.Server server = IntoDungeon();
		try
		{
			// Entry 4 is the gate; ServerStatus(4) below reads the same object on the server.
			TriggerObject gate = TriggerManager.ms_Triggers[4];
			// At 6 units the hero is near enough for the gate's hint bubble, and the gate stays
			// shut.
			PlayerHeros.Player.MoveBack(-6f);
			Engine.Run(0.1f);
			Assert.Equal(new[] { "この扉はレバーを引けば開く。" }, Bubbles());
			Assert.False(gate.IsSwitchOn);

			// Two more units bring the pull. The gate opens, trigger 1 switches on, the blocking
			// collider and the effect turn off, and the server records "ON" for object 4.
			PlayerHeros.Player.MoveBack(-2f);
			TestServer.RunUntil(() => gate.IsSwitchOn);
			Assert.True(Opening(gate) && TriggerManager.ms_Triggers[1].IsSwitchOn);
			Assert.False(gate.GetComponentInChildren<Collider>().enabled);
			Assert.False(EffectShown(gate));
			Assert.Equal("ON", ServerStatus(4));
		}
		finally
		{
			OutOfDungeon(server);
		}
	}

	[Fact]
	public void InTheDungeonAnotherPlayersUseArrivesAndTheSpearTrapStrikesOnTheServersTicks()
	{
		GameServer.Server server = IntoDungeon();
		try
		{
			Animation spear = RandomTile.ms_Instance.transform.Find("Trap_Spear").GetComponent<Animation>();
			Engine.Run(1f);
			TestServer.RunUntil(() => spear.IsPlaying("start"));
			// The next strike, a tick (tick_time 3 s) later.
			float struck = Time.realtimeSinceStartup;
			// Waiting for the strike to end and then start again measures one full tick, expected
			// as 3 s ± 0.1.
			TestServer.RunUntil(() => !spear.IsPlaying("start"));
			TestServer.RunUntil(() => spear.IsPlaying("start"));
			Assert.InRange(Time.realtimeSinceStartup - struck, 2.9f, 3.1f);

			// Another player presses the stone button: the server's map has it and the portal it conditions on.
			string path = Path.Combine(TestServer.DataFolder, "maps.json");
			JsonNode maps = JsonNode.Parse(File.ReadAllText(path));
			// Array positions 1 and 2 are the stone button and the portal. The test waits until
			// the client shows both switched: the button on and entry 3 active.
			maps["map_0101"]["objects"][1]["status"] = "ON";
			maps["map_0101"]["objects"][2]["status"] = "ON";
			File.WriteAllText(path, maps.ToJsonString());
			ButtonTriggerObject button = (ButtonTriggerObject)TriggerManager.ms_Triggers[2];
			TestServer.RunUntil(() => button.IsSwitchOn && TriggerManager.ms_Triggers[3].gameObject.activeSelf);
			// A switched-on button shows its "on" child and hides "off".
			Assert.True(button.transform.Find("on").gameObject.activeSelf);
			Assert.False(button.transform.Find("off").gameObject.activeSelf);
		}
		finally
		{
			OutOfDungeon(server);
		}
	}

	// ---- Rules ----

	[Fact]
	public void AGatesConditionsNeedItsButtonOnItsLeverAsSetAndItsKeysHeld()
	{
		Engine.NewScene();
		GameObject field = Field();
		Put<ButtonTriggerObject>(field, 1, TriggerObjectTypes.OBELISK, "off", "on");
		Put<TriggerObject>(field, 2, TriggerObjectTypes.KEY);
		Put<TriggerObject>(field, 3, TriggerObjectTypes.MONSTER_KEY);
		Put<TriggerObject>(field, 5, TriggerObjectTypes.LEVER);
		var gate = Put<TriggerObject>(field, 4, TriggerObjectTypes.GATE);
		// Gate 4 requires objects 1, 2 and 3, and has child 5 whose required trigger_status is
		// OFF; lever 5 starts ON.
		TriggerManager.Initialize(Objects("[{\"object_id\":1,\"status\":\"OFF\"},{\"object_id\":2,\"status\":\"OFF\"}," +
			"{\"object_id\":3,\"status\":\"OFF\"},{\"object_id\":5,\"status\":\"ON\"},{\"object_id\":4,\"status\":\"OFF\"," +
			"\"child_objects\":[{\"index\":5,\"trigger_status\":\"OFF\"}],\"req_objects\":[1,2,3]}]"), field);
		Func<int, string, JsonData> use = (id, status) => Data("{\"object_id\":" + id + ",\"status\":\"" + status + "\"}");

		// Trace: with 1 and 2 ON and 5 OFF, 3 is still OFF → false. Setting 3 ON → true, 1 OFF →
		// false. With 1 ON but 5 ON → false, since the child needs OFF.
		TriggerManager.Res_ReplcateTriggerObject(0, use(1, "ON"));
		TriggerManager.Res_ReplcateTriggerObject(0, use(2, "ON"));
		TriggerManager.Res_ReplcateTriggerObject(0, use(5, "OFF"));
		Assert.False(gate.IsOpenCondition());
		TriggerManager.Res_ReplcateTriggerObject(0, use(3, "ON"));
		Assert.True(gate.IsOpenCondition());
		TriggerManager.Res_ReplcateTriggerObject(0, use(1, "OFF"));
		Assert.False(gate.IsOpenCondition());
		TriggerManager.Res_ReplcateTriggerObject(0, use(1, "ON"));
		TriggerManager.Res_ReplcateTriggerObject(0, use(5, "ON"));
		Assert.False(gate.IsOpenCondition());
		Engine.NewScene();
	}

	[Fact]
	public void AUsesRelevantObjectsSwitchWithItAndAFailedUseChangesNothing()
	{
		Engine.NewScene();
		SetHero();
		try
		{
			// Before the field is set up, a use is kept in the map data for Initialize.
			RandomTile.ms_MapDataJson = Data("{\"objects\":[{\"object_id\":1,\"status\":\"OFF\"},{\"object_id\":2,\"status\":\"OFF\"}]}");
			// This use arrives before the field exists, so the lever reads ON only when Initialize
			// takes it from the map data.
			TriggerManager.Res_Trigger(0, Data("{\"usn\":\"2\",\"object_id\":1,\"status\":\"ON\"}"));
			GameObject field = Field();
			var lever = Put<TriggerObject>(field, 1, TriggerObjectTypes.LEVER);
			var gate = Put<TriggerObject>(field, 2, TriggerObjectTypes.GATE);
			TriggerManager.Initialize(RandomTile.ms_MapDataJson.GetArray("objects"), field);
			Assert.True(lever.IsSwitchOn);
			Assert.False(gate.IsSwitchOn);

			// Controls are paused first. A failed reply (result 1, no data) shows the hint bubble
			// and gives control back, while the gate stays as it was.
			PlayerControlManager.Pause();
			TriggerManager.Res_Trigger(1, null);
			Assert.Equal(new[] { "???? 왜 안열리지 ???" }, Bubbles());
			Assert.True(PlayerControlManager.IsControl);
			Assert.False(gate.IsSwitchOn);

			// The client's own use (usn 1) sets the lever OFF and switches the relevant gate ON,
			// so the gate starts opening.
			TriggerManager.Res_Trigger(0, Data("{\"usn\":\"1\",\"object_id\":1,\"status\":\"OFF\",\"relevants\":[{\"object_id\":2,\"status\":\"ON\"}]}"));
			Assert.False(lever.IsSwitchOn);
			Assert.True(gate.IsSwitchOn && Opening(gate));

			// Another player's use, in the reply's form, switches the relevants too.
			TriggerManager.Res_Trigger(0, Data("{\"usn\":\"2\",\"object_id\":1,\"status\":\"ON\",\"relevants\":[{\"object_id\":2,\"status\":\"OFF\"}]}"));
			Assert.True(lever.IsSwitchOn);
			Assert.False(gate.IsSwitchOn);
		}
		finally
		{
			RandomTile.ms_MapDataJson = null;
			ClearHero();
		}
	}

	[Fact]
	public void ATrapMissingTicksFiresOnceAndRealignsToItsGrid()
	{
		Engine.NewScene();
		ClientNet.InitNet();
		GameObject field = Field();
		Animation anim = Spear(field);
		float now = WebSocket.lobbyClient.GlobalTime;
		// "other" has no object on the field, so only spear_1 is kept. Its next_tick lies 5 s in
		// the past with a 2 s tick.
		TrapManager.Initialize(Data("{\"traps\":[{\"id\":\"other\",\"tick_time\":1,\"next_tick\":0},{\"id\":\"spear_1\",\"tick_time\":2,\"next_tick\":" + (now - 5f) + "}]}").GetArray("traps"), field);
		Assert.Single(TrapManager.ms_TimingTrpas);

		// One frame catches up: the trap fires once rather than once per missed tick, and its next
		// tick moves onto the 2 s grid.
		EngineLoop.RunFrame();
		float gTime = WebSocket.lobbyClient.GlobalTime;
		float next = TrapManager.ms_TimingTrpas[0].m_NextTick;
		// The missed ticks were at now-5, now-3, now-1: the next is now+1.
		Assert.InRange(next, now + 1f - 0.01f, now + 1f + 0.01f);
		Assert.True(next > gTime);
		Assert.True(anim.IsPlaying("start"));
		Engine.NewScene();
	}

	[Fact]
	public void ATornadoTrapRoamsAroundWhereItIsPlaced()
	{
		Engine.NewScene();
		GameObject go = new GameObject("tornado");
		// (10, 0, 10) is the point the tornado roams around.
		go.transform.position = new Vector3(10, 0, 10);
		TrapTornado tornado = go.AddComponent<TrapTornado>();
		// Six seconds at one unit a second: its targets lie within 3 of where it stood.
		Engine.Run(6f);
		Assert.True(tornado != null);
		Vector3 pos = go.transform.position;
		Assert.NotEqual(new Vector3(10, 0, 10), pos);
		Assert.InRange(pos.x, 7f, 13f);
		Assert.InRange(pos.z, 7f, 13f);
		Engine.NewScene();
	}

	[Fact]
	public void TheDoorHintShowsItsConditionsOnceInItsIgnoreWindow()
	{
		Engine.NewScene();
		try
		{
			GameObject field = Field();
			Put<TriggerObject>(field, 1, TriggerObjectTypes.KEY);
			Put<TriggerObject>(field, 2, TriggerObjectTypes.LEVER);
			var door = Put<TriggerObject>(field, 3, TriggerObjectTypes.GATE);
			TriggerManager.Initialize(Objects("[{\"object_id\":1,\"status\":\"OFF\"},{\"object_id\":2,\"status\":\"OFF\"}," +
				"{\"object_id\":3,\"status\":\"OFF\",\"req_objects\":[1,2]}]"), field);

			// The door needs key 1 and lever 2, so both hint lines are joined into one bubble.
			door.ShowOpenMethodString();
			Assert.Equal(new[] { "この扉に合う鍵が必要だ。\nこの扉はレバーを引けば開く。" }, Bubbles());
			// At 4.5 s a second call adds nothing. At 5.1 s the bubble is gone, and the next call
			// shows a new one.
			Engine.Run(4.5f);
			door.ShowOpenMethodString();
			Assert.Single(Bubbles());
			Engine.Run(0.6f);
			Assert.Empty(Bubbles());
			door.ShowOpenMethodString();
			Assert.Single(Bubbles());

			// A guide shows its translated text above its head for 5 s, and takes no use for 3 s.
			var guide = Put<GuideTriggerObject>(field, 9, TriggerObjectTypes.NONE, "head_dummy");
			guide.guideText = "문을 여는 장치를 찾아 작동시켜야돼.";
			EngineLoop.RunFrame();
			guide.OnTrigger();
			Assert.Contains("扉を開ける装置を探して動かさないと。", Bubbles());
			// The door's last bubble is still shown. At 2.9 s the guide takes no use, so the count
			// stays 2 (door and guide); at 3.1 s a new use adds a third.
			Engine.Run(2.9f);
			guide.OnTrigger();
			Assert.Equal(2, Bubbles().Length);
			Engine.Run(0.2f);
			guide.OnTrigger();
			Assert.Equal(3, Bubbles().Length);
		}
		finally
		{
			Engine.NewScene();
		}
	}
}
