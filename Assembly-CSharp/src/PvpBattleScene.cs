/*
 * Runs a PvP duel scene. SceneStart runs the base Initialize, subscribes to the duel response,
 * asks the socket to spawn the player and shows a wait indicator. The duel data arrives in
 * Res_DuelStart and is kept in a static field. InitScene starts the battle when that data is
 * already there; otherwise Res_DuelStart starts it through Instance. BattleManager reports an end
 * or a leave, a result toast follows, and hiding the toast loads the lobby, with CleanDungeonScene
 * passed to that load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Dalsanex.Net.Constants;
using fastJSON;
using UnityEngine;


public class PvpBattleScene : Scene
{
    static public PvpBattleScene Instance = null;
    /// <summary>
    /// Static so that Res_DuelStart, which is itself static, can store the data whether or not a
    /// scene instance exists. OnDestroy sets it back to null.
    /// </summary>
    public static JsonData ms_BattleData;

    public BattleManager m_BattleManager;
    private DungeonPanel m_DungeonPanel;
    private BattlePanel m_BattlePanel;
    private Transform m_BattleField;
    
    private void Awake()
    {
        Instance = this;
        DebugButton.Pop();
    }

    public override void SceneStart()
    {
        Initialize();
        // Res_DuelStart removes this handler again, so only the first RES_DUEL after the scene
        // starts is handled.
        WebSocket.SubscribeHandler(PacketIds.RES_DUEL, Res_DuelStart);
        ClientNet.webSocket.REQ_FieldPlayerSpawn(Vector3.zero);

        DungeonScene.PlayDungeonSound("World");

        // The wait indicator stays up until Res_DuelStart hides it.
        WaitPrgs.show(true);
        m_BattleManager.SetBattleField(m_BattleField);
        PlayerControlManager.ChangeCamera(CameraMode.Battle);
    }

    private void OnDestroy()
    {
        Instance = null;
        ms_BattleData = null;
    }

    public static void Res_DuelStart(A2XClientMessage msg)
    {
        ms_BattleData = msg.Data;
        WebSocket.UnsubscribeHandler(PacketIds.RES_DUEL, Res_DuelStart);
        if (Instance != null)
            Instance.BattleStart();

        WaitPrgs.hide();
    }

    protected override void InitScene()
    {
        InitBattleObject();
        InitBattleManager();
        CreateDungeonUIs();

        // The duel response may already have arrived before the assets were ready. If it has not,
        // Res_DuelStart starts the battle later through Instance.
        if (ms_BattleData != null)
            BattleStart();
    }


    private GameObject CreateObject(string path, Transform parent)
    {
        GameObject obj = GameObject.Instantiate(ResourceDB.GetResource(path)) as GameObject;
        obj.transform.parent = parent;
        obj.transform.localPosition = Vector3.zero;

        // The new object is named after the last path segment, so
        // "Prefabs/In_Asset/_BattlePos/pos" gives "pos".
        var temp = path.Split('/');
        obj.name = temp[temp.Length - 1];
        return obj;
    }

    private void InitBattleObject()
    {
        GameObject temp = GameObject.Find("Battle/Battle");
        // Without a Battle/Battle object, the battle field, camera dummy and battle camera setup
        // are all skipped.
        if (temp == null)
        {
            return;
        }

        m_BattleField = temp.transform;
        CreateObject("Prefabs/In_Asset/_Camera/P_Dummy", m_BattleField.transform.parent);
        CreateObject("Prefabs/In_Asset/_BattlePos/pos", m_BattleField);
        AssetBundleManager.RefreshShader(m_BattleField.gameObject);

        PlayerControlManager.InitBattleCamera();
    }

    private void InitBattleManager()
    {
        m_BattleManager = gameObject.AddComponent<BattleManager>();
        m_BattleManager.On_BattleEnd = OnBattleEnd;
        m_BattleManager.On_BattleLeave = OnBattleLeave;
    }


    private void CreateDungeonUIs()
    {
        m_DungeonPanel = DungeonPanel.Create();
        m_BattlePanel = BattlePanel.Create();
        m_BattlePanel.gameObject.SetActive(false);

        NGUIScene.ResetNGUI();
    }


    void BattleStart()
    {
        // The duel data itself and its mob_object_id entry both go to the manager's request.
        m_BattleManager.BattleRequest(ms_BattleData, ms_BattleData.GetInt("mob_object_id"));
        BattlePrepare();
    }

    private void BattlePrepare()
    {
        JsonData battleData = m_BattleManager.GetBattleData();
        BattleType battleType = BattleType.Pvp;

        m_BattleManager.PrepareBattle(battleType);
    }

    void OnBattleEnd(bool isWin)
    {
		var playerGroup = BattleManager.instance.GetGroup<PlayerGroup>();

        if (isWin)
        {
            // Each toast gets a coroutine that runs when the toast hides. Win and loss both lead
            // to ReturnToLobby.
            m_BattlePanel.ShowToast<ResultWin>(onHide_Complete_Win);
            PlayerHeros.Player.PlayVoice("BattleWin");
        }
        else
        {
            m_BattlePanel.ShowToast<ResultLose>(onHide_Complete_Lose);
            PlayerHeros.Player.PlayVoice("BattleLose");
        }
    }


    IEnumerator onHide_Complete_Win()
    {
        ReturnToLobby();
        yield return null;
    }

    IEnumerator onHide_Complete_Lose()
    {
        ReturnToLobby();
        yield return null;
    }

    public void ReturnToLobby()
    {
        // CleanDungeonScene goes to the lobby load as its callback, so the battle is torn down
        // during that load rather than here.
        AutoFade.LoadLevelWithLoadingScene(PLAYER_SCENE.Lobby.ToString(), 0, 1, 0, Color.black, CleanDungeonScene);
    }

    public void OnBattleLeave(BattleLeaveTypes leaveType)
    {
        // Every leave type counts as a loss, so it shows the loss toast and returns to the lobby.
        OnBattleEnd(false);
    }


    /// <summary>
    /// Runs once the lobby is loading, after this scene is gone; the battle's actors are released
    /// through its manager.
    /// </summary>
    public void CleanDungeonScene()
    {
		// The battle is released before its end-of-battle cleanup. The player's dungeon state and
		// the item, inventory and preload caches are cleared after that.
		m_BattleManager.ReleaseBattle();
		m_BattleManager.CleanEndBattle();
		PlayerHeros.EndDungeon();
        BattleGainItemUI.ClearCount();
        PlayerInventory.ClearCacheData();
        DungeonDataPreLoading.Clear();

        AudioLive.UnloadClips();
        // Resets the time scale to the debug multiplier, since a battle may have left it changed.
        Time.timeScale = 1 * PopDebug.DebugTimeScale;

        ClientNet.webSocket.REQ_Dungeon_Leave(DungeonScene.RECV_LeaveFieldService);
    }
}
