using UnityEngine;

/// <summary>
/// The player's control and the cameras. The battle camera rig is the P_Dummy prefab the battle
/// scene places: P_Dummy (BattleCameraArea) > A_Dummy > CamDummy > the battle camera.
/// </summary>
public static class PlayerControlManager
{
	const string SKILL_LAYER = "Character2";
	const float SKILL_ZOOM_TIME = 0.2f;

	static GameObject ms_PDummy;
	static GameObject ms_CamDummy;
	static GameObject ms_SkillLayerCamera;
	static Camera ms_ZoomCamera;
	static float ms_BaseFOV;
	// The main camera SetMainCameraEnable turned off, which Camera.main no longer finds.
	static Camera ms_MainCamera;
	// The field's camera the battle camera turned off.
	static Camera ms_FieldCamera;

	/// <summary>
	/// True while the player's input drives the hero.
	/// </summary>
	public static bool IsControl = false;

	/// <summary>
	/// The camera tagged MainCamera.
	/// </summary>
	public static GameObject MainCamera
	{
		get
		{
			Camera cam = Camera.main;
			return cam != null ? cam.gameObject : null;
		}
	}

	/// <summary>
	/// The camera that shows the world now.
	/// </summary>
	public static GameObject CurCamera
	{
		get
		{
			Camera cam = Camera.main;
			return cam != null ? cam.gameObject : null;
		}
	}

	public static GameObject BattleCamera
	{
		get
		{
			GameObject camDummy = CamDummy;
			if (camDummy == null)
				return null;
			Camera cam = camDummy.GetComponentInChildren<Camera>(true);
			return cam != null ? cam.gameObject : null;
		}
	}

	public static GameObject P_Dummy
	{
		get
		{
			if (ms_PDummy == null)
				ms_PDummy = GameObject.Find("P_Dummy");
			return ms_PDummy;
		}
	}

	/// <summary>
	/// The rig's point that moves to the cell being looked at.
	/// </summary>
	public static GameObject A_Dummy
	{
		get
		{
			GameObject pDummy = P_Dummy;
			if (pDummy == null)
				return null;
			BattleCameraArea area = pDummy.GetComponent<BattleCameraArea>();
			return area != null && area.m_ADummy != null ? area.m_ADummy.gameObject : null;
		}
	}

	/// <summary>
	/// The battle camera's parent; it shakes, and is turned off while a skill camera plays.
	/// </summary>
	public static GameObject CamDummy
	{
		get
		{
			if (ms_CamDummy == null)
			{
				GameObject aDummy = A_Dummy;
				Transform found = aDummy != null ? FindDeep(aDummy.transform, "CamDummy") : null;
				ms_CamDummy = found != null ? found.gameObject : GameObject.Find("CamDummy");
			}
			return ms_CamDummy;
		}
	}

	/// <summary>
	/// Turns the main camera off (under a full screen UI) or back on.
	/// </summary>
	public static void SetMainCameraEnable(bool enable)
	{
		Camera main = Camera.main;
		if (main != null)
			ms_MainCamera = main;
		if (ms_MainCamera != null)
			ms_MainCamera.enabled = enable;
	}

	/// <summary>
	/// Takes the battle camera of the P_Dummy rig the battle scene has just placed: the previous
	/// rig's objects and zoom are dropped, and the camera is tagged as the main camera, which the
	/// camera shake looks for.
	/// </summary>
	public static void InitBattleCamera()
	{
		ms_PDummy = null;
		ms_CamDummy = null;
		ms_SkillLayerCamera = null;
		ms_ZoomCamera = null;

		GameObject battleCamera = BattleCamera;
		if (battleCamera != null)
			battleCamera.tag = "MainCamera";
	}

	/// <summary>
	/// Makes the mode's camera the one that shows the world: the battle camera turns the other main cameras off, the
	/// field's camera comes back on in its place.
	/// </summary>
	public static void ChangeCamera(CameraMode mode)
	{
		switch (mode)
		{
			case CameraMode.Battle:
				GameObject battleCamera = BattleCamera;
				if (battleCamera == null)
					return;

				foreach (Camera cam in Camera.allCameras)
				{
					if (cam.gameObject != battleCamera && cam.CompareTag("MainCamera"))
					{
						cam.enabled = false;
						ms_FieldCamera = cam;
					}
				}
				battleCamera.tag = "MainCamera";
				battleCamera.SetActive(true);
				battleCamera.GetComponent<Camera>().enabled = true;
				break;
			case CameraMode.Field:
				if (BattleCamera != null)
					BattleCamera.SetActive(false);
				if (ms_FieldCamera != null)
					ms_FieldCamera.enabled = true;
				break;
		}
	}

	/// <summary>
	/// Stops the player where it stands, e.g. while something else carries it.
	/// </summary>
	public static void Pause()
	{
		IsControl = false;
		if (PlayerHeros.Player != null)
			PlayerHeros.Player.FieldStand();
	}

	/// <summary>
	/// Gives the player's control back after a Pause.
	/// </summary>
	public static void Resume()
	{
		IsControl = true;
	}

	/// <summary>
	/// Shows or hides the camera that draws the skill layer over the dimmed battle camera.
	/// </summary>
	public static void ShowSkillLayerCamera(bool isShow)
	{
		GameObject battleCamera = BattleCamera;
		if (battleCamera == null)
			return;

		if (ms_SkillLayerCamera == null || ms_SkillLayerCamera.transform.parent != battleCamera.transform)
		{
			if (!isShow)
				return;
			ms_SkillLayerCamera = new GameObject("SkillLayerCamera");
			ms_SkillLayerCamera.transform.SetParent(battleCamera.transform, false);
			Camera main = battleCamera.GetComponent<Camera>();
			Camera layerCam = ms_SkillLayerCamera.AddComponent<Camera>();
			layerCam.clearFlags = CameraClearFlags.Depth;
			layerCam.cullingMask = 1 << LayerMask.NameToLayer(SKILL_LAYER);
			layerCam.depth = main.depth + 1;
			layerCam.fieldOfView = main.fieldOfView;
		}
		ms_SkillLayerCamera.SetActive(isShow);
	}

	/// <summary>
	/// Zooms the battle camera to zoomValue times its normal field of view (0.8 is closer), or back
	/// to normal; isDirect skips the tween.
	/// </summary>
	public static void ChangeSkillZoom(bool isZoom, float zoomValue, bool isDirect)
	{
		GameObject battleCamera = BattleCamera;
		if (battleCamera == null)
			return;

		// The normal field of view is taken from each new battle camera before it is zoomed.
		Camera cam = battleCamera.GetComponent<Camera>();
		if (ms_ZoomCamera != cam)
		{
			ms_ZoomCamera = cam;
			ms_BaseFOV = cam.fieldOfView;
		}

		float fov = isZoom ? ms_BaseFOV * zoomValue : ms_BaseFOV;
		if (isDirect)
		{
			cam.fieldOfView = fov;
		}
		else
		{
			TweenFOV.Begin(battleCamera, SKILL_ZOOM_TIME, fov);
		}

		// The skill layer camera keeps the same view.
		if (ms_SkillLayerCamera != null && ms_SkillLayerCamera.transform.parent == battleCamera.transform)
		{
			if (isDirect)
				ms_SkillLayerCamera.GetComponent<Camera>().fieldOfView = fov;
			else
				TweenFOV.Begin(ms_SkillLayerCamera, SKILL_ZOOM_TIME, fov);
		}
	}

	static Transform FindDeep(Transform parent, string name)
	{
		foreach (Transform child in parent)
		{
			if (child.name == name)
				return child;
			Transform found = FindDeep(child, name);
			if (found != null)
				return found;
		}
		return null;
	}
}
