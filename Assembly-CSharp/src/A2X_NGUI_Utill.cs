using System;
using UnityEngine;

/// <summary>
/// The A2X NGUI helpers' hooks into the game: how they get a texture by name and give an asset back.
/// The login scene sets them.
/// </summary>
public static class A2X_NGUI_Utill
{
	public static Func<string, Texture> GetTextureData;
	public static Action<UnityEngine.Object> UnloadAsset;

	/// <summary>
	/// Frees the atlases that no sprite draws with any more: they are assets nothing references.
	/// </summary>
	public static void ClearUnusingAtlas()
	{
		Resources.UnloadUnusedAssets();
	}
}
