// Helpers for the scene builders: UI objects, blank placeholder sprites, prefabs kept out of the scene
// (under an inactive holder, as assets are), and Fill, which gives each inspector field left empty a
// fresh object of its type, as a scene file's wiring would.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class SceneKit {
	static GameObject prefabs;

	/// <summary>A blank placeholder sprite (a 4x4 white texture) with the given name.</summary>
	public static Sprite Blank(string name) {
		Texture2D tex = new Texture2D(4, 4) { name = name };
		for (int y = 0; y < 4; y++) for (int x = 0; x < 4; x++) tex.SetPixel(x, y, Color.white);
		return Sprite.Create(tex, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
	}
	public static Sprite[] Blanks(string name, int count) {
		Sprite[] list = new Sprite[count];
		for (int i = 0; i < count; i++) list[i] = Blank(name + i);
		return list;
	}

	/// <summary>A screen-space canvas: its children stand in screen pixels around the screen's centre.</summary>
	public static GameObject Canvas(string name) {
		GameObject go = new GameObject(name, typeof(RectTransform), typeof(Canvas));
		go.transform.position = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
		((RectTransform)go.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
		return go;
	}

	public static GameObject UI(string name, Transform parent, params Type[] components) {
		GameObject go = new GameObject(name, typeof(RectTransform));
		if (parent != null) go.transform.SetParent(parent, false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}
	public static T UI<T>(string name, Transform parent) where T : Component {
		return UI(name, parent, typeof(T)).GetComponent<T>();
	}
	public static Text Text(string name, Transform parent, string text = "") {
		Text t = UI<Text>(name, parent);
		t.text = text;
		return t;
	}
	public static Image Image(string name, Transform parent) {
		Image i = UI<Image>(name, parent);
		i.sprite = Blank(name);
		return i;
	}
	/// <summary>A button (of type T) with its image and a text child.</summary>
	public static T Button<T>(string name, Transform parent, string label = "") where T : Button {
		GameObject go = UI(name, parent, typeof(Image));
		go.GetComponent<Image>().sprite = Blank(name);
		T b = go.AddComponent<T>();
		b.targetGraphic = go.GetComponent<Image>();
		Text(name + "Text", go.transform, label);
		return b;
	}
	public static Button Button(string name, Transform parent, string label = "") { return Button<Button>(name, parent, label); }

	/// <summary>A prefab: kept under an inactive holder that scene loads keep, so it never runs itself.</summary>
	public static GameObject Prefab(string name, params Type[] components) {
		if (prefabs == null) {
			prefabs = new GameObject("(prefabs)");
			prefabs.SetActive(false);
			UnityEngine.Object.DontDestroyOnLoad(prefabs);
		}
		GameObject go = UI(name, prefabs.transform, components);
		return go;
	}
	public static GameObject Prefab<T>(string name, Action<GameObject, T> wire = null) where T : Component {
		GameObject go = Prefab(name, typeof(T));
		wire?.Invoke(go, go.GetComponent<T>());
		Fill(go.GetComponent<T>());
		return go;
	}

	/// <summary>Gives each public or [SerializeField] field of c that is still empty a fresh object of its type.</summary>
	public static void Fill(Component c) { Fill(c, 0); }
	static void Fill(Component c, int depth) {
		for (Type t = c.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
				object value = f.GetValue(c);
				if (value != null && !(value is UnityEngine.Object o && o == null)) continue;
				object fresh = Fresh(f.FieldType, f.Name, c.transform, depth);
				if (fresh != null) f.SetValue(c, fresh);
			}
		}
	}
	static object Fresh(Type type, string name, Transform parent, int depth) {
		if (type == typeof(GameObject)) return UI(name, parent);
		if (type == typeof(Sprite)) return Blank(name);
		if (type == typeof(Transform) || type == typeof(RectTransform)) return UI(name, parent).transform;
		if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) {
			Component c = UI(name, parent, type).GetComponent(type);
			if (c is Image img) img.sprite = Blank(name);
			if (c is Button b) Text(name + "Text", b.transform);
			if (type.Assembly != typeof(GameObject).Assembly && depth < 3) Fill(c, depth + 1);
			return c;
		}
		if (type == typeof(TextAsset)) return new TextAsset("");
		if (type == typeof(AudioClip)) return new AudioClip();
		return null;
	}

	/// <summary>The first object of that name below root, active or not.</summary>
	public static GameObject Child(GameObject root, string name) {
		foreach (Transform t in root.GetComponentsInChildren<Transform>(true)) if (t.name == name) return t.gameObject;
		return null;
	}
}
