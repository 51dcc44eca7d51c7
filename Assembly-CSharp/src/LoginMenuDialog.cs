/*
 * Builds the login menu popup at runtime by cloning a sample button into a grid, one clone per
 * entry, then resizes the background to fit the laid-out buttons. Four web-page entries are always
 * added. ChangeSrv and LogOut entries are added as yellow "[Test]" buttons depending on log mode,
 * GameSetting.isGesiIP and the configured server. Each web entry opens a PopWebView on a path
 * under GameSetting.ConnectWebLinkURL.
 */
using UnityEngine;
using System.Collections.Generic;

public class LoginMenuDialog : A2X_PopupBase
{
    public UISprite m_BG2;
    public GameObject m_ButtonSample;
    public UIGrid m_Grid;
    /// <summary>
    /// Holds every clone in creation order. CalcSize reads the first and the last.
    /// </summary>
    private List<GameObject> m_Buttons  = new List<GameObject>();

    public static void Create(bool isFirstLogin)
    {
        string prefab = "Prefabs/UI_Rsc/Login/LoginMenuDialog";
        GameObject go = NGUIScene.AddChildFromRsc(prefab);
        LoginMenuDialog comp = go.GetComponent<LoginMenuDialog>();
        comp.Show(isFirstLogin);
    }

    void Awake()
    {        
    }

    public void OnClose()
    {
        Destroy(gameObject);
    }

    public void Show(bool isFirstLogin)
    {
        AddButton(LocalizeManager.Translate("KEY_Notice2"), new EventDelegate(OnBtnNotice));
        AddButton(LocalizeManager.Translate("KEY_QnA"), new EventDelegate(OnBtnQnA));
        AddButton(LocalizeManager.Translate("KEY_GameTerms"), new EventDelegate(OnBtnTerms));
        AddButton(LocalizeManager.Translate("KEY_GameRight"), new EventDelegate(OnBtnRight));

        // Log mode adds both ChangeSrv and LogOut. Otherwise ChangeSrv appears when isGesiIP is
        // true, or when the server is neither Service_jp_live nor Service_jp_biz.
        if (A2X.isLog())
        {
            AddButton("ChangeSrv", new EventDelegate(OnBtnChangeServer), true);
            AddButton("LogOut", new EventDelegate(OnLogOut), true);
        }
        else if (GameSetting.isGesiIP())
        {
            AddButton("ChangeSrv", new EventDelegate(OnBtnChangeServer), true);
        }
        else if (EditedBuildOption.ConnectServer != ServerConnect.Service_jp_live &&
                 EditedBuildOption.ConnectServer != ServerConnect.Service_jp_biz)
        {
            AddButton("ChangeSrv", new EventDelegate(OnBtnChangeServer), true);
        }

        // The sample is removed only after all clones exist. It is removed immediately so that
        // Reposition below no longer finds it among the grid's children.
        DestroyImmediate(m_ButtonSample);
        m_Grid.Reposition();           
        CalcSize();        
    }

    public void AddButton(string name, EventDelegate onAction, bool isTest = false)
    {
        // Each clone is parented under the grid so that Reposition places it.
        GameObject comp = NGUITools.AddChild(m_Grid.gameObject, m_ButtonSample);
        comp.name = name;

        UIButton btn = comp.GetComponent<UIButton>();
        btn.onClick.Add(onAction);

        UILabel label = comp.GetComponentInChildren<UILabel>();

        // Test entries get a second "[Test]" line in the label only; the object name set above
        // keeps the plain name.
        if (isTest)
        {
            name += "\n[Test]";
            label.color = Color.yellow;            
        }

        label.text = name;
        m_Buttons.Add(comp);
    }

    void CalcSize()
    {
        GameObject btn1          = m_Buttons[0];
        GameObject btn_last      = m_Buttons[m_Buttons.Count - 1];
        UIWidget   size_btn1     = btn1.GetComponent<UIWidget>();
        UIWidget   size_btn_last = btn_last.GetComponent<UIWidget>();

        // Padding is four times the gap between the cell height and the button height: cellHeight
        // 90 with a button 80 tall gives 40. With the first button at y=0 and the last at y=-450,
        // both 80 tall, up=40 and down=-490, so height=40+490+40=570.
        int padding = ((int)m_Grid.cellHeight - size_btn1.height) * 4;
        int up      = (int)size_btn1.transform.localPosition.y + size_btn1.height/2;
        int down    = (int)size_btn_last.transform.localPosition.y - size_btn_last.height/2;
        int height  = up - (down) + padding;
        m_BG2.height = height;

        m_BG2.UpdateAnchors();
    }

    public void OnBtnNotice()
    {
        PopWebView.Pop(GameSetting.ConnectWebLinkURL + "notices", LM.Tr("KEY_Notice"), this);
    }

    public void OnBtnQnA()
    {
        var url = GameSetting.ConnectWebLinkURL + "inquiry";

        // Device details are appended as a query string to the inquiry URL. Memory sizes arrive
        // from SystemInfo in MB and are shown in GB with one decimal, so 3072 becomes "3.0(GB)".
        Dictionary<string, object> param = new Dictionary<string, object>();
        param.Add("os", SystemInfo.operatingSystem);
        param.Add("device_model", SystemInfo.deviceModel);
        param.Add("device_type", SystemInfo.deviceType);
        param.Add("system_memory_size", (SystemInfo.systemMemorySize / 1024.0f).ToString("N1") + "(GB)");
        param.Add("graphics_memory_size", (SystemInfo.graphicsMemorySize / 1024.0f).ToString("N1") + "(GB)");
        param.Add("max_texture_size", SystemInfo.maxTextureSize);

        url += "?" + UI_Utill.BuildQueryString(param);

        var dialog = PopWebView.Pop(url, LM.Tr("KEY_QuestionWeb"), this);
    }

    public void OnBtnTerms()
    {        
        PopWebView.Pop(GameSetting.ConnectWebLinkURL + "rules", LM.Tr("KEY_GameTerms"), this);
    }

    public void OnBtnRight()
    {
        PopWebView.Pop(GameSetting.ConnectWebLinkURL + "rights", LM.Tr("KEY_GameRight"), this);
    }

    public void OnBtnChangeServer()
    {
        // The server dialog is opened before this menu closes itself.
        ServerSelectDialog.Create();        
        OnClose();
    }

    public void OnLogOut()
    {
        PlayerHeros.Logout(true);
    }
}
