using UnityEngine;

// The name label over an actor.
public class Label_Nickname : HasParent<CActor, Label_Nickname>
{
	public void SetActiveUI(bool active)
	{
		gameObject.SetActive(active);
	}
}
