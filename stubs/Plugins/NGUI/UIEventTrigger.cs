// Stand-in for NGUI's UIEventTrigger: runs its EventDelegates on the object's NGUI events; here the drag (the OnDrag message).
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onDrag = new List<EventDelegate>();

	void OnDrag(Vector2 delta)
	{
		EventDelegate.Execute(onDrag);
	}
}
