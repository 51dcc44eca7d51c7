/*
 * Awake runs the inherited Initialize. InitScene is overridden to do nothing, so this scene adds
 * no setup steps of its own.
 */
using UnityEngine;

public class EffectToolScene : Scene
{
	// =========================================================================
	// MonoBehaviour Functions
	// =========================================================================

	void Awake()
	{
		Initialize();
	}

    // =========================================================================
    // Inherited Method
    // =========================================================================

    protected override void InitScene()
    { 
    }
	
}
