// Stand-in for UnityEngine.KeyCode: the keys the code asks about, with Unity's values.
namespace UnityEngine
{
	public enum KeyCode
	{
		Return = 13,
		Escape = 27,
		Space = 32,
		E = 101,
		Q = 113,
		W = 119,
	}
}
