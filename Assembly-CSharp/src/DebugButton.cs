using UnityEngine;

/// <summary>
/// The debug overlay's button, put over each scene's UI while logging is on; a click opens PopDebug.
/// </summary>
public class DebugButton : MonoBehaviour
{
	public static DebugButton instance = null;

	/// <summary>
	/// The button on this scene's UI, made if there is none; null while logging is off (a release
	/// build has no button).
	/// </summary>
	public static DebugButton Pop()
	{
		if (!A2X.isLog())
			return null;
		if (instance != null)
			return instance;

		GameObject go = NGUITools.AddChild(NGUIScene.guiRoot, Resources.Load<GameObject>("Prefabs/UI_Rsc/DebugButton"));
		// Relogin keeps the UI root's child of this name.
		go.name = "DebugButton";
		DebugButton button = go.GetComponent<DebugButton>();
		if (button == null)
			button = go.AddComponent<DebugButton>();
		return button;
	}

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	void OnClick()
	{
		PopDebug.Pop();
	}
}
