// Stand-in for UnityEngine.ParticleSystem: holds its settings and emits nothing.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float startSize = 1f;
	}
}
