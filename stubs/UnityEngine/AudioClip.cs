// Stand-in for UnityEngine.AudioClip: missing art, a blank clip.
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}
}
