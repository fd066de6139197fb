// Stand-in for Unity's built-in components (Unity engine): renderers keep what is set on them (nothing is
// drawn), colliders mark objects that take mouse messages, rigidbodies move their object by their
// velocity each frame, the camera maps screen points, and audio plays nothing.
using System.Collections.Generic;

namespace UnityEngine {
	/// <summary>
	/// Most components only hold fields for game code to set and read; Rigidbody, Rigidbody2D and
	/// Camera are the ones that compute anything.
	/// </summary>
	public class Renderer : Component {
		public bool enabled = true;
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}
	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class LineRenderer : Renderer {
		List<Vector3> positions = new List<Vector3>();
		public float startWidth, endWidth;
		public Color startColor = Color.white, endColor = Color.white;
		public int positionCount {
			get { return positions.Count; }
			set { while (positions.Count < value) positions.Add(Vector3.zero); if (positions.Count > value) positions.RemoveRange(value, positions.Count - value); }
		}
		public void SetVertexCount(int count) { positionCount = count; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public Vector3 GetPosition(int index) { return positions[index]; }
	}
	public class TextMesh : Component {
		public string text = "";
		public Color color = Color.white;
	}

	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { public Vector3 size = Vector3.one; }
	public class Collider2D : Behaviour { }
	public class BoxCollider2D : Collider2D { public Vector2 size = Vector2.one; }
	public class CircleCollider2D : Collider2D { public float radius = 0.5f; }
	public class Collision { public GameObject gameObject; }
	public class Collision2D { public GameObject gameObject; }

	// Moves its object by its velocity as the frames run (no forces, no collisions).
	public class Rigidbody : MonoBehaviour {
		public Vector3 velocity;
		public float drag, mass = 1f;
		public bool useGravity, isKinematic;
		void Update() { transform.position += velocity * Time.deltaTime; }
	}
	public class Rigidbody2D : MonoBehaviour {
		public Vector2 velocity;
		public float drag, gravityScale, mass = 1f;
		public bool isKinematic;
		void Update() { transform.position += (Vector3)(velocity * Time.deltaTime); }
	}

	public class Camera : Behaviour {
		public Color backgroundColor;
		public float orthographicSize = 5f;
		/// <summary>
		/// Returns any Camera found, where Unity returns the enabled one tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		public Vector3 ViewportToScreenPoint(Vector3 p) { return new Vector3(p.x * Screen.width, p.y * Screen.height, p.z); }
		/// <summary>
		/// Ignores the camera's rotation and always maps as an orthographic camera, unlike Unity.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			float unit = 2f * orthographicSize / Screen.height;
			return transform.position + new Vector3((p.x - Screen.width / 2f) * unit, (p.y - Screen.height / 2f) * unit, p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) {
			float unit = 2f * orthographicSize / Screen.height;
			Vector3 d = p - transform.position;
			return new Vector3(d.x / unit + Screen.width / 2f, d.y / unit + Screen.height / 2f, d.z);
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public bool mute, loop, playOnAwake;
		public bool isPlaying { get { return false; } }
		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
	}
}
