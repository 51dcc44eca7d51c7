/*
 * Implements an in-game debug popup that collects Unity log messages into static, size-capped
 * lists and shows them in a scrolling list view. The same view can also show battle and packet
 * logs, and a side panel holds a switchable menu of debug actions. Awake registers the log
 * callback once and publishes the single instance so new messages can refresh the view; Start
 * wires the button list, builds the menu saved in prefs, and restores alpha, expand state and
 * position. The log lists are static, so anything logged while the popup is closed appears when it
 * reopens. Menu buttons are Func entries matched by their displayed label, and a speed slider
 * feeds a debug factor into Time.timeScale.
 */
using UnityEngine;
using System.Collections.Generic;
using Dalsanex.Net.Constants;

public class PopDebug : A2X_PopupBase
{
    /// <summary>
    /// One menu entry: the label id, the handler invoked with the entry itself, and a toggle state
    /// where -1 means a plain button, 0 off and 1 on.
    /// </summary>
    class Func
    {
        public string id;
        public System.Action<Func> handler;
        public int toggle = -1;
        /// <summary>
        /// Toggle entry; the initial state becomes 1 or 0 and later decides the " On"/" Off" label
        /// suffix.
        /// </summary>
        public Func(string id_, bool toggle_, System.Action<Func> handler_)
        {
            id = id_;
            handler = handler_;
            if (toggle_)
                toggle = 1;
            else
                toggle = 0;
        }
        /// <summary>
        /// Plain button; toggle stays -1, so no suffix is drawn and OnClickBtn never flips it.
        /// </summary>
        public Func(string id_, System.Action<Func> handler_)
        {
            id = id_;
            handler = handler_;
        }
        /// <summary>
        /// Only state 1 counts as on, so plain entries report false. Handlers run after OnClickBtn
        /// has flipped the state, so they see the new value.
        /// </summary>
        public bool isOn() { return toggle == 1; }
    }
    /// <summary>
    /// One log row: its text and a LogType that OnUpdateLog turns into a colour.
    /// </summary>
    public class LogData
    {
        public string condition;
        public LogType type;
        public LogData(string _condition, LogType _type)
        {
            this.condition = _condition;
            this.type = _type;
        }
    }

    /// <summary>
    /// Slider mapping constant. The lower half of the slider gives 0..1 and the upper half gives
    /// 1..3, so slider 1 maps to 1 + (0.5 * 2) * 2 = 3.
    /// </summary>
    const float MaxTimeSpeed_OneMinus = 2f;
    public UISprite m_sprBg;
    public GameObject m_logRoot;
    public UISlider m_alphaSlider;

    public CUIListView m_btnListView;
    public UISlider m_speedSlider;
    public UILabel m_lblSlider;

    //Log List
    public CUIListView m_logListView;
    /// <summary>
    /// Points at whichever static list is on screen (all messages or errors only), switched by
    /// OnClickLogAll and OnClickLogRed.
    /// </summary>
    List<LogData> m_log;
    /// <summary>
    /// Every captured message, trimmed from the front to the newest 400 rows.
    /// </summary>
    static List<LogData> m_logList = new List<LogData>();
    /// <summary>
    /// Errors and exceptions only, stored as a condition row followed by a stack-trace row and
    /// capped at 400 rows.
    /// </summary>
    static List<LogData> m_logListRed = new List<LogData>();
    List<Func> m_btnFuncList = new List<Func>();

    /// <summary>
    /// While true, each new message focuses the last row instead of only refreshing.
    /// </summary>
    static bool m_isScrollLog = true;
    /// <summary>
    /// While true, OnLogMessage drops incoming messages entirely.
    /// </summary>
    static bool m_isStopLog = false;
    public static bool m_autoRecvHelp = false;

    /// <summary>
    /// Static, so Awake can put the slider back where the last popup left the speed.
    /// </summary>
    public static float DebugTimeScale = 1f;
    /// <summary>
    /// Stack-trace hashes already reported. Being static, a trace is sent at most once per run.
    /// </summary>
    static List<int> m_webLogHash = new List<int>(); //send log duplicate

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; the static log callback only touches the view while
    /// this is non-null.
    /// </summary>
    private static PopDebug m_inst;

    public static PopDebug Get()
    {
        return m_inst;
    }

    /// <summary>
    /// Returns the live popup if there is one, otherwise instantiates the prefab, so only one copy
    /// is opened through here.
    /// </summary>
    public static PopDebug Pop()
    {
        if (m_inst != null)
            return m_inst;

        return AddUIFromResource<PopDebug>("Prefabs/UI_Rsc/PopDebug");
    }



    #region Debug



    [ContextMenu("Test")]
    public virtual void Test()
    {
        SetData();
    }




    /// <summary>
    /// The instance is published and the logger hooked before anything else so messages logged
    /// during setup reach this view. Template rows are hidden because the list views clone them.
    /// </summary>
    private void Awake()
    {
        m_inst = this;
        SetLogger();
        m_btnListView.m_Item.SetActive(false);
        m_logListView.m_Item.SetActive(false);

        m_log = m_logList;

        float value = 1f;
        // Inverse of OnSpeederValueChange. For example, DebugTimeScale 2 gives (2 - 1) / 4 + 0.5 =
        // 0.75, and 0.5 gives 0.5 / 2 = 0.25.
        if (DebugTimeScale > 1f)
        {
            value = (DebugTimeScale - 1f) / (MaxTimeSpeed_OneMinus * 2f);
            value += 0.5f;
        }
        else
        {
            value = DebugTimeScale / MaxTimeSpeed_OneMinus;
        }

        m_speedSlider.value = value;
    }
    /// <summary>
    /// Hooks exception reporting to the web server; this is independent of whether the popup is
    /// open.
    /// </summary>
    public static void SetWebReportLogger()
    {
        Application.logMessageReceived += OnWebLogMessage;
    }

    /// <summary>
    /// Only Exception entries are sent, each as condition, newline, stack trace. A trace whose hash
    /// was seen before is skipped, so repeats of the same crash are reported once.
    /// </summary>
    public static void OnWebLogMessage(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Exception)
        {
            int hash = stackTrace.GetHashCode();
            if (m_webLogHash.Contains(hash))
                return;

            m_webLogHash.Add(hash);

            string sendStr = condition + "\n" + stackTrace;
            ClientNet.webServer.REQ_Log(sendStr);

            A2X.LogError("Send log : " + sendStr);
        }
    }
    /// <summary>
    /// The handler is static, so this flag keeps it from being subscribed again each time a new
    /// popup runs Awake.
    /// </summary>
    static bool isSetlogCallback = false;
    public static void SetLogger()
    {
        if(isSetlogCallback == false)
            Application.logMessageReceived += OnLogMessage;

        isSetlogCallback = true;
    }
    /// <summary>
    /// Errors and exceptions go to both lists as two rows each, while other types add one row to
    /// the full list only. After trimming, the open popup either jumps to the last row of the list
    /// it is showing or just refreshes.
    /// </summary>
    public static void OnLogMessage(string condition, string stackTrace, LogType type)
    {
        if (m_isStopLog)
            return;

        if (type == LogType.Exception || type == LogType.Error)
        {
            m_logList.Add(new LogData(condition, type));
            m_logList.Add(new LogData(stackTrace, type));

            //Add red lis
            m_logListRed.Add(new LogData(condition, type));
            m_logListRed.Add(new LogData(stackTrace, type));

            // A while loop is needed because each error adds two rows, which can push the count
            // past 400 by more than one.
            while (m_logListRed.Count > 400)
                m_logListRed.RemoveAt(0);
        }
        else
        {
            m_logList.Add(new LogData(condition, type));

        }

        // Removing from index 0 drops the oldest rows, so the newest 400 are kept.
        while (m_logList.Count > 400)
            m_logList.RemoveAt(0);

        // With no popup open, messages are still stored for the next one.
        if (m_inst != null)
        {
            if (m_isScrollLog && m_inst.m_log.Count > 0)
                m_inst.m_logListView.SetFocus(m_inst.m_log.Count - 1);
            else
                m_inst.m_logListView.Refresh();
        }
    }
    /// <summary>
    /// Delegates must be assigned before Init so the list view can query the count. OnBtnLog then
    /// selects the main log source and SetData rebuilds whichever menu was open last.
    /// </summary>
    void Start()
    {
        m_btnListView.OnGetItemCount = OnGetItemBtnCount;
        m_btnListView.OnUpdateItem = OnUpdateBtnItem;
        m_btnListView.Init();
        OnBtnLog();
        SetData();

        //Alpha value load
        float alpha = ExtendPlayerPrefs.GetFloat("dbgMenuAlpha", 1f);
        m_alphaSlider.value = alpha;

        bool isExpand = ExtendPlayerPrefs.GetBool("dbgMenuExpand", defaultValue: true);
        ExpandLogList(isExpand);

        // This replaces the position ExpandLogList just shifted with the position saved when the
        // last popup closed, which stays zero until a first close.
        m_sprBg.gameObject.transform.localPosition = prevPopPos;
        A2X.Log("PopDebug open");
    }
    static Vector3 prevPopPos = Vector3.zero;

    /// <summary>
    /// Clearing the instance stops the static log callback from touching destroyed views. Alpha and
    /// position are saved here, while expand state is saved by ExpandLogList.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_inst = null;
        ExtendPlayerPrefs.SetFloat("dbgMenuAlpha", m_alphaSlider.value);
        prevPopPos = m_sprBg.gameObject.transform.localPosition;
    }

    public void OnBtnLog()
    {
        OnChangePanel(OnGetItemLogCount, OnUpdateLog);
    }

    public void OnBtnBattle()
    {
        OnChangePanel(OnGetBattleLogCount, OnUpdateBattleLog);
    }

    public void OnBtnPacket()
    {
        OnChangePanel(OnGetPacketLogCount, OnUpdatePacketLog);
    }

    /// <summary>
    /// Delegates built from the same method on the same instance compare equal, so pressing the tab
    /// that is already shown does nothing and keeps the scroll position.
    /// </summary>
    private void OnChangePanel(System.Func<int> countFunc, System.Action<int, GameObject> update)
    {
        if (m_logListView.OnGetItemCount == countFunc)
            return;

        m_logListView.OnGetItemCount = countFunc;
        m_logListView.OnUpdateItem = update;
        m_logListView.Init();
        m_logListView.RefreshInitPanelPos();
        m_logListView.Reset();
    }



    /// <summary>
    /// The label is set from the id first, so the Back!! check runs before any toggle suffix is
    /// appended.
    /// </summary>
    public void OnUpdateBtnItem(int index, GameObject go)
    {
        UILabel lbl = UI_Utill.GetComponentRecursively<UILabel>(go);
        lbl.text = m_btnFuncList[index].id;

        var btn = UI_Utill.GetComponentToParent<UIButton>(lbl.gameObject);

        if (lbl.text == "Back!!")
        {
            btn.normalSprite = "btn_basic_m02";
        }
        else
        {
            btn.normalSprite = "btn_basic_xs";
        }

        // OnClickBtn accounts for this suffix when matching ids.
        if (m_btnFuncList[index].toggle == 1)
            lbl.text += " On";
        else if (m_btnFuncList[index].toggle == 0)
            lbl.text += " Off";
    }
    public int OnGetItemBtnCount()
    {
        return m_btnFuncList.Count;
    }


    /// <summary>
    /// Errors and exceptions are drawn red, warnings yellow, and everything else, including the
    /// Assert filler rows from ClearLog, gray.
    /// </summary>
    public void OnUpdateLog(int index, GameObject go)
    {
        UILabel lbl = go.GetComponentInChildren<UILabel>();
        lbl.text = m_log[index].condition;

        if (m_log[index].type == LogType.Exception || m_log[index].type == LogType.Error)
            lbl.color = Color.red;
        else if (m_log[index].type == LogType.Warning)
            lbl.color = Color.yellow;
        else
            lbl.color = Color.gray;
    }

    /// <summary>
    /// Entries coloured black are drawn white instead; every other colour is kept.
    /// </summary>
    public void OnUpdateBattleLog(int index, GameObject go)
    {
        UILabel lbl = go.GetComponentInChildren<UILabel>();
        var data = LogTool<BattleStateTool>.ms_Logs[index];
        lbl.text = data.m_Log;
        lbl.color = (data.m_Color == Color.black) ? Color.white : data.m_Color;
    }

    public void OnUpdatePacketLog(int index, GameObject go)
    {
        UILabel lbl = go.GetComponentInChildren<UILabel>();
        var data = LogTool<A2XPacketLog>.ms_Logs[index];
        lbl.text = data.m_Log;
        lbl.color = (data.m_Color == Color.black) ? Color.white : data.m_Color;
    }

    /// <summary>
    /// Counts the list currently pointed at by m_log, so switching between all and red changes the
    /// row count.
    /// </summary>
    public int OnGetItemLogCount()
    {
        return m_log.Count;
    }

    public int OnGetBattleLogCount()
    {
        return LogTool<BattleStateTool>.ms_Logs.Count;
    }

    public int OnGetPacketLogCount()
    {
        return LogTool<A2XPacketLog>.ms_Logs.Count;
    }

    #region Buttons
    /// <summary>
    /// A missing or unrecognised saved name, including "MainBtn", falls through to the main menu.
    /// </summary>
    public void SetData()
    {
        string menu = ExtendPlayerPrefs.GetString("dbg_menu");
        if (menu == "DebugBtns")
            SetDebug();
        else if (menu == "Post effect")
            SetPostEffect();
        else if (menu == "Cheat")
            SetCheat();
        else
            SetMainBtn();
    }

    /// <summary>
    /// Each builder clears the list, adds entries, then resets the view. Only this one writes its
    /// own pref; the submenus rely on the handler that opened them to save their name.
    /// </summary>
    public void SetMainBtn()
    {
        m_btnFuncList.Clear();
        ExtendPlayerPrefs.SetString("dbg_menu", "MainBtn");

        m_btnFuncList.Add(new Func("DebugBtns", (Func f) =>
        {
            ExtendPlayerPrefs.SetString("dbg_menu", "DebugBtns");
            SetDebug();
        }));
        m_btnFuncList.Add(new Func("Post effect", (Func f) =>
        {
            ExtendPlayerPrefs.SetString("dbg_menu", "Post effect");
            SetPostEffect();
        }));
        m_btnFuncList.Add(new Func("Cheat", (Func f) =>
        {
            ExtendPlayerPrefs.SetString("dbg_menu", "Cheat");
            SetCheat();
        }));

        m_btnListView.Reset();
        m_btnListView.RefreshInitPanelPos();
    }

    public void SetDebug()
    {
        m_btnFuncList.Clear();

        m_btnFuncList.Add(new Func("Back!!", (Func f) =>
        {
            SetMainBtn();
        }));
        // Each list is refilled with ten blank rows rather than left empty.
        m_btnFuncList.Add(new Func("ClearLog", (Func f) =>
        {
            m_logList.Clear();
            m_logListRed.Clear();
            for (int i = 0; i < 10; i++)
            {
                m_logList.Add(new LogData(string.Empty, LogType.Assert));
                m_logListRed.Add(new LogData(string.Empty, LogType.Error));
            }
            m_logListView.Reset();
            m_logListView.RefreshInitPanelPos();
        }));
        // Shown as On while logging runs. A click flips the toggle to 0 first, so m_isStopLog
        // becomes true.
        m_btnFuncList.Add(new Func("StopLog", !m_isStopLog, (Func f) =>
        {
            UILabel lbl = UI_Utill.GetComponentRecursively<UILabel>(UIButton.current.gameObject);
            m_isStopLog = !f.isOn();
            A2X.Log("Stop log: " + !m_isStopLog);
        }));
        // The initial state comes from the static flag, so the label stays correct after the menu
        // is rebuilt.
        m_btnFuncList.Add(new Func("AutoQuest", isAutoQuest, (Func f) =>
        {
            isAutoQuest = f.isOn();
            if (isAutoQuest)
                QuestManager.instance.DoAutoQuestSerial();
            else
                QuestManager.instance.StopAutoQuest();
        }));
        
        // Turning on asks for a text value, and empty input returns without starting; the toggle
        // has already flipped to On by then. Turning off stops immediately.
        m_btnFuncList.Add(new Func("AutoBus", QuestManager.instance.isBus(), (Func f) =>
        {
            if (f.isOn())
            {
                var pop = PopInstantInput.Pop((string str) =>
                {
                    if (str.IsNullOrEmpty())
                        return;

                    QuestManager.instance.DoAutoBus(true, str);
                }, this);
            }
            else
            {
                QuestManager.instance.DoAutoBus(false);
            }

        }));

        m_btnFuncList.Add(new Func("AutoIntrude", isAutoIntrude, (Func f) =>
        {
            isAutoIntrude = f.isOn();
            QuestManager.instance.DoAutoIntrude(isAutoIntrude);
        }));
        
        m_btnFuncList.Add(new Func("TestPvp", (Func f) =>
        {
            LobbyScene.TestGoToPvpDungeon();
        }));
        m_btnFuncList.Add(new Func("GrantPermission", (Func f) =>
        {
            NoodlePermissionGranter.GrantAll(null);
        }));

        m_btnFuncList.Add(new Func("PopHierarchy", (Func f) =>
        {
            PopHierarchy.Pop();
        }));

        
        // Reads and writes UI_Utill.visibleCheckTrue directly, so the label always mirrors that
        // flag.
        m_btnFuncList.Add(new Func("Frunstum cull showAll", UI_Utill.visibleCheckTrue, (Func f) =>
        {
            UI_Utill.visibleCheckTrue = f.isOn();
        }));
        m_btnFuncList.Add(new Func("System.GC", (Func f) =>
        {
            A2X_NGUI_Utill.ClearUnusingAtlas();
            UI_Utill.UnloadUnusedAssetsGC();
        }));
        m_btnFuncList.Add(new Func("GameInfoPanel", (Func f) =>
        {
            GameInfoPanel.Toggle();
        }));
        m_btnFuncList.Add(new Func("Relogin", (Func f) =>
        {
            UI_Utill.Get().Relogin();
        }));

        // Picking a language sets it and re-translates the UI root. The dropdown starts on the
        // current language.
        m_btnFuncList.Add(new Func("Language", (Func f) =>
        {
            PopInstantDropdown dropDown = null;
            dropDown = PopInstantDropdown.Pop((string lan) =>
            {
                LocalizeManager.CurrentLanguage = lan;
                LocalizeManager.PrefabTranslate(NGUIScene.guiRoot);
            });
            dropDown.m_dropDown.AddItem("kor");
            dropDown.m_dropDown.AddItem("jpn");
            dropDown.m_dropDown.AddItem("twn");
            dropDown.m_dropDown.value = LocalizeManager.CurrentLanguage;
            dropDown.m_lblMsg.text = LocalizeManager.CurrentLanguage;
        }));

        // Prefills the input with the last id used, defaulting to "100". A non-numeric entry makes
        // int.Parse throw before the tutorial starts or the id is saved.
        m_btnFuncList.Add(new Func("TutorialStart", (Func f) =>
        {
            TutorialData.CreateFromFile(false);
            string recentID = ExtendPlayerPrefs.GetStringUTF8("TestTutorialID", "100");
            TutorialManager._isDebug = true;
            TutorialManager._curType = TutorialType.None;


            PlayerHeros.Account.tutorialOptionTestClear();

            var inputPop = PopInstantInput.Pop((str) =>
            {
                if (str.IsNullOrEmpty())
                    return;

                int tutorialId = int.Parse(str);
                TutorialManager.TutorialStart(tutorialId, true);
                ExtendPlayerPrefs.SetStringUTF8("TestTutorialID", str);
            }, this, recentID);
            inputPop.GetComponent<UIPanel>().depth = 1999;
        }));
        // Clears every tutorial debug flag before stopping, then saves the main tutorial as
        // complete.
        m_btnFuncList.Add(new Func("TutorialPass", (Func f) =>
        {
            TutorialManager._isDebug = false;
            TutorialManager._isTestScript = false;
            TutorialManager._curType = TutorialType.None;
            TutorialManager._autoClickForTest = false;
            TutorialManager.Stop();
            MonoSingleton<TutorialManager>.instance.SaveTutorial(0, "MainTutorialComplete", null);
        }));
        // A plain button that flips the static flag itself, so its label carries no On/Off state.
        m_btnFuncList.Add(new Func("TutorialAutoClick", (Func f) =>
        {
            TutorialManager._autoClickForTest = !TutorialManager._autoClickForTest;
            A2X.Log("AutoClick : " + TutorialManager._autoClickForTest);
        }));
        m_btnFuncList.Add(new Func("ChangeNick", (Func f) =>
        {
            PopNickNameInput.Pop(PopTutorialScript.instance, null);
        }));
        m_btnFuncList.Add(new Func("ServerSelectDialog", (Func f) =>
        {
            ServerSelectDialog.Create();
        }));
        m_btnFuncList.Add(new Func("UpdateReddot", (Func f) =>
        {
            RedDotMgr.UpdateAllList();
        }));
        m_btnFuncList.Add(new Func("Market", (Func f) =>
        {
            Application.OpenURL("market://details?id=jp.cytatec.elchronica");
        }));


        // Joins the condition text of each row in the visible list; stack traces are included
        // because they are stored as separate rows.
        m_btnFuncList.Add(new Func("SendLog", (Func f) =>
        {
            string msg = string.Empty;
            for (int i = 0; i < m_log.Count; i++)
            {
                msg += m_log[i].condition + "\n";
            }
            SendMail(msg);
        }));
        m_btnFuncList.Add(new Func("Google login test", (Func f) =>
        {
            PlatformServiceInst.GetSocial().Login((rcode, data) =>
            {
                if (rcode == (int)SocialRCode.RC_SUCCESS)
                {

                }
            });
        }));

        m_btnFuncList.Add(new Func("EventManager log", (Func f) =>
        {
            EventManager.Log();
        }));

        // Cycles through ranks. For example, a stored 5 shows 5 to 6 and saves 6, while a stored
        // 59 shows 59 to 60 and wraps to 1.
        m_btnFuncList.Add(new Func("PopRankUp", (Func f) =>
        {
            int rank = ExtendPlayerPrefs.GetInt("testRank", 1);
            PopRankUp.Pop(rank, rank + 1);
            if (rank >= 59)
                rank = 0;
            ExtendPlayerPrefs.SetInt("testRank", rank + 1);
        }));


        m_btnListView.Reset();
        m_btnListView.RefreshInitPanelPos();
    }

    /// <summary>
    /// Each cheat button sends its own label text as a chat command over the socket.
    /// </summary>
    public void SetCheat()
    {
        m_btnFuncList.Clear();

        m_btnFuncList.Add(new Func("Back!!", (Func f) =>
        {
            SetMainBtn();
        }));
        m_btnFuncList.Add(new Func("!sd", (Func f) =>
        {
            ClientNet.webSocket.REQ_Chat("!sd", ChatTypes.Command);
        }));
        m_btnFuncList.Add(new Func("!onekill", (Func f) =>
        {
            ClientNet.webSocket.REQ_Chat("!onekill", ChatTypes.Command);
        }));
        m_btnFuncList.Add(new Func("!qstpass", (Func f) =>
        {
            ClientNet.webSocket.REQ_Chat("!qstpass", ChatTypes.Command);
        }));
        m_btnFuncList.Add(new Func("!gold", (Func f) =>
        {
            ClientNet.webSocket.REQ_Chat("!gold", ChatTypes.Command);
        }));
        m_btnFuncList.Add(new Func("!exp", (Func f) =>
        {
            ClientNet.webSocket.REQ_Chat("!exp", ChatTypes.Command);
        }));
        m_btnFuncList.Add(new Func("!941108", (Func f) =>
        {
            ClientNet.webSocket.REQ_Chat("!941108", ChatTypes.Command);
        }));
        m_btnFuncList.Add(new Func("!arden", (Func f) =>
        {
            ClientNet.webSocket.REQ_Chat("!arden", ChatTypes.Command);
        }));
        m_btnFuncList.Add(new Func("!newportal", (Func f) =>
        {
            ClientNet.webSocket.REQ_Chat("!newportal", ChatTypes.Command);
        }));
        m_btnFuncList.Add(new Func("!spawnelite", (Func f) =>
        {
            ClientNet.webSocket.REQ_Chat("!spawnelite", ChatTypes.Command);
        }));
        m_btnFuncList.Add(new Func("!rankexp 1000", (Func f) =>
        {
            ClientNet.webSocket.REQ_Chat("!rankexp 1000", ChatTypes.Command);
        }));
        m_btnFuncList.Add(new Func("!cri", (Func f) =>
        {
            ClientNet.webSocket.REQ_Chat("!cri", ChatTypes.Command);
        }));
        m_btnFuncList.Add(new Func("!nogauge", (Func f) =>
        {
            ClientNet.webSocket.REQ_Chat("!nogauge", ChatTypes.Command);
        }));

        m_btnListView.Reset();
        m_btnListView.RefreshInitPanelPos();
    }

    /// <summary>
    /// Both twirl buttons use 0.7 and pass a callback that turns the twirl off again; they differ
    /// only in the direction flag.
    /// </summary>
    public void SetPostEffect()
    {
        m_btnFuncList.Clear();

        m_btnFuncList.Add(new Func("Back!!", (Func f) =>
        {
            SetMainBtn();
        }));
        m_btnFuncList.Add(new Func("Twirl", (Func f) =>
        {
            PostEffectMgr.PostEffectTwirl(false, 0.7f, () =>
            {
                PostEffectMgr.PostEffectTwirlOff();
            });
        }));
        m_btnFuncList.Add(new Func("Twirl reverse ", (Func f) =>
        {
            PostEffectMgr.PostEffectTwirl(true, 0.7f, () =>
            {
                PostEffectMgr.PostEffectTwirlOff();
            });
        }));
        m_btnFuncList.Add(new Func("Motion blur on", (Func f) =>
        {
            PostEffectMgr.PostEffectMotionBlurOn();
        }));
        m_btnFuncList.Add(new Func("Motion blur off", (Func f) =>
        {
            PostEffectMgr.PostEffectMotionBlurOff();
        }));
        m_btnListView.Reset();
        m_btnListView.RefreshInitPanelPos();
    }
    #endregion

    /// <summary>
    /// Shows the clicked log row's full text in a scroll box whose cancel button, relabelled
    /// Clipboard, copies it.
    /// </summary>
    public void OnClickMsg()
    {
        UILabel lbl = UI_Utill.GetComponentRecursively<UILabel>(UIButton.current.gameObject);
        var pop = PopTitleMsgBox.PopScroll(this, string.Empty, lbl.text, PopTitleMsgBox.MT_OK_CANCEL,
            null,
            (obj) =>
            {
                UI_Utill.clipBoard = lbl.text;
            }
            );

        pop.SetCancelButtonLabel("Clipboard", 0);
        // The offset passed is 2000 minus the popup's panel depth, so depth 50 passes 1950.
        UI_Utill.AddPanelDepth(pop.gameObject, 2000 - pop.GetComponent<UIPanel>().depth);
    }


    /// <summary>
    /// The label still includes any " On"/" Off" suffix, which is why the search also tries the
    /// suffixed ids.
    /// </summary>
    public void OnClickBtn()
    {
        UILabel lbl = UI_Utill.GetComponentRecursively<UILabel>(UIButton.current.gameObject);
        A2X.Log("Click " + lbl.text);

        string method = lbl.text;
        // Matches the first entry whose id equals the label, with or without its On/Off suffix.
        Func f = m_btnFuncList.Find(im => { return method == im.id || method == im.id + " On" || method == im.id + " Off"; });

        // The toggle is flipped before the handler runs so the handler reads the new state. The
        // refresh redraws the suffix.
        if (f.toggle != -1)
        {
            if (f.toggle == 1)
                f.toggle = 0;
            else
                f.toggle = 1;

            m_btnListView.Refresh();
        }

        f.handler(f);
    }


    /// <summary>
    /// Alternates on the log root's active state, which keeps ExpandLogList's relative shifts
    /// balanced.
    /// </summary>
    public void OnClickExpand()
    {
        if (m_logRoot.activeSelf)
            ExpandLogList(false);
        else
            ExpandLogList(true);
    }

    /// <summary>
    /// UIToggle fires for both the toggle being switched off and the one switched on; ignoring the
    /// off event means only the newly selected source resets the view.
    /// </summary>
    public void OnClickLogAll()
    {
        if (UIToggle.current.value == false)
            return;

        m_log = m_logList;
        m_logListView.Reset();
        m_logListView.RefreshInitPanelPos();
    }

    public void OnClickLogRed()
    {
        if (UIToggle.current.value == false)
            return;

        m_log = m_logListRed;
        m_logListView.Reset();
        m_logListView.RefreshInitPanelPos();
    }

    /// <summary>
    /// Shifts the background by 443 relative to where it is and sets a fixed width of 300 or 1186,
    /// so collapse and expand must alternate to return to the same spot.
    /// </summary>
    void ExpandLogList(bool isExpand)
    {
        if (isExpand == false)
        {
            ExtendPlayerPrefs.SetBool("dbgMenuExpand", false);
            m_logRoot.SetActive(false);
            Vector3 pos = m_sprBg.transform.localPosition;
            pos.x -= 443;
            m_sprBg.transform.localPosition = pos;
            m_sprBg.GetComponent<UIWidget>().width = 300;
        }
        else
        {
            ExtendPlayerPrefs.SetBool("dbgMenuExpand", true);
            m_logRoot.SetActive(true);
            Vector3 pos = m_sprBg.transform.localPosition;
            pos.x += 443;
            m_sprBg.transform.localPosition = pos;
            m_sprBg.GetComponent<UIWidget>().width = 1186;
        }

    }

    /// <summary>
    /// Forward mapping: slider 0.25 gives 0.5, 0.5 gives 1, and 0.75 gives (0.25 * 2) * 2 + 1 = 2.
    /// </summary>
    public void OnSpeederValueChange()
    {
        float val = 1f;
        if (UIProgressBar.current.value > 0.5f)
        {
            val = (UIProgressBar.current.value - 0.5f) * MaxTimeSpeed_OneMinus;
            val = 1f + (val * 2f);
        }
        else
        {
            val = UIProgressBar.current.value;
            val = val * MaxTimeSpeed_OneMinus;
        }

        DebugTimeScale = val;
        m_lblSlider.text = val.ToString();

        // During battle the debug factor multiplies the battle speed and rate instead of replacing
        // them.
        if (BattleManager.IsBattle)
            Time.timeScale = BattleManager.BattleSpeed * BattleManager.BattleSpeedRate * DebugTimeScale;
        else
            Time.timeScale = DebugTimeScale;
    }

    /// <summary>
    /// Maps the slider to 0.3..1, so even slider 0 leaves the panel visible.
    /// </summary>
    public void OnAlphaValueChange()
    {
        UIPanel panel = this.gameObject.GetComponentToParent<UIPanel>();
        panel.alpha = 0.3f + (0.7f * UIProgressBar.current.value);
    }

    private static bool isShowUI = true;
    /// <summary>
    /// The subject gets the player name, and the body gains char id and USN lines only when a
    /// player exists and the USN is non-empty.
    /// </summary>
    private void SendMail(string msg)
    {
        string subject = "Log from : ";

        if (PlayerHeros.Player != null)
        {
            subject += PlayerHeros.Player.Status.NAME;
            msg += "\n";
            msg += "\nCharID : " + PlayerHeros.Player.Status.CHARID;
            if (string.IsNullOrEmpty(UserAccount.USN) == false)
            {
                msg += "\nUSN : " + UserAccount.USN;
            }
        }

        UI_Utill.SendLogMail(subject, msg);
    }
    #endregion

    /// <summary>
    /// Static, so the toggle entries built in SetDebug start from the last chosen state.
    /// </summary>
    public static bool isAutoQuest = false;
    public static bool isAutoIntrude = false;
}
