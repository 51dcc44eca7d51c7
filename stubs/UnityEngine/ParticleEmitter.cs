// Stand-in for UnityEngine.ParticleEmitter (legacy particles): holds whether it emits.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}
}
