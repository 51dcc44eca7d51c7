using UnityEngine;

// The name tag over a tomb.
public class TombTag : HasParent<Tomb, TombTag>
{
	const float Height = 1.5f;

	public UILabel m_Name;

	public static TombTag Create(Tomb tomb, string name)
	{
		GameObject go = NGUIScene.AddChild("Prefabs/In_Asset/UI/Dungeon/TombTag", GetRoot(NGUIScene.guiRoot.transform));
		TombTag tag = go.GetComponent<TombTag>();
		tag.Attach(tomb);
		tag.m_Name.text = name;
		tag.Follow();
		return tag;
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();
		if (m_Parent != null)
		{
			Follow();
		}
	}

	// Stays over the tomb on screen as the camera moves; without a camera there is no screen.
	void Follow()
	{
		if (Camera.main == null)
		{
			return;
		}

		Vector3 pos = UI_Utill.WorldToLocalPoint(m_Parent.transform.position + Vector3.up * Height, null);
		pos.z = 0f;
		transform.position = pos;
	}
}
