// Stand-in for NGUI's UIButton.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	// The button whose click is being handled.
	public static UIButton current;

	public string normalSprite;

	public bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}
}
