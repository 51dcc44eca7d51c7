/*
 * Forwards physics events to a MoveLandTrigger: a collision with an object named "sensor" docks
 * the land, and a trigger entered by "Player" calls EnterPlayer only while the character is not
 * yet in.
 */
using UnityEngine;

public class MoveLandSensor : MonoBehaviour {
	public MoveLandTrigger m_MoveObject;
	
	void OnCollisionEnter(Collision col) {
		if (col.gameObject.name == "sensor") {
			m_MoveObject.DockingLand(GetComponent<Collider>(), col.collider);
			if (m_MoveObject.CharacterIsIn) {
			}
		}
	}
	private void OnTriggerEnter(Collider other) {
		if (other.gameObject.name == "Player") { // 경로 주의해야 함
			if (!(m_MoveObject.CharacterIsIn)) {
				m_MoveObject.EnterPlayer();
			}
		}
	}
}
