// Stand-in for UnityEngine.Color: an RGBA color of floats.
using System.Globalization;

namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = 1f;
		}

		public static Color white
		{
			get { return new Color(1f, 1f, 1f, 1f); }
		}

		public static Color black
		{
			get { return new Color(0f, 0f, 0f, 1f); }
		}

		public static Color red
		{
			get { return new Color(1f, 0f, 0f, 1f); }
		}

		public static Color green
		{
			get { return new Color(0f, 1f, 0f, 1f); }
		}

		public static Color blue
		{
			get { return new Color(0f, 0f, 1f, 1f); }
		}

		public static Color yellow
		{
			get { return new Color(1f, 235f / 255f, 4f / 255f, 1f); }
		}

		public static Color cyan
		{
			get { return new Color(0f, 1f, 1f, 1f); }
		}

		public static Color clear
		{
			get { return new Color(0f, 0f, 0f, 0f); }
		}

		public static Color gray
		{
			get { return new Color(0.5f, 0.5f, 0.5f, 1f); }
		}

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public static Color operator *(Color a, float b)
		{
			return new Color(a.r * b, a.g * b, a.b * b, a.a * b);
		}

		public static Color operator *(Color a, Color b)
		{
			return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a);
		}

		/// <summary>
		/// Only +, * and the comparisons are defined here; Unity's Color also has - and / operators
		/// and converts to and from Vector4.
		/// </summary>
		public static Color operator +(Color a, Color b)
		{
			return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
		}

		// Approximate equality, as Unity compares colors as Vector4s.
		public static bool operator ==(Color lhs, Color rhs)
		{
			float dr = lhs.r - rhs.r;
			float dg = lhs.g - rhs.g;
			float db = lhs.b - rhs.b;
			float da = lhs.a - rhs.a;
			return dr * dr + dg * dg + db * db + da * da < 1e-10f;
		}

		public static bool operator !=(Color lhs, Color rhs)
		{
			return !(lhs == rhs);
		}

		public override bool Equals(object other)
		{
			return other is Color c && r.Equals(c.r) && g.Equals(c.g) && b.Equals(c.b) && a.Equals(c.a);
		}

		public override int GetHashCode()
		{
			return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1);
		}

		public override string ToString()
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			return "RGBA(" + r.ToString("F3", c) + ", " + g.ToString("F3", c) + ", " + b.ToString("F3", c) + ", " + a.ToString("F3", c) + ")";
		}
	}
}
