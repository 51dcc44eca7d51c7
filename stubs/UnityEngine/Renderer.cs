// Stand-in for UnityEngine.Renderer: holds its materials and draws nothing.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public Material[] sharedMaterials = new Material[0];
		bool m_Instanced;

		public Material sharedMaterial
		{
			get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
			set
			{
				if (sharedMaterials.Length == 0)
					sharedMaterials = new Material[1];
				sharedMaterials[0] = value;
			}
		}

		// Reading material gives this renderer its own copy, as in Unity.
		public Material material
		{
			get
			{
				if (!m_Instanced)
				{
					sharedMaterial = sharedMaterial == null ? new Material(Shader.Find("Standard")) : new Material(sharedMaterial);
					m_Instanced = true;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				m_Instanced = true;
			}
		}
	}
}
