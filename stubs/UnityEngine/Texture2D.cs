// Stand-in for UnityEngine.Texture2D: a texture holds no pixels here.
namespace UnityEngine
{
	public class Texture2D : Object
	{
	}
}
