using System;
using UnityEngine;

// A field on the world map: its land texture, the glow shown while it is picked, and its tag (name,
// level, lock). A click is handed to On_Click.
public class WorldButton : MonoBehaviour
{
	// The free_field_id of the field, set on the map prefab.
	public string FieldId;

	public UITexture m_Texture;
	public UITexture m_Grow;

	public Action<WorldButton> On_Click;

	OpneFieldTag m_Tag;

	// info is null when the server sent no such field: the button then shows locked, with no tag.
	public void SetData(RecvFreeFieldinfo info)
	{
		ShowGrow(false);

		if (info == null)
		{
			A2X.LogError("WorldButton : no field info " + FieldId);
			m_Texture.color = Color.gray;
			return;
		}

		m_Texture.color = info.is_open ? Color.white : Color.gray;

		if (m_Tag == null)
		{
			m_Tag = OpneFieldTag.Create(info, transform);
		}
		else
		{
			m_Tag.SetData(info);
		}
	}

	public void ShowGrow(bool isShow)
	{
		m_Grow.gameObject.SetActive(isShow);
	}

	// NGUI's click on the button's collider.
	void OnClick()
	{
		if (On_Click != null)
		{
			On_Click(this);
		}
	}
}
