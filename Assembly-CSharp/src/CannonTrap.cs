using UnityEngine;

/// <summary>
/// Removes itself on the first frame, so it is never active in a stage.
/// </summary>
public class CannonTrap : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Destroy(gameObject);
	}

}
