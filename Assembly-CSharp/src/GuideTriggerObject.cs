/*
 * A trigger that speaks a localized guide line for five seconds in a bubble over its head_dummy
 * child, or over itself if that child is missing. It then ignores triggers for three seconds.
 */
using UnityEngine;

public class GuideTriggerObject : TriggerObject
{
	public string guideText = string.Empty;

	protected override void Start()
	{
		base.Start();
		// The text is swapped for its translation once, at Start, so the field then holds display
		// text, not the source string.
		guideText = LocalizeManager.Translate(guideText);
	}

	public override void OnTrigger()
	{
		if (m_IsIgonreTrigger)
			return;

		Transform speechParent = transform.Find("head_dummy");
		SpeechBubble.CreateSpeech(speechParent == null ? transform : speechParent, guideText, 5.0f);

		SetIgnoreTrigger(3f);
	}
}
