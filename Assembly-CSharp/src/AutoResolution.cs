using UnityEngine;

// Fits the screen and cameras to the layout, which is made for a 720x1280 screen: a screen wider in
// pixels renders at the layout's width, and on a narrower aspect a camera's field of view is widened
// so the layout's full width stays in view.
public static class AutoResolution
{
	const int DesignWidth = 720;
	const float DesignAspect = 720f / 1280f;

	// Picks the screen's resolution: no wider than the layout, keeping the screen's aspect.
	public static void ResolutionView()
	{
		if (Screen.width <= DesignWidth)
		{
			return;
		}

		int height = Mathf.RoundToInt((float)Screen.height * DesignWidth / Screen.width);
		Screen.SetResolution(DesignWidth, height, true);
	}

	public static void SetResolution(Camera cam)
	{
		Fit(new Camera[] { cam });
	}

	public static void SetResolution(GameObject go, bool isIncludeChildren)
	{
		Fit(isIncludeChildren ? go.GetComponentsInChildren<Camera>(true) : go.GetComponents<Camera>());
	}

	static void Fit(Camera[] cameras)
	{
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
