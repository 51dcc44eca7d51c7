// Stand-in for UnityEngine.AnimationEvent: a named key at a time in a clip.
namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string stringParameter = "";
	}
}
