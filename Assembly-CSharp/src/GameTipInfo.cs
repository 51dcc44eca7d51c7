/*
 * Loading-screen tip tables. GameTipSubData holds named Id lists. Its PrepareData reads the
 * "ImgUrls" row, downloads each image into the temporary cache unless it is already there, and
 * collects the local paths. GetRandomEventTexture then rotates through those files, and
 * GetRandomCharID rotates through the "Allys" row. GameTipData picks random tips by scene, or
 * among tips that name an item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Dalsanex.Net.Constants;

public class TipInfo : GameInfo
{
    public List<string> Type;
    public List<string> Scene;
    public string ItemID;
    public string ItemSubType;
    public string Desc;
}

public class TipSubInfo : GameInfo
{
    public List<string> ItemIDs;
}

public class GameTipSubData : GameData_EX<GameTipSubData, TipSubInfo>
{
    // 현재 파일들 이미지 텍스쳐
    static int nLastEventImg = -1;
    /// <summary>
    /// Local image paths in the order they became ready: cached files at once during PrepareData,
    /// downloaded ones as each download finishes.
    /// </summary>
    static List<string> m_downLoadedEventTxtr = new List<string>();

    public static void GetRandomEventTexture(System.Action<Texture2D> onLoad)
    {
        // When nothing is ready yet (no images, or downloads still running), the callback gets
        // null right away.
        if (m_downLoadedEventTxtr.Count == 0)
        {
            onLoad(null);
            return;
        }

        if (nLastEventImg == -1)
        {
            nLastEventImg = Utils.RandomRange(0, m_downLoadedEventTxtr.Count - 1);
        }
        else
        {
            nLastEventImg++;
            if (nLastEventImg >= m_downLoadedEventTxtr.Count)
            {
                nLastEventImg = 0;
            }
        }

        // The file scheme makes the downloader read the cached local file.
        string url = "file://" + m_downLoadedEventTxtr[nLastEventImg];

        Action<bool, int, Texture2D> successLoadImg = (__isSucc, __successedTextureIndex, __successedDownloadedTexture) =>
        {
            // On failure only an error is logged, and onLoad is not called at all.
            if (!__isSucc)
            {
                A2X.LogError("Error : " + url);
                return;
            }

            onLoad(__successedDownloadedTexture);
        };
        UI_Utill.Get().DownLoadImage(0, url, successLoadImg);
    }

    static int nLastChar = -1;

    public static string GetRandomCharID()
    {
        // Needs a row with Id "Allys". It keeps its own rotation index, separate from
        // nLastEventImg.
        TipSubInfo info = GameData_EX<GameTipSubData, TipSubInfo>.GetData("Allys");
        if (nLastChar == -1)
        {
            nLastChar = Utils.RandomRange(0, info.ItemIDs.Count - 1);
        }
        else
        {
            nLastChar++;
            if (nLastChar >= info.ItemIDs.Count)
            {
                nLastChar = 0;
            }
        }
        return info.ItemIDs[nLastChar];
    }

    protected override void PrepareData()
    {
        List<string> localPaths = new List<string>();
        
        // GetData works here because LoadData sets ms_Instance before Load, and this runs after
        // InfoContents is filled.
        TipSubInfo sInfo = GameData_EX<GameTipSubData, TipSubInfo>.GetData("ImgUrls");

        for (int disLoop = 0; disLoop < sInfo.ItemIDs.Count; disLoop++)
        {
            string url = sInfo.ItemIDs[disLoop];
            string[] splitList = url.Split('/');
            // The file name is the text after the last '/', so ".../tips/a.png" gives "a.png".
            // URLs ending in the same name share one cache file.
            string localFileName = splitList[splitList.Length - 1];
            string localPath = Application.temporaryCachePath + "/" + localFileName;
            // localPaths is kept parallel to ItemIDs so the callback can map the index it receives
            // back to a path.
            localPaths.Add(localPath);

            if (System.IO.File.Exists(localPath))
            {
                A2X.Log("Already downloaded : " + localPath);
                m_downLoadedEventTxtr.Add(localPath);

            }
            else
            {
                // Saves the downloaded texture as a PNG at this iteration's path, destroys the
                // in-memory texture, and then records the path so later loads read the image from
                // disk.
                Action<bool, int, Texture2D> successLoadImg = (__isSucc, __successedTextureIndex, __successedDownloadedTexture) =>
                {
                    if (!__isSucc)
                    {
                        A2X.LogError("Error : " + sInfo.ItemIDs[__successedTextureIndex]);
                        return;
                    }

                    byte[] bytes = __successedDownloadedTexture.EncodeToPNG();
                    A2X.Log(bytes);
                    System.IO.File.WriteAllBytes(localPath, bytes);
                    UnityEngine.Object.Destroy(__successedDownloadedTexture);
                    m_downLoadedEventTxtr.Add(localPaths[__successedTextureIndex]);
                };

                // The loop index is passed along and echoed back to the callback as its texture
                // index.
                UI_Utill.Get().DownLoadImage(disLoop, url, successLoadImg);                
            }
        }
    }
}

/// <summary>
/// The loading screen's tips: a tip shows on the loading of each scene its Scene list names.
/// </summary>
public class GameTipData : GameData_EX<GameTipData, TipInfo>
{
    // A random tip for that scene ("LobbyIn", "EQuestIn", ...), or null when none names it.
    public static TipInfo GetRandom(string sceneTag)
    {
        // Rows without a Scene list are skipped instead of throwing.
        return PickRandom(InfoList.FindAll(info => info.Scene != null && info.Scene.Contains(sceneTag)));
    }

    // A random tip that presents an item (ItemID set), or null when there is none.
    public static TipInfo GetRandomProperty()
    {
        return PickRandom(InfoList.FindAll(info => !string.IsNullOrEmpty(info.ItemID)));
    }

    static TipInfo PickRandom(List<TipInfo> list)
    {
        if (list.Count == 0)
            return null;
        return list[Utils.RandomCount(list.Count)];
    }
}
