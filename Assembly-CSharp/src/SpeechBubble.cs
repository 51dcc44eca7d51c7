using UnityEngine;

// A speech bubble over an actor, or over any object, holding a line of talk; it closes after its
// time. A new line for the same one replaces the bubble it has.
public class SpeechBubble : HasParent<Transform, SpeechBubble>
{
	const float ShowTime = 3f;
	const float HeadOffset = 0.5f;
	// Above an object that is not an actor, which has no head.
	const float Height = 2f;

	public UILabel m_Message;

	CActor m_Actor;

	public static SpeechBubble CreateSpeech(Transform target, string msg, float time = ShowTime)
	{
		GameObject go = NGUIScene.AddChild("Prefabs/In_Asset/UI/Common/SpeechBubble", GetRoot(NGUIScene.guiRoot.transform));
		SpeechBubble bubble = go.GetComponent<SpeechBubble>();
		bubble.Attach(target);
		bubble.m_Actor = target.GetComponent<CActor>();
		bubble.m_Message.text = msg;
		bubble.Follow();
		Destroy(go, time);
		return bubble;
	}

	public static SpeechBubble CreateSpeech(CActor actor, string msg, float time = ShowTime)
	{
		return CreateSpeech(actor.transform, msg, time);
	}

	protected override void LateUpdate()
	{
		base.LateUpdate();
		if (m_Parent != null)
		{
			Follow();
		}
	}

	// Stays over the head on screen as the actor and the camera move; without a camera there is
	// no screen.
	void Follow()
	{
		if (Camera.main == null)
		{
			return;
		}

		Vector3 pos;
		if (m_Actor != null)
		{
			pos = m_Actor.GetHeadPosToScreen(HeadOffset);
		}
		else
		{
			pos = UI_Utill.WorldToLocalPoint(m_Parent.position + Vector3.up * Height, null);
		}
		pos.z = 0f;
		transform.position = pos;
	}
}
