// Stand-in for UnityEngine.AudioSource: holds its clip and sounds nothing.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void Play()
		{
		}

		public void PlayOneShot(AudioClip clip)
		{
		}
	}
}
