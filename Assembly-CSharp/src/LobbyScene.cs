using System.Collections.Generic;
using Dalsanex.Net.Constants;
using UnityEngine;

/// <summary>
/// The lobby scene; Instance is set while it is up. It puts up the lobby HUD, enters the lobby
/// service and shows what was queued for the return to the lobby (LobbyEnterSequence).
/// </summary>
public class LobbyScene : Scene
{
	public static LobbyScene Instance { get; private set; }

	// The field the player comes back from ("ScenarioField" after a quest).
	public static string m_PrevField = string.Empty;

	void Awake()
	{
		Instance = this;
		DebugButton.Pop();
		// The hero starts at the lobby's start, wherever the last map left it, before the lobby's triggers see it.
		PlayerHeros.Player.Position = transform.position;
		PlayerHeros.Player.Rotation = transform.rotation;
	}

	void OnDestroy()
	{
		if (Instance == this)
			Instance = null;
	}

	public override void SceneStart()
	{
		Initialize();
	}

	protected override void InitScene()
	{
		LobbyUIPanel panel = A2X_UI_Base.AddUI<LobbyUIPanel>("Prefabs/In_Asset/NGUI/Lobby/LobbyUIPanel");
		// Relogin keeps the UI root's child of this name.
		panel.gameObject.name = "LobbyUIPanel";
		CreateNpcs();
		EnterLobby();
	}

	/// <summary>
	/// The lobby's NPCs, one of each in the NPC data, with their name labels; each stands at the
	/// scene's spawn marker of its id (NPCSpawnArea), or at the origin without one.
	/// </summary>
	void CreateNpcs()
	{
		NPCSpawnArea[] areas = GetComponentsInChildren<NPCSpawnArea>(true);
		foreach (NPC_Info info in NPC_Data.InfoList)
		{
			NPCSpawnArea area = System.Array.Find(areas, a => a.m_Id == info.Id);
			CNPC npc = ActorManager.CreateNPC(info.Id, area != null ? area.transform : null);
			Label_Nickname.Create(npc);
		}
	}

	/// <summary>
	/// When the fade into the lobby has ended.
	/// </summary>
	public override void OnOpen()
	{
		ShowEnterSequence();
	}

	/// <summary>
	/// After a relogin (the socket was reconnected): the lobby service is entered again and the HUD
	/// refreshed.
	/// </summary>
	public void Relogin()
	{
		EnterLobby();
		LobbyUIPanel.instance.UpdateMonthPackage();
	}

	/// <summary>
	/// A result screen over the lobby has closed: the HUD and the name labels come back, then what
	/// was queued for the lobby shows.
	/// </summary>
	public void PopUp()
	{
		LobbyUIPanel.SetVisible(true);
		HasParent<CActor, Label_Nickname>.Show(true);
		ShowEnterSequence();
	}

	void EnterLobby()
	{
		// The lobby's users come with the reply (EntryLobby).
		ClientNet.webSocket.REQ_EnterService(ServiceTypes.LOBBY, (rcode, data) =>
		{
			if (rcode != 0)
				A2X.LogError("EnterService LOBBY : " + rcode);
		});
		GameEventManager.instance.ReqData();
		FriendManager.instance.Init();
		ChatManager.Initialize();
		LobbyUIPanel.instance.SetNpcProduce();
	}

	/// <summary>
	/// The rank-up a result queued (curRank to nextRank), then the cleared quest's dialogue in town.
	/// Each is shown once.
	/// </summary>
	void ShowEnterSequence()
	{
		Dictionary<string, object> meta = UI_Utill.LobbyEnterSequence.meta;
		if (meta.ContainsKey("curRank") && meta.ContainsKey("nextRank"))
		{
			PopRankUp.Pop((int)meta["curRank"], (int)meta["nextRank"]);
			meta.Remove("curRank");
			meta.Remove("nextRank");
		}

		if (meta.ContainsKey("Quest_Clear_Town"))
		{
			QuestInfo info = QuestData.GetData((string)meta["Quest_Clear_Town"]);
			meta.Remove("Quest_Clear_Town");
			if (info != null)
				PopScenarioScript.Pop(info, "Clear");
		}
	}

	/// <summary>
	/// The NPC of that id standing in the lobby, or null.
	/// </summary>
	public static CNPC GetNpc(string npcId)
	{
		return CActor.AllActorList.Find(a => a is CNPC && a.Status != null && a.Status.ID == npcId) as CNPC;
	}

	/// <summary>
	/// Into the map mapId: the dungeon service is entered, its reply is the map data, and the map's
	/// scene loads with its battle scene, the monster models and the other players.
	/// </summary>
	public static void GoToDungeon(string mapId)
	{
		MapInfo map = MapData.GetData(mapId);
		if (map == null)
		{
			A2X.LogError("GoToDungeon : no map " + mapId);
			return;
		}

		ClientNet.webSocket.REQ_EnterService(ServiceTypes.Dungeon, (rcode, data) =>
		{
			if (rcode != 0)
			{
				ClientNet.popErrorMsgBox(rcode);
				return;
			}

			RandomTile.ms_MapDataJson = data;
			DungeonData.guild_plrs = data.GetArray("guild_plrs");
			DungeonScene.ms_MapInfo = map;
			// The lobby's players stay behind; the field's come with the map.
			OtherPlayerManager.instance.ClearOtherUsers_LobbyToDungeon();

			AutoFade.LoadLevelWithLoadingScene(map.SceneName, 0f, 1f, 0f, Color.black);
			// Read by the loading scene, so set after the load call.
			LoadingScene.ms_MapInfo = map;
			if (!map.BattleSceneName.IsNullOrEmpty())
				LoadingScene.AddAdditiveScene(map.BattleSceneName);
			LoadingScene.AddLoadingInterface(DungeonDataPreLoading.Create());
			LoadingScene.AddLoadingInterface(OtherPlayerManager.instance);
		}, map.Id);
	}

	/// <summary>
	/// Debug: into the PvP battle scene, which waits for the server's duel.
	/// </summary>
	public static void TestGoToPvpDungeon()
	{
		ClientNet.webSocket.REQ_EnterService(ServiceTypes.Dungeon, (rcode, data) =>
		{
			if (rcode != 0)
			{
				ClientNet.popErrorMsgBox(rcode);
				return;
			}
			AutoFade.LoadLevelWithLoadingScene("PvpBattleScene", 0f, 1f, 0f, Color.black);
		});
	}
}
