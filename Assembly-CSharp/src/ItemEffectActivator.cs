/*
 * Delays an item effect and then culls its particles by visibility. Awake hides the effect object
 * and finds a child collider. Start waits delayTime seconds, shows the effect and collects every
 * particle renderer under this object. After that, Update turns those renderers' GameObjects on or
 * off each frame, depending on whether the collider's bounds are visible from the current player
 * camera. ClearForDestroy switches them all back on and drops the list, which stops the culling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemEffectActivator : MonoBehaviour
{
	// effect game object
	public GameObject itemEffect;

	// collider for item panel
	public Collider Collider { get { return m_Collider; } }
	protected Collider m_Collider;

	private List<Renderer> meshRenderers;
	public float delayTime = 1f;

	void Awake()
	{
		if (itemEffect == null)
		{
			A2X.LogError("itemEffect Object is null");
		}

		// to deactivate all meshes to avoid update in game starting time
		if (itemEffect != null && itemEffect.activeSelf)
			itemEffect.SetActive(false);

		// get collider
		m_Collider = GetComponentInChildren<Collider>();
	}

	IEnumerator Start()
	{
		// wait few seconds
		yield return new WaitForSeconds(delayTime);

		// activate 
		if (itemEffect != null)
			itemEffect.SetActive(true);

		// The list is built only once, after the wait. Until then Update skips the culling, so
		// nothing is hidden during the first delayTime seconds.
		if (meshRenderers == null)
		{
			// catch all renderes from game obj
			meshRenderers = new List<Renderer>();
			
			// Both legacy ParticleRenderer and ParticleSystemRenderer components are gathered,
			// children included, into one list.
			var particleRenderers = gameObject.GetComponentsInChildren<ParticleRenderer>();
			var particleSystemRenderers = gameObject.GetComponentsInChildren<ParticleSystemRenderer>();
			for (int i = 0; i < particleRenderers.Length; i++)
			{
				meshRenderers.Add(particleRenderers[i]);
			}
			for (int i = 0; i < particleSystemRenderers.Length; i++)
			{
				meshRenderers.Add(particleSystemRenderers[i]);
			}
		}
	}

    public void ClearForDestroy()
    {
        if (meshRenderers != null)
        {
            for (int i = 0; i < meshRenderers.Count; ++i)
            {
                // Everything is reactivated before the list is dropped, so no renderer is left
                // hidden once Update stops managing them.
                meshRenderers[i].gameObject.SetActive(true);
            }
            meshRenderers.Clear();
            meshRenderers = null;
        }
    }

    void Update()
	{
		// Culling runs only when a collider was found, a current camera exists and the renderer
		// list has been built.
		if (m_Collider != null && 
			PlayerControlManager.CurCamera != null &&
			meshRenderers != null)
		{
			if (UI_Utill.IsVisibleFrom(m_Collider.bounds, PlayerControlManager.CurCamera.GetComponent<Camera>()))
			{
				for (int i = 0; i < meshRenderers.Count; i++)
				{
					meshRenderers[i].gameObject.SetActive(true);
				}
			}
			else
			{
				for (int i = 0; i < meshRenderers.Count; i++)
				{
					meshRenderers[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
