using System;
using UnityEngine;

// A tutorial's picture over the screen with its caption; a touch closes it.
public class TutorialImage : A2X_UI_Base
{
	public UITexture m_txtrImage;
	public UILabel m_lblDesc;

	Action m_onClose;

	public static TutorialImage Pop(string image, string desc, Action onClose)
	{
		TutorialImage ui = AddUI<TutorialImage>("Prefabs/In_Asset/NGUI/Tutorial/TutorialImage");
		UI_Utill.SetPanelDepthUp(NGUIScene.guiRoot, ui.gameObject, 1);
		ui.m_txtrImage.mainTexture = ResourceDB.GetResource<Texture>(image, "textures");
		ui.m_lblDesc.text = desc;
		ui.m_onClose = onClose;
		EventManager.dispatchEvent("startTutorialImage");
		return ui;
	}

	// NGUI's click on the picture.
	public void OnClick()
	{
		Destroy(gameObject);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (m_onClose != null)
			m_onClose();
	}
}
