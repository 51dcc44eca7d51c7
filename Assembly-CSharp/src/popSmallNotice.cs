using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// A short message shown over the screen that closes itself after its time.
public class popSmallNotice : MonoBehaviour
{
	const float LineGap = 60f;

	static List<popSmallNotice> ms_Notices = new List<popSmallNotice>();

	public UILabel m_Label;

	// isOnlyOne closes the notices already up; otherwise the new one shows below them.
	public static popSmallNotice Pop(string msg, float duration = 2f, bool isOnlyOne = true)
	{
		if (isOnlyOne)
		{
			foreach (popSmallNotice old in ms_Notices.ToArray())
			{
				old.Close();
			}
		}

		GameObject go = NGUIScene.AddChild("Prefabs/UI_Rsc/popSmallNotice", NGUIScene.guiRoot.transform);
		popSmallNotice notice = go.GetComponent<popSmallNotice>();
		notice.m_Label.text = msg;
		notice.transform.localPosition = Vector3.down * (LineGap * ms_Notices.Count);
		ms_Notices.Add(notice);
		notice.StartCoroutine(notice.CloseAfter(duration));
		return notice;
	}

	// Shown over under's panels (isRenderQ: their render queue too).
	public static popSmallNotice Pop(MonoBehaviour under, string msg, float duration, bool isOnlyOne, bool isRenderQ)
	{
		popSmallNotice notice = Pop(msg, duration, isOnlyOne);
		UI_Utill.SetPanelDepthUp(under.gameObject, notice.gameObject, 1, isRenderQ);
		return notice;
	}

	IEnumerator CloseAfter(float duration)
	{
		yield return new WaitForSeconds(duration);
		Close();
	}

	void Close()
	{
		ms_Notices.Remove(this);
		Destroy(gameObject);
	}

	void OnDestroy()
	{
		ms_Notices.Remove(this);
	}
}
