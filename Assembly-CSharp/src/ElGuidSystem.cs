using UnityEngine;

/// <summary>
/// El's guide over the lobby; instance is set while it is up. Screens that take the whole view hide
/// it.
/// </summary>
public class ElGuidSystem : MonoBehaviour
{
	public static ElGuidSystem instance = null;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
