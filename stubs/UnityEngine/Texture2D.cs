// Stand-in for UnityEngine.Texture2D: keeps the image file's bytes it was loaded from and draws nothing.
namespace UnityEngine
{
	public class Texture2D : Texture
	{
		internal byte[] m_Bytes = new byte[0];

		public byte[] EncodeToPNG()
		{
			return m_Bytes;
		}
	}
}
