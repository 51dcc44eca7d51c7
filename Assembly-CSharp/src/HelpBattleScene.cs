using System.Collections;
using System.Collections.Generic;

using fastJSON;
using Dalsanex.Net.Constants;

using UnityEngine;
using UnityEngine.SceneManagement;


public class HelpBattleScene:Scene
{
    // =========================================================================
    // Variables
    // =========================================================================

    public static BattleHelpRequest ms_HelpRequest;
    /// <summary>
    /// Map data returned by the help acceptance; cleared in OnDestroy.
    /// </summary>
    public static JsonData ms_MapDataJson;
    /// <summary>
    /// Duel start data. If it is already set when InitScene runs, the battle starts at once;
    /// otherwise Res_DuelStart sets it and starts the battle.
    /// </summary>
    public static JsonData ms_BattleData;

    public BattleManager m_BattleManager = null;

    private DungeonPanel m_DungeonPanel;
    private BattlePanel m_BattlePanel;

    private Transform m_BattleField = null;

    public static HelpBattleScene Instance = null;
    /// <summary>
    /// Name of the scene that was active when help was accepted; it decides where Return sends the
    /// player.
    /// </summary>
    public static string ms_PrevSceneName = string.Empty;

    private bool IsEnterFromLobby { get; set; }

    
    // =========================================================================
    // MonoBehaviour Functions
    // =========================================================================

    void Awake()
    {
        bool isEnterFromLobby = true;
        DebugButton.Pop();
        Instance = this;
        // Comparing with the local true leaves the Contains result unchanged: a previous scene
        // with "Lobby" in its name gives true, and any other name gives false.
        IsEnterFromLobby = ms_PrevSceneName.Contains("Lobby") == isEnterFromLobby;
    }

    public override void SceneStart()
    {
        Initialize();

        // Waits for the server's duel replies after spawning: the request's answer, then the duel
        // start, which unsubscribes both.
        WebSocket.SubscribeHandler(PacketIds.REQ_DUEL_START, Res_DuelStart);
        WebSocket.SubscribeHandler(PacketIds.REQ_DUEL_REQUEST, Res_DuelRequst);

        ClientNet.webSocket.REQ_FieldPlayerSpawn(Vector3.zero, null);
        // The wait indicator stays up until one of the duel handlers hides it.
        WaitPrgs.show( true, false);

        PlayerControlManager.ChangeCamera( CameraMode.Battle );
    }
        
    void OnDestroy()
    {
        Instance = null;
        ms_MapDataJson = null;
        ms_BattleData = null;
        // Statics are reset so that a later help request starts from empty state.
        ms_PrevSceneName = string.Empty;
    }

    // =========================================================================
    // Functions
    // =========================================================================

    /// <summary>
    /// A friend asks for help (a push of the lobby socket): on OK the player joins the friend's
    /// field on its map, and the help battle loads over the scene the player is in, which it
    /// returns to.
    /// </summary>
    public static void RecvHelpRequest(JsonData request)
    {
        PopTitleMsgBox.Pop(string.Empty, LM.Tr("KEY_HelpRequestMsg", request.GetString("nick_name")), PopTitleMsgBox.MT_OK_CANCEL, (obj) =>
        {
            ClientNet.webSocket.REQ_Accpet_Help(request.GetString("field_server_key"), request.GetInt("field_id"), request.GetString("usn"), request.GetString("map_id"), (rcode, data) =>
            {
                if (rcode != 0)
                {
                    ClientNet.popErrorMsgBox(rcode);
                    return;
                }

                // Stored in statics before the scene change because the new instance reads them in
                // Awake and InitScene.
                ms_HelpRequest = new BattleHelpRequest { help_gender = request.GetString("gender"), help_jobid = request.GetString("job_id") };
                ms_MapDataJson = data;
                ms_PrevSceneName = SceneManager.GetActiveScene().name;
                WebSocket.lobbyClient.EnterService(ServiceTypes.Dungeon);

                AutoFade.LoadLevelWithLoadingScene("HelpBattleScene", 0.0f, 1.0f, 0.0f, Color.black);
            });
        }, null);
    }

    public void Res_DuelStart( A2XClientMessage msg )
    {
        HelpBattleScene.ms_BattleData = msg.Data;
        // Both handlers are removed once the duel starts, so later packets with these ids no
        // longer reach this scene.
        WebSocket.UnsubscribeHandler(PacketIds.REQ_DUEL_START, Res_DuelStart);
        WebSocket.UnsubscribeHandler(PacketIds.REQ_DUEL_REQUEST, Res_DuelRequst);
        BattleStart();
        WaitPrgs.hide();
    }

    public void Res_DuelRequst( A2XClientMessage msg )
    {
        // The request reply is handled only once. On an error code, the start handler is also
        // dropped and pressing OK returns the player to where they came from.
        WebSocket.UnsubscribeHandler(PacketIds.REQ_DUEL_REQUEST, Res_DuelRequst);
                
        if( msg.ReturnCode != 0 )
        {
            WebSocket.UnsubscribeHandler(PacketIds.REQ_DUEL_START, Res_DuelStart);
            PopTitleMsgBox.Pop(string.Empty, LocalizeManager.GetErrorString(msg.ReturnCode, string.Empty), PopTitleMsgBox.MT_OK, (obj) =>
            {
                Return();
            }, null );
        }

        WaitPrgs.hide();
    }

    protected override void InitScene()
    {
        InitBattleObject();

        InitBattleManager();

        CreateDungeonUIs();

        if( ms_BattleData != null )
        {
            BattleStart();
        }
    }


    private GameObject CreateObject(string path, Transform parent)
    {
        var go = Instantiate(ResourceDB.GetResource(path)) as GameObject;

        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;

        // The object is named after the last path segment; for example,
        // "Prefabs/In_Asset/_BattlePos/pos" gives "pos".
        string[] items = path.Split('/');
        go.name = items[items.Length - 1];

        return go;
    }

    private void InitBattleObject()
    {
        var battle = GameObject.Find("Battle/Battle");
        // Without a Battle/Battle object, m_BattleField stays null and neither the camera dummy
        // nor the battle positions are created.
        if (battle == null)
        {
            return;
        }

        m_BattleField = battle.transform;

        CreateObject("Prefabs/In_Asset/_Camera/P_Dummy", m_BattleField.transform.parent );
        CreateObject("Prefabs/In_Asset/_BattlePos/pos", m_BattleField);

        AssetBundleManager.RefreshShader(m_BattleField.gameObject);

        PlayerControlManager.InitBattleCamera();
    }

    private void InitBattleManager()
    {
        m_BattleManager = gameObject.AddComponent<BattleManager>();

        // Both battle end and battle leave are routed back here, where the return path is chosen.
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

    private void BattleStart()
    {
        // The mob object id is read from the same duel data.
        m_BattleManager.BattleRequest(ms_BattleData,ms_BattleData.GetInt("mob_object_id"));
        BattlePrepare();
    }

    private void BattlePrepare()
    {
        JsonData userInfo = m_BattleManager.GetBattleData();

        DungeonScene.PlayDungeonSound("Battle");

        m_BattleManager.SetBattleField(m_BattleField);

        var battleType = BattleType.Helper;

        m_BattleManager.PrepareBattle(battleType);
    }

    private void OnBattleEnd(bool isWin)
    {
        BattleGroup playerGroup = BattleManager.instance.GetGroup<PlayerGroup>();

        if (isWin)
        {
            m_BattlePanel.ShowToast<ResultWin>(onHide_Complete_Win);

            // On a win only surviving members speak; on a loss every member with an actor plays
            // its voice.
            foreach( var battler in playerGroup.m_BattleMembers )
            {
                if( battler != null && battler.Actor != null && battler.IsDied == false )
                    battler.Actor.PlayVoice( "BattleWin", -1 );
            }
        }
        else
        {
            m_BattlePanel.ShowToast<ResultLose>(onHide_Complete_Lose);

            foreach (var battler in playerGroup.m_BattleMembers)
            {
                if (battler != null && battler.Actor != null )
                    battler.Actor.PlayVoice("BattleLose", -1);
            }
        }
    }

    private IEnumerator onHide_Complete_Win()
    {
        if (BattleManager.instance.m_HelpGachaData != null)
        {
            PopHelpResult checkResult = PopHelpResult.Pop(BattleManager.instance.m_HelpGachaData);
            // Waits frame by frame until the popup object is destroyed, because Unity's equality
            // reports destroyed objects as null.
            while (checkResult != null)
            {
                yield return null;
            }

            // Cleared after the popup has closed.
            BattleManager.instance.m_HelpGachaData = null;
        }

        Return();
    }

    private IEnumerator onHide_Complete_Lose()
    {
        Return();
        yield return null;
    }

    private void Return()
    {
        // A lobby entry goes back to the lobby; any other previous scene leads back into the
        // dungeon the player left.
        if (IsEnterFromLobby)
        {
            ReturnToLobby();
        }
        else
        {
            ReturnToDungeon_Step1();
        }
    }

    private void ReturnToLobby()
    {
        AutoFade.LoadLevelWithLoadingScene("Lobby", 0.0f, 1.0f, 0.0f, Color.black, () =>
        {
            // Cleanup runs in the load callback with the lobby flag set, so dungeon preload data,
            // gained item counts and inventory cache are cleared as well.
            CleanDungeonScene( true );

            ClientNet.webSocket.REQ_Dungeon_Leave(DungeonScene.RECV_LeaveFieldService);
        });
    }

    private void ReturnToDungeon_Step1()
    {
        // The first of two steps: leave this dungeon service and, on success, re-enter the stored
        // field with an empty usn and the saved map id. A failed leave does nothing further.
        ClientNet.webSocket.REQ_Dungeon_Leave((int rcode, JsonData data) =>
        {
            if (rcode == 0)
            {
                var fieldServerKey = ClientNet.webSocket.EnterFieldServerKey;
                var fieldID = ClientNet.webSocket.EnterFieldId;
                ClientNet.webSocket.REQ_Accpet_Help(fieldServerKey, fieldID, string.Empty, DungeonScene.ms_MapInfo.Id, ReturnToDungeon_Step2);
            }
        });
    }

    private void ReturnToDungeon_Step2(int rcode, JsonData data)
    {
        // The returned map data is marked as a return from help before the dungeon scene loads.
        RandomTile.ms_MapDataJson = data;
        RandomTile.AddClientInfoToMapInfo("is_return_from_help", true);

        // 서비스 이동
        WebSocket.lobbyClient.EnterService(ServiceTypes.Dungeon);

        // 씬 이동.
        AutoFade.LoadLevelWithLoadingScene( DungeonScene.ms_MapInfo.SceneName, 0,1,0, Color.black, () =>
        {
            CleanDungeonScene( false );
        } );
        
        // The loading scene gets the map info, the map's battle scene as an additive scene when
        // one is named, and the dungeon data and other-player preloaders.
        LoadingScene.ms_MapInfo = DungeonScene.ms_MapInfo;

        if ( !DungeonScene.ms_MapInfo.BattleSceneName.IsNullOrEmpty())
        {
            LoadingScene.AddAdditiveScene(DungeonScene.ms_MapInfo.BattleSceneName);
        }        

        LoadingScene.AddLoadingInterface(DungeonDataPreLoading.Create());
        LoadingScene.AddLoadingInterface(OtherPlayerManager.instance);
    }

    void OnBattleLeave(BattleLeaveTypes leaveType)
    {
        System.Action on_ReturnAction = null;
        if (IsEnterFromLobby)
        {
            on_ReturnAction = ReturnToLobby;
        }
        else
        {
            on_ReturnAction = ReturnToDungeon_Step1;
        }

        // DungeonExit returns at once, Die shows a message first and returns from its callback,
        // and any other leave type does nothing here.
        if (leaveType == BattleLeaveTypes.DungeonExit)
        {            
            on_ReturnAction();
        }
        else if( leaveType == BattleLeaveTypes.Die )
        {
            PopTitleMsgBox pop = PopTitleMsgBox.Pop(string.Empty, LM.Tr("KEY_HelperDieMsg"), "MT_OK", (obj) =>
            {
                on_ReturnAction();
            }, null);
        }
    }

    private void CleanDungeonScene(bool isReturnLobby)
    {
        // Releases and ends the battle before the heroes leave the dungeon.
        m_BattleManager.ReleaseBattle();

        m_BattleManager.CleanEndBattle();

        PlayerHeros.EndDungeon();

        if (isReturnLobby)
        {
            DungeonDataPreLoading.Clear();
            BattleGainItemUI.ClearCount();
            PlayerInventory.ClearCacheData();
        }

        AudioLive.UnloadClips();

        // Restores normal speed scaled by the debug factor; with a debug scale of 2, time runs at
        // 1.0 × 2 = 2.
        Time.timeScale = 1.0f * PopDebug.DebugTimeScale;
    }
}
