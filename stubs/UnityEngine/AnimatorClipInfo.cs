// Stand-in for UnityEngine.AnimatorClipInfo: a clip that an Animator's state plays.
namespace UnityEngine
{
	public struct AnimatorClipInfo
	{
		internal readonly AnimationClip m_Clip;

		internal AnimatorClipInfo(AnimationClip clip)
		{
			m_Clip = clip;
		}
	}
}
