// Stand-in for the UniWebView SDK's UniWebViewTransitionEdge.
public enum UniWebViewTransitionEdge
{
	None,
	Top,
	Left,
	Bottom,
	Right,
}
