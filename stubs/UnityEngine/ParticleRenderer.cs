// Stand-in for UnityEngine.ParticleRenderer (legacy particles): holds its materials and draws nothing.
namespace UnityEngine
{
	public class ParticleRenderer : Renderer
	{
	}
}
