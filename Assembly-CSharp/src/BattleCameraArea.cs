/*
 * Maps a position inside a cell rectangle centred on this object into one of three target
 * rectangles, chosen by AreaType. Each frame, Update places m_ADummy at the Skill mapping of
 * cell's position, and in the editor gizmos draw the camera and cell rectangles.
 */
using UnityEngine;

public class BattleCameraArea : MonoBehaviour
{
    public enum AreaType
    {
        Attack,
        Skill,
        Direct,
    }

    public Transform m_ADummy;
    public Transform cell;

    public Rect m_ClickRect = new Rect(0, 0, 1, 1);
    public Rect m_CamRect = new Rect(0, 0, 1, 1);
    public Rect m_CellRect = new Rect(0, 0, 7.5f, 5.0f);

    void Update()
    {
        if (cell != null && m_ADummy != null)
        {
            // cell's local position is passed in, while CalcCamPosition subtracts this object's
            // world position from it.
            m_ADummy.transform.localPosition = CalcCamPosition(cell.localPosition, AreaType.Skill);
        }
    }

    // =========== Editor ==========
    void OnDrawGizmos()
    {
        DrawRect(m_CamRect);
        DrawRect(m_CellRect);

        if (m_ADummy != null)
        {
            Gizmos.DrawCube(m_ADummy.position, Vector3.one * 0.5f);
        }
    }

    void DrawRect(Rect rect)
    {
        Gizmos.color = Color.yellow;
        Vector3 s = new Vector3(0, 0.5f, 0);
        s.x = rect.width;
        s.z = rect.height;

        // Width and height act as half extents, so the box drawn around this object is twice their
        // size.
        Gizmos.DrawWireCube(transform.position, s*2);
        Gizmos.color = Color.white;
    }

    public Vector3 CalcCamPosition(Vector3 cellPos, AreaType type)
    {
        Vector3 area = Vector3.zero;
        Rect rect = new Rect();

        switch (type)
        {
            case AreaType.Attack: rect = m_ClickRect; break;
            case AreaType.Skill: rect = m_CamRect; break;
            case AreaType.Direct: rect = m_CellRect; break;
        }

        cellPos -= transform.position;
        // The offset is scaled by the ratio of the chosen rect to m_CellRect, then shifted by the
        // rect's x and y. For example, offset x 3.75 with cell width 7.5 and a rect of width 2 at
        // x 0 gives 1. The result's y stays 0.
        area.x = rect.width * (cellPos.x / m_CellRect.width) + rect.x;
        area.z = rect.height * (cellPos.z / m_CellRect.height) + rect.y;
        cellPos += transform.position;
        
        return area;
    }
}
