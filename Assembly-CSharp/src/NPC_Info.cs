/*
 * Holds an NPC's display text and hands out speech lines. Each getter starts at a random line on
 * its first call, then steps forward through the lines in order on later calls, wrapping back to
 * the start.
 */
using UnityEngine;
using System.Collections.Generic;

public class NPC_Info
{
    public string		Id;
    public string		Name;
    public string		Desc;
    public string		QuestTriggerId;
    public string		Model;
    public string       TouchSpeech;
    public string[]     RandomTouchSpeech;
    public List<string> RandomSpeech = new List<string>();
    
    /// <summary>
    /// A value of -1 means no line has been picked yet, so the next getter call chooses a random
    /// starting index.
    /// </summary>
    public int          randTouchStrIndex = -1;
    public int          randStrIndex = -1;
    public string       GetRandomTouchStr()
    {
        if (RandomTouchSpeech == null || RandomTouchSpeech.Length == 0)
        {
            return null;
        }

        if (randTouchStrIndex == -1)
        {
            randTouchStrIndex = UnityEngine.Random.Range(0, RandomTouchSpeech.Length);
        }
        else
        {
            ++randTouchStrIndex;
            // With three lines and the index at 2, the next call wraps to 0.
            if (randTouchStrIndex >= RandomTouchSpeech.Length)
            {
                randTouchStrIndex = 0;
            }
        }

        return RandomTouchSpeech[randTouchStrIndex];
    }

    public string       GetRandomStr()
    {
        // Only emptiness is checked here, because the list is created with the object, unlike the
        // touch array.
        if (RandomSpeech.Count == 0)
        {
            return null;
        }

        if (randStrIndex == -1)
        {
            randStrIndex = UnityEngine.Random.Range(0, RandomSpeech.Count);
        }
        else
        {
            ++randStrIndex;
            if (randStrIndex >= RandomSpeech.Count)
            {
                randStrIndex = 0;
            }
        }

        return RandomSpeech[randStrIndex];
    }
}
