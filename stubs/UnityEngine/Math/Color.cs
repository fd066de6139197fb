// Stand-in for UnityEngine.Color (Unity engine): an RGBA colour of floats 0..1, with Unity's named colours.
namespace UnityEngine {
	/// <summary>
	/// Each named colour is built anew on every read, and Lerp clamps t to 0..1 first, so
	/// Lerp(black, white, 2) is white.
	/// </summary>
	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; this.a = 1F; }

		public static Color white { get { return new Color(1F, 1F, 1F, 1F); } }
		public static Color black { get { return new Color(0F, 0F, 0F, 1F); } }
		public static Color red { get { return new Color(1F, 0F, 0F, 1F); } }
		public static Color green { get { return new Color(0F, 1F, 0F, 1F); } }
		public static Color blue { get { return new Color(0F, 0F, 1F, 1F); } }
		public static Color yellow { get { return new Color(1F, 0.92156863F, 0.015686275F, 1F); } }
		public static Color clear { get { return new Color(0F, 0F, 0F, 0F); } }
		public static Color gray { get { return new Color(0.5F, 0.5F, 0.5F, 1F); } }
		public static Color grey { get { return new Color(0.5F, 0.5F, 0.5F, 1F); } }
		public static Color cyan { get { return new Color(0F, 1F, 1F, 1F); } }
		public static Color magenta { get { return new Color(1F, 0F, 1F, 1F); } }

		public static Color Lerp(Color a, Color b, float t) {
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public static Color operator *(Color a, Color b) { return new Color(a.r * b.r, a.g * b.g, a.b * b.b, a.a * b.a); }
		public static Color operator *(Color a, float d) { return new Color(a.r * d, a.g * d, a.b * d, a.a * d); }
		public static Color operator *(float d, Color a) { return new Color(a.r * d, a.g * d, a.b * d, a.a * d); }
	}
}
