// Stand-in for UnityEngine.AnimatorStateInfo: which state of an Animator's layer it describes (none when blank).
namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal readonly string m_State;

		internal AnimatorStateInfo(string state)
		{
			m_State = state;
		}
	}
}
