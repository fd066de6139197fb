// Stand-in for UnityEngine.Color32 (Unity engine): an RGBA colour of bytes, converting to and from Color.
namespace UnityEngine {
	public struct Color32 {
		public byte r, g, b, a;

		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static implicit operator Color(Color32 c) { return new Color(c.r / 255F, c.g / 255F, c.b / 255F, c.a / 255F); }
		public static implicit operator Color32(Color c) {
			return new Color32(ToByte(c.r), ToByte(c.g), ToByte(c.b), ToByte(c.a));
		}
		static byte ToByte(float f) { return (byte)Mathf.Round(Mathf.Clamp01(f) * 255F); }
	}
}
