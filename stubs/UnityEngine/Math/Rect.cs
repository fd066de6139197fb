// Stand-in for UnityEngine.Rect (Unity engine): a 2D rectangle from its minimum corner, width and height.
namespace UnityEngine {
	public struct Rect {
		public float x { get; set; }
		public float y { get; set; }
		public float width { get; set; }
		public float height { get; set; }

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public float xMin { get { return x; } set { float max = xMax; x = value; width = max - value; } }
		public float yMin { get { return y; } set { float max = yMax; y = value; height = max - value; } }
		public float xMax { get { return x + width; } set { width = value - x; } }
		public float yMax { get { return y + height; } set { height = value - y; } }
		public Vector2 position { get { return new Vector2(x, y); } set { x = value.x; y = value.y; } }
		public Vector2 size { get { return new Vector2(width, height); } set { width = value.x; height = value.y; } }
		public Vector2 center { get { return new Vector2(x + width / 2F, y + height / 2F); } set { x = value.x - width / 2F; y = value.y - height / 2F; } }

		// As Unity: the minimum edges are inside, the maximum edges outside (for a positive width and height).
		public bool Contains(Vector2 point) { return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax; }
	}
}
