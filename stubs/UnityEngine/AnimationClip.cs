// Stand-in for UnityEngine.AnimationClip: the art is missing, so a clip is a blank placeholder that lasts one second and has no events.
namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float frameRate = 60f;
		public WrapMode wrapMode = WrapMode.Default;

		public float length
		{
			get { return 1f; }
		}

		// As in Unity, each read gives a new array.
		public AnimationEvent[] events
		{
			get { return new AnimationEvent[0]; }
		}
	}
}
