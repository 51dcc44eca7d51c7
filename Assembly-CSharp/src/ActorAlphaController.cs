using System;
using System.Collections;
using UnityEngine;

// Fades an actor's model (its A2XDiffuseRim materials) to an alpha over game time, then goes. A newer
// fade or SetAlpha on the same actor ends the one running.
public class ActorAlphaController : MonoBehaviour
{
	public void PlayFadeOut(float duration, float alpha, Action onEnd)
	{
		Play(GetAlpha(gameObject), alpha, duration, onEnd);
	}

	// fromZero starts the fade from fully transparent instead of the current alpha.
	public void PlayFadeIn(float duration, float alpha, bool fromZero, Action onEnd)
	{
		Play(fromZero ? 0f : GetAlpha(gameObject), alpha, duration, onEnd);
	}

	public static void SetAlpha(GameObject go, float alpha)
	{
		StopOthers(go, null);
		ApplyAlpha(go, alpha);
	}

	void Play(float from, float to, float duration, Action onEnd)
	{
		StopOthers(gameObject, this);
		StopAllCoroutines();
		StartCoroutine(Fade(from, to, duration, onEnd));
	}

	IEnumerator Fade(float from, float to, float duration, Action onEnd)
	{
		float time = 0f;
		while (time < duration)
		{
			ApplyAlpha(gameObject, Mathf.Lerp(from, to, time / duration));
			yield return null;
			time += Time.deltaTime;
		}

		ApplyAlpha(gameObject, to);
		Destroy(this);
		if (onEnd != null)
		{
			onEnd();
		}
	}

	static void StopOthers(GameObject go, ActorAlphaController keep)
	{
		foreach (ActorAlphaController controller in go.GetComponents<ActorAlphaController>())
		{
			if (controller != keep)
			{
				controller.StopAllCoroutines();
				Destroy(controller);
			}
		}
	}

	static float GetAlpha(GameObject go)
	{
		foreach (Renderer renderer in go.GetComponentsInChildren<Renderer>(true))
		{
			Material material = renderer.material;
			if (material.shader.name.Contains("A2XDiffuseRim"))
			{
				return material.GetColor("_Color").a;
			}
		}
		return 1f;
	}

	static void ApplyAlpha(GameObject go, float alpha)
	{
		foreach (Renderer renderer in go.GetComponentsInChildren<Renderer>(true))
		{
			// Reading material gives the renderer its own copy, so other actors sharing it keep
			// theirs.
			Material material = renderer.material;
			if (!material.shader.name.Contains("A2XDiffuseRim"))
			{
				continue;
			}

			Color color = material.GetColor("_Color");
			color.a = alpha;
			material.SetColor("_Color", color);

			Color rim = material.GetColor("_RimColor");
			rim.a = alpha;
			material.SetColor("_RimColor", rim);
		}
	}
}
