using UnityEngine;

// The toast of a won battle (BattlePanel.ShowToast shows it and takes it away): it plays the clear
// sound as it comes up.
public class ResultWin : MonoBehaviour
{
	void Start()
	{
		AudioLive.PlayClip("UI_StageClear");
	}
}
