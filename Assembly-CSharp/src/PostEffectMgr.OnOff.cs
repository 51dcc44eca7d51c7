using UnityEngine;

public partial class PostEffectMgr
{
	/// <summary>
	/// Turns on the camera's post effect T, adding it with the named shader the first time. Null
	/// when there is no camera.
	/// </summary>
	public static T PostEffectOn<T>(GameObject cam, string shaderName) where T : ImageEffectBase
	{
		if (cam == null)
			return null;

		T effect = cam.GetComponent<T>();
		if (effect == null)
		{
			effect = cam.AddComponent<T>();
			effect.shader = Shader.Find(shaderName);
		}
		effect.enabled = true;
		return effect;
	}

	public static void PostEffectOff<T>(GameObject cam) where T : ImageEffectBase
	{
		if (cam == null)
			return;

		T effect = cam.GetComponent<T>();
		if (effect != null)
			effect.enabled = false;
	}
}
