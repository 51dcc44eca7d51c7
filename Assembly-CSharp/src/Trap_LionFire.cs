/*
 * Flame trap that, on Excute, turns on the particle emitter under EffectObj's "Magic_02" child and
 * turns it off again after OnFireSeconds. Start also stretches the object to a z scale of 6.2.
 */
using UnityEngine;
using System.Collections;

public class Trap_LionFire : TimingTrap{
	public  GameObject EffectObj; // 아니면, 라이언 자체.
	public float OnFireSeconds = 1f;
	ParticleEmitter m_fireEmitter;

	bool bParticleOffOn = false;
	
	void Start(){
		if(EffectObj){
			Transform fireEffect = EffectObj.transform.FindChild("Magic_02");
			if(fireEffect){
				m_fireEmitter = fireEffect.GetComponent<ParticleEmitter>();
				// Emission starts off so the flame shows only when fired.
				m_fireEmitter.emit = false;
			}

		}
		transform.localScale = new Vector3(1f, 1f, 6.2f);;
	}

	public override void Excute ()
	{
		if(m_fireEmitter){
			// Firing while already emitting does nothing, and bParticleOffOn keeps a second
			// shutoff coroutine from starting.
			if(!m_fireEmitter.emit){
				m_fireEmitter.emit = true;
				if (!bParticleOffOn)
				{
					StartCoroutine(ParticleOff());				
				}
			}
		}
	}

	IEnumerator ParticleOff()
	{
		bParticleOffOn = true;
		yield return new WaitForSeconds(OnFireSeconds);
		m_fireEmitter.emit = false;
		bParticleOffOn = false;
	}
}
