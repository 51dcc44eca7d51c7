// Stand-in for NGUI's UIWidget: holds its state and draws nothing.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	// An edge's anchor: its offset in pixels from the point it is anchored to.
	public class AnchorPoint
	{
		public int absolute;
	}

	public Material material;
	public int depth;
	public float alpha = 1f;
	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public AnchorPoint leftAnchor = new AnchorPoint();
	public AnchorPoint rightAnchor = new AnchorPoint();
	public AnchorPoint bottomAnchor = new AnchorPoint();
	public AnchorPoint topAnchor = new AnchorPoint();

	// NGUI moves a widget's edges to the targets of its anchors. An anchor here holds only its offset and
	// has no target, so no widget is anchored and there is nothing to move.
	public void UpdateAnchors()
	{
	}

	// The game's addition: asks the panel to re-sort its widgets' draw order after a depth change. The order is the
	// widgets' depths, which are held as set; nothing is drawn, so there is no other order to keep.
	public void SortDepth()
	{
	}
}
