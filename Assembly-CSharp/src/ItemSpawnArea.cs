using UnityEngine;
using System;

/// <summary>
/// 아이템 스폰 지역 ( 스폰 하는 스크립트에서 정보를 참조하게 됨 ).
/// </summary>
public class ItemSpawnArea : MonoBehaviour
{
	/// <summary>
	/// Spawn marker for items. AutoSelect reads the group from the parent's name and the index from
	/// this object's name.
	/// </summary>
	public int m_GroupIndex;		///< 해당 스폰 그룹.
	public int m_Index;				///< 해당 스폰 그룹의 포인트 순서.

    public void AutoSelect()
    {
        // Uses the number after the first '_'. For example, parent "Group_3" and self "Point_7"
        // give group 3 and index 7. A name without '_' keeps the old value, and text that is not a
        // number makes int.Parse throw.
        string parentName = transform.parent.name;
        string[] parentSplit = parentName.Split('_');
        if (parentSplit.Length >= 2)
        {
            m_GroupIndex = int.Parse(parentSplit[1]);
        }
        string apName = gameObject.name;
        string[] apSplit = apName.Split('_');
        if( apSplit.Length >= 2 )
        {
            m_Index = int.Parse(apSplit[1]);
        }
    }

    void OnDrawGizmos()
    {
        Color clr = Color.white;
        clr.a = 0.9f;
        DrawGizmo(clr);
    }

    void OnDrawGizmosSelected()
    {
        DrawGizmo(Color.yellow);
    }

    void DrawGizmo(Color clr)
    {
        Gizmos.color = clr;
        Gizmos.DrawCube(transform.position, Vector3.one);
    }
}
