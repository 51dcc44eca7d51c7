/*
 * Shows or hides the two child parts of an armor object according to per-slot hide rules.
 * SearchParts must run first to fill m_Parts from children named parts_1 and parts_2. HideObject
 * then hides each part whose flag is set in the given HideCheck, or shows every part when passed
 * null. m_HideChecks holds these rules, found by their MeshSlot key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ArmorScript : MonoBehaviour
{
    public const int MeshCount = 2;
    public GameObject[] m_Parts = new GameObject[2];
    public List<HideCheck> m_HideChecks = new List<HideCheck>();
	
    public void SearchParts()
    {
        Func<string, GameObject> func = delegate (string name)
            {
                Transform transform = this.gameObject.transform.Find(name);
                if (transform != null)
                {
                    return transform.gameObject;
                }
                return null;
            };
        for (int i = 0; i < MeshCount; i++)
        {
            // Transform.Find with a plain name searches direct children; a missing child leaves a
            // null entry, which HideObject skips.
            this.m_Parts [i] = func("parts_" + (i + 1));
        }
    }
	
    /// <summary>
    /// Adds without checking for an existing rule for the slot. GetHideCheck returns the first
    /// match, so a later duplicate is never found while the earlier one remains.
    /// </summary>
    public HideCheck AddHideCheck(MeshSlot slot)
    {
        HideCheck HideCheck = new HideCheck(slot);
        this.m_HideChecks.Add(HideCheck);
        return HideCheck;
    }
	
    public void RemoveHideCheck(MeshSlot slot)
    {
        this.m_HideChecks.Remove(this.GetHideCheck(slot));
    }
	
    public bool HasChecked(MeshSlot slot)
    {
        return this.GetHideCheck(slot) != null;
    }
	
    public HideCheck GetHideCheck(MeshSlot slot)
    {
        return this.m_HideChecks.Find(delegate (HideCheck hide)
                {
                    return hide.m_Key == slot;
                });
    }
	
    public void HideObject(HideCheck check)
    {
        for (int i = 0; i < MeshCount; i++)
        {
            GameObject gameObject = this.m_Parts [i];
            if (gameObject != null)
            {
                if (check == null)
                {
                    gameObject.SetActive(true);
                } else
                {
                    // A set flag hides its part; for example, m_Check {true, false} hides parts_1
                    // and shows parts_2.
                    gameObject.SetActive(!check.m_Check [i]);
                }
            }
        }
    }
	
    [Serializable]
    public class HideCheck
    {
        public MeshSlot m_Key;
        public bool[] m_Check = new bool[2];
		
        public HideCheck()
        {
        }
		
        public HideCheck(MeshSlot slot)
        {
            this.m_Key = slot;
        }
    }
}
