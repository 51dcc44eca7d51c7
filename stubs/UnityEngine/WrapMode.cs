// Stand-in for UnityEngine.WrapMode: what a clip does at its end. Default and Once stop it.
namespace UnityEngine
{
	public enum WrapMode
	{
		Default = 0,
		Once = 1,
		Loop = 2,
		PingPong = 4,
		ClampForever = 8,
	}
}
