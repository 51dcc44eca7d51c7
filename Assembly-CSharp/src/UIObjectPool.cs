/*
 * Keeps a fixed set of inactive UI objects made from one prefab and hands them out in order. Set
 * Capacity before calling Initialize, which clears the list and instantiates that many copies
 * under the parent. Clear deactivates them and rewinds so they can be handed out again.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIObjectPool {
	List<GameObject> m_UIObject = new List<GameObject>();

	public int Capacity { get; set; }
	public int CutRange { get; set; }

	public void Initialize(Transform parent, string uiPrefab_Path) {
		m_PoolCount = 0;
		m_UIObject.Clear();
		Reserve(parent, uiPrefab_Path);
	}

    int m_PoolCount = 0;

    void Reserve(Transform parent, string uiPrefab_Path) {
        // The list was just cleared, so setting its capacity here cannot fall below its count.
        m_UIObject.Capacity = this.Capacity;

        if (ResourceDB.IsApplicationQuit) {
            A2X.LogError("Application 종료 후 GameObject를 생성하면 안됩니다.");
            return;
        }

        for (int i = 0; i < Capacity; i++) {
            GameObject uiObject = GameObject.Instantiate(ResourceDB.GetResource(uiPrefab_Path)) as GameObject;
            if (uiObject) {
                uiObject.transform.parent = parent;
                uiObject.SetActive(false);
                m_UIObject.Add(uiObject);
            }
        }
	}

	public GameObject GetMsgObject() {
		// With Capacity 10, the eleventh call returns null until Clear is called.
		if(m_PoolCount >= Capacity) {
			return null;
		}
		return m_UIObject[m_PoolCount++];
	}

	public void Clear() {
		m_PoolCount = 0;
		for (int i = 0; i < Capacity; i++) {
			if (m_UIObject.Count <= i)
				continue;
			m_UIObject[i].SetActive(false);
		}
	}
}
