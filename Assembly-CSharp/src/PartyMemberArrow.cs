using UnityEngine;

// An arrow at the edge of the screen pointing the way to a party member who is off screen. It
// hides while the member is in sight or not in the field.
public class PartyMemberArrow : HasParent<CActor, PartyMemberArrow>
{
	// How far in from the screen's edge the arrow stands, as a part of the screen.
	const float EdgeMargin = 0.05f;

	// The arrow sprite points up; it turns toward the member.
	public UISprite m_Arrow;
	public UILabel m_Name;

	public static PartyMemberArrow Create(CActor actor)
	{
		GameObject go = NGUIScene.AddChild("Prefabs/In_Asset/UI/Dungeon/PartyMemberArrow", GetRoot(NGUIScene.guiRoot.transform));
		PartyMemberArrow arrow = go.GetComponent<PartyMemberArrow>();
		arrow.Attach(actor);
		arrow.m_Name.text = actor.Status.NAME;
		arrow.Refresh();
		return arrow;
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();
		if (m_Parent != null)
		{
			Refresh();
		}
	}

	void Refresh()
	{
		Camera worldCam = Camera.main;
		Camera uiCam = NGUITools.FindCameraForLayer(NGUIScene.guiRoot.layer);
		if (worldCam == null || uiCam == null || !m_Parent.gameObject.activeInHierarchy)
		{
			Show(false);
			return;
		}

		Vector3 vp = worldCam.WorldToViewportPoint(m_Parent.GetDummyPosition("body"));
		bool isBehind = vp.z < 0f;
		if (!isBehind && vp.x >= 0f && vp.x <= 1f && vp.y >= 0f && vp.y <= 1f)
		{
			Show(false);
			return;
		}

		// From the screen's centre toward the member; behind the camera the view is mirrored.
		float dx = vp.x - 0.5f;
		float dy = vp.y - 0.5f;
		if (isBehind)
		{
			dx = -dx;
			dy = -dy;
		}
		if (dx == 0f && dy == 0f)
		{
			dy = -1f;
		}

		// Out along the way until the first edge of the margin-inset screen is met.
		float scale = (0.5f - EdgeMargin) / Mathf.Max(Mathf.Abs(dx), Mathf.Abs(dy));
		// The depth goes along as in UI_Utill.WorldToLocalPoint; the arrow itself lies on the UI plane.
		Vector3 edge = new Vector3(0.5f + dx * scale, 0.5f + dy * scale, Mathf.Abs(vp.z));

		Vector3 pos = uiCam.ViewportToWorldPoint(edge);
		pos.z = 0f;
		transform.position = pos;
		m_Arrow.transform.localRotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(dy, dx) * Mathf.Rad2Deg - 90f);
		Show(true);
	}

	void Show(bool show)
	{
		m_Arrow.gameObject.SetActive(show);
		m_Name.gameObject.SetActive(show);
	}
}
