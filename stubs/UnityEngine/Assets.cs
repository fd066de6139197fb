// Stand-in for Unity's asset types (Unity engine): Texture2D with real pixels, Sprite, TextAsset,
// AudioClip, Resources (loads from Assets/Resources beside the program; PNG/JPEG decoded by
// StbImageSharp), and WWW, which never touches the network: a URL is answered by the handler
// registered for its scheme and host, file:// from disk, and any other host gets an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using StbImageSharp;

namespace UnityEngine {
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

	public class Texture : Object {
		public virtual int width { get; protected set; }
		public virtual int height { get; protected set; }
	}

	public class Texture2D : Texture {
		Color[] pixels;
		public Texture2D(int width, int height) { Resize(width, height); }
		/// <summary>
		/// The format and mipChain arguments are ignored in this stub; every texture keeps one
		/// Color per pixel, unlike Unity, which stores the given format.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

		public bool Resize(int w, int h) {
			width = w;
			height = h;
			pixels = new Color[w * h];
			return true;
		}
		public Color GetPixel(int x, int y) {
			// Out-of-range coordinates are always clamped to the nearest edge here, whereas Unity
			// clamps or repeats them according to the texture's wrap mode.
			x = Mathf.Clamp(x, 0, width - 1);
			y = Mathf.Clamp(y, 0, height - 1);
			return pixels[y * width + x];
		}
		public void SetPixel(int x, int y, Color color) {
			if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
		}
		public Color[] GetPixels() { return (Color[])pixels.Clone(); }
		public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight) {
			Color[] block = new Color[blockWidth * blockHeight];
			for (int j = 0; j < blockHeight; j++)
				for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = GetPixel(x + i, y + j);
			return block;
		}
		public void SetPixels(Color[] colors) { Array.Copy(colors, pixels, Math.Min(colors.Length, pixels.Length)); }
		/// <summary>
		/// Empty in this stub because pixels are read straight from the array; in Unity, Apply
		/// uploads the changed pixels to the GPU.
		/// </summary>
		public void Apply() { }

		/// <summary>Decodes PNG or JPEG data into this texture (rows bottom-up, as Unity keeps them).</summary>
		public bool LoadImage(byte[] data) {
			ImageResult img;
			try { img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			Resize(img.Width, img.Height);
			for (int y = 0; y < img.Height; y++) {
				for (int x = 0; x < img.Width; x++) {
					int p = ((img.Height - 1 - y) * img.Width + x) * 4;
					pixels[y * width + x] = new Color32(img.Data[p], img.Data[p + 1], img.Data[p + 2], img.Data[p + 3]);
				}
			}
			return true;
		}
	}

	public class Sprite : Object {
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) {
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture.name };
		}
	}

	public class TextAsset : Object {
		string _text;
		public TextAsset() : this("") { }
		public TextAsset(string text) { _text = text; }
		public string text { get { return _text; } }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(_text); } }
		public override string ToString() { return _text; }
	}

	public class AudioClip : Object {
		public float length;
	}

	public static class Resources {
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Assets", "Resources"); } }

		static Object LoadFile(string file, Type type) {
			string n = Path.GetFileNameWithoutExtension(file);
			if (typeof(TextAsset).IsAssignableFrom(type) && Path.GetExtension(file) == ".txt") return new TextAsset(File.ReadAllText(file)) { name = n };
			if (!(Path.GetExtension(file) == ".png" || Path.GetExtension(file) == ".jpg")) return null;
			Texture2D tex = new Texture2D(1, 1) { name = n };
			tex.LoadImage(File.ReadAllBytes(file));
			if (typeof(Sprite).IsAssignableFrom(type)) return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
			return typeof(Texture2D).IsAssignableFrom(type) ? tex : null;
		}

		public static T[] LoadAll<T>(string path) where T : Object {
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal).Select(f => LoadFile(f, typeof(T))).OfType<T>().ToArray();
		}
		public static T Load<T>(string path) where T : Object {
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			if (!Directory.Exists(dir)) return null;
			string file = Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path));
			return file == null ? null : LoadFile(file, typeof(T)) as T;
		}
	}

	public class WWW : IDisposable {
		static Dictionary<string, Func<string, byte[]>> handlers = new Dictionary<string, Func<string, byte[]>>();

		/// <summary>Answers every URL under prefix ("scheme://host[:port]") with the handler's bytes (null: not found).</summary>
		public static void RegisterHandler(string prefix, Func<string, byte[]> handler) {
			Uri u = new Uri(prefix);
			handlers[u.Scheme + "://" + u.Authority] = handler;
		}

		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public bool isDone { get; private set; }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }

		public WWW(string url) {
			this.url = url;
			try {
				Uri u = new Uri(url);
				if (u.IsFile) bytes = File.ReadAllBytes(u.LocalPath);
				else if (handlers.TryGetValue(u.Scheme + "://" + u.Authority, out Func<string, byte[]> handler)) {
					bytes = handler(url);
					if (bytes == null) error = "404 Not Found";
				}
				else error = "Cannot resolve destination host";
			}
			catch (Exception ex) { error = ex.Message; }
			if (error != null) bytes = new byte[0];
			// The request completes inside the constructor, so isDone is already true and progress
			// 1, unlike Unity's WWW, which downloads asynchronously.
			isDone = true;
		}

		public Texture2D texture {
			get {
				Texture2D tex = new Texture2D(2, 2);
				LoadImageIntoTexture(tex);
				return tex;
			}
		}
		/// <summary>Replaces the texture's contents with the downloaded image (an 8x8 placeholder when it is not one).</summary>
		public void LoadImageIntoTexture(Texture2D tex) {
			if (bytes == null || !tex.LoadImage(bytes)) tex.Resize(8, 8);
		}
		public void Dispose() { }
	}
}
