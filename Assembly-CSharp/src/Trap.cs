/*
 * Base trap component holding a trap id and caching the object's Animation in Awake so subclasses
 * can play clips.
 */
using UnityEngine;
using Dalsanex.Net;

public class Trap : MonoBehaviour {

	public string m_Trap_Id;
	protected Animation m_Animation;
	void Awake()
	{
		m_Animation = GetComponent<Animation>();
	}

	private void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.name == "Player") { // 경로 주의해야 함
		}
	}
	
	private void OnTriggerExit (Collider other)
	{
		if (other.gameObject.name == "Player") { // 경로 주의해야 함
			
		}
	}

}
