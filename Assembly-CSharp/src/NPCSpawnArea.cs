using UnityEngine;
using System;

/// <summary>
/// NPC 스폰 지역 ( 스폰 하는 스크립트에서 정보를 참조하게 됨 ).
/// </summary>
public class NPCSpawnArea : MonoBehaviour
{
	/// <summary>
	/// NPC spawn marker. AutoSelect takes the number after the first '_' in the object's name, so
	/// "NPC_30" gives index 30 and id "NPC_30".
	/// </summary>
	public int m_Index;				// 게임내에서 사용되는 인덱스
	public string m_Id;				// 레벨디자인에서 정한 id ( 'NPC_30' 요렇게 나올듯 )

    public void AutoSelect()
    {
        string apName = gameObject.name;
        string[] apSplit = apName.Split('_');
        if( apSplit.Length >= 2 )
        {
            m_Index = int.Parse(apSplit[1]);
        }
			m_Id = apName;
    }

    void OnDrawGizmos()
    {
        Color clr = Color.white;
        clr.a = 0.9f;
        DrawGizmo(clr);
    }

    void OnDrawGizmosSelected()
    {
        DrawGizmo(Color.cyan);
    }

    /// <summary>
    /// Drawn as a sphere of radius 1, white when unselected and cyan when selected.
    /// </summary>
    void DrawGizmo(Color clr)
    {
        Gizmos.color = clr;
			Gizmos.DrawSphere(transform.position, 1f );
    }
}
