// Stand-in for UIPolygon from Unity UI Extensions (a MaskableGraphic drawing a regular polygon whose
// vertices sit at VerticesDistances[i] of the radius). It keeps the distances and draws nothing.
// It lives in UnityEngine.UI, the namespace the callers import (they have no
// "using UnityEngine.UI.Extensions").
namespace UnityEngine.UI {
	public class UIPolygon : MaskableGraphic {
		/// <summary>One distance (0..1 of the radius) per vertex; a scene sets as many as its polygon has sides.</summary>
		public float[] VerticesDistances = new float[3];
	}
}
