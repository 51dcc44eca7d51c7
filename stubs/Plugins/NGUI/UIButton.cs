// Stand-in for NGUI's UIButton.
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public bool isEnabled
	{
		get { return enabled; }
		set { enabled = value; }
	}
}
