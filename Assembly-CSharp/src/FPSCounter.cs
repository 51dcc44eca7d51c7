using CodeStage.AdvancedFPSCounter;
using UnityEngine;

/// <summary>
/// The on-screen frame rate counter of test builds: the plugin's counter on an object kept across
/// scenes.
/// </summary>
public class FPSCounter : MonoBehaviour
{
	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		if (GetComponent<AFPSCounter>() == null)
			gameObject.AddComponent<AFPSCounter>();
	}
}
