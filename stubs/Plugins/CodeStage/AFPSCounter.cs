// Stand-in for CodeStage's Advanced FPS Counter: a plain holder of its settings.
using UnityEngine;

namespace CodeStage.AdvancedFPSCounter
{
	public class AFPSCounter : MonoBehaviour
	{
		public static AFPSCounter Instance { get; private set; }

		public bool ForceFrameRate;
		public int ForcedFrameRate = -1;

		void Awake()
		{
			Instance = this;
		}
	}
}
