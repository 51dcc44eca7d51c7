using UnityEngine;

// 오브젝트 풀로 쓸 UI 프로퍼티.
public abstract class UIPoolParent : MonoBehaviour {
    /// <summary>
    /// Row height in local units, used to find the row's lower edge.
    /// </summary>
    public abstract int m_Height { get; }
}
