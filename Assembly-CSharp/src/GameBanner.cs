/*
 * Data classes for one game event and its three banner parts (web, UI and ribbon), each of which
 * can point back to its event.
 */
using UnityEngine;

using fastJSON;

public class GameEventInfo
{
    public string id;
    public string name;
    public string type;
    public string desc;
    public string status;
    public string link;
    public bool is_short_cut;
    public string tags;
    public string pr_date;
    public string start_date;
    public string end_date;
    public GameBannerBase web;
    public GameBannerInfo ui_banner;
    public GameBannerBase ribbon_banner;
    public JsonData MetaData;

    /// <summary>
    /// Links each banner back to this event; all three banners must be set first, or a
    /// NullReferenceException is thrown.
    /// </summary>
    public void Prepare()
    {
        web.parent = this;
        ui_banner.parent = this;
        ribbon_banner.parent = this;
    }
}

public class GameBannerBase
{
    public string fn;//file name
    public string bg_img;
    public bool is_display;
    public Texture2D txtr;
    public GameEventInfo parent;
}

public class GameBannerInfo : GameBannerBase
{
    public string target;
}
