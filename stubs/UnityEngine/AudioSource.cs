// Stand-in for UnityEngine.AudioSource: holds its clip, loop and volume, and sounds nothing.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		[SerializeField] float m_Volume = 1f;

		// 0-1, as Unity clamps it.
		public float volume
		{
			get { return m_Volume; }
			set { m_Volume = Mathf.Clamp01(value); }
		}

		public void Play()
		{
		}

		public void PlayOneShot(AudioClip clip)
		{
		}
	}
}
