using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The base of the values that pop up over an actor in battle (damage, heal, miss, state effect):
// each rises from the actor's head, fades and goes. During a skill scene they are drawn in the
// shadow style.
public class BattleValueParent : MonoBehaviour
{
	const float HeadOffset = 0.3f;
	const float RiseHeight = 60f;

	static List<BattleValueParent> ms_Values = new List<BattleValueParent>();
	static bool ms_IsShadowStyle;

	public UILabel m_Label;
	public float m_Duration = 1f;

	UILabel.Effect m_NormalStyle;

	public static void ChangeAllValueToShadowStyle(bool isShadow)
	{
		ms_IsShadowStyle = isShadow;
		foreach (BattleValueParent value in ms_Values)
		{
			value.ApplyStyle();
		}
	}

	protected static T Create<T>(string path, CActor actor, string text) where T : BattleValueParent
	{
		GameObject go = NGUIScene.AddChild(path, NGUIScene.guiRoot.transform);
		T value = go.GetComponent<T>();
		value.Play(actor, text);
		return value;
	}

	void Play(CActor actor, string text)
	{
		m_Label.text = text;
		m_NormalStyle = m_Label.effectStyle;
		ms_Values.Add(this);
		ApplyStyle();

		transform.position = actor.GetHeadPosToScreen(HeadOffset);
		StartCoroutine(Rise());
	}

	void ApplyStyle()
	{
		m_Label.effectStyle = ms_IsShadowStyle ? UILabel.Effect.Shadow : m_NormalStyle;
	}

	// Rises for its duration and fades out over the second half, then goes.
	IEnumerator Rise()
	{
		Vector3 start = transform.localPosition;
		float time = 0f;
		while (time < m_Duration)
		{
			float rate = time / m_Duration;
			transform.localPosition = start + Vector3.up * (RiseHeight * rate);
			m_Label.alpha = rate < 0.5f ? 1f : (1f - rate) * 2f;
			yield return null;
			time += Time.deltaTime;
		}

		Destroy(gameObject);
	}

	void OnDestroy()
	{
		ms_Values.Remove(this);
	}
}
