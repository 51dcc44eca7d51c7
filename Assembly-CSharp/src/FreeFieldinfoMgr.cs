/*
 * Holds the server's list of free fields in a static list and keeps their event countdowns
 * running. Load requests the list, and on a zero result code Read replaces it, sorts it by field
 * id and re-registers a single unscaled-seconds timer listener that lowers every event's sec. Get
 * looks up a field by id, and CheckForRedDot finds the first open field that has a Portal or
 * EliteMonster event.
 */
using System.Collections.Generic;
using fastJSON;
public class RrecvFreeFieldDropItemInfo
{
    public string id;
    public string type;
    public int num;
    public int probability;
    public bool has_allys;
    public string quality;
    public string collabo_id;
    public int grade;
    public string element_id;
    public string class_id;
    public List<string> sub_types;
}

public class RecvFreeFieldEvent
{
    public string type;
    public int percent;
    public int sec;
    public List<RrecvFreeFieldDropItemInfo> drop_items;
}

public class RecvFreeFieldinfo
{
    public string free_field_id;
    public bool is_open;
    public List<RecvFreeFieldEvent> events = new List<RecvFreeFieldEvent>();

    /// <summary>
    /// Returns the first event whose type equals eid, or null when none matches.
    /// </summary>
    public RecvFreeFieldEvent GetEvent(string eid)
    {
        return events.Find(t => t.type == eid);
    }
}

public class FreeFieldinfoMgr
{
    public static List<RecvFreeFieldinfo> data = new List<RecvFreeFieldinfo>();

    public static void Read(JsonData jdata)
    {
        // Clearing first means each Read replaces the field list instead of appending to it.
        data.Clear();

        for (int i = 0; i < jdata.Count; ++i) {
            RecvFreeFieldinfo v = new RecvFreeFieldinfo();
            (jdata[i] as JsonData).FillObject(v);
            data.Add(v);
        }

        // Ids sort in string order, not numeric order: "10" comes before "9".
        data.Sort((RecvFreeFieldinfo c1, RecvFreeFieldinfo c2) => {
            return c1.free_field_id.CompareTo(c2.free_field_id);
        });

        // The listener is removed by its tag before being added, so repeated Reads keep one timer
        // instead of subtracting the elapsed seconds once per extra listener.
        EventManager.removeEventListenerByTag("SecTimerUnScaled", "FreeFieldinfoMgrTimer");
        EventManager.addEventListener("SecTimerUnScaled", (ZEvent e) => {
            // The payload is the elapsed seconds; each event's sec drops by it and clamps at zero,
            // so 3 left minus 5 elapsed gives 0.
            int sec = (int)e._data;
            for (int i = 0; i < data.Count; ++i) {
                for (int j = 0; j < data[i].events.Count; ++j) {
                    data[i].events[j].sec -= sec;
                    if (data[i].events[j].sec < 0) {
                        data[i].events[j].sec = 0;
                    }
                }
            }
        }, "FreeFieldinfoMgrTimer");
    }

    public static RecvFreeFieldinfo Get(string id)
    {
        return data.Find(t => t.free_field_id == id);
    }

    public static void Load(System.Action onRecv = null)
    {
        ClientNet.webServer.REQ_FreeFieldList((int rcode, JsonData data) => {
            // On a nonzero result code the stored list is left unchanged and onRecv is not called.
            if (rcode != 0)
                return;
            
            Read(data);

            if (onRecv != null) onRecv();
        });
    }

    /// <summary>
    /// Returns null when no open field has such an event; closed fields and fields with no events
    /// are skipped.
    /// </summary>
    public static RecvFreeFieldinfo CheckForRedDot()
    {
        for (int i = 0; i < data.Count; ++i) {
            if (data[i].is_open == false)
                continue;
            if (data[i].events.Count == 0)
                continue;
            for (int j = 0; j < data[i].events.Count; ++j) {
                if (data[i].events[j].type == "Portal" ||
                    data[i].events[j].type == "EliteMonster") {
                    return data[i];
                }
            }
        }
        
        return null;
    }
}
