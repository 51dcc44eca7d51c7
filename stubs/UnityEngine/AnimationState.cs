// Stand-in for UnityEngine.AnimationState: one clip's playback in an Animation, its name, time and speed.
namespace UnityEngine
{
	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time;
		// Negative plays the clip backwards, toward time 0.
		public float speed = 1f;
		internal bool m_Enabled;
		internal WrapMode m_WrapMode;
		// Set on a copy made by CrossFadeQueued: the name of the state it copies.
		internal string m_ParentName;
		internal bool m_Queued;
		// Time left before a faded-out state stops; negative when it isn't fading.
		internal float m_FadeOut = -1f;

		internal AnimationState(AnimationClip clip, string name)
		{
			this.clip = clip;
			this.name = name;
			m_WrapMode = clip.wrapMode;
		}

		public float length
		{
			get { return clip.length; }
		}

		// The speed in clip lengths per second.
		public float normalizedSpeed
		{
			get { return speed / length; }
			set { speed = value * length; }
		}
	}
}
