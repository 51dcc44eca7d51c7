/*
 * Keeps the client's list of server events and turns their metadata into typed views for other
 * screens. ReqData fetches the list and replaces the shared static eventList. It then clears every
 * derived cache except the downloaded-image list, rebuilds the bonus, discount and step-up caches,
 * and starts banner image downloads. Images are stored under the temporary cache path by file
 * name, and the banner getters return only banners whose file already exists there. The typed
 * getters filter eventList by type and, by default, by an "Active" status, and build each cache on
 * first call, so a getter called before ReqData caches an empty result until the next refresh.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using fastJSON;
using System.IO;
using Facebook.Unity;

public class GameEventManager: MonoSingleton<GameEventManager>
{
    /// <summary>
    /// Shared by the static getters; replaced wholesale on each successful ReqData, in server
    /// order.
    /// </summary>
    static List<GameEventInfo> eventList = new List<GameEventInfo>();

    #region 이벤트 응답에 대해 가공된 데이터
    /// <summary>
    /// Each cache is null until its getter first runs after a refresh: null means "rebuild", while
    /// an empty collection means "built, nothing found".
    /// </summary>
    static Dictionary<string, ProductBonusMeta> m_productBonusInfoCache = null;
    static List<GachaDiscountMeta> m_productGachaDiscountInfoCache = null;
    static List<GachaStepUpMeta> m_productGachaStepUpInfoCache = null;
    static List<GachaRateUpMeta> m_productGachaRateUpInfoCache = null;

    /// <summary>
    /// Local paths registered by PrepareImg, either found on disk or written after download; it is
    /// never cleared here, and paths are added again on every PrepareImg run.
    /// </summary>
    static List<string> m_downLoadedEventTxtr = new List<string>();
    /// <summary>
    /// Unlike the other caches, this one stays null when there is no active Boost event, so
    /// GetBoostMeta searches again on each call.
    /// </summary>
    static BoostMeta m_BoostMeta = null;
    #endregion
    /// <summary>
    /// Requests the event list. onRecv runs only on a zero rcode, after the lists and caches are
    /// rebuilt and the image downloads have started, not after they finish.
    /// </summary>
    public void ReqData(System.Action onRecv = null)
    {

        ClientNet.webServer.REQ_EventList((rcode, data) =>
        {
            // On failure the previous eventList and caches stay as they were, and onRecv is not
            // called.
            if (rcode != 0)
                return;

            eventList.Clear();
            // Reset before parsing so that the getters rebuild from the new list instead of
            // returning results from the old one.
            m_productBonusInfoCache= null;
            m_productGachaDiscountInfoCache = null;
            m_productGachaStepUpInfoCache = null;
            m_productGachaRateUpInfoCache = null;
            m_BoostMeta = null;
            for (int i = 0; i < data.Count; ++i)
            {
                GameEventInfo info = new GameEventInfo();
                JsonData node = (JsonData) data[i];
                // FillObject copies matching fields from the JSON node; the raw metadata object is
                // kept separately so the typed getters can parse it by event type.
                node.FillObject(info);

                info.MetaData = node.GetObject("metadata");
                info.Prepare();
                eventList.Add(info);
            }

            // Warms three caches now; the rate-up and boost data are built later, on the first
            // call to their getters.
            GetProductBonusInfos();
            GetGachaDiscountEvent();

            GetGachaStepUpInfo();
            PrepareImg();
            if (onRecv != null)
                onRecv();

        });
    }


    /// <summary>
    /// Maps a URL to a file in the temporary cache by its last path segment, e.g. "a/b/banner.png"
    /// becomes temporaryCachePath + "/banner.png". Two URLs ending in the same file name share one
    /// local file, and null gives an empty string.
    /// </summary>
    public static string UrlToLocalPath(string url)
    {
        if (url == null)
            return string.Empty;
        string[] splits = url.Split('/');
        string filename = splits[splits.Length - 1];
        string localPath = Application.temporaryCachePath + "/" + filename;

        return localPath;

    }

    /// <summary>
    /// True only for paths that PrepareImg has registered, not for every file that happens to be on
    /// disk.
    /// </summary>
    public static bool IsImgDownloaded(string url)
    {
        string localPath = UrlToLocalPath(url);
        return m_downLoadedEventTxtr.Contains(localPath);
    }

    public static void GetEventTexture(int index, string url, System.Action<int, Texture2D> onLoad)
    {
        string localPath = UrlToLocalPath(url);
        string directoryPath = "file://" + localPath;

        UI_Utill.Get().DownLoadImage(index, directoryPath, (isSucc, returnIndex, texture) =>
        {
            if (!isSucc)
            {
                A2X.LogError("Error : " + directoryPath);
                onLoad(returnIndex, null);
            }
            else
            {
                onLoad(returnIndex, texture);
            }
        });
    }

    /// <summary>
    /// Gathers every non-empty ribbon and UI banner image URL, registers those already on disk, and
    /// downloads the rest, saving each as PNG under its UrlToLocalPath file.
    /// </summary>
    public void PrepareImg()
    {
        List<string> localPaths = new List<string>();
        List<string> urls = new List<string>();
        for (int i = 0; i < eventList.Count; ++i)
        {
            if (!eventList[i].ribbon_banner.bg_img.IsNullOrEmpty())
            {
                urls.Add(eventList[i].ribbon_banner.bg_img);
            }
            if (!eventList[i].ui_banner.bg_img.IsNullOrEmpty())
            {
                urls.Add(eventList[i].ui_banner.bg_img);
            }
        }
        // Counts files found on disk plus downloads that have finished, whether they succeeded or
        // not, so the callback can tell when every URL has been handled.
        int loadCount = 0;

        for (int i = 0; i < urls.Count; ++i)
        {
            string url = urls[i];
            string localPath = UrlToLocalPath(url);
            localPaths.Add(localPath);

            // A file already on disk is never downloaded again, even if the server image behind
            // the same file name has changed.
            if (File.Exists(localPath))
            {
                A2X.Log("Already downloaded : " + localPath);
                m_downLoadedEventTxtr.Add(localPath);
                loadCount++;
            }
            else
            {
                // The loop index is sent as the request index; returnIndex echoes it back so the
                // reply can be matched to urls and localPaths.
                UI_Utill.Get().DownLoadImage(i, url, (isSucc, returnIndex, texture) =>
                {
                    if (!isSucc)
                    {
                        A2X.LogError("Error : " + urls[returnIndex]);
                    }
                    else
                    {
                        // The downloaded texture is re-encoded to PNG and destroyed once written,
                        // so only the file remains.
                        byte[] bytes = texture.EncodeToPNG();
                        A2X.Log(bytes);
                        File.WriteAllBytes(localPath, bytes);
                        GameObject.Destroy(texture);
                        m_downLoadedEventTxtr.Add(localPaths[returnIndex]);
                    }
                    loadCount++;
                    // Only the last download to finish refreshes the lobby banner. With three
                    // URLs, one on disk and two downloading, loadCount reaches 3 only after both
                    // downloads have reported. If every file was already on disk, no callback runs
                    // and this refresh does not happen.
                    if (loadCount == urls.Count)
                    {
                        if (LobbyUIPanel.instance != null)
                            LobbyUIPanel.instance.m_banner.SetData();
                    }
                });
            }
        }
    }

    /// <summary>
    /// Returns displayable UI banners whose target equals type, skipping any whose image is not yet
    /// on disk, so the result can grow as downloads finish.
    /// </summary>
    public static List<GameBannerBase> GetBannerList(string type)
    {
        List<GameBannerBase> arList = new List<GameBannerBase>();
        for (int i = 0; i < eventList.Count; ++i)
        {
            if (eventList[i].ui_banner.target == type && eventList[i].ui_banner.is_display)
            {
                string localPath = UrlToLocalPath(eventList[i].ui_banner.bg_img);

                if (File.Exists(localPath))
                {
                    arList.Add(eventList[i].ui_banner);
                }
            }
        }
        return arList;
    }
    /// <summary>
    /// Same filtering as GetBannerList, but for ribbon banners and with no target check.
    /// </summary>
    public static List<GameBannerBase> GetLobbyBannerList()
    {
        List<GameBannerBase> arList = new List<GameBannerBase>();
        for (int i = 0; i < eventList.Count; ++i)
        {
            if (eventList[i].ribbon_banner.is_display)
            {
                string localPath = UrlToLocalPath(eventList[i].ribbon_banner.bg_img);

                if (File.Exists(localPath))
                {
                    arList.Add(eventList[i].ribbon_banner);
                }
            }
        }
        return arList;
    }

    /// <summary>
    /// Returns matches in server order; with checkActive false, events of any status are included.
    /// Returns an empty list, never null, when nothing matches.
    /// </summary>
    public static List<GameEventInfo> GetEventInfos(string type, bool checkActive = true)
    {
        List<GameEventInfo> arGameEvent = new List<GameEventInfo>();
        for (int i = 0; i < eventList.Count; ++i)
        {
            if (checkActive)
            {
                if (eventList[i].status != "Active")
                    continue;
            }
            
            if (eventList[i].type == type)
            {
                arGameEvent.Add(eventList[i]);
            }
        }
        return arGameEvent;
    }

    /// <summary>
    /// Returns the first match in server order, or null.
    /// </summary>
    public static GameEventInfo GetEventInfo(string type, bool checkActive = true)
    {
        for (int i = 0; i < eventList.Count; ++i)
        {
            if (checkActive)
            {
                if (eventList[i].status != "Active")
                    continue;
            }

            if (eventList[i].type == type)
            {
                return eventList[i];
            }
        }
        return null;
    }

    #region DailyAttendMeta

    public class DailyAttendMeta
    {
        public string AttendId;
        public GameEventInfo parent;
    }

    /// <summary>
    /// Only the first active DailyAttend event is used and any others are ignored; returns null
    /// when none is active.
    /// </summary>
    public static DailyAttendMeta GetDailyAttendInfo()
    {
        DailyAttendMeta meta = null;
        List<GameEventInfo> arInfos = GetEventInfos("DailyAttend");
        if (arInfos.Count == 0)
        {
            return null;
        }
        meta = new DailyAttendMeta();
        GameEventInfo info = arInfos[0];
        var md = info.MetaData;
        meta.AttendId = md.GetString("AttendId");
        meta.parent = info;

        return meta;
    }

    #endregion

    #region BoostMeta
    /// <summary>
    /// Populated from the Boost event's metadata by FillObject in GetBoostMeta.
    /// </summary>
    public class BoostMeta
    {
        public int Exp;
        public int Gold;
        public ItemInfo Item;

        public class ItemInfo
        {
            public string Id;
            public int Multiple;
        }

        public GameEventInfo parent;
    }

    /// <summary>
    /// Returns the cached meta, or builds it from the first active Boost event.
    /// </summary>
    public static BoostMeta GetBoostMeta()
    {
        if (m_BoostMeta != null)
            return m_BoostMeta;

        GameEventInfo info = GetEventInfo("Boost");
        if (info == null)
        {
            return null;
        }

        m_BoostMeta = new BoostMeta();
        var md = info.MetaData;
        md.FillObject(m_BoostMeta);
        m_BoostMeta.parent = info;
        return m_BoostMeta;
    }
    #endregion

    #region EventAttendMeta

    /// <summary>
    /// Builds one DailyAttendMeta per active EventAttend event, reusing the daily type. Returns
    /// null rather than an empty list when there are none, so callers must check for null.
    /// </summary>
    public static List<DailyAttendMeta> GetEventAttendInfo()
    {
        List<DailyAttendMeta> result = new List<DailyAttendMeta>();

        List<GameEventInfo> arInfos = GetEventInfos("EventAttend");
        if (arInfos.Count == 0)
        {
            return null;
        }
        for (int i = 0; i < arInfos.Count; ++i)
        {
            GameEventInfo info = arInfos[i];
            var md = info.MetaData;
            DailyAttendMeta meta = new DailyAttendMeta();
            meta.AttendId = md.GetString("AttendId");
            meta.parent = info;
            result.Add(meta);
        }

        return result;
    }
    #endregion

    #region ProductBonusMeta

    public class ProductBonusMeta
    {
        public string ProductId;
        public int Bonus;
        public GameEventInfo parent;
    }

    /// <summary>
    /// Maps ProductId to its bonus entry for every product in the "Products" array of each active
    /// NewBuyBonus event. ProductId values must be unique across all of those arrays, because
    /// Dictionary.Add throws on a repeated key.
    /// </summary>
    public static Dictionary<string, ProductBonusMeta> GetProductBonusInfos()
    {
        if (m_productBonusInfoCache != null)
            return m_productBonusInfoCache;
        // Assigned before filling, so even with no events the empty result stays cached until the
        // next ReqData.
        m_productBonusInfoCache = new Dictionary<string, ProductBonusMeta>();

        List<GameEventInfo> arInfos = GetEventInfos("NewBuyBonus");
        for (int i = 0; i < arInfos.Count; ++i)
        {
            GameEventInfo info = arInfos[i];
            var md = info.MetaData;

            var arProducts = md.GetObject("Products");
            for (int j = 0; j < arProducts.Count; ++j)
            {
                var node = (JsonData)arProducts[j];
                ProductBonusMeta cur = new ProductBonusMeta();
                node.FillObject(cur);
                cur.parent = info;
                m_productBonusInfoCache.Add(cur.ProductId, cur);
            }

        }
        return m_productBonusInfoCache;
    }

    #endregion

    #region GachaDiscountMeta

    public class GachaDiscountMeta
    {
        public string GachaId;
        public string ProductId;
        public int DiscountRate;
        public GameEventInfo parent;
    }

    /// <summary>
    /// Flattens the "Gachas" arrays of every active GachaDiscount event into one list; several
    /// entries may share a GachaId.
    /// </summary>
    public static List<GachaDiscountMeta> GetGachaDiscountEvent()
    {
        if (m_productGachaDiscountInfoCache != null)
            return m_productGachaDiscountInfoCache;
        m_productGachaDiscountInfoCache = new List<GachaDiscountMeta>();

        List<GameEventInfo> arInfos = GetEventInfos("GachaDiscount");
        for (int i = 0; i < arInfos.Count; ++i)
        {
            GameEventInfo info = arInfos[i];
            var md = info.MetaData;

            var arMetas = md.GetObject("Gachas");
            for (int j = 0; j < arMetas.Count; ++j)
            {
                var node = (JsonData)arMetas[j];
                GachaDiscountMeta cur = new GachaDiscountMeta();
                node.FillObject(cur);
                cur.parent = info;
                m_productGachaDiscountInfoCache.Add(cur);
            }
        }
        return m_productGachaDiscountInfoCache;
    }

    #endregion

    #region GachaStepUpMeta

    public class GachaStepUpMeta
    {
        public string GachaId;
        public string ProductId;
        public GameEventInfo parent;

        public class Step_
        {
            public int Step;
            public int DiscountRate;
            public int FixGrade;
            public string Desc;
        }

        public List<Step_> Steps = new List<Step_>();
    }

    /// <summary>
    /// Flattens the "Gachas" arrays of active GachaStepUp events into a cache, which ReqData
    /// rebuilds by calling this with no GachaId.
    /// </summary>
    public static List<GachaStepUpMeta> GetGachaStepUpInfo(string GachaId = null)
    {
        if (m_productGachaStepUpInfoCache != null)
            return m_productGachaStepUpInfoCache;
        m_productGachaStepUpInfoCache = new List<GachaStepUpMeta>();

        List<GameEventInfo> arInfos = GetEventInfos("GachaStepUp");
        for (int i = 0; i < arInfos.Count; ++i)
        {
            GameEventInfo info = arInfos[i];
            var md = info.MetaData;

            var arMetas = md.GetObject("Gachas");
            for (int j = 0; j < arMetas.Count; ++j)
            {
                var node = (JsonData)arMetas[j];
                GachaStepUpMeta cur = new GachaStepUpMeta();
                node.FillObject(cur);
                cur.parent = info;
                if (GachaId.IsNullOrEmpty())
                {
                    m_productGachaStepUpInfoCache.Add(cur);
                }
                else
                {
                    if (cur.GachaId == GachaId)
                        m_productGachaStepUpInfoCache.Add(cur);
                }
            }
        }
        return m_productGachaStepUpInfoCache;
    }

    #endregion

    #region GachaRateUpMeta

    public class GachaRateUpMeta
    {
        public string GachaId;
        public string ProductId;
        public GameEventInfo parent;

        public class GradeProbability
        {
            public int Grade;
            public int Probability;
        }
        public List<GradeProbability> GradeProbabilitys = new List<GradeProbability>();

        public class Item
        {
            public string ItemId;
            public int Probability;
        }

        public List<Item> Items = new List<Item>();
    }

    /// <summary>
    /// Reads events of type "GachaUp". ReqData does not warm this cache, so it is built on the
    /// first call after each refresh.
    /// </summary>
    public static List<GachaRateUpMeta> GetGachaRateUpInfo()
    {
        if (m_productGachaRateUpInfoCache != null)
            return m_productGachaRateUpInfoCache;
        m_productGachaRateUpInfoCache = new List<GachaRateUpMeta>();

        List<GameEventInfo> arInfos = GetEventInfos("GachaUp", true);
        for (int i = 0; i < arInfos.Count; ++i)
        {
            GameEventInfo info = arInfos[i];
            var md = info.MetaData;

            var arMetas = md.GetObject("Gachas");
            for (int j = 0; j < arMetas.Count; ++j)
            {
                var node = (JsonData)arMetas[j];
                GachaRateUpMeta cur = new GachaRateUpMeta();
                node.FillObject(cur);
                cur.parent = info;
                m_productGachaRateUpInfoCache.Add(cur);
            }
        }
        return m_productGachaRateUpInfoCache;
    }

    #endregion

}
