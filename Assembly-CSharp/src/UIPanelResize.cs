/*
 * Lets the user drag the edges of an NGUI panel's clip region, and pivot chooses which edges move.
 * OnDragStart raycasts onto the panel's plane and records the hit point and the starting clip
 * region. Each OnDrag raycasts again and turns the world-space distance from that start point into
 * panel-local edge offsets. It then rebuilds the clip region with even sizes, a minimum set by
 * softness, and the min/max width and height limits. Start precomputes the centre positions that
 * are used whenever a limit is hit.
 */
using UnityEngine;

public class UIPanelResize : MonoBehaviour
{
    public UIPanel m_TargetPanel;
    private Rect m_MinMaxClipRegion;

    public UIWidget.Pivot pivot = UIWidget.Pivot.Top;

    public int m_MinHeight = 20;
    public int m_MaxHeight = 1000;
    public int m_MinWidth = 20;
    public int m_MaxWidth = 1000;

    private Plane m_Plane = new Plane();

    private Vector3 m_TargetLocalPos = Vector3.zero;
    private Vector4 m_TargetClipRegion = Vector4.zero;
    private Vector3 m_StartDrag = Vector3.zero;

    private bool m_Dragging = false;

    void Start()
    {
        float width = m_TargetPanel.baseClipRegion.z;
        float height = m_TargetPanel.baseClipRegion.w;

        // These are the centres used at the limits. xMin is the initial left edge, and xMax is the
        // centre shifted by half the width still free. For example, x=0 and width 200 with
        // m_MaxWidth 1000 give xMin -100 and xMax 400.
        m_MinMaxClipRegion.xMin = m_TargetPanel.baseClipRegion.x - (width * 0.5f);
        m_MinMaxClipRegion.xMax = (m_MaxWidth - width) / 2.0f + m_TargetPanel.baseClipRegion.x;
        m_MinMaxClipRegion.yMax = (m_MaxHeight - height) / 2.0f + m_TargetPanel.baseClipRegion.y;
        m_MinMaxClipRegion.yMin = m_TargetPanel.baseClipRegion.y - (height * 0.5f);
    }

    private bool PanelRaycast(out Vector3 hit)
    {
        // The plane passes through three of the panel's world corners. Raycast returns false when
        // the UI ray is parallel to it or points away, and hit is then zero.
        m_Plane.Set3Points(m_TargetPanel.worldCorners[0], m_TargetPanel.worldCorners[1], m_TargetPanel.worldCorners[2]);
        Ray ray = UICamera.currentRay;
        float dist = 0f;
        bool isRay = m_Plane.Raycast(ray, out dist);

        hit = isRay ? ray.GetPoint(dist) : Vector3.zero;

        return isRay;
    }

    /// <summary>
    /// Drag operation starts by record the starting status.
    /// </summary>

    void OnDragStart()
    {
        if (m_TargetPanel != null)
        {
            // On a miss m_Dragging stays false, so OnDrag ignores every event until a later drag
            // start hits.
            if (PanelRaycast(out m_StartDrag))
            {
                m_TargetLocalPos = m_TargetPanel.cachedTransform.localPosition;
                m_TargetClipRegion = m_TargetPanel.baseClipRegion;
                m_Dragging = true;
            }
        }
    }


    /// <summary>
    /// Perform the actual dragging logic.
    /// </summary>
    void OnDrag(Vector2 delta)
    {
        Vector3 hitPos;
        if (m_Dragging && m_TargetPanel != null)
        {
            if (PanelRaycast(out hitPos))
            {
                // The offset is measured from the drag start and applied to the stored starting
                // region, not from the per-event delta, so rounding does not build up across
                // events.
                Vector3 worldDelta = hitPos - m_StartDrag;
                AdjustClipping(m_TargetPanel, m_TargetLocalPos, m_TargetClipRegion, worldDelta, pivot);
            }
        }
    }

    void OnDragEnd() { m_Dragging = false; }


    /// <summary>
    /// Adjust clipping range of the target panel by the specified world space delta.
    /// </summary>
    void AdjustClipping(UIPanel p, Vector3 startLocalPos, Vector4 startCR, Vector3 worldDelta, UIWidget.Pivot pivot)
    {
        Transform pt = p.cachedTransform;
        Transform parent = pt.parent;

        // The parent's world-to-local matrix, followed by the inverse of the panel's own rotation,
        // brings the delta into the axes of baseClipRegion.
        Matrix4x4 pw2l = parent != null ? pt.parent.worldToLocalMatrix : Matrix4x4.identity;

        // Scaling and position must be compensated for
        Matrix4x4 m = pw2l;
        Quaternion invQuat = Quaternion.Inverse(pt.localRotation);
        m *= Matrix4x4.TRS(Vector3.zero, invQuat, Vector3.one);

        Vector3 localAdj = m.MultiplyVector(worldDelta);

        float L = 0f;
        float R = 0f;

        float B = 0f;
        float T = 0f;

        Vector2 pivotOffset = NGUIMath.GetPivotOffset(pivot);

        // An x offset of 0 moves the left edge and 1 the right edge. A y offset of 1 moves the top
        // edge and 0 the bottom edge. A centre pivot (0.5, 0.5) matches no branch, so every offset
        // stays 0.
        if (pivotOffset.x == 0f && pivotOffset.y == 1f)
        {
            L = localAdj.x;
            T = localAdj.y;
        }
        else if (pivotOffset.x == 0f && pivotOffset.y == 0.5f)
        {
            L = localAdj.x;
        }
        else if (pivotOffset.x == 0f && pivotOffset.y == 0f)
        {
            L = localAdj.x;
            B = localAdj.y;
        }
        else if (pivotOffset.x == 0.5f && pivotOffset.y == 1f)
        {
            T = localAdj.y;
        }
        else if (pivotOffset.x == 0.5f && pivotOffset.y == 0f)
        {
            B = localAdj.y;
        }
        else if (pivotOffset.x == 1f && pivotOffset.y == 1f)
        {
            R = localAdj.x;
            T = localAdj.y;
        }
        else if (pivotOffset.x == 1f && pivotOffset.y == 0.5f)
        {
            R = localAdj.x;
        }
        else if (pivotOffset.x == 1f && pivotOffset.y == 0f)
        {
            R = localAdj.x;
            B = localAdj.y;
        }

        AdjustClipping(p, startCR, Mathf.RoundToInt(L), Mathf.RoundToInt(T), Mathf.RoundToInt(R), Mathf.RoundToInt(B));
    }

    /// <summary>
    /// Adjust the specified panel's position and clipping region by the given screen-space offset.
    /// </summary>

    void AdjustClipping(UIPanel p, Vector4 cr, int left, int top, int right, int bottom)
    {
        // Round the numbers for pixel perfection
        right = (right >> 1) << 1;
        // Like right, each offset has its lowest bit cleared, which rounds toward negative
        // infinity to an even value: 7 becomes 6 and -7 becomes -8.
        left = (left >> 1) << 1;
        bottom = (bottom >> 1) << 1;
        top = (top >> 1) << 1;

        // Figure out the new position and size
        int x = Mathf.RoundToInt(cr.x + (left + right) * 0.5f);
        // The centre moves by half the sum of the offsets, while the size changes by their
        // difference. With cr=(0,0,200,100) and left=10, this gives x=5 and w=190, so the left
        // edge moves from -100 to -90.
        int y = Mathf.RoundToInt(cr.y + (top + bottom) * 0.5f);
        int w = Mathf.RoundToInt(cr.z + right - left);
        int h = Mathf.RoundToInt(cr.w + top - bottom);

        // Constrain the size to minimum padded values
        Vector2 ss = p.clipSoftness;
        // The minimum size is the clip softness or 20, whichever is larger.
        int minx = Mathf.RoundToInt(Mathf.Max(20f, ss.x));
        int miny = Mathf.RoundToInt(Mathf.Max(20f, ss.y));
        if (w < minx) w = minx;
        if (h < miny) h = miny;

        // Make the size divisible by two for the pixel-perfect layout
        if ((w & 1) == 1) ++w;
        if ((h & 1) == 1) ++h;

        // Update the size

        if (pivot == UIWidget.Pivot.BottomLeft || pivot == UIWidget.Pivot.BottomRight ||
            pivot == UIWidget.Pivot.TopLeft || pivot == UIWidget.Pivot.TopRight ||
            pivot == UIWidget.Pivot.Left || pivot == UIWidget.Pivot.Right)
        { 
            // Only pivots with a left or right edge apply the width limits. Reaching a limit
            // replaces the computed centre with the one precomputed in Start.
            if (w <= m_MinWidth)
            {
                w = m_MinWidth;
                x = (int)m_MinMaxClipRegion.xMin;
            }
            else if (w >= m_MaxWidth)
            {
                w = m_MaxWidth;
                x = (int)m_MinMaxClipRegion.xMax;
            }
        }

        if (pivot == UIWidget.Pivot.BottomLeft || pivot == UIWidget.Pivot.BottomRight ||
            pivot == UIWidget.Pivot.TopLeft || pivot == UIWidget.Pivot.TopRight ||
            pivot == UIWidget.Pivot.Top || pivot == UIWidget.Pivot.Bottom)
        {
            if (h <= m_MinHeight)
            {
                h = m_MinHeight;
                y = (int)m_MinMaxClipRegion.yMin;
                // At the minimum height the panel's GameObject is deactivated. A later height
                // strictly between the limits reactivates it, while reaching the maximum height
                // leaves its state unchanged.
                m_TargetPanel.gameObject.SetActive(false);
            }
            else if (h >= m_MaxHeight)
            {
                h = m_MaxHeight;
                y = (int)m_MinMaxClipRegion.yMax;
            }
            else if (!m_TargetPanel.gameObject.activeSelf)
            {
                m_TargetPanel.gameObject.SetActive(true);
            }
        }
        // Only the clip region changes; the panel transform's position is left untouched.
        p.baseClipRegion = new Vector4(x, y, w, h);
    }
}
