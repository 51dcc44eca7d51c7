/*
 * Wanders around its starting point. Move heads toward a random point within m_RangeX by m_RangeZ
 * of the start, then State_StrollIdle waits and starts Move again; each coroutine hands off to the
 * other. Update checks the player's distance and, within 2 units, records a time at most every 0.2
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class TrapTornado : MonoBehaviour {

    /// <summary>
    /// Captured in Awake, so targets stay around where the object started, not where it has
    /// drifted.
    /// </summary>
    Vector3 m_InitPos;
    float m_LastDamageTime = 0f;

	public float m_RangeX = 3;
	public float m_RangeZ = 3;
	public float m_MoveSpeed = 1;

	void Awake () {
		m_InitPos = transform.position;
	}

	void OnEnable()
	{
		StartCoroutine( Move() );
	}

	void Update()
	{
		if( PlayerHeros.Player == null ) return;

		float dist = (PlayerHeros.Player.Position - transform.position).sqrMagnitude;   
		// Squared compare means within 2 units; a zero last time means no earlier record, so the
		// first close frame always records.
		if( dist <= 2.0f * 2.0f) {
			//가까우면 
			if( (m_LastDamageTime == 0) || (Time.realtimeSinceStartup - m_LastDamageTime >= 0.2f)) {

				// 전에 피격당하고 200ms 지남
				m_LastDamageTime = Time.realtimeSinceStartup;
			}
		}
	}
	
	IEnumerator Move()
	{

		// y is 0, so the target keeps the start point's height.
		Vector3 moveTargetPos = new Vector3 (Utils.RandomRange( -m_RangeX, m_RangeX), 0, Utils.RandomRange( -m_RangeZ, m_RangeZ) );
		
		moveTargetPos = m_InitPos + moveTargetPos;
		
		while (true) {
			
			// 0.01 is squared, so arrival means within 0.1 units.
			if ((transform.position - moveTargetPos).sqrMagnitude > 0.01f) {
				// 목표로 향함.

				Vector3 targetDir = (moveTargetPos - transform.position);
				targetDir = targetDir.normalized;
				Quaternion targetRotation = Quaternion.LookRotation(moveTargetPos - transform.position , Vector3.up);
				// Slerp by deltaTime*3.5 turns part of the way each frame, easing into facing the
				// target.
				transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * 3.5f);
				
				transform.position = Vector3.MoveTowards(transform.position, moveTargetPos, m_MoveSpeed * Time.deltaTime);
			} 
			else {
				// Breaking after starting the idle coroutine ends Move, so only one of the two
				// runs at a time.
				StartCoroutine(  State_StrollIdle() );
				break;
				// 재정비
			}
			
			yield return null;
		}
		
	}
	IEnumerator State_StrollIdle()
	{
		// The wait is drawn from RandomRange(2, 4) and counted in accumulated deltaTime before
		// moving again.
		float targetTime = Utils.RandomRange(2, 4);
		float dalTime = 0;
		while (true) {
			
			dalTime += Time.deltaTime;
			if (targetTime <= dalTime) {
				StartCoroutine(Move());
				break;
			}			
			yield return null;		
		}		
	}

}
