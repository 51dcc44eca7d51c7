// Stand-in for UnityEngine.Texture: missing art, a blank texture that draws nothing.
namespace UnityEngine
{
	public class Texture : Object
	{
	}
}
