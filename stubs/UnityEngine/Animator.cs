// Stand-in for UnityEngine.Animator: its controller is missing art, so each state the code names is played as a
// blank placeholder clip (one second, no events); it draws nothing. It has one layer. CrossFade moves to the new
// state once the transition time (a fraction of the current state's length) has passed in game time.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
		string m_State;
		string m_Next;
		float m_TransitionEnd;

		public void CrossFade(string stateName, float normalizedTransitionDuration)
		{
			Settle();
			float length = m_State == null ? 0f : Clip(m_State).length * normalizedTransitionDuration;
			if (length <= 0f)
			{
				m_State = stateName;
				m_Next = null;
				return;
			}
			m_Next = stateName;
			m_TransitionEnd = Time.time + length;
		}

		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
		{
			Settle();
			return ClipInfo(m_State);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Settle();
			return new AnimatorStateInfo(m_State);
		}

		// Empty, and a blank state info, when no transition is under way.
		public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex)
		{
			Settle();
			return ClipInfo(m_Next);
		}

		public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
		{
			Settle();
			return new AnimatorStateInfo(m_Next);
		}

		// Ends the transition once its time has passed.
		void Settle()
		{
			if (m_Next != null && Time.time >= m_TransitionEnd)
			{
				m_State = m_Next;
				m_Next = null;
			}
		}

		AnimatorClipInfo[] ClipInfo(string state)
		{
			if (state == null)
				return new AnimatorClipInfo[0];
			return new AnimatorClipInfo[] { new AnimatorClipInfo(Clip(state)) };
		}

		AnimationClip Clip(string state)
		{
			AnimationClip clip;
			if (!m_Clips.TryGetValue(state, out clip))
			{
				clip = new AnimationClip();
				clip.name = state;
				m_Clips[state] = clip;
			}
			return clip;
		}
	}
}
