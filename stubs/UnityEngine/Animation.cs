// Stand-in for UnityEngine.Animation (legacy): holds its clips as named states and plays them in game time; draws nothing.
// On a placeholder object (a missing prefab or scene) the clips are missing art too: a clip asked for by name is a
// blank placeholder clip, added on first use.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animation : Behaviour, IEnumerable
	{
		static List<Animation> ms_Playing = new List<Animation>();

		public AnimationClip clip;
		public AnimationCullingType cullingType = AnimationCullingType.AlwaysAnimate;
		[SerializeField] List<AnimationClip> m_Animations = new List<AnimationClip>();
		// Built from m_Animations on first use, so a copy made by Instantiate gets fresh states.
		List<AnimationState> m_States;

		List<AnimationState> States
		{
			get
			{
				if (m_States == null)
				{
					m_States = new List<AnimationState>();
					foreach (AnimationClip c in m_Animations)
						m_States.Add(new AnimationState(c, c.name));
				}
				return m_States;
			}
		}

		public AnimationState this[string name]
		{
			get { return Find(name); }
		}

		public bool isPlaying
		{
			get { return States.Exists(s => s.m_Enabled); }
		}

		// A clip added under another name is a renamed copy, as in Unity.
		public void AddClip(AnimationClip clip, string newName)
		{
			if (clip == null)
				return;
			if (clip.name != newName)
			{
				clip = (AnimationClip)Instantiate(clip);
				clip.name = newName;
			}
			AnimationState old = States.Find(s => s.name == newName);
			if (old != null)
			{
				m_Animations.Remove(old.clip);
				States.Remove(old);
			}
			m_Animations.Add(clip);
			States.Add(new AnimationState(clip, newName));
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState state = Find(name);
			return state == null ? null : state.clip;
		}

		public bool Play()
		{
			return clip != null && Play(clip.name);
		}

		public bool Play(string animation)
		{
			AnimationState state = Find(animation);
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState other in States.ToArray())
			{
				if (other != state)
					StopState(other);
			}
			// A state already playing carries on from where it is.
			state.m_Queued = false;
			state.m_FadeOut = -1f;
			state.m_Enabled = true;
			Track();
			return true;
		}

		// Starts the state and lets the others play on until fadeLength has passed, then stops them.
		// All states share one layer here, so both play modes fade out every other state.
		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState state = Find(animation);
			if (state == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return;
			}
			foreach (AnimationState other in States.ToArray())
			{
				if (other == state || !other.m_Enabled)
					continue;
				if (fadeLength > 0f)
				{
					if (other.m_FadeOut < 0f)
						other.m_FadeOut = fadeLength;
				}
				else
					StopState(other);
			}
			state.m_Queued = false;
			state.m_FadeOut = -1f;
			state.m_Enabled = true;
			Track();
		}

		// Plays a copy of the state after the others have finished (CompleteOthers) or at once (PlayNow).
		// The copy answers to the original's name in IsPlaying and is removed once it has played.
		public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers)
		{
			AnimationState source = Find(animation);
			if (source == null)
			{
				Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
				return null;
			}
			AnimationState copy = new AnimationState(source.clip, animation + " - Queued Clone");
			copy.m_ParentName = animation;
			copy.m_WrapMode = source.m_WrapMode;
			States.Add(copy);
			if (queue == QueueMode.PlayNow || !isPlaying)
			{
				foreach (AnimationState other in States.ToArray())
				{
					if (other != copy && other.m_Enabled && other.m_FadeOut < 0f)
						other.m_FadeOut = fadeLength;
				}
				copy.m_Enabled = true;
			}
			else
				copy.m_Queued = true;
			Track();
			return copy;
		}

		public bool IsPlaying(string name)
		{
			return States.Exists(s => s.m_Enabled && (s.name == name || s.m_ParentName == name));
		}

		public void Stop()
		{
			foreach (AnimationState state in States.ToArray())
				StopState(state);
		}

		public IEnumerator GetEnumerator()
		{
			return States.ToArray().GetEnumerator();
		}

		AnimationState Find(string name)
		{
			AnimationState state = States.Find(s => s.name == name);
			if (state == null && gameObject.m_Placeholder > 0 && !string.IsNullOrEmpty(name))
			{
				AnimationClip blank = new AnimationClip();
				blank.name = name;
				m_Animations.Add(blank);
				state = new AnimationState(blank, name);
				States.Add(state);
			}
			return state;
		}

		// A stopped state rewinds; a queued copy goes away.
		void StopState(AnimationState state)
		{
			state.m_Enabled = false;
			state.time = 0f;
			state.m_FadeOut = -1f;
			state.m_Queued = false;
			if (state.m_ParentName != null)
				States.Remove(state);
		}

		void Track()
		{
			if (!ms_Playing.Contains(this))
				ms_Playing.Add(this);
		}

		// Called by the engine once a frame, after Update: advances the playing states by the game time.
		internal static void UpdateAll(float deltaTime)
		{
			foreach (Animation anim in ms_Playing.ToArray())
			{
				if (anim.m_Destroyed || anim.gameObject.m_Destroyed)
				{
					ms_Playing.Remove(anim);
					continue;
				}
				// A disabled component or an inactive object holds its pose.
				if (!anim.enabled || !anim.gameObject.activeInHierarchy)
					continue;
				anim.Advance(deltaTime);
				if (!anim.States.Exists(s => s.m_Enabled || s.m_Queued))
					ms_Playing.Remove(anim);
			}
		}

		void Advance(float deltaTime)
		{
			foreach (AnimationState state in States.ToArray())
			{
				if (!state.m_Enabled)
					continue;
				state.time += deltaTime * state.speed;
				if (state.m_FadeOut >= 0f)
				{
					state.m_FadeOut -= deltaTime;
					if (state.m_FadeOut <= 0f)
					{
						StopState(state);
						continue;
					}
				}
				WrapMode wrap = state.m_WrapMode;
				bool atEnd = state.speed < 0f ? state.time <= 0f : state.time >= state.length;
				if (atEnd && wrap != WrapMode.Loop && wrap != WrapMode.PingPong && wrap != WrapMode.ClampForever)
					StopState(state);
			}
			// Queued states start once nothing else plays.
			if (!States.Exists(s => s.m_Enabled))
			{
				foreach (AnimationState state in States)
				{
					if (state.m_Queued)
					{
						state.m_Queued = false;
						state.m_Enabled = true;
					}
				}
			}
		}
	}

	public enum PlayMode
	{
		StopSameLayer = 0,
		StopAll = 4,
	}

	public enum QueueMode
	{
		CompleteOthers = 0,
		PlayNow = 2,
	}

	public enum AnimationCullingType
	{
		AlwaysAnimate = 0,
		BasedOnRenderers = 1,
	}
}
