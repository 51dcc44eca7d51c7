using UnityEngine;

// The toast of a lost battle (BattlePanel.ShowToast shows it and takes it away): it plays the
// retire sound as it comes up.
public class ResultLose : MonoBehaviour
{
	void Start()
	{
		AudioLive.PlayClip("UI_Retire");
	}
}
