using UnityEngine;

/// <summary>
/// Keeps an isFlick flag that is set through SetActive. Update does nothing visible with it.
/// </summary>
public class ObjectFlicker : MonoBehaviour
{
	private  bool isFlick = false;

	// Use this for initialization
	void Awake()
	{

	}
	
	// Update is called once per frame
	void Update()
	{
		if (isFlick == true)
		{

		}
	}

	void SetActive(bool active)
	{
		isFlick = active;
	}
}
