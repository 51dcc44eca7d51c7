// Stand-in for UnityEngine.Material: holds its shader, render queue and colour properties.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Shader shader;
		public int renderQueue = 2000;
		Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

		// A blank material stands for missing art.
		Material()
		{
		}

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader == null ? "" : shader.name;
		}

		public Material(Material source)
		{
			shader = source.shader;
			renderQueue = source.renderQueue;
			m_Colors = new Dictionary<string, Color>(source.m_Colors);
			name = source.name + " (Instance)";
		}

		// The main colour, the "_Color" property.
		public Color color
		{
			get { return GetColor("_Color"); }
			set { SetColor("_Color", value); }
		}

		public Color GetColor(string name)
		{
			Color c;
			return m_Colors.TryGetValue(name, out c) ? c : Color.white;
		}

		public void SetColor(string name, Color value)
		{
			m_Colors[name] = value;
		}
	}
}
