/*
 * Loads two JSON string tables into static maps: one for UI text and one for server result-code
 * messages. Each map is keyed by a hash of the entry's key and holds Korean, Japanese and
 * Taiwanese text per entry. Lookups hash the requested key the same way and return the text for
 * CurrentLanguage, falling back to Korean behind a "translate_" marker. Both tables load on demand
 * the first time a lookup finds its table empty. PrefabTranslate pushes translations into every
 * UILabel and UIPopupList under a GameObject, and GetErrorString turns a numeric result code into
 * a message.
 */
using UnityEngine;
using System.Collections.Generic;
using fastJSON;

public class LocalizeManager
{
    /// <summary>
    /// Maps GetKeyHash of an entry key to its per-language texts. It is filled from the
    /// "TranslateDic" table and read by Translate, GetTrInfo and GetLocalizeText.
    /// </summary>
    static Dictionary<int, Dictionary<string, string>> m_StrData = new Dictionary<int, Dictionary<string, string>>();

    /// <summary>
    /// Same layout as m_StrData, filled from the "Rcode" table and read only by GetErrorString,
    /// with keys of the form "rcode_&lt;n&gt;".
    /// </summary>
    static Dictionary<int, Dictionary<string, string>> m_RcodeData = new Dictionary<int, Dictionary<string, string>>();

    /// <summary>
    /// Used directly as the index into each entry, so it must be "kor", "jpn" or "twn"; any other
    /// value makes the dictionary indexer throw KeyNotFoundException on the first entry that is
    /// found.
    /// </summary>
    static string _curLanguage = "jpn";
    static public string CurrentLanguage
    {
        get { return _curLanguage; }
        // Setting persists the choice under "language" through ExtendPlayerPrefs; nothing here
        // reads it back, so the getter only sees values set in this run.
        set
        {
            _curLanguage = value;
            ExtendPlayerPrefs.SetString("language", _curLanguage);
        }
    }

    /// <summary>
    /// Brings both spellings of a line break to the escaped form before hashing. The first Replace
    /// turns a typed backslash-n into a real newline and the second turns every newline into
    /// backslash-n, so "A", newline, "B" and "A\nB" typed with two characters hash alike. Carriage
    /// returns become backslash-r. Two different keys that happen to share a hash count as one
    /// entry.
    /// </summary>
    static int GetKeyHash(string strKey)
    {
        strKey = strKey.Replace("\\n", "\n");
        strKey = strKey.Replace("\n", "\\n");
        strKey = strKey.Replace("\r", "\\r");
        strKey = strKey.Replace("\"", "\"");

        return strKey.GetHashCode();
    }

    /// <summary>
    /// Fills both tables, handing each static map to the private overload so the same instances are
    /// refilled in place. It returns true even when a table is missing; that case is only logged.
    /// </summary>
    public static bool LoadDictionary(bool inAsset = false)
    {
        Dictionary<string, System.Object> list = new Dictionary<string, System.Object>();
        list.Add("TranslateDic", m_StrData);
        list.Add("Rcode", m_RcodeData);

        foreach (KeyValuePair<string, System.Object> kv in list)
        {
            if (LoadDictionary(inAsset, kv.Key, kv.Value as Dictionary<int, Dictionary<string, string>>) == false)
            {
                TELSAVAN.LogError("Do not exist file -" + kv.Key);
            }
        }

        return true;
    }

    /// <summary>
    /// Reads a table either through ResourceDB when inAsset is set or as a TextAsset from
    /// Resources. It returns false if the table is missing or empty, and the public overload logs
    /// that.
    /// </summary>
    static bool LoadDictionary(bool inAsset, string fileName, Dictionary<int, Dictionary<string, string>> dic)
    {
        string strData = "{}";

        if (inAsset)
        {
            Object resource = ResourceDB.GetResource<Object>(fileName, "character_npc");

            if (resource == null)
            {
                return false;
            }

            strData = resource.ToString();
        }
        else
        {
            TextAsset strLangTextData = Resources.Load(fileName) as TextAsset;

            if (strLangTextData == null)
            {
                return false;
            }

            strData = strLangTextData.text;
        }

        if (strData.IsNullOrEmpty())
        {
            TELSAVAN.LogError("load failed : " + fileName);
            return false;
        }

        // Clearing before parsing makes a reload replace the table; without it every entry of a
        // second load would hit the duplicate check and be skipped, keeping the old text.
        dic.Clear();

        return LoadDictionary(strData, fileName, dic);
    }

    /// <summary>
    /// Expects a JSON array of objects with "kor", "jpn" and "twn" texts and an optional "key".
    /// Typed escape sequences for newline, carriage return and double quote become real characters.
    /// Without "key", the unescaped Korean text is the key; GetKeyHash re-escapes its newlines, so
    /// a label asking for it in either newline spelling still finds it.
    /// </summary>
    static bool LoadDictionary(string strData, string fileName, Dictionary<int, Dictionary<string, string>> dic)
    {
        string strKey = string.Empty;
        string strKor = string.Empty;
        string strJpn = string.Empty;
        string strTwn = string.Empty;

        JsonData jsonList = JSON.Parse(strData);
        int nIndex = 0;
        int count = jsonList.Count;

        for (; nIndex < count; nIndex++)
        {
            JsonData jsonData = jsonList[nIndex] as JsonData;
            Dictionary<string, string> idiom = new Dictionary<string, string>();

            strKor = jsonData.GetString("kor");
            strJpn = jsonData.GetString("jpn");
            strTwn = jsonData.GetString("twn");

            strKor = strKor.Replace("\\n", "\n");
            strJpn = strJpn.Replace("\\n", "\n");
            strTwn = strTwn.Replace("\\n", "\n");

            strKor = strKor.Replace("\\n", "\n");
            strJpn = strJpn.Replace("\\n", "\n");
            strTwn = strTwn.Replace("\\n", "\n");

            strKor = strKor.Replace("\\r", "\r");
            strJpn = strJpn.Replace("\\r", "\r");
            strTwn = strTwn.Replace("\\r", "\r");

            strKor = strKor.Replace("\\\"", "\"");
            strJpn = strJpn.Replace("\\\"", "\"");
            strTwn = strTwn.Replace("\\\"", "\"");

            if (jsonData.ContainsKey("key"))
            {
                strKey = jsonData.GetString("key");
            }
            else
            {
                strKey = strKor;
            }

            idiom["kor"] = strKor;
            idiom["jpn"] = strJpn;
            idiom["twn"] = strTwn;

            int nKeyCode = GetKeyHash(strKey);

            // On a repeated key or hash collision the first entry wins; later ones are logged and
            // skipped.
            if (dic.ContainsKey(nKeyCode))
            {
                TELSAVAN.LogError("have same key : " + strKey);
                continue;
            }

            dic.Add(nKeyCode, idiom);
        }

        return true;
    }

    /// <summary>
    /// Returns null when the key is unknown; unlike Translate it never triggers a load.
    /// </summary>
    public static Dictionary<string, string> GetTrInfo(string strKey)
    {
        Dictionary<string, string> hashList;

        int nKeyCode = GetKeyHash(strKey);

        m_StrData.TryGetValue(nKeyCode, out hashList);

        return hashList;
    }

    /// <summary>
    /// 番訳 。。
    /// </summary>
    /// <param name="strKey"></param>
    /// <returns></returns>
    public static string Translate(string strKey)
    {
        // Returns empty for a null or empty key, and the key itself when no entry exists
        // (PrefabTranslate relies on that equality). Otherwise it returns the current-language
        // text when non-empty, or a "translate_" marker.
        if (strKey.IsNullOrEmpty())
        {
            return string.Empty;
        }

        // An empty table triggers a full load of both tables before the lookup.
        if (m_StrData.Count == 0 && LoadDictionary() == false)
        {
            return "error : loading frefab string.";
        }

        string strValue = string.Empty;
        Dictionary<string, string> idiom = GetTrInfo(strKey);

        if (idiom == null)
        {
            return strKey;
        }

        strValue = idiom[_curLanguage];

        // Fallback example: with "jpn" current and an entry whose jpn text is empty and kor text
        // is "Hello", the result is "translate_Hello" when logging is on. With logging off, or
        // with Korean also empty, it is "translate_" plus the key.
        if (strValue.Length == 0)
        {
            strValue = idiom["kor"];

            if (strValue.Length > 0 && TELSAVAN.isLog())
            {
                return "translate_" + strValue;
            }
            else
            {
                return "translate_" + strKey;
            }
        }
        else
        {
            return strValue;
        }
    }

    public static string Translate(string strKey, params object[] args)
    {
        // The translated text becomes the format string, so its placeholders must fit args or
        // string.Format throws FormatException.
        string str = Translate(strKey);
        return string.Format(str, args);
    }

    /// <summary>
    /// Always returns the Korean text whatever CurrentLanguage is, and returns empty rather than
    /// the key when nothing is found.
    /// </summary>
    public static string GetLocalizeText(string strKey)
    {
        if(strKey.Length == 0)
        {
            return strKey;
        }

        if(m_StrData.Count == 0 && LoadDictionary() == false)
        {
            return "error : loading frefab string.";
        }

        Dictionary<string, string> hashList;
        int keyCode = GetKeyHash(strKey);

        m_StrData.TryGetValue(keyCode, out hashList);

        if (hashList == null)
        {
            return string.Empty;
        }
        return hashList["kor"];
    }

    /// <summary>
    /// Inserts the translation of strKey as {0} of format and renumbers the rest down by one for
    /// args. For example, format "{0} x{1}" with a key translating to "Potion" and args [3] becomes
    /// "Potion x{0}", then "Potion x3".
    /// </summary>
    public static string Format(string format, string strKey, params object[] args)
    {
        string strLocalisze = Translate(strKey);

        format = format.Replace("{0}", strLocalisze);

        // Renumbering covers {1} to {9} and stops at the first missing index, so placeholders
        // after a gap are not shifted.
        for (int i = 1; i < 10; i++)
        {
            string replaceStr = "{" + i + "}";

            if (format.IndexOf(replaceStr) < 0)
            {
                break;
            }

            string srcStr = "{" + (i - 1) + "}";
            format = format.Replace(replaceStr, srcStr);
        }

        return string.Format(format, args);
    }

    static public void PrefabTranslate(GameObject root)
    {
        List<UILabel> labelList = new List<UILabel>();

        UI_Utill.GetComponentsRecursively(root, labelList);

        for (int i = 0; i < labelList.Count; i++)
        {
            UILabel label = labelList[i];

            string localizeString = Translate(label.LocalizeKey);

            // An unchanged result means no entry exists, so the label keeps its current text.
            if (localizeString != label.LocalizeKey)
            {
                label.text = localizeString;

                // LocalizeText receives the Korean text, not the displayed language.
                label.LocalizeText = GetLocalizeText(label.LocalizeKey);
            }
        }

        // popup process

        List<UIPopupList> popupList = new List<UIPopupList>();

        UI_Utill.GetComponentsRecursively(root, popupList);

        for (int i = 0; i < popupList.Count; i++)
        {
            UIPopupList popup = popupList[i];

            for (int j = 0; j < popup.items.Count; j++ )
            {
                popup.items[j] = Translate(popup.items[j]);
            }

            // onChange is detached while value is rewritten so translating does not fire the
            // popup's change handlers, then restored.
            var backup = popup.onChange;
            popup.onChange = null;
            popup.value = Translate(popup.value);
            popup.onChange = backup;
        }
    }

    /// <summary>
    /// Builds the key "rcode_&lt;n&gt;", e.g. rcode 105 gives "rcode_105". If that entry is missing
    /// it uses the "rcode_-1" entry, and if that is missing too it returns "rcode_105" itself. The
    /// empty-language fallback matches Translate's but is not tied to logging. A non-empty strErr
    /// is appended in parentheses, e.g. "Message(detail)".
    /// </summary>
    static public string GetErrorString(int rcode, string strErr = "")
    {
        if (m_RcodeData.Count == 0 && LoadDictionary() == false)
        {
            return "error : loading frefab string.";
        }

        string ErorrCode = string.Format("rcode_{0}", rcode);
        int keyCode = GetKeyHash(ErorrCode);
        Dictionary<string, string> hashList;
        string strValue = string.Empty;

        if (m_RcodeData.TryGetValue(keyCode, out hashList) == false)
        {
            keyCode = GetKeyHash(string.Format("rcode_{0}", -1));
            m_RcodeData.TryGetValue(keyCode, out hashList);
        }

        if (hashList == null)
        {
            return ErorrCode;
        }

        strValue = hashList[_curLanguage];

        if (strValue.Length == 0)
        {
            strValue = hashList["kor"];

            if (strValue.Length > 0)
            {
                strValue = "translate_" + strValue;
            }
            else
            {
                strValue = "translate_" + ErorrCode;
            }
        }

        if (strErr.IsNullOrEmpty() == false)
            strValue += "(" + strErr + ")";

        return strValue;
    }
}
