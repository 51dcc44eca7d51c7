/*
 * Moves a projectile straight along the launching transform's forward at 10 units per second. It
 * is destroyed after 20 units of travel, or when it comes within 0.7 units of the player on the
 * horizontal plane, in which case an explosion effect is spawned there. Init must run first to set
 * the direction and start point.
 */
using UnityEngine;

public class CannonShell : MonoBehaviour {

    Vector3 InitPosition;	
	Vector3 dir;
	
	// Use this for initialization
	
	public void Init(Transform from) {
		dir = from.forward.normalized;
		transform.position = from.position;
		InitPosition = from.position;
	}
	
	// Update is called once per frame
	void Update () {
		transform.position += dir * Time.deltaTime * 10f;
		
		if( (transform.position - InitPosition).sqrMagnitude >= 20f * 20f ) {
			Destroy(gameObject);
		}
		else {
			Vector3 myPos = transform.position;
			// Y is zeroed on both points so a height difference cannot prevent a hit.
			myPos.y = 0f;
            Vector3 targetPos = PlayerHeros.Player.Position;
			targetPos.y = 0f;
			if ((myPos - targetPos).sqrMagnitude <= 0.7f * 0.7f ) {
				Destroy(gameObject);

                GameObject prefab = ResourceDB.GetInstance("explosion 12_1");
                if (prefab != null)
                {
                    prefab.transform.position = PlayerHeros.Player.Position;
                    prefab.AddComponent<DelayDestroy>().delayTime = 2f;
                }
			}
		}
	}
}
