/*
 * Indexes every transform in a hierarchy whose name contains _dummy, keyed by that name with
 * _dummy removed. FindDummysInObject clears the map and walks the tree depth first from the given
 * root, root included. GetDummy then looks names up, logging and returning null when one is
 * absent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DummObjects
{
    private Dictionary<string, Transform> dummyObjects = new Dictionary<string, Transform>();
	
    public DummObjects()
    {
    }
	
    public override string ToString()
    {
        string text = string.Empty;
        foreach (var current in this.dummyObjects)
        {
            text = text + current.Key + " - " + current.Value + "\n";
        }
        return text;
    }
	
    public void FindDummysInObject(Transform transform)
    {
        this.dummyObjects.Clear();
        this.FindChildByName("_dummy", transform);
    }
	
    private void FindChildByName(string thisName, Transform thisObj)
    {
        if (thisObj.name.Contains(thisName))
        {
            // For example, hand_R_dummy is stored as hand_R. A second transform with the same key
            // makes Add throw; the error is caught and logged, and the first transform keeps the
            // key.
            string key = thisObj.name.Replace("_dummy", string.Empty);
            try
            {
                this.dummyObjects.Add(key, thisObj);
            }
            catch (Exception ex)
            {
                A2X.Log(key + " = parent(" + thisObj.parent.name + ")  : " + ex.ToString());
            }
        }
        // Recursion continues below a match, so dummies nested inside other dummies are indexed
        // too.
        foreach (Transform thisObj2 in thisObj)
        {
            this.FindChildByName(thisName, thisObj2);
        }
    }
	
    public Transform GetDummy(string dummyName)
    {
        Transform result;
        this.dummyObjects.TryGetValue(dummyName, out result);
        if (result == null)
        {
            A2X.Log("dummy not found!!! : " + dummyName);
        }
        return result;
    }
}
