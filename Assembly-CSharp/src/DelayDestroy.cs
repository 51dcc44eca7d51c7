using UnityEngine;

// Destroys its object delayTime seconds of game time after it starts.
public class DelayDestroy : MonoBehaviour
{
	public float delayTime;

	void Start()
	{
		Destroy(gameObject, delayTime);
	}
}
