// Stand-in for UnityEngine.Animation (legacy): clips are missing art, so a play of a named clip finds none.
namespace UnityEngine
{
	public class Animation : Behaviour
	{
		public bool Play()
		{
			return false;
		}

		public bool Play(string animation)
		{
			Debug.LogWarning("The animation state " + animation + " could not be played because it couldn't be found!");
			return false;
		}
	}
}
