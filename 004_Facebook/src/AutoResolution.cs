using UnityEngine;

// Fits cameras to the screen: the game is laid out for a 720x1280 screen, and on a narrower one a
// camera's field of view is widened so the layout's full width stays in view.
public static class AutoResolution
{
	const float DesignAspect = 720f / 1280f;

	public static void SetResolution(GameObject go, bool isIncludeChildren)
	{
		Camera[] cameras = isIncludeChildren ? go.GetComponentsInChildren<Camera>(true) : go.GetComponents<Camera>();
		float aspect = (float)Screen.width / Screen.height;
		if (aspect >= DesignAspect)
		{
			return;
		}

		foreach (Camera cam in cameras)
		{
			float halfHeight = Mathf.Tan(cam.fieldOfView * 0.5f * Mathf.Deg2Rad) * DesignAspect / aspect;
			cam.fieldOfView = Mathf.Atan(halfHeight) * 2f * Mathf.Rad2Deg;
		}
	}
}
