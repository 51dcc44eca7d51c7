/*
 * Gives short static names for LocalizeManager calls: plain or formatted translation, per-key
 * translation info, error text for a response code, and formatting. Each method only forwards its
 * arguments and returns the result.
 */
using UnityEngine;
using System.Collections.Generic;

public class LM
{
    public static string Tr(string strKey)
    {
        return LocalizeManager.Translate(strKey);
    }

    public static string Tr(string strKey, params object[] args)
    {
        return LocalizeManager.Translate(strKey, args);
    }

    public static Dictionary<string, string> GetTrInfo(string strKey)
    {
        return LocalizeManager.GetTrInfo(strKey);
    }

    public static string Er(int rcode, string strErr = "")
    {
        return LocalizeManager.GetErrorString(rcode, strErr);
    }

    public static string Fmt(string format, string strKey, params object[] args)
    {
        return LocalizeManager.Format(format, strKey, args);
    }
}
