using System;
using UnityEngine;

/// <summary>
/// Base of the popups that cover the whole screen. They open and close behind a fade to black;
/// nothing is drawn, so the fade is its time only.
/// </summary>
public class A2X_Full_Popup : A2X_UI_Base
{
	const float FADE_TIME = 0.3f;

	/// <summary>
	/// Fades out, makes the UI from the prefab at path (see AddUI), hands it to onLoad, and fades in.
	/// </summary>
	public static void AddFullUI<T>(string path, Action<T> onLoad, bool isSingle = false) where T : A2X_UI_Base
	{
		Fade_Close(() =>
		{
			T ui = AddUI<T>(path, isSingle);
			if (onLoad != null)
				onLoad(ui);
		});
	}

	/// <summary>
	/// Fades out, runs onFade while the screen is black (it closes what it wants closed), and fades in.
	/// </summary>
	public static void Fade_Close(Action onFade)
	{
		DelayedCall.delayCall(FADE_TIME, () =>
		{
			if (onFade != null)
				onFade();
		});
	}

	/// <summary>
	/// Closes this popup behind the fade.
	/// </summary>
	public void FadeClose()
	{
		Fade_Close(() =>
		{
			if (this != null)
				Destroy(gameObject);
		});
	}

	/// <summary>
	/// Gives the lobby back after a full screen closed: its HUD, camera, other players, name labels
	/// and the player's control.
	/// </summary>
	public static void SetReturnLobbyMode()
	{
		if (PlayerHeros.Player != null)
			UI_Utill.ChangeLayerMask(PlayerHeros.Player.gameObject, "Player");
		LobbyUIPanel.SetVisible(true);
		PlayerControlManager.SetMainCameraEnable(true);
		OtherPlayerManager.instance.ShowOtherPlayer(true);
		Label_Nickname.Show(PopGameOptionLobby.showNickName);
		PlayerControlManager.IsControl = true;
	}
}
