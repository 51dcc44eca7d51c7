/*
 * When an object named "Player" enters, calls FieldStand(false) and opens the open-field popup.
 * The delegate passed to the popup moves the player back by a random 1 to 1.5 and calls
 * FieldStand(true).
 */
using UnityEngine;

public class Trigger_toOpenWorld : MonoBehaviour {

	void OnTriggerEnter(Collider other) {
		if (other.gameObject.name == "Player") {
			PlayerHeros.Player.FieldStand(false);
			// 진짜 오픈월드데난 팝업을 열면 움직임 처리해줌
			PopOpenField.Pop (null, true, null,	delegate() {
				PlayerHeros.Player.MoveBack (UnityEngine.Random.RandomRange (1f, 1.5f));
				PlayerHeros.Player.FieldStand(true);
			});
		}
	}
}
