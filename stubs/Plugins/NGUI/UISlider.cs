// Stand-in for NGUI's UISlider: a progress bar the user drags; it holds its value and fires onChange as UIProgressBar does.
using UnityEngine;

public class UISlider : UIProgressBar
{
}
