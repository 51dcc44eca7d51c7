// Stand-in for UnityEngine.SkinnedMeshRenderer: holds its settings and draws nothing.
namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		public bool updateWhenOffscreen;
	}
}
