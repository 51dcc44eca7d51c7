/*
 * Shows a long list through a small pool of cloned item objects inside an NGUI scroll panel,
 * reusing them as the view scrolls. Init sizes the pool from the panel and template sizes, clones
 * the template and calls Reset. Reset numbers the clones, binds them through the overridable
 * UpdateList and lays them out end to end by their measured sizes. The panel's clip-move callback
 * and the per-frame Update move each clone that leaves one side of the pool span to the other
 * side, with a new data index. A scrollbar, when set, is kept in step both ways, and
 * mIgnoreCallbacks stops each direction from re-triggering the other. Init must run before members
 * that read m_Panel or m_ScrollView.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CUIListViewMultiSizeMono : MonoBehaviour
{
    /// <summary>
    /// Pool of clones in layout order: the first node is furthest back along the scroll direction
    /// and the last furthest ahead. Update rotates nodes between the two ends as it recycles them,
    /// and each node's m_Index is the data index it shows.
    /// </summary>
    protected LinkedList<CListViewItem> m_listItem = new LinkedList<CListViewItem>();
    /// <summary>
    /// Extra columns (horizontal) or rows (vertical) beyond those that fit the view, so clones
    /// exist just off screen to be recycled; with the default 2 and a view that fits 4 columns, the
    /// pool is 6 columns wide.
    /// </summary>
    public int m_AddRowORColumn = 2;
    /// <summary>
    /// Init reads the UIScrollView and UIPanel from this object, and the clones are made its
    /// children.
    /// </summary>
    public GameObject m_ItemList = null;
    /// <summary>
    /// Template cloned m_MaxItemCount times; its measured size decides how many columns and rows
    /// fit the view.
    /// </summary>
    public GameObject m_Item = null;
    /// <summary>
    /// Added to every measured item size in GetItemSize, so it is part of all spacing and content
    /// lengths.
    /// </summary>
    public Vector2 m_ItemPadding;
    public UIScrollBar m_Scrollbar = null;

    protected UIPanel m_Panel;
    /// <summary>
    /// Captured by Init and put back by RefreshInitPanelPos.
    /// </summary>
    protected Vector2 m_InitPanelOffset;
    protected Vector3 m_InitPanelPos;
    protected UIScrollView m_ScrollView;

    protected Vector3 m_TotalItemSize;

    /// <summary>
    /// Local position of the first slot; RefreshPos offsets every clone from it.
    /// </summary>
    protected Vector3 m_InitPosition;
    /// <summary>
    /// Panel-space coordinate where the content starts along the scroll axis: the left edge when
    /// horizontal, the top edge when vertical, moved by half the padding. The scrollbar, focus and
    /// refresh maths measure the clip region against it.
    /// </summary>
    protected float m_InitBound;

    /// <summary>
    /// Grid counts from Init; Update recycles m_rowCount clones per step when horizontal and
    /// m_columnCount when vertical.
    /// </summary>
    protected int m_rowCount;
    protected int m_columnCount;

    /// <summary>
    /// Clones that fit the view before the extra rows or columns are added.
    /// </summary>
    protected int m_MaxItemCountInView;
    /// <summary>
    /// Pool size, columns times rows after the extra ones are added; a recycled clone's data index
    /// jumps by this amount.
    /// </summary>
    protected int m_MaxItemCount;

    /// <summary>
    /// Full span of the pool on each axis (the 2 fields) and half of it. Init seeds them from the
    /// template size, and Update replaces them with the summed sizes of the pooled clones, which
    /// leaves the off-axis pair at 0. A clone is recycled once its centre is more than the half
    /// span from the clip centre.
    /// </summary>
    public float m_ExtentX2 = 0.0f;
    public float m_ExtentY2 = 0.0f;
    public float m_ExtentX = 0.0f;
    public float m_ExtentY = 0.0f;

    /// <summary>
    /// Set by Init from the scroll view's movement; left unchanged (initially false, so vertical
    /// handling) when the movement is neither horizontal nor vertical.
    /// </summary>
    protected bool m_bHorizontal;

    /// <summary>
    /// Raised while UpdateScrollBars writes the scrollbar, so OnScrollBar ignores the change events
    /// it raises. Also raised while OnScrollBar moves the panel, so OnMove skips the scrollbar
    /// update.
    /// </summary>
    protected bool mIgnoreCallbacks = false;

    /// <summary>
    /// Number of pooled clones, set by Init.
    /// </summary>
    public int MaxItemCount
    {
        get
        {
            return m_MaxItemCount;
        }
    }

    /// <summary>
    /// Inspector context-menu entry that builds the list only while no panel has been found yet.
    /// </summary>
    [ContextMenu("Test")]
    public virtual void Test()
    {
        if (m_Panel == null)
        {
            Init();
        }
    }

    /// <summary>
    /// Measures the widget bounds under itm relative to itself and adds m_ItemPadding; the z
    /// component comes out 0. Callers in this class activate hidden clones around this call.
    /// </summary>
    public Vector3 GetItemSize(GameObject itm)
    {
        Bounds bds = NGUIMath.CalculateRelativeWidgetBounds(itm.transform, false);
        Vector2 vec = new Vector2(bds.size.x, bds.size.y);
        return (vec + m_ItemPadding);
    }

    /// <summary>
    /// Rebuilds the pool: destroys old clones, then returns with nothing built if either object is
    /// unset. Vertical example, with a 400 x 300 clip and a 100 x 60 template (padding included): 4
    /// columns and 5 rows fit, rows become 7, so 28 clones are made. The first slot sits at (-150,
    /// 120), and m_InitBound is (300 - padding.y) / 2.
    /// </summary>
    public virtual void Init()
    {
        Clear();

        if (m_ItemList == null || m_Item == null)
        {
            return;
        }

        // Both components are read from m_ItemList, and the rest of the class uses them from here
        // on.
        m_ScrollView = m_ItemList.GetComponent<UIScrollView>();
        m_Panel = m_ItemList.GetComponent<UIPanel>();
        // Each clip move runs OnMove, which recycles clones and syncs the scrollbar.
        m_Panel.onClipMove = OnMove;

        m_InitPanelOffset = m_Panel.clipOffset;     // 나중에 리셋때문에 초기 오프셋 저장
        m_InitPanelPos = m_Panel.cachedTransform.localPosition;

        if (m_Scrollbar != null)
        {
            // The scrollbar's change event drives the panel through OnScrollBar.
            EventDelegate.Add(m_Scrollbar.onChange, OnScrollBar);
        }

        Vector4 panelSize = m_Panel.baseClipRegion;
        Vector2 panelViewSzie = new Vector2(panelSize.z, panelSize.w);
        Vector3 itemSize = GetItemSize(m_Item);

        // Counts round to nearest, so a view 2.6 items wide counts as 3 and 2.4 as 2.
        m_columnCount = Mathf.RoundToInt(panelViewSzie.x / itemSize.x);
        m_rowCount = Mathf.RoundToInt(panelViewSzie.y / itemSize.y);

        m_MaxItemCountInView = m_columnCount * m_rowCount;

        if (m_ScrollView.movement == UIScrollView.Movement.Horizontal)
        {
            m_bHorizontal = true;
            m_columnCount += m_AddRowORColumn;

            // Horizontal example with the same 400 x 300 clip and 100 x 60 item: columns become 6.
            // The first centre is at x = -150, half an item in from the left edge, and at y = 120,
            // which centres 5 rows vertically.
            m_InitPosition.x = -(panelViewSzie.x * 0.5f) + (itemSize.x / 2);
            m_InitPosition.y = (itemSize.y * (m_rowCount - 1)) / 2;

            m_InitBound = -(panelViewSzie.x + m_ItemPadding.x) * 0.5f;
        }
        else if (m_ScrollView.movement == UIScrollView.Movement.Vertical)
        {
            m_bHorizontal = false;
            m_rowCount += m_AddRowORColumn;

            m_InitPosition.x = -(itemSize.x * (m_columnCount - 1)) / 2;
            m_InitPosition.y = (panelViewSzie.y / 2) - (itemSize.y / 2);

            m_InitBound = (panelViewSzie.y - m_ItemPadding.y) * 0.5f;
        }

        m_MaxItemCount = m_columnCount * m_rowCount;

        // Seed values only; Update replaces them with measured sums before it compares against
        // them.
        m_ExtentX2 = itemSize.x * m_columnCount;
        m_ExtentY2 = itemSize.y * m_rowCount;

        m_ExtentX = m_ExtentX2 * 0.5f;
        m_ExtentY = m_ExtentY2 * 0.5f;

        CListViewItem node = null;
        for (int i = 0; i < m_MaxItemCount; ++i)
        {
            // Clones start hidden, numbered by position; Reset binds and shows those below
            // GetItemCount.
            node = new CListViewItem();
            node.m_Index = i;
            node.m_GameObject = NGUITools.AddChild(m_ItemList, m_Item);
            node.m_GameObject.SetActive(false);
            m_listItem.AddLast(node);
        }

        Reset();
    }

    /// <summary>
    /// Builds the rows, then scrolls to the row at focusIndex; -1 stays at the first row.
    /// </summary>
    public void Init(int focusIndex)
    {
        Init();
        if (focusIndex >= 0 && m_Panel != null)
            SetFocus(focusIndex);
    }

    /// <summary>
    /// Destroys every clone and empties the pool; Object.Destroy takes effect at the end of the
    /// frame, so the objects linger until then.
    /// </summary>
    protected void Clear()
    {
        foreach (var itm in m_listItem)
        {
            Object.Destroy(itm.m_GameObject);
        }
        m_listItem.Clear();
    }

    /// <summary>
    /// Panel clip-move callback. It recycles first, so the scroll view bounds are invalidated for
    /// the new layout, then updates the scrollbar unless OnScrollBar is the one moving the panel.
    /// </summary>
    protected void OnMove(UIPanel panel)
    {
        Update();

        if (m_Scrollbar != null && !mIgnoreCallbacks)
        {
            UpdateScrollBars(); 
        }
    }

    /// <summary>
    /// Runs every frame as a Unity message and again on each clip move. A clone the clip centre has
    /// left more than half a pool span behind moves a full span forward, with its index raised by
    /// m_MaxItemCount; the reverse happens at the other end. Each side loops until its end node is
    /// inside the span, so a big jump recycles several groups. Example: 20 items and a pool of 7 in
    /// one column. When clone 0 rises more than half a span above the centre, it becomes item 7,
    /// one span lower.
    /// </summary>
    protected virtual void Update()
    {
        if (m_Panel == null || m_listItem.Count == 0)
        {
            return;
        }

        int itemIndex = 0;
        bool bMove = true;
        float movePos = 0.0f;
        Vector3 pos = Vector3.zero;
        Vector4 finalRegion = m_Panel.finalClipRegion;
        Transform trans = null;
        CListViewItem node = null;

        // Extents come from the pooled clones' measured sizes, so variable-size items change the
        // recycle threshold on every call.
        var cs = GetContentsSizeV();
        m_ExtentX2 = cs.x;
        m_ExtentY2 = cs.y;
        m_ExtentX = m_ExtentX2 * 0.5f;
        m_ExtentY = m_ExtentY2 * 0.5f;

        if (m_bHorizontal)
        {
            while (bMove)
            {
                node = m_listItem.First.Value;
                trans = node.m_GameObject.transform;
                pos = trans.localPosition;

                movePos = pos.x - finalRegion.x;

                // The front clone is more than half a span left of the clip centre, so m_rowCount
                // clones move from the front to the back.
                if (movePos < -m_ExtentX)
                {
                    for (int i = 0; i < m_rowCount; ++i)
                    {
                        node = m_listItem.First.Value;
                        trans = node.m_GameObject.transform;
                        pos = trans.localPosition;
                        itemIndex = node.m_Index + m_MaxItemCount;

                        // Only the group's first clone decides. If it would pass the last item,
                        // forward recycling stops; later clones in a group already started that
                        // pass the end are hidden instead.
                        if (i == 0 && itemIndex >= GetItemCount())
                        {
                            bMove = false;
                            break;
                        }

                        node.m_Index = itemIndex;

                        pos.x += m_ExtentX2;

                        trans.localPosition = pos;

                        // The name mirrors the data index; the vertical backward pass parses it
                        // back.
                        trans.name = itemIndex.ToString();

                        if (itemIndex < GetItemCount())
                        {
                            UpdateList(itemIndex, node.m_GameObject);
                            node.m_GameObject.SetActive(true);
                        }
                        else
                        {
                            node.m_GameObject.SetActive(false);
                        }

                        // Moving the node to the back keeps list order equal to layout order.
                        m_listItem.RemoveFirst();
                        m_listItem.AddLast(node);

                        // Content bounds changed, so the scroll view must recompute them for
                        // dragging and for UpdateScrollBars.
                        m_ScrollView.InvalidateBounds();
                    }
                }
                else
                {
                    break;
                }
            }

            bMove = true;

            while (bMove)
            {
                node = m_listItem.Last.Value;
                trans = node.m_GameObject.transform;
                pos = trans.localPosition;

                movePos = pos.x - finalRegion.x;
                // The back clone is more than half a span right of the centre, so clones move back
                // one span to earlier indices.
                if (movePos > m_ExtentX)
                {
                    for (int i = 0; i < m_rowCount; ++i)
                    {
                        node = m_listItem.Last.Value;
                        trans = node.m_GameObject.transform;
                        pos = trans.localPosition;
                        itemIndex = node.m_Index - m_MaxItemCount;

                        // Unlike the forward pass, every clone in the group is checked, and the
                        // first one out of range ends the pass; this stops the list at index 0.
                        if (itemIndex >= 0 && itemIndex < GetItemCount())
                        {
                            node.m_Index = itemIndex;

                            pos.x -= m_ExtentX2;

                            trans.localPosition = pos;

                            trans.name = itemIndex.ToString();

                            UpdateList(itemIndex, node.m_GameObject);
                            node.m_GameObject.SetActive(true);

                            m_listItem.RemoveLast();
                            m_listItem.AddFirst(node);

                            m_ScrollView.InvalidateBounds();
                        }
                        else
                        {
                            bMove = false;
                            break;
                        }
                    }
                }
                else
                {
                    break;
                }
            }
        }
        else
        {
            while (bMove)
            {
                node = m_listItem.First.Value;
                trans = node.m_GameObject.transform;
                pos = trans.localPosition;

                movePos = pos.y - finalRegion.y;

                // Vertical content runs downward, so a clone more than half a span above the
                // centre has been scrolled past.
                if (movePos > m_ExtentY)
                {
                    for (int i = 0; i < m_columnCount; ++i)
                    {
                        node = m_listItem.First.Value;
                        trans = node.m_GameObject.transform;
                        pos = trans.localPosition;
                        itemIndex = node.m_Index + m_MaxItemCount;

                        if (i == 0 && itemIndex >= GetItemCount())
                        {
                            bMove = false;
                            break;
                        }

                        node.m_Index = itemIndex;

                        pos.y -= m_ExtentY2;

                        trans.localPosition = pos;

                        trans.name = itemIndex.ToString();

                        if (itemIndex < GetItemCount())
                        {
                            UpdateList(itemIndex, node.m_GameObject);
                            node.m_GameObject.SetActive(true);
                        }
                        else
                        {
                            node.m_GameObject.SetActive(false);
                        }

                        m_listItem.RemoveFirst();
                        m_listItem.AddLast(node);

                        m_ScrollView.InvalidateBounds();
                    }
                }
                else
                {
                    break;
                }
            }

            bMove = true;

            while (bMove)
            {
                node = m_listItem.Last.Value;
                trans = node.m_GameObject.transform;
                pos = trans.localPosition;

                movePos = pos.y - finalRegion.y;

                // The back clone is more than half a span below the centre, so it is brought to
                // the top with an earlier index.
                if (movePos < -m_ExtentY)
                {
                    for (int i = 0; i < m_columnCount; ++i)
                    {
                        node = m_listItem.Last.Value;
                        trans = node.m_GameObject.transform;
                        pos = trans.localPosition;
                        // Reads the index from the object's name, which Reset and every recycling
                        // step keep equal to m_Index; the name must stay numeric for int.Parse.
                        itemIndex = int.Parse(trans.name) - m_MaxItemCount;

                        if (itemIndex >= 0 && itemIndex < GetItemCount())
                        {
                            node.m_Index = itemIndex;

                            pos.y += m_ExtentY2;

                            trans.localPosition = pos;

                            trans.name = itemIndex.ToString();

                            UpdateList(itemIndex, node.m_GameObject);
                            node.m_GameObject.SetActive(true);

                            m_listItem.RemoveLast();
                            m_listItem.AddFirst(node);

                            m_ScrollView.InvalidateBounds();
                        }
                        else
                        {
                            bMove = false;
                            break;
                        }
                    }
                }
                else
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Sets the scrollbar's value and size from how much content lies before and after the visible
    /// part. It is skipped when the scroll view's bounds are empty on the scroll axis, and it needs
    /// Init for m_ScrollView and m_Panel.
    /// </summary>
    public void UpdateScrollBars()
    {
        Bounds bds = m_ScrollView.bounds;

        Vector2 min = bds.min;
        Vector2 max = bds.max;

        if (m_bHorizontal)
        {
            if (max.x > min.x)
            {
                Vector4 clipRegion = m_Panel.finalClipRegion;

                // Visible half size: the clip size is rounded to an even integer, then halved,
                // e.g. 401 → 400 → 200. Soft-clip softness is then taken off, e.g. 4 → 196.
                int valL = Mathf.RoundToInt(clipRegion.z);
                if ((valL & 1) != 0) --valL;

                float val = valL * 0.5f;
                val = Mathf.Round(val);

                if (m_Panel.clipping == UIDrawCall.Clipping.SoftClip) val -= m_Panel.clipSoftness.x;

                // Content length is the summed size of the pooled clones, not of all data.
                float contentsSize = GetContentsSize();

                float visSize = val * 2.0f;
                float min1 = m_InitBound;
                float max1 = m_InitBound + contentsSize;

                float clipCenter = clipRegion.x;
                float visMin = clipCenter - val;
                float visMax = clipCenter + val;

                // min1 becomes the content hidden before the view's left edge, and max1 the
                // content past its right edge; either is negative where the view reaches beyond
                // the content.
                min1 = visMin - min1;
                max1 = max1 - visMax;

                UpdateScrollBars(m_Scrollbar, min1, max1, contentsSize, visSize, false);
            }
        }

        if (m_bHorizontal == false)
        {
            if (max.y > min.y)
            {
                Vector4 clipRegion = m_Panel.finalClipRegion;

                int valL = Mathf.RoundToInt(clipRegion.w);
                if ((valL & 1) != 0) --valL;

                float val = valL * 0.5f;
                val = Mathf.Round(val);

                if (m_Panel.clipping == UIDrawCall.Clipping.SoftClip) val -= m_Panel.clipSoftness.y;

                float contentsSize = GetContentsSize();

                float visSize = val * 2.0f;
                float min1 = m_InitBound;
                // Content runs down from m_InitBound, so its far end lies below it.
                float max1 = m_InitBound - contentsSize;

                float clipCenter = clipRegion.y;
                float visMin = clipCenter - val;
                float visMax = clipCenter + val;

                // max1 is the content hidden below the view and min1 the content above. They are
                // passed swapped, with inverted set, so the value is the share above: 0 at the
                // top.
                max1 = visMin - max1;
                min1 = min1 - visMax;

                UpdateScrollBars(m_Scrollbar, max1, min1, contentsSize, visSize, true);
            }
        }
    }

    /// <summary>
    /// Normalises the hidden amounts by the content size. It sets slider.value to the share before
    /// the view (inverted for vertical) and, for a UIScrollBar, barSize to one minus the hidden
    /// share. Example: content 1000, view 400, 300 hidden on each side: 0.3 + 0.3 = 0.6, value 0.5,
    /// barSize 0.4.
    /// </summary>
    protected void UpdateScrollBars(UIProgressBar slider, float contentMin, float contentMax, float contentSize, float viewSize, bool inverted)
    {
        if (slider == null) return;

        // Covers the value and barSize writes, so OnScrollBar ignores the change events they
        // raise.
        mIgnoreCallbacks = true;

        float sum;

        if (viewSize < contentSize)
        {
            contentMin = Mathf.Clamp01(contentMin / contentSize);
            contentMax = Mathf.Clamp01(contentMax / contentSize);
            sum = contentMin + contentMax;

            // A total under 0.001 means nothing is hidden; the value then falls to 1 uninverted or
            // 0 inverted.
            slider.value = inverted ? (sum > 0.001f ? 1f - contentMin / sum : 0f) : (sum > 0.001f ? contentMin / sum : 1f);
        }
        else
        {
            // Content shorter than the view: the hidden amounts are negative gaps, so they are
            // negated. For example, 200 of content centred in 400 gives 0.5 on each side and a
            // value of 0.5.
            contentMin = Mathf.Clamp01(-contentMin / contentSize);
            contentMax = Mathf.Clamp01(-contentMax / contentSize);
            sum = contentMin + contentMax;

            slider.value = inverted ? (sum > 0.001f ? 1f - contentMin / sum : 0f) : (sum > 0.001f ? contentMin / sum : 1f);

            // The second division by contentSize shrinks the sum, so barSize ends near 1: in the
            // example, 0.0025 on each side gives barSize 0.995.
            if (contentSize > 0f)
            {
                contentMin = Mathf.Clamp01(contentMin / contentSize);
                contentMax = Mathf.Clamp01(contentMax / contentSize);
                sum = contentMin + contentMax;
            }
        }

        UIScrollBar fillable = slider as UIScrollBar;

        if (fillable != null)
        {
            fillable.barSize = 1f - sum;
        }

        mIgnoreCallbacks = false;
    }

    /// <summary>
    /// Scrollbar change handler. It maps value 0..1 linearly onto the range of clip centres, from
    /// content start plus half a view to content end minus half a view, then springs the panel by
    /// the difference from the current centre. Horizontal example: m_InitBound -200, view 400 and
    /// content 1000 give centres 0..600. Value 0.5 maps to 300, so from a centre of 100 the panel's
    /// target moves 200 left.
    /// </summary>
    protected void OnScrollBar()
    {
        if (!mIgnoreCallbacks)
        {
            mIgnoreCallbacks = true;

            Vector3 localPos = new Vector3();
            Vector4 viewRect = m_Panel.finalClipRegion;

            float min = 0.0f;
            float max = 0.0f;
            float pos = 0.0f;

            if (m_bHorizontal)
            {
                min = m_InitBound + (viewRect.z * 0.5f);
                max = m_InitBound + GetContentsSize() - (viewRect.z * 0.5f);

                pos = Mathf.Lerp(min, max, m_Scrollbar.value);

                localPos.x = pos - viewRect.x;
            }
            else
            {
                // Vertical centres run downward, from half a view below the top to half a view
                // above the content's bottom.
                min = m_InitBound - (viewRect.w * 0.5f);
                max = m_InitBound - GetContentsSize() + (viewRect.w * 0.5f);

                pos = Mathf.Lerp(min, max, m_Scrollbar.value);

                localPos.y = pos - viewRect.y;
            }

            // SpringPanel animates the panel toward the target position with strength 8.
            SpringPanel.Begin(m_Panel.cachedGameObject, m_Panel.cachedTransform.localPosition - localPos, 8);

            mIgnoreCallbacks = false;
        }
    }

    /// <summary>
    /// Grid variant of Reset. It numbers and binds clones in list order and places each on a grid
    /// stepped by m_TotalItemSize, filling columns top to bottom when horizontal and rows left to
    /// right when vertical. For example, horizontal with 5 rows puts clone 7 in column 1, row 2.
    /// The scroll-enable step matches Reset.
    /// </summary>
    public virtual void ResetAAA()
    {
        int itemIndex = 0;
        int x = 0;
        int y = 0;
        var pos = new Vector3();

        foreach (var node in m_listItem)
        {
            node.m_Index = itemIndex;
            node.m_GameObject.name = itemIndex.ToString();

            if (itemIndex < GetItemCount())
            {
                UpdateList(itemIndex, node.m_GameObject);
                node.m_GameObject.SetActive(true);
            }
            else
            {
                node.m_GameObject.SetActive(false);
            }

            if (m_bHorizontal)
            {
                y = itemIndex % m_rowCount;
                x = itemIndex / m_rowCount;
            }
            else
            {
                x = itemIndex % m_columnCount;
                y = itemIndex / m_columnCount;
            }

            pos.x = m_InitPosition.x + (m_TotalItemSize.x * x);
            pos.y = m_InitPosition.y - (m_TotalItemSize.y * y);

            node.m_GameObject.transform.localPosition = pos;

            ++itemIndex;
        }

        Vector4 finalRegion = m_Panel.finalClipRegion;

        if (m_bHorizontal)
        {
            if (GetContentsSize() < finalRegion.z)
            {
                m_ScrollView.ResetPosition();
                m_ScrollView.SetDragAmount(m_ItemPadding.x / finalRegion.z, 0.0f, false);
                m_ScrollView.enabled = false;
            }
            else
            {
                m_ScrollView.enabled = true;
                m_ScrollView.ResetPosition();
            }
        }
        else
        {
            if (GetContentsSize() < finalRegion.w)
            {
                m_ScrollView.ResetPosition();
                m_ScrollView.SetDragAmount(0.0f, m_ItemPadding.y / finalRegion.w, false);
                m_ScrollView.enabled = false;
            }
            else
            {
                m_ScrollView.enabled = true;
                m_ScrollView.ResetPosition();
            }
        }
    }

    /// <summary>
    /// Returns to the start: clones get indices 0 onward in list order and are named and bound or
    /// hidden. RefreshPos then lays them out, and the scroll view goes back to its start position.
    /// </summary>
    public virtual void Reset()
    {
        int itemIndex = 0;

        foreach (var node in m_listItem)
        {
            node.m_Index = itemIndex;
            node.m_GameObject.name = itemIndex.ToString();

            if (itemIndex < GetItemCount())
            {
                UpdateList(itemIndex, node.m_GameObject);
                node.m_GameObject.SetActive(true);
            }
            else
            {
                node.m_GameObject.SetActive(false);
            }

            ++itemIndex;
        }

        RefreshPos();

        Vector4 finalRegion = m_Panel.finalClipRegion;

        if (m_bHorizontal)
        {
            // Content, measured over the pooled clones only, is shorter than the view. Dragging is
            // then turned off after the view is placed at a drag amount of padding over view size,
            // e.g. 10 / 400 = 0.025.
            if (GetContentsSize() < finalRegion.z)
            {
                m_ScrollView.ResetPosition();
                m_ScrollView.SetDragAmount(m_ItemPadding.x / finalRegion.z, 0.0f, false);
                m_ScrollView.enabled = false;
            }
            else
            {
                m_ScrollView.enabled = true;
                m_ScrollView.ResetPosition();
            }
        }
        else
        {
            if (GetContentsSize() < finalRegion.w)
            {
                m_ScrollView.ResetPosition();
                m_ScrollView.SetDragAmount(0.0f, m_ItemPadding.y / finalRegion.w, false);
                m_ScrollView.enabled = false;
            }
            else
            {
                m_ScrollView.enabled = true;
                m_ScrollView.ResetPosition();
            }
        }
    }

    /// <summary>
    /// Lays clones out end to end by their own measured sizes, in data-index order rather than list
    /// order. Each sits at m_InitPosition plus the summed sizes before it, rightward when
    /// horizontal and downward when vertical. Example, heights 60, 80, 60: offsets 0, -60, -140.
    /// </summary>
    public void RefreshPos()
    {
        int itemIndex = 0;
        int x = 0;
        int y = 0;
        var pos = new Vector3();
        var offsetPos = Vector3.zero;

        var li = new List<CListViewItem>();
        foreach (var node in m_listItem)
        {
            li.Add(node);
        }

        li.Sort((a, b) =>
        {
            return a.m_Index.CompareTo(b.m_Index);
        });


        for (int i = 0; i < li.Count; ++i)
        {
            var node = li[i];

            var itemSize = Vector3.zero;

            if (node.m_Index < GetItemCount())
            {
                node.m_GameObject.SetActive(true);
                itemSize = GetItemSize(node.m_GameObject);
            }
            else
            {
                // A hidden clone is shown just long enough to be measured, so it still takes a
                // slot in the run.
                node.m_GameObject.SetActive(true);
                itemSize = GetItemSize(node.m_GameObject);
                node.m_GameObject.SetActive(false);
            }

            if (m_bHorizontal)
            {
                y = itemIndex % m_rowCount;
                x = itemIndex / m_rowCount;
            }
            else
            {
                x = itemIndex / m_columnCount;
                y = itemIndex % m_columnCount;
            }

            pos.x = m_InitPosition.x + offsetPos.x;
            pos.y = m_InitPosition.y + offsetPos.y;

            if (m_bHorizontal)
            {
                offsetPos.x += itemSize.x;
            }
            else
            {
                offsetPos.y -= itemSize.y;
            }

            node.m_GameObject.transform.localPosition = pos;

            ++itemIndex;
        }
    }

    /// <summary>
    /// Re-binds the rows; with resetPosition the list also goes back to its first row.
    /// </summary>
    public void Refresh(bool resetPosition)
    {
        if (resetPosition)
            Reset();
        else
            Refresh();
    }

    /// <summary>
    /// Re-binds current rows in place and, if the content shrank, springs the view's centre back
    /// within its range, as SetFocus clamps it.
    /// </summary>
    public void Refresh()
    {
        foreach (var node in m_listItem)
        {
            if (node.m_Index < GetItemCount())
            {
                UpdateList(node.m_Index, node.m_GameObject);
                node.m_GameObject.SetActive(true);
            }
            else
            {
                node.m_GameObject.SetActive(false);
            }
        }

        var delta = new Vector3();
        Vector4 finalRegion = m_Panel.finalClipRegion;

        // The whole data's end, not the pooled rows' GetContentsSize, as in SetFocus.
        var endPos = GetSlotPos(GetItemCount());
        // The vertical length drops one padding, matching GetContentsSize; e.g. 10 items of 60
        // with padding 10 give 590.
        var contentsSize = m_bHorizontal ? endPos.x : -endPos.y - m_ItemPadding.y;
        float displaySize;

        if (m_bHorizontal)
        {
            displaySize = finalRegion.z;

            var clipSize = finalRegion.x;
            var minSize = m_InitBound + finalRegion.z * 0.5f;
            var maxSize = m_InitBound + contentsSize - finalRegion.z * 0.5f;

            // Only a view past the far end is pulled back; Max lets the start win when the content
            // is shorter than the view.
            if (clipSize > maxSize)
            {
                delta.x = (Mathf.Max(maxSize, minSize) - finalRegion.x);

                SpringPanel.Begin(m_Panel.cachedGameObject, m_Panel.cachedTransform.localPosition - delta, 8);
            }
        }
        else
        {
            displaySize = finalRegion.w;

            var clipSize = finalRegion.y;
            var minSize = m_InitBound - finalRegion.w * 0.5f;
            var maxSize = m_InitBound - contentsSize + finalRegion.w * 0.5f;

            // A centre below the lowest allowed one is pulled up; Min lets the top win when the
            // content is shorter than the view.
            if (clipSize < maxSize)
            {
                delta.y = (Mathf.Min(maxSize, minSize) - finalRegion.y);

                SpringPanel.Begin(m_Panel.cachedGameObject, m_Panel.cachedTransform.localPosition - delta, 8);
            }
        }

        // Dragging is allowed only when the whole data is at least as long as the view.
        if (contentsSize < displaySize)
        {
            m_ScrollView.enabled = false;
        }
        else
        {
            m_ScrollView.enabled = true;
        }
    }

    /// <summary>
    /// Sums the measured sizes of all pooled clones along the scroll axis, leaving the other
    /// component 0, and briefly shows hidden clones to measure them. The result does not depend on
    /// GetItemCount, only on the pool.
    /// </summary>
    public Vector2 GetContentsSizeV()
    {
        var contentsSize = Vector3.zero;

        var li = new List<CListViewItem>();
        foreach (var node in m_listItem)
        {
            li.Add(node);
        }

        li.Sort((a, b) =>
        {
            return a.m_Index.CompareTo(b.m_Index);
        });

        for (int i = 0; i < li.Count; ++i)
        {
            var node = li[i];

            var itemSize = Vector3.zero;

            if (node.m_Index < GetItemCount())
            {
                node.m_GameObject.SetActive(true);
                itemSize = GetItemSize(node.m_GameObject);
            }
            else
            {
                node.m_GameObject.SetActive(true);
                itemSize = GetItemSize(node.m_GameObject);
                node.m_GameObject.SetActive(false);
            }


            if (m_bHorizontal)
            {
                contentsSize.x += itemSize.x;
            }
            else
            {
                contentsSize.y += itemSize.y;
            }
        }

        return contentsSize;
    }
    

    /// <summary>
    /// Scalar length; the vertical one drops one padding, so seven rows of 60 with padding 10 give
    /// 410.
    /// </summary>
    public float GetContentsSize()
    {
        var contentsSizeV = GetContentsSizeV();
        if (m_bHorizontal)
        {
            return contentsSizeV.x;
        }

        return contentsSizeV.y - m_ItemPadding.y;
    }

    /// <summary>
    /// Offset of item index from the first slot; past the pool, items take the pooled slots'
    /// sizes in turn.
    /// </summary>
    public Vector3 GetSlotPos(int index)
    {
        var offsetPos = Vector3.zero;

        var li = new List<CListViewItem>();
        foreach (var node in m_listItem)
        {
            li.Add(node);
        }

        li.Sort((a, b) =>
        {
            return a.m_Index.CompareTo(b.m_Index);
        });

        // Needs a non-empty pool whenever index is positive, since slots cycle with i % li.Count.
        // Example: pooled widths 100, 120, 80 and index 5 give 100 + 120 + 80 + 100 + 120 = 520.
        for (int i = 0; i < index; ++i)
        {
            var node = li[i % li.Count];

            var itemSize = Vector3.zero;

            if (node.m_Index < GetItemCount())
            {
                node.m_GameObject.SetActive(true);
                itemSize = GetItemSize(node.m_GameObject);
            }
            else
            {
                node.m_GameObject.SetActive(true);
                itemSize = GetItemSize(node.m_GameObject);
                node.m_GameObject.SetActive(false);
            }


            if (m_bHorizontal)
            {
                offsetPos.x += itemSize.x;
            }
            else
            {
                offsetPos.y -= itemSize.y;
            }
        }

        return offsetPos;
    }

    /// <summary>
    /// Springs the panel so the clip centre goes to the start of item index, clamped so the view
    /// stays inside the whole data's length, and returns the SpringPanel. It returns null for an
    /// index at or past GetItemCount; a negative index gives a zero offset. Example: m_InitBound
    /// -205, view 400, data end 1000 give a centre range of -5..595, and an item at offset 300 puts
    /// the centre at 95.
    /// </summary>
    public SpringPanel SetFocus(int index)
    {
        if (index >= GetItemCount()) return null;

        var offsetPos = GetSlotPos(index);

        var localPos = new Vector3();

        Vector4 finalRegion = m_Panel.finalClipRegion;
        // The far end is the whole data's, not the pooled rows' GetContentsSize; a list shorter than
        // the view stays at its first row.
        var endPos = GetSlotPos(GetItemCount());

        if (m_bHorizontal)
        {
            var clipSize = m_InitBound + offsetPos.x;

            var minSize = m_InitBound + finalRegion.z * 0.5f;
            var maxSize = m_InitBound + endPos.x - finalRegion.z * 0.5f;

            // Max is applied last, so the start wins when the data is shorter than the view.
            clipSize = Mathf.Min(clipSize, maxSize);
            clipSize = Mathf.Max(clipSize, minSize);

            localPos.x = clipSize - finalRegion.x;
        }
        else
        {
            var clipSize = m_InitBound + offsetPos.y;

            var minSize = m_InitBound - finalRegion.w * 0.5f;
            var maxSize = m_InitBound + endPos.y + m_ItemPadding.y + finalRegion.w * 0.5f;

            // Vertical coordinates fall downward, so Min and Max swap roles, and Min, the top
            // limit, is applied last.
            clipSize = Mathf.Max(clipSize, maxSize);
            clipSize = Mathf.Min(clipSize, minSize);

            localPos.y = clipSize - finalRegion.y;
        }

        return SpringPanel.Begin(m_Panel.cachedGameObject, m_Panel.cachedTransform.localPosition - localPos, 8);
    }

    /// <summary>
    /// Returns the live pool; changing it changes what Update and Reset recycle.
    /// </summary>
    public LinkedList<CListViewItem> GetList()
    {
        return m_listItem;
    }

    /// <summary>
    /// Finds the clone bound to data index index; null when that item is not currently in the pool.
    /// </summary>
    public GameObject GetItem(int index)
    {
        foreach (var node in m_listItem)
        {
            if (node.m_Index == index)
            {
                return node.m_GameObject;
            }
        }

        return null;
    }

    /// <summary>
    /// Restores the clip offset and panel position captured by Init; Init must have run.
    /// </summary>
    public void RefreshInitPanelPos()
    {
        m_Panel.clipOffset = m_InitPanelOffset;
        m_Panel.cachedTransform.localPosition = m_InitPanelPos;
    }

    /// <summary>
    /// Binding hook for the clone listObj showing data index idx; the base does nothing.
    /// </summary>
    protected virtual void UpdateList(int idx, GameObject listObj) { }
    /// <summary>
    /// Total data count; the base returns the pool size, so without an override every clone counts
    /// as an item.
    /// </summary>
    public virtual int GetItemCount()
    {
        return m_listItem.Count;
    }
}
