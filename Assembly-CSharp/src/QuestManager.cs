/*
 * Keeps the client's quest state in static fields and caches, and runs automatic play on the
 * singleton instance. Server replies to chapter and quest-list requests are read item by item from
 * JsonData into RecvSceneOpenInfo or RecvQuestInfo lists, which are cached per chapter or scene
 * id. Lookups such as GetSceneOpenInfo and GetQuestInfo(scene_id, quest_id) read only these
 * caches, so they return null until a request has filled them. StartQuest, QuestEnd, QuestComplete
 * and QuestRetire take a run from start to result, recording the current quest and a snapshot of
 * player stats. The auto-play methods run coroutines and register event listeners tagged "autoQ",
 * and StopAutoQuest stops those coroutines and removes those listeners together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using fastJSON;

/// <summary>
/// Static members hold the shared quest state. Instance members start coroutines, so static code
/// has to reach them through instance.
/// </summary>
public class QuestManager : MonoSingleton<QuestManager>
{
    private static QuestInfo                        _curQuestInfo;
    /// <summary>
    /// The server's record of the quest last started. StartQuest sets it, and QuestComplete tests
    /// it for null before it looks for a clear scenario.
    /// </summary>
    public static RecvQuestInfo                     m_progressQuestInfo;
    /// <summary>
    /// QuestEnd reads isComplete() on this value to choose between completing and retiring the
    /// quest.
    /// </summary>
    private static RecvQuestInfoFromG            _progressQuestInfoFromG;

    /// <summary>
    /// The current quest's static data. StartQuest sets it, and QuestComplete and QuestRetire read
    /// its Id.
    /// </summary>
    public  static QuestInfo                        m_curQuestInfo
    {
        get{
            return _curQuestInfo;
        }
        set{
            if( _curQuestInfo != value ){
                _curQuestInfo = value;
            }else
                _curQuestInfo = value;
        }
    }   
    
    /// <summary>
    /// Each assignment also refreshes FieldQuestPanel when that panel exists, so assign this value
    /// only once it is complete.
    /// </summary>
    public  static RecvQuestInfoFromG            m_progressQuestInfoFromG{
        get{
            return _progressQuestInfoFromG;
        }
        set{
            _progressQuestInfoFromG = value;
            if( FieldQuestPanel.Inst != null )
                FieldQuestPanel.Inst.SetData();
        }
    }   
	
	/// <summary>
	/// Maps a chapter id to its scene-open entries. GetSceneOpenInfoList fills it, and
	/// GetSceneOpenInfo reads it.
	/// </summary>
	private static Dictionary<string, List<RecvSceneOpenInfo>>          m_chapterSceneOpenInfoList = new Dictionary<string, List<RecvSceneOpenInfo>>();
	/// <summary>
	/// Maps a scene id to its quest records. GetQuestList replaces a whole entry, and
	/// SetSingleQuestInfo changes one record inside an entry.
	/// </summary>
	private static Dictionary<string, List<RecvQuestInfo>>              m_sceneQuestInfoList = new Dictionary<string, List<RecvQuestInfo>>();
    /// <summary>
    /// EventQuestPreload appends the "Event" chapter entries here. While this list is empty,
    /// GetOpendEventQuest returns null.
    /// </summary>
    private static List<RecvSceneOpenInfo>                              m_chapterEventOpenList = new List<RecvSceneOpenInfo>();
    /// <summary>
    /// Maps an event chapter id to its quest records. eSceneQuestPreload fills it, and
    /// GetOpendEventQuest searches it.
    /// </summary>
    private static Dictionary<string, List<RecvQuestInfo>>              m_eventQuestInfoList = new Dictionary<string, List<RecvQuestInfo>>();

    // For StatusChange
    public static int SaveGold = 0;
    /// <summary>
    /// SaveStat fills these fields when a quest starts.
    /// </summary>
    public static int SaveElitePoint = 0;
    public static int SaveAccountEXP = 0;
    /// <summary>
    /// Holds the Status.Clone() result of each party member present when SaveStat ran. SaveStatus
    /// exposes it.
    /// </summary>
    private static List<CStatus> m_saveStatus = new List<CStatus>();
	
	/// <summary>
	/// Clears only the chapter and scene caches, so the next GetSceneOpenInfoList or GetQuestList
	/// call sends a request again. The event caches and the current quest are left as they are.
	/// </summary>
	public static void ClearAllData()
	{
		m_chapterSceneOpenInfoList.Clear();
        m_sceneQuestInfoList.Clear();
	}
	
	// 처음에 이벤트 퀘스트 하나 있는지 여부 판단을 위해서 데이터를 미리 모두 받아본다.
	public static void EventQuestPreload( Action onRecv = null )
	{
		// Drops the event quest records here, before the "Event" chapter list is requested again.
		m_eventQuestInfoList.Clear();
		ClientNet.webServer.REQ_QuestChapterList("Event", (rcode, data)=>
        {
            // On a nonzero rcode nothing is parsed and onRecv is never called, so a caller waiting
            // on it gets no callback.
            if (rcode != 0)
                return;
			
			for(int i = 0; i < data.Count; i++)
			{
				JsonData customData = data[ i ] as JsonData;
				if( customData == null )
					continue;
				RecvSceneOpenInfo _data = new RecvSceneOpenInfo();
				customData.FillObject( _data );
				m_chapterEventOpenList.Add(_data);
			}

            // A static lambda cannot start a coroutine, so it goes through the singleton instance.
            instance.GetAllSceneQuest( m_chapterEventOpenList, onRecv );
		}, false);
	}
    /// <summary>
    /// Starting a coroutine needs the MonoBehaviour, which is why this method is an instance
    /// method.
    /// </summary>
    void GetAllSceneQuest( List<RecvSceneOpenInfo> dataParse, Action onRecv )
    {
        StartCoroutine( eSceneQuestPreload(dataParse, onRecv) );
    }
    /// <summary>
    /// Requests the quests of each active chapter one at a time and waits on isRecv before moving
    /// to the next. Because of this, the callback's captured i still names the right entry when the
    /// callback runs. Example: for entries A (active), B (inactive) and C (active), two requests go
    /// out, first A and then C. onRecv runs once, after the loop ends.
    /// </summary>
    IEnumerator eSceneQuestPreload( List<RecvSceneOpenInfo> dataParse, Action onRecv )
    {
        int i;
        for( i = 0; i < dataParse.Count; i++ )
        {
            if (dataParse[i].is_active)
            {
                bool isRecv = false;
                ClientNet.webServer.REQ_QuestList(dataParse[i].id, (rcode, data) =>
                {
                    if (rcode != 0)
                    {
                        // A failed reply still sets the flag, so the loop does not wait forever.
                        // That chapter simply gets no entry.
                        isRecv = true;
                        return;
                    }

                    List<RecvQuestInfo> _dataParse = new List<RecvQuestInfo>();
                    for (int j = 0; j < data.Count; j++)
                    {
                        JsonData customData = data[j] as JsonData;
                        if (customData == null)
                            continue;
                        RecvQuestInfo _data = new RecvQuestInfo();
                        customData.FillObject(_data);
                        _dataParse.Add(_data);
                    }

                    // A chapter that was loaded before has its list replaced, not merged.
                    if (m_eventQuestInfoList.ContainsKey(dataParse[i].id))
                    {
                        m_eventQuestInfoList[dataParse[i].id] = _dataParse;
                    }
                    else
                    {
                        m_eventQuestInfoList.Add(dataParse[i].id, _dataParse);
                    }

                    isRecv = true;

                }, false);


                while (isRecv == false) yield return null;
            }
        }

        if( onRecv != null )
            onRecv();
        yield return null;
    }
    
	/// <summary>
	/// On a cache hit, onRecv is called at once and no request is sent. On a miss, onRecv runs only
	/// after a successful reply, and never runs on an error.
	/// </summary>
	public static void GetSceneOpenInfoList( string chapter_id, Action onRecv )
	{
		if( m_chapterSceneOpenInfoList.ContainsKey( chapter_id ) )
        {
            if (onRecv != null)
                onRecv();
			return;
        }
		
		ClientNet.webServer.REQ_QuestChapterList(chapter_id, (rcode,data)=>{
            if (rcode != 0)
                return;
			
			List<RecvSceneOpenInfo> _dataParse = new List<RecvSceneOpenInfo>();
			for(int i = 0; i < data.Count; i++)
			{
				JsonData customData = data[ i ] as JsonData;
				if( customData == null )
					continue;
				RecvSceneOpenInfo _data = new RecvSceneOpenInfo();
				customData.FillObject( _data );
				_dataParse.Add(_data);
			}
			
			// Checks the key again, because another request for the same chapter may have filled
			// it before this reply arrived. Dictionary.Add would throw on a duplicate key.
			if( m_chapterSceneOpenInfoList.ContainsKey( chapter_id ) )
                m_chapterSceneOpenInfoList[ chapter_id ] = _dataParse;
			else
				m_chapterSceneOpenInfoList.Add( chapter_id, _dataParse );
			
            if( onRecv != null )
                onRecv();
		}, true);
	}
    /// <summary>
    /// A linear search that returns the first entry with a matching id. It returns null when the
    /// chapter is not cached or no entry matches.
    /// </summary>
    public static RecvSceneOpenInfo GetSceneOpenInfo( string chapter_id, string scene_id )
    {
        if (!m_chapterSceneOpenInfoList.ContainsKey(chapter_id)){
            A2X.Log("no key : " + chapter_id);
            return null;
        }

        List<RecvSceneOpenInfo> _list = m_chapterSceneOpenInfoList[chapter_id];
        for (int j = 0; j < _list.Count; j++)
        {
            if (_list[j].id == scene_id)
                return _list[j];
        }
        return null;
    }
    public static List<CStatus> SaveStatus { get { return m_saveStatus; } }
    /// <summary>
    /// Records gold, elite points, EXP and party status before a run. StartQuest calls it once the
    /// server has accepted the start.
    /// </summary>
    public static void SaveStat()
    {
        SaveAccountEXP = PlayerHeros.EXP;
        SaveElitePoint = PlayerHeros.ElitePoint ;
        SaveGold = PlayerHeros.Gold;

        m_saveStatus.Clear();
        // Empty party slots are skipped, so this list can be shorter than PlayMember and its
        // indexes need not match the slots.
        for (int i = 0; i < PlayerHeros.PlayMember.Length; ++i )
        {
            if( PlayerHeros.PlayMember[i] != null )
                m_saveStatus.Add(PlayerHeros.PlayMember[i].Status.Clone());
        }
    }
	/// <summary>
	/// On success the order of steps is: remember the quest id, snapshot the stats, clear the HUD
	/// counters, merge the reply's quest into the scene cache, apply the reply's item deletions,
	/// set the current quest and progress, and then call back. On failure only the callback runs.
	/// </summary>
	public static void StartQuest( QuestInfo info, Action<int, JsonData> On_Recv = null )
	{
        ClientNet.webServer.REQ_QuestStart(info.Id, (rcode, data) =>
        {
            if (rcode != 0)
            {
                if( On_Recv != null )
                    On_Recv(rcode, data);
                return;
            }

            // GetNextQuestInfo and GetLastPlayQuestInfo read this key later.
            ExtendPlayerPrefs.SetString("lastPlayQuestID", info.Id);

            SaveStat();
            // A new quest's run starts its HUD's gains at 0 (Next or Retry come here without leaving the dungeon).
            BattleGainItemUI.ClearCount();

            // The reply's "quest" object goes into the cached list for the quest's scene. The
            // record SetSingleQuestInfo returns becomes m_progressQuestInfo.
            JsonData quest = (JsonData)data["quest"];
            RecvQuestInfo recv = SetSingleQuestInfo( info.SceneId, quest );

            UI_Utill.MakeDeleteItemList( data, true);

            m_curQuestInfo = info;
            m_progressQuestInfo = recv;
            // is_new is cleared on the local record once the confirm reply arrives. rcode1 is not
            // checked.
            if( recv != null && recv.is_new ){
                ClientNet.webServer.REQ_QuestConfirm(info.Id, (rcode1, data1) => {
                  recv.is_new = false;
                });
            }

            // A failed start calls back too, with its rcode and nothing set up.
            if( On_Recv != null )
                On_Recv(rcode, data);
        });
	}

    /// <summary>
    /// Reports objective i by its Type, SubType and Id, so i must be a valid index into
    /// info.Objectives. Unlike StartQuest, a failed reply gives no callback.
    /// </summary>
    public static void UpdateQuest( QuestInfo info, int i, Action<int, JsonData> On_Recv = null )
    {
        ObjectiveInfo data = info.Objectives[i];
        ClientNet.webServer.REQ_QuestUpdate(info.Id, data.Type, data.SubType, data.Id, (rcode, data1) => 
        {
            if (rcode != 0)
                return;

            if( On_Recv != null )
                On_Recv(rcode, data1);
        });
    }
    
    /// <summary>
    /// Starts from the last played quest id, or "QS_0001" when none is stored. It moves to the
    /// quest after it when GetNextQuest finds one, and otherwise keeps the stored id. It then
    /// resolves that quest's scene and chapter.
    /// </summary>
    public static void GetNextQuestInfo( ref string ChapterID,  ref string SceneID, ref string QuestID )
    {
        QuestID = ExtendPlayerPrefs.GetString("lastPlayQuestID", "QS_0001");

        QuestInfo info = QuestData.GetNextQuest(QuestID);
        if (info != null)
        {
            QuestID = info.Id;
        }

        GetQuestInfo(QuestID, ref ChapterID, ref SceneID);
    }

    /// <summary>
    /// Resolves the scene and chapter of the stored quest id without moving to the next quest.
    /// </summary>
    public static void GetLastPlayQuestInfo( ref string ChapterID,  ref string SceneID, ref string QuestID ){
        QuestID = ExtendPlayerPrefs.GetString("lastPlayQuestID", "QS_0001");
        GetQuestInfo(QuestID, ref ChapterID, ref SceneID);
    }

    /// <summary>
    /// The scene comes from the quest's static data, and the chapter is then looked up from that
    /// scene.
    /// </summary>
    public static void GetQuestInfo( string QuestID,  ref string ChapterID,  ref string SceneID ){
        QuestInfo Info = QuestData.GetData(QuestID);
        SceneID = Info.SceneId;
        ChapterID = QuestChapterData.GetChapterID(SceneID);
    }
    
    /// <summary>
    /// With isForceRecv, the cached entry is dropped first, so a request is always sent. If that
    /// request fails, the scene stays uncached. Without isForceRecv, a cached scene calls onRecv at
    /// once. showPrgs is passed through to the request.
    /// </summary>
    public static void GetQuestList( string scene_id, Action onRecv, bool showPrgs = true, bool isForceRecv = false )
    {
        if( isForceRecv )
        {
            if( m_sceneQuestInfoList.ContainsKey( scene_id ) )
                m_sceneQuestInfoList.Remove( scene_id );
        }else
        {
            if( m_sceneQuestInfoList.ContainsKey( scene_id ) )
            {
                if( onRecv != null )
                    onRecv();
                return;
            }
        }
        
        ClientNet.webServer.REQ_QuestList(scene_id, (rcode, data) => {
            if (rcode != 0)
                return;
            
            List<RecvQuestInfo> _dataParse = new List<RecvQuestInfo>();
            for(int i = 0; i < data.Count; i++)
            {
                JsonData customData = data[ i ] as JsonData;
                if( customData == null )
                    continue;
                RecvQuestInfo _data = new RecvQuestInfo();
                customData.FillObject( _data );
                _dataParse.Add(_data);
            }
            
            // Checks the key again, as in GetSceneOpenInfoList, so that Add cannot throw if a
            // reply for the same scene came in first.
            if( m_sceneQuestInfoList.ContainsKey( scene_id ) )
                m_sceneQuestInfoList[ scene_id ] = _dataParse;
            else
                m_sceneQuestInfoList.Add( scene_id, _dataParse );

            if( onRecv != null )
                onRecv();
            
        }, showPrgs );
    }
    /// <summary>
    /// Parses one quest record and merges it into its scene's cache. Example: with the cache
    /// holding [Q1, Q2], an incoming Q2 replaces index 1, and an incoming Q3 ends the loop with i
    /// == 2 == Count and is appended. A scene with no cache entry gets a new list holding just this
    /// record.
    /// </summary>
    public static RecvQuestInfo SetSingleQuestInfo(string scene_id, JsonData data)
    {
        RecvQuestInfo _data = new RecvQuestInfo();
        data.FillObject( _data );

        List<RecvQuestInfo> _list = null;
        if( m_sceneQuestInfoList.ContainsKey( scene_id ) ) {
            _list = m_sceneQuestInfoList[ scene_id ];
            int i;
            // The first entry with the same quest_id is replaced.
            for(i = 0; i < _list.Count; i++) {
                
                if( _list[i].quest_id == _data.quest_id ) {
                    
                    _list[i] = _data;
                    break;
                }
            }
            
            // Only a quest not in the list yet is added.
            if( i == _list.Count ) {
                _list.Add(_data);
            }
        } else {
            _list = new List<RecvQuestInfo>();
            m_sceneQuestInfoList.Add( scene_id, _list );
            _list.Add(_data);
        }
        return _data;
    }
    /// <summary>
    /// Reads the cache only. It returns null when the scene was never loaded or no record has that
    /// quest_id.
    /// </summary>
    public static RecvQuestInfo GetQuestInfo( string scene_id, string quest_id )
    {
        if (!m_sceneQuestInfoList.ContainsKey(scene_id)){
            A2X.Log("no key : " + scene_id);
            return null;
        }

        List<RecvQuestInfo> _list = m_sceneQuestInfoList[scene_id];
        for (int i = 0; i < _list.Count; i++)
        {
            if (_list[i].quest_id == quest_id)
                return _list[i];
        }
        return null;
    }

    /// <summary>
    /// When a "Clear_Pre" scenario opens, the completion request waits until the "PopScenarioScript
    /// destroy" event. The listener removes itself first, so it acts only once. With no scenario,
    /// the request goes out at once. On success, both paths track analytics and show the result
    /// popup.
    /// </summary>
    public static void QuestComplete()
    {
        PopScenarioScript cs = null;
        // 퀘스트에 클리어 대사가 있을 경우
        if ( m_progressQuestInfo != null)
        {
            cs = PopScenarioScript.Pop(m_curQuestInfo, "Clear_Pre", null);
        }

        if (cs != null)
        {
            // The same completion request is used in both branches. The only difference is whether
            // it waits for the scenario popup to close.
            EventManager.addEventListener("PopScenarioScript destroy", delegate (ZEvent e)
            {
                EventManager.removeEventListener(e);

                ClientNet.webServer.REQ_QuestComplete(m_curQuestInfo.Id, (rcode, data) =>
                {
                    if (rcode != 0)
                        return;
                        
                    AnalyticsTJ.TrackEvent("QuestID", "Final", m_curQuestInfo.Id, 1);
                    AnalyticsTJ.TrackEvent("FirstUser", "Quest", m_curQuestInfo.Id, 1);

                    PopQuestResult.Pop(data);
                }
                );
            });
        }
        else
        {
            ClientNet.webServer.REQ_QuestComplete(m_curQuestInfo.Id, (rcode, data) =>
            {
                if (rcode != 0)
                    return;

                AnalyticsTJ.TrackEvent("QuestID", "Final", m_curQuestInfo.Id, 1);
                AnalyticsTJ.TrackEvent("FirstUser", "Quest", m_curQuestInfo.Id, 1);

                PopQuestResult.Pop(data);
            });
        }
    }

	/// <summary>
	/// With no current quest, nothing is sent to the server: the dungeon is left or the game
	/// returns to the lobby, whichever scene instance exists. Otherwise the give-up request is
	/// sent, and its reply goes to PopQuestRetire without an rcode check.
	/// </summary>
	public static void QuestRetire(){
        if( m_curQuestInfo == null )
        {
            if ( DungeonScene.Instance != null )
                DungeonScene.Instance.LeaveDungeon();
            else if ( ContinuousBattleScene.Instance != null )
                ContinuousBattleScene.Instance.ReturnToLobby();
        }	
		else
		{
            string questID = m_curQuestInfo.Id;
            ClientNet.webServer.REQ_QuestGiveUp( questID, (rcode, data) =>
            {
                PopQuestRetire.Pop(data);
            });
		}
	}
    /// <summary>
    /// Completes the quest only when the progress record reports isComplete(). A missing record or
    /// an incomplete one leads to retiring.
    /// </summary>
    public static void QuestEnd()
    {
        if( m_progressQuestInfoFromG != null && m_progressQuestInfoFromG.isComplete() )
            QuestComplete();
        else
            QuestRetire();
    }
    /// <summary>
    /// Searches the preloaded event quests and skips completed quests, quests unknown to QuestData
    /// and "Scenario" quests. It returns the chapter key of the first match, in dictionary
    /// enumeration order. The type "event" is matched case-insensitively against questInfo.Type.
    /// The dungeon types are matched exactly and each maps to one scene id, for example
    /// "fire_dungeon" to "S_906". An unknown type matches nothing and gives null.
    /// </summary>
    public static string GetOpendEventQuest( string type )
    {
        if( m_chapterEventOpenList == null || m_chapterEventOpenList.Count == 0 )
            return null;

        foreach( KeyValuePair<string, List<RecvQuestInfo>> item in m_eventQuestInfoList ){
            string scene_id = item.Key;
            List<RecvQuestInfo> eventQuestList = item.Value;
            for( int i = 0; i < eventQuestList.Count; i++ ){
                RecvQuestInfo eventQuest = eventQuestList[ i ];
                if( eventQuest.is_completed == true )
                    continue;

                QuestInfo questInfo = QuestData.GetData(eventQuest.quest_id);
                if( questInfo == null || questInfo.Type == "Scenario" )
                    continue;

                if( type.ToLower() == "event" ){
                    if( questInfo.Type == "Event" ){
                        return scene_id;
                    }
                }else if( type == "stone_reinforce_dungeon" ){
                    if( questInfo.SceneId == "S_901" ){
                        return scene_id;
                    }
                }else if( type == "rune_scroll_dungeon" ){
                    if( questInfo.SceneId == "S_903" ){
                        return scene_id;
                    }
                }else if( type == "exp_essence_dungeon" ){
                    if( questInfo.SceneId == "S_902" ){
                        return scene_id;
                    }
                }else if( type == "fire_dungeon" ){
                    if( questInfo.SceneId == "S_906" ){
                        return scene_id;
                    }
                }else if( type == "water_dungeon" ){
                    if( questInfo.SceneId == "S_905" ){
                        return scene_id;
                    }
                }else if( type == "tree_dungeon" ){
                    if( questInfo.SceneId == "S_904" ){
                        return scene_id;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Reports whether GetOpendEventQuest found a chapter for this type.
    /// </summary>
    public static bool IsHaveEventQuest( string type )
    {
        string sceneId = GetOpendEventQuest(type);
        if( sceneId.IsNullOrEmpty() )
            return false;
        
        return true;
    }

    

    /// <summary>
    /// The follow coroutine's handle. isBus reports it as non-null while the coroutine runs.
    /// </summary>
    Coroutine                           m_coAutoBus;
    public bool isBus(){ return m_coAutoBus != null;}
    /// <summary>
    /// Any running follow is stopped first, so at most one runs at a time. With start false, the
    /// handle is cleared and all auto movement stops.
    /// </summary>
    public void DoAutoBus( bool start, string name = null )
    {
        A2X.Log("DoAutoBus : " + start);
        
        if( m_coAutoBus != null )
            StopCoroutine( m_coAutoBus );

        if( start )
            m_coAutoBus = StartCoroutine( eAutoBus( name ) );
        else{
            m_coAutoBus = null;
            AutoMoveManager.StopAll();
        }
    }
    /// <summary>
    /// Follows the named field player's fights. It waits a second during a battle or while that
    /// player has no monster, looks up the monster, walks to fight it, then waits until the player
    /// is idle plus one more second. It ends and clears its handle once the named player is gone.
    /// </summary>
    IEnumerator eAutoBus( string name )
    {
        while(true)
        {
            FieldOtherPlayer other = OtherPlayerManager.instance.FindFieldPlayer( name );
            if( other == null )
            {
                m_coAutoBus = null;
				A2X.LogError( "name" );
                yield break;
            }

            if( BattleManager.IsBattle )
                yield return new WaitForSeconds( 1 );

            if( other.battleMonsterObjectId <= 0 ){
                yield return new WaitForSeconds( 1 );
            }

            RandomTile.FieldMonsterData mon = RandomTile.ms_Instance.GetFieldMonsterData(other.battleMonsterObjectId);
            yield return null;
            
            // A monster that is not found is not treated as an error. The loop simply starts over
            // and looks up the player again.
            if( mon == null )
                continue;
        
            AutoMoveManager.instance.MoveToMonsterForBattle(mon.Monster, null);

            yield return new WaitForSeconds(0.1f);

            while(PlayerHeros.Player.isIdle == false)
                yield return null;

            yield return new WaitForSeconds( 1 );
        }
    }

    Coroutine                           m_coAutoIntrude;
    /// <summary>
    /// Starting assigns a new handle. Stopping halts all auto movement and the coroutine held in
    /// the handle.
    /// </summary>
    public void DoAutoIntrude( bool start )
    {
        A2X.Log("DoAutoIntrude : " + start);
        
        if( start )
            m_coAutoIntrude = StartCoroutine( eAutoIntrude() );
        else{
            AutoMoveManager.StopAll();
            if( m_coAutoIntrude != null )
                StopCoroutine( m_coAutoIntrude );
        }
    }
    /// <summary>
    /// Rebuilds the action list each round and spends at least four seconds on each entry. Only the
    /// "intrude" entry is run, and after it the coroutine waits until the player is idle.
    /// </summary>
    IEnumerator eAutoIntrude()
    {
        while(true)
        {
            List<GuideInfo>     list = GetActionList();
            for( int i = 0; i < list.Count; i++ )
            {
                if( BattleManager.IsBattle ){
                    yield return null;
                }
                
                yield return new WaitForSeconds( 4 );

                if( list[i].Id == "intrude" ){
                    GuideData.DoAction(list[i]);
                }
                
                while(PlayerHeros.Player.isIdle == false)
                    yield return null;
                    
                yield return null;
            }
            yield return null;
        }
    }
    
    /// <summary>
    /// Auto quest counts as on while the "autoQ"-tagged MoveToTouch_Start listener exists. Both
    /// DoAutoQuest methods register that listener, and StopAutoQuest removes it.
    /// </summary>
    public bool isNowAuto(){
        return EventManager.isHaveEventListener("MoveToTouch_Start", "autoQ");
    }
    Coroutine                           m_coAutoQ;
    /// <summary>
    /// StopAutoQuest runs first, so listeners from an earlier mode do not stack. In this mode a
    /// manual touch-move stops auto quest and unticks the panel toggle. Each BattleEnd restarts
    /// guide selection at once.
    /// </summary>
    public void DoAutoQuestOne(){
        A2X.Log("DoAutoQuestSerial");

        StopAutoQuest();
        m_coAutoQ = StartCoroutine( eSelectGuide(false) );
        EventManager.addEventListener("MoveToTouch_Start", delegate (ZEvent e)
        {
            if( AutoBtnPanel.instance != null ){
                AutoBtnPanel.instance.autoToggle.value = false;
            }
            StopAutoQuest();
        }, "autoQ");
        EventManager.addEventListener("BattleEnd", delegate (ZEvent e)
        {
            if( m_coAutoQ != null )
                StopCoroutine( m_coAutoQ );
            m_coAutoQ = StartCoroutine( eSelectGuide(false) );
        }, "autoQ");
    }
    /// <summary>
    /// Serial mode registers listeners that move from step to step without input. A battle end
    /// restarts selection after two seconds, and a field spawn restarts it at once. A quest clear
    /// calls QuestComplete, the end of the result popup presses Next, and a quest detail popup
    /// presses Start, each after half a second. StopAutoQuest first removes the earlier "autoQ"
    /// listeners, so calling this again does not duplicate them.
    /// </summary>
    public void DoAutoQuestSerial()
    {
        A2X.Log("DoAutoQuestSerial");

        StopAutoQuest();
        PopDebug.isAutoQuest = true;

        m_coAutoQ = StartCoroutine( eSelectGuide(true) );
		
        EventManager.addEventListener("MoveToTouch_Start", delegate (ZEvent e)
        {
            StopAutoQuest();
        }, "autoQ");
        EventManager.addEventListener("startTutorialImage", delegate (ZEvent e)
        {
            DelayedCall.delayCall(0.5f, delegate{
                UI_Utill.Destroy<TutorialImage>(false);
                // Closes the tutorial image and then runs the whole setup again, which resets
                // every "autoQ" listener.
                DoAutoQuestSerial();
                }, null);
        }, "autoQ");
        EventManager.addEventListener("BattleEnd", delegate (ZEvent e)
        {
            DelayedCall.delayCall(2.0f, delegate{
                if( m_coAutoQ != null )
                    StopCoroutine( m_coAutoQ );
                m_coAutoQ = StartCoroutine( eSelectGuide(true) );
            }, null);

        }, "autoQ");
        EventManager.addEventListener("RECV_FieldPlayerSpawn", delegate (ZEvent e)
        {
            if( m_coAutoQ != null )
                StopCoroutine( m_coAutoQ );
            m_coAutoQ = StartCoroutine( eSelectGuide(true) );
        }, "autoQ");
        EventManager.addEventListener("onPopQuestClearUI", delegate (ZEvent e)
        {
            DelayedCall.delayCall(0.5f, delegate {
                QuestComplete();
            }, null);
        }, "autoQ");
        EventManager.addEventListener("PopQuestResult End", delegate (ZEvent e)
        {
            DelayedCall.delayCall(0.5f, delegate {
                var popQuestResult = UI_Utill.GetA2XComponent<PopQuestResult>();
                popQuestResult.OnClickNext();
            }, null);
        }, "autoQ");
        EventManager.addEventListener("PopQuestDetail SetData", delegate (ZEvent e)
        {
            DelayedCall.delayCall(0.5f, delegate {
                var popQuestDetail = UI_Utill.GetA2XComponent<PopQuestDetail>();
                popQuestDetail.OnClickStart();
            }, null);
        }, "autoQ");
    }
    /// <summary>
    /// Clears the auto flag, stops the guide coroutine and auto movement, and removes every "autoQ"
    /// listener. The player is made to stand only outside a battle.
    /// </summary>
    public void StopAutoQuest(){
        PopDebug.isAutoQuest = false;
         
        if( m_coAutoQ != null )
            StopCoroutine( m_coAutoQ );

        m_coAutoQ = null;
        AutoMoveManager.StopAll();
        EventManager.removeEventListenerByTag("autoQ");

        if( !BattleManager.IsBattle )
          PlayerHeros.Player.FieldStand();
    }
    /// <summary>
    /// In the open field the list starts with "attack_nearest", followed by "intrude" and the
    /// tool-gated actions. Elsewhere it holds "quest_monster" and "quest_npc", plus the tool-gated
    /// actions unless questOnly is set. Because &amp;&amp; binds tighter than ||, each tool count
    /// gates only its own id: "gather" needs a hoe, "mining" a pickax and "treasure" a box_key.
    /// Apart from the leading "attack_nearest", the order follows GuideData's list.
    /// </summary>
    public List<GuideInfo> GetActionList( bool questOnly = false )
    {
        List<GuideInfo> list = null;
        List<GuideInfo> newList = new List<GuideInfo>();
        if (DungeonScene.IsOpenField){
            newList.Add(GuideData.GetData("attack_nearest"));
            list = GuideData.GetList("Field", "ignoreTimer");
            for(int i = 0; i < list.Count; i++){
                if( list[i].Id == "intrude" ||
                    list[i].Id == "gather" && PlayerInventory.GetMaterialCount("hoe") > 0 ||
                    list[i].Id == "mining" && PlayerInventory.GetMaterialCount("pickax") > 0 || 
                    list[i].Id == "treasure" && PlayerInventory.GetMaterialCount("box_key") > 0 ){
                    newList.Add(list[i]);
                }
            }
        }else{
            list = GuideData.GetList("Field", "ignoreTimer");
            for(int i = 0; i < list.Count; i++){
                if( questOnly ){
                    if( list[i].Id == "quest_monster" || list[i].Id == "quest_npc" ){
                        newList.Add(list[i]);
                    }
                }else if (list[i].Id == "quest_monster" || list[i].Id == "quest_npc" ||
                    list[i].Id == "gather" && PlayerInventory.GetMaterialCount("hoe") > 0 ||
                    list[i].Id == "mining" && PlayerInventory.GetMaterialCount("pickax") > 0 || 
                    list[i].Id == "treasure" && PlayerInventory.GetMaterialCount("box_key") > 0 ){
                    newList.Add(list[i]);
                }
            }
        }

        return newList;
    }
    /// <summary>
    /// Returns null for an empty list, so callers must check before using the result.
    /// </summary>
    public GuideInfo GetRandomAction( bool questOnly = false )
    {
        List<GuideInfo> actions = GetActionList(questOnly);
        if( actions.Count == 0 )
            return null;

        // The int overload of RandomRange excludes the upper bound, so every entry can be chosen.
        return actions[UnityEngine.Random.RandomRange(0, actions.Count)];
    }
    /// <summary>
    /// Waits for any scenario popup to close. The first tool-gated action found is run; after
    /// arrival and a 3.5 second wait the auto mode is set up again and this coroutine ends.
    /// Otherwise one action is picked at random: "quest_npc" acts without waiting, and
    /// "quest_monster" or "attack_nearest" waits for BattleEnd. The BattleEnd listener then chooses
    /// the next step.
    /// </summary>
    private IEnumerator eSelectGuide( bool isSerial ){    
        A2X.Log("eSelectGuide");

        while(PopScenarioScript.instance != null)
            yield return null;

        List<GuideInfo> list = GetActionList();
        for( int i = 0; i < list.Count; i++ ) {
            if( list[i].Id == "gather" && PlayerInventory.GetMaterialCount("hoe") > 0 ||
            list[i].Id == "mining" && PlayerInventory.GetMaterialCount("pickax") > 0 || 
            list[i].Id == "treasure" && PlayerInventory.GetMaterialCount("box_key") > 0 ){
                GuideData.DoAction(list[i]);
                yield return StartCoroutine(TutorialManager.WaitEvent("Arrive at item", "autoQ"));
                yield return new WaitForSeconds(3.5f);
                if( isSerial )
                    DoAutoQuestSerial();
                else
                    DoAutoQuestOne();
                yield break;
            }
        }
            
        // An empty list ends the selection with no action, and the listeners stay registered.
        if( list.Count == 0 )
            yield break;

        // With Count - 1 as the exclusive bound the last entry is never chosen: outside the open
        // field that is quest_npc, after quest_monster by priority.
        GuideInfo info = list[UnityEngine.Random.RandomRange(0, list.Count - 1)];
        if( info == null )
        {
            A2X.Log("GetRandomAction() == null");
            yield break;
        }

        A2X.Log(info.Id);
        if (info.Id == "quest_npc"){
            GuideData.DoAction(info);
        }else if( info.Id == "quest_monster" || info.Id == "attack_nearest" ){
            GuideData.DoAction(info);
            yield return StartCoroutine(TutorialManager.WaitEvent("BattleEnd", "autoQ"));
        }else
            A2X.LogError("info.Id");
    }
}
