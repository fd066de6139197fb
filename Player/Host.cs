// The host's part of Unity: registers the scene builders, loads scene 0, runs frames and carries out
// the typed commands (wait, click, drag, key, show, scene, quit). Debug lines are printed as they come,
// a repeated line collapsed into one with a count.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host {
	public const float FrameTime = 1f / 30f;
	static TextWriter output = TextWriter.Null;
	static string lastLine;
	static int repeats;

	/// <summary>Clears the engine, registers the scenes and the stand-in services, and loads scene 0.</summary>
	public static void Start(TextWriter writer, int firstScene = 0) {
		Application.logMessageReceived -= OnLog;
		Engine.Reset();
		output = writer;
		lastLine = null;
		Application.logMessageReceived += OnLog;
		Engine.SceneBuilder = Scenes.Build;
		PlusServer.Reset();
		PlusServer.LatestVersion = Environment.GetEnvironmentVariable("PLUS_LATEST_VERSION") ?? PlusServer.LatestVersion;
		string updateType = Environment.GetEnvironmentVariable("PLUS_UPDATE_TYPE");
		if (updateType != null) PlusServer.UpdateType = int.Parse(updateType);
		PlusServer.Register(new ServerAddress().Url);
		Facebook.FacebookPictureHost.Register();
		Engine.LoadSceneNow(firstScene);
	}

	// The game server's address as the client has it (PlusDefine keeps it protected).
	class ServerAddress : PlusDefine {
		public string Url { get { return SERVER_MOBILE_URL; } }
	}

	static void OnLog(string condition, string stackTrace, LogType type) {
		string line = (type == LogType.Exception || type == LogType.Error ? type + ": " : "") + condition;
		if (line == lastLine) { repeats++; return; }
		Flush();
		lastLine = line;
		output.WriteLine(line);
	}
	static void Flush() {
		if (repeats > 0) output.WriteLine("  (x" + (repeats + 1) + ")");
		repeats = 0;
	}

	/// <summary>Carries out one command; false once the game has quit.</summary>
	public static bool Exec(string line) {
		string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return !Engine.quitRequested;
		switch (words[0]) {
			case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture), FrameTime); break;
			case "click": Click(Need(words[1])); break;
			case "drag": Drag(words.Skip(1).Select(Need).ToArray()); break;
			case "key": Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
			case "show": Show(); break;
			case "scene": SceneManager.LoadScene(int.Parse(words[1])); Engine.Step(FrameTime); break;
			case "quit": Engine.quitRequested = true; break;
			default: output.WriteLine("unknown command: " + words[0]); break;
		}
		Flush();
		if (Engine.quitRequested) output.WriteLine("quit");
		return !Engine.quitRequested;
	}

	// NAME, a path "parent/child", or NAME#N for the N-th (from 1) active object of that name.
	static GameObject Need(string name) {
		int hash = name.LastIndexOf('#');
		GameObject go = hash < 0 ? GameObject.Find(name) : UnityEngine.Object.FindObjectsOfType<Transform>().Select(t => t.gameObject)
			.Where(g => g.name == name.Substring(0, hash)).ElementAtOrDefault(int.Parse(name.Substring(hash + 1)) - 1);
		if (go == null) throw new ArgumentException("no active object named " + name);
		return go;
	}

	/// <summary>Where an object is on the screen: UI under a canvas stands in screen pixels, others go through the camera.</summary>
	public static Vector3 ScreenPoint(GameObject go) {
		if (go.GetComponentInParent<Canvas>() != null || Camera.main == null) return go.transform.position;
		return Camera.main.WorldToScreenPoint(go.transform.position);
	}

	// Only an enabled collider takes the mouse, as in Unity (G03's face-down cards switch theirs off).
	static bool TakesMouse(GameObject go) {
		Collider c = go.GetComponent<Collider>();
		Collider2D c2 = go.GetComponent<Collider2D>();
		return (c != null && c.enabled) || (c2 != null && c2.enabled);
	}

	static void Press(GameObject go) {
		Input.mousePosition = ScreenPoint(go);
		Input.SetMouseButton(0, true);
		PointerEventData data = new PointerEventData { position = Input.mousePosition, pressPosition = Input.mousePosition, pointerPress = go };
		foreach (EventTrigger t in go.GetComponents<EventTrigger>()) t.OnPointerDown(data);
		if (TakesMouse(go)) go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
	}
	static void Release(GameObject pressed, GameObject over) {
		Input.SetMouseButton(0, false);
		PointerEventData data = new PointerEventData { position = Input.mousePosition, pointerPress = pressed };
		foreach (EventTrigger t in pressed.GetComponents<EventTrigger>()) t.OnPointerUp(data);
		if (pressed == over) {
			foreach (EventTrigger t in pressed.GetComponents<EventTrigger>()) t.OnPointerClick(data);
			Button b = pressed.GetComponent<Button>();
			if (b != null) b.OnPointerClick(data);
		}
		if (TakesMouse(pressed)) pressed.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
	}

	public static void Click(GameObject go) {
		Input.mousePosition = ScreenPoint(go);  // the mouse gets there a frame before the press, so a click is no drag
		Engine.Step(FrameTime);
		Press(go);
		Engine.Step(FrameTime);
		if (go != null) Release(go, go);
		Engine.Step(FrameTime);
	}

	public static void Drag(GameObject[] path) {
		GameObject first = path[0];
		Press(first);
		Engine.Step(FrameTime);
		PointerEventData data = new PointerEventData { pressPosition = Input.mousePosition, pointerPress = first };
		EventTrigger[] triggers = first.GetComponents<EventTrigger>();
		foreach (EventTrigger t in triggers) t.OnBeginDrag(data);
		GameObject over = first;
		for (int i = 1; i < path.Length; i++) {
			over = path[i];
			if (over == null) continue;
			Vector3 from = Input.mousePosition, to = ScreenPoint(over);
			for (int s = 1; s <= 5; s++) {
				Input.mousePosition = Vector3.Lerp(from, to, s / 5f);
				data.delta = (Vector2)(Input.mousePosition - from) / s;
				data.position = Input.mousePosition;
				foreach (EventTrigger t in triggers) if (t != null) t.OnDrag(data);
				Engine.Step(FrameTime);
			}
			if (TakesMouse(over)) over.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
			Engine.Step(FrameTime);
		}
		foreach (EventTrigger t in triggers) if (t != null) t.OnEndDrag(data);
		if (first != null) Release(first, over);
		Engine.Step(FrameTime);
	}

	public static void Key(KeyCode key) {
		Input.SetKey(key, true);
		Engine.Step(FrameTime);
		Input.SetKey(key, false);
		Engine.Step(FrameTime);
	}

	/// <summary>Prints the active objects as an indented tree with their texts (and colour unless white), images (and fill below 1) and buttons; an object scaled to zero is not seen.</summary>
	public static void Show() {
		foreach (GameObject root in Engine.Roots()) Show(root, 0);
	}
	static void Show(GameObject go, int depth) {
		if (!go.activeInHierarchy || go.transform.localScale.x == 0f || go.transform.localScale.y == 0f) return;  // zero size: not seen
		string line = new string(' ', depth * 2) + go.name;
		Text text = go.GetComponent<Text>();
		if (text != null && text.enabled) line += " \"" + text.text.Replace("\n", "\\n") + "\"";
		if (text != null && text.enabled && (text.color.r != 1f || text.color.g != 1f || text.color.b != 1f))
			line += string.Format(CultureInfo.InvariantCulture, " [color {0:0.##},{1:0.##},{2:0.##}]", text.color.r, text.color.g, text.color.b);
		TextMesh mesh = go.GetComponent<TextMesh>();
		if (mesh != null && mesh.text != "") line += " \"" + mesh.text + "\"";
		Image image = go.GetComponent<Image>();
		if (image != null && image.enabled && image.sprite != null) line += " [image " + image.sprite.name + "]";
		if (image != null && image.enabled && image.fillAmount < 1f) line += string.Format(CultureInfo.InvariantCulture, " [fill {0:0.##}]", image.fillAmount);
		SpriteRenderer sprite = go.GetComponent<SpriteRenderer>();
		if (sprite != null && sprite.enabled && sprite.sprite != null) line += " [image " + sprite.sprite.name + "]";
		Selectable sel = go.GetComponent<Selectable>();
		if (sel is Button) line += sel.IsInteractable() ? " [button]" : " [button, off]";
		float scale = go.transform.localScale.x;  // a swelling or shrinking object is seen (G15's pulsed cards)
		if (Mathf.Abs(scale - 1f) > 0.05f) line += string.Format(CultureInfo.InvariantCulture, " [scale {0:0.##}]", scale);
		output.WriteLine(line);
		foreach (Transform child in go.transform) Show(child.gameObject, depth + 1);
	}
}
