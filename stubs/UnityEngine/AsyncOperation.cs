// Stand-in for UnityEngine.AsyncOperation: done when the work it stands for is done; a scene load waits at 0.9 until allowSceneActivation.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		// The scene a LoadSceneAsync brings in, and whether beside the loaded ones.
		internal string m_SceneName;
		internal bool m_Additive;

		public bool isDone { get; internal set; }
		public float progress { get; internal set; }

		// A scene load stops at progress 0.9 while this is false, and activates once it is true.
		public bool allowSceneActivation { get; set; } = true;
	}
}
