// Stand-in for UnityEngine.Shader: a name only; every shader the code asks for is found.
namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name)
		{
			return new Shader { name = name };
		}
	}
}
