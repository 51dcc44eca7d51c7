// Stand-in for UnityEngine.ParticleSystemRenderer: the renderer of a particle system; holds its materials and draws nothing.
namespace UnityEngine
{
	public class ParticleSystemRenderer : Renderer
	{
	}
}
