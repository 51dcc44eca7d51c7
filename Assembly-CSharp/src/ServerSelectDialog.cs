/*
 * Lists server entries from the ConnectURL text resource, highlights the selected one and shows
 * its web_url. On OK it saves that server through GameSetting and reloads the Login scene. Start
 * wires the list view's count and item callbacks before Init. LoadURL then fills dic (keyed by
 * nick) and m_List (in file order) and preselects the entry whose service matches the build's
 * current server. A click selects an entry by its label text, so labels must match the nick keys.
 */
using UnityEngine;
using System.Collections.Generic;
using fastJSON;

public class ServerSelectDialog : MonoBehaviour 
{    
    public CUIListView m_ListView;
    public UILabel server;

    /// <summary>
    /// m_List drives the list rows, while dic maps each nick to the same entry for lookups on
    /// click.
    /// </summary>
    private List<JsonData> m_List = new List<JsonData>();
    private Dictionary<string, JsonData> dic = new Dictionary<string, JsonData>();
    /// <summary>
    /// This stays selected when no entry matches the current server.
    /// </summary>
    private ServerConnect selected_conn = ServerConnect.Service_jp_local_dev;

    public static void Create()
    {
        string prefab = "Prefabs/UI_Rsc/Login/ServerSelectDialog";
        GameObject go = NGUIScene.AddChildFromRsc(prefab);
        // Raises the new dialog's panel depth by 1 relative to the GUI root.
        UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, go, 1);
    }

    void LoadURL()
    {
        dic.Clear();

        var textAsset = Resources.Load("ConnectURL") as TextAsset;

        var json = JSON.Parse(textAsset.text);

        foreach (JsonData jd in json.m_ListData)
        {
            // Entries without a "service" key are skipped. A repeated nick makes dic.Add throw.
            if (!jd.ContainsKey("service"))
                continue;
            
            var nick = jd.GetString("nick");
            var connect = jd.GetString("service");
            ServerConnect srv = StringExtension.ParseEnum<ServerConnect>(connect);

            dic.Add(nick, jd);
            m_List.Add(jd);

            // SelectButton can run while the list is still filling. Its Refresh happens before the
            // Reset below.
            if (srv == EditedBuildOption.ConnectServer)
            {
                SelectButton(nick);
            }
        }
        m_ListView.Reset();
        m_ListView.RefreshInitPanelPos();
    }

    // Use this for initialization
    void Start ()
    {
        m_ListView.OnGetItemCount += OnGetItemCount;
        m_ListView.OnUpdateItem += OnUpdateItem;
        m_ListView.Init();

        LoadURL();
    }

    public int OnGetItemCount()
    {
        return m_List.Count;
    }

    public void OnUpdateItem(int index, GameObject go)
    {        
        UILabel label = go.GetComponentRecursively<UILabel>();        
        label.text = m_List[index].GetString("nick");

        string connect = m_List[index].GetString("service");        
        ServerConnect srv = StringExtension.ParseEnum<ServerConnect>(connect);

        // The highlight is decided by service, not nick, so two entries sharing a service are both
        // highlighted.
        if (srv == selected_conn)
        {
            go.GetComponent<UISprite>().spriteName = "btn_square_01";
            go.GetComponent<UIButton>().normalSprite = "btn_square_01";
        }
        else
        {
            go.GetComponent<UISprite>().spriteName = "btn_brown_square";
            go.GetComponent<UIButton>().normalSprite = "btn_brown_square";
        }   
    }

    public void OnClickBtn()
    {
        // The clicked button's label is used as the nick, which is exactly the text OnUpdateItem
        // wrote.
        var label = UIButton.current.gameObject.GetComponentRecursively<UILabel>();        
        A2X.Log("Click " + label.text);
        SelectButton(label.text);        
    }

    void WriteIP(string ip)
    {
        server.text = ip;
    }

    void SelectButton(string nick)
    {
        var connect = dic[nick].GetString("service");
        ServerConnect srv = StringExtension.ParseEnum<ServerConnect>(connect);
        selected_conn = srv;

        var ip = dic[nick].GetString("web_url");
        WriteIP(ip);
        
        m_ListView.Refresh(false);
    }    

    public void OnBtnClose()
    {        
        Destroy(gameObject);
    }

    public void OnBtnOK()
    {        
        // BaseURL is blanked before the new server is saved and the scene reloads.
        ClientNet.webServer.BaseURL = string.Empty;
        GameSetting.SaveServerURL(selected_conn);

        ResourceDB.ClearFlag();
        AutoFade.LoadLevel("Login", 0, 0.5f, 0.5f, Color.black);
    }
}
