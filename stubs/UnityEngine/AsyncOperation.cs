// Stand-in for UnityEngine.AsyncOperation: done when the work it stands for is done.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}
}
