// Stand-in for iTween (the Hashtable-driven tweening library for Unity): the calls the game makes. As in
// iTween, each tween is an iTween component added to the GameObject it moves; its Update advances it by
// Time.deltaTime as the engine's frames run, so a tween waits while its object is inactive, stands still
// while paused (Pause disables the component) and dies with its object. Keys are read case-blind, numbers
// of any type; defaults are iTween's (time 1, delay 0). Start values are taken when the delay is over, and
// a tween then replaces a running one of the same kind on the object (an identical one is dropped instead).
// Every EaseType eases linearly; a punch swings out and settles back, a shake jitters with shrinking reach,
// and both end where they started. At the end the component destroys itself and sends "oncomplete" by name
// to "oncompletetarget" (the tweened object by default) with "oncompleteparams", needing no receiver.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour {
	public enum EaseType {
		easeInQuart, easeOutSine, easeOutExpo, easeInOutExpo, easeOutCirc, easeInBack, easeOutBack, easeInOutBack,
		easeInBounce, easeOutBounce, easeOutElastic, linear, spring, punch
	}

	string type, method;     // iTween's names: "move" "to" / "by" / "add", "scale" "to" / "by", "rotate" "add",
	Hashtable args;          // "color" "to", "punch" "position" / "scale", "shake" "position"
	float time = 1f, delay, clock;
	bool running, killed;
	Vector3? endPoint;       // where a MoveFrom / ScaleFrom goes back to
	Vector3 from, to, applied;
	List<Component> paints;  // colour tweens: the Graphic, SpriteRenderer and TextMesh components of the tree
	float[] backAlpha;       // FadeFrom: the alphas to go back to
	Color[] fromColors, toColors;
	static System.Random jitter = new System.Random(1);

	public static Hashtable Hash(params object[] args) {
		if (args.Length % 2 != 0) {
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		Hashtable h = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length; i += 2) h.Add(args[i], args[i + 1]);
		return h;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move", "to"); }
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, "move", "by"); }
	public static void MoveAdd(GameObject target, Hashtable args) { Launch(target, args, "move", "add"); }
	public static void MoveFrom(GameObject target, Hashtable args) {
		iTween t = Launch(target, args, "move", "to");
		t.endPoint = target.transform.position;
		target.transform.position = Axes(t.args, target.transform.position);
	}
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "scale", "to"); }
	public static void ScaleBy(GameObject target, Hashtable args) { Launch(target, args, "scale", "by"); }
	public static void ScaleFrom(GameObject target, Hashtable args) {
		iTween t = Launch(target, args, "scale", "to");
		t.endPoint = target.transform.localScale;
		target.transform.localScale = Axes(t.args, target.transform.localScale);
	}
	public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, "rotate", "add"); }
	public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, args, "punch", "position"); }
	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, "punch", "scale"); }
	public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "shake", "position"); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, "color", "to"); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, "color", "to"); }
	public static void FadeFrom(GameObject target, Hashtable args) {
		iTween t = Launch(target, args, "color", "to");
		t.paints = Paints(target);
		t.backAlpha = new float[t.paints.Count];
		for (int i = 0; i < t.paints.Count; i++) {
			Color c = GetColor(t.paints[i]);
			t.backAlpha[i] = c.a;
			c.a = Alpha(t.args);
			SetColor(t.paints[i], c);
		}
	}

	/// <summary>iTween's MoveUpdate, called once a frame: one SmoothDamp step (from rest) towards the point.</summary>
	public static void MoveUpdate(GameObject target, Hashtable args) {
		Hashtable a = Clean(args);
		Transform tr = target.transform;
		float smooth = (a.Contains("time") ? F(a["time"]) : 1f) * 0.05f;
		float x = smooth > 0f ? 2f / smooth * Time.deltaTime : float.PositiveInfinity;
		float k = float.IsInfinity(x) ? 0f : (1f + x) / (1f + x + 0.48f * x * x + 0.235f * x * x * x);
		Vector3 end = Axes(a, tr.position);
		tr.position = end + (tr.position - end) * k;
	}

	public static void Pause(GameObject target, bool includechildren) { SetEnabled(target, includechildren, false); }
	public static void Resume(GameObject target, bool includechildren) { SetEnabled(target, includechildren, true); }
	static void SetEnabled(GameObject go, bool children, bool value) {
		foreach (iTween t in go.GetComponents<iTween>()) t.enabled = value;
		if (children) foreach (Transform child in go.transform) SetEnabled(child.gameObject, true, value);
	}

	static iTween Launch(GameObject target, Hashtable args, string type, string method) {
		if (target == null) throw new NullReferenceException("iTween: the target GameObject is null or destroyed");
		Hashtable clean = Clean(args);
		iTween t = target.AddComponent<iTween>();
		t.type = type;
		t.method = method;
		t.args = clean;
		if (clean.Contains("time")) t.time = F(clean["time"]);
		if (clean.Contains("delay")) t.delay = F(clean["delay"]);
		return t;
	}
	static Hashtable Clean(Hashtable args) {
		Hashtable h = new Hashtable();
		foreach (DictionaryEntry e in args) h[e.Key.ToString().ToLowerInvariant()] = e.Value;
		return h;
	}
	static float F(object o) { return Convert.ToSingle(o, System.Globalization.CultureInfo.InvariantCulture); }
	static float Alpha(Hashtable a) { return a.Contains("alpha") ? F(a["alpha"]) : 0f; }
	static Vector3 Axes(Hashtable a, Vector3 v) {
		if (a["position"] is Vector3 p) v = p;
		if (a.Contains("x")) v.x = F(a["x"]);
		if (a.Contains("y")) v.y = F(a["y"]);
		if (a.Contains("z")) v.z = F(a["z"]);
		return v;
	}

	static List<Component> Paints(GameObject go) {
		List<Component> list = new List<Component>();
		foreach (Component c in go.GetComponentsInChildren<Component>(true)) {
			if (c is Graphic || c is SpriteRenderer || c is TextMesh) list.Add(c);
		}
		return list;
	}
	static Color GetColor(Component c) { return c is Graphic g ? g.color : c is SpriteRenderer s ? s.color : ((TextMesh)c).color; }
	static void SetColor(Component c, Color v) {
		if (c is Graphic g) g.color = v;
		else if (c is SpriteRenderer s) s.color = v;
		else ((TextMesh)c).color = v;
	}

	// iTween's punch curve: out by the amplitude at once, swinging back and settling to 0 at the end.
	static float Punch(float amplitude, float p) {
		if (p <= 0f || p >= 1f) return 0f;
		return amplitude * Mathf.Pow(2f, -10f * p) * Mathf.Sin(p * 2f * Mathf.PI / 0.3f);
	}
	static float Jitter() { return (float)(jitter.NextDouble() * 2.0 - 1.0); }

	void Update() {
		if (killed) return;
		clock += Time.deltaTime;
		if (clock < delay) return;
		if (!running) {
			if (!Begin()) return;
			running = true;
		}
		float p = time > 0f ? Mathf.Clamp01((clock - delay) / time) : 1f;
		Apply(p);
		if (p < 1f) return;
		Kill();
		GameObject receiver = args["oncompletetarget"] as GameObject ?? gameObject;
		if (args["oncomplete"] is string name && receiver != null) {
			receiver.SendMessage(name, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
	}

	void Kill() {
		killed = true;
		Destroy(this);
	}

	// The delay is over: settle conflicts with tweens of the same kind, then take the start and end values.
	bool Begin() {
		foreach (iTween other in GetComponents<iTween>()) {
			if (other == this || other.killed || !other.running || other.type != type || other.method != method) continue;
			if (SameAs(other)) { Kill(); return false; }
			other.Kill();
		}
		Transform tr = transform;
		switch (type) {
			case "move":
				from = tr.position;
				to = method == "to" ? endPoint ?? Axes(args, from) : Axes(args, Vector3.zero);
				break;
			case "scale":
				from = tr.localScale;
				to = endPoint ?? (method == "by" ? Vector3.Scale(from, Axes(args, Vector3.one)) : Axes(args, from));
				break;
			case "color":
				if (paints == null) paints = Paints(gameObject);
				fromColors = new Color[paints.Count];
				toColors = new Color[paints.Count];
				for (int i = 0; i < paints.Count; i++) {
					Color c = fromColors[i] = paints[i] != null ? GetColor(paints[i]) : Color.clear;
					if (backAlpha != null) c.a = backAlpha[i];
					else if (args["color"] is Color color) c = color;
					else c.a = Alpha(args);
					toColors[i] = c;
				}
				break;
			default:
				to = Axes(args, Vector3.zero);  // the amount added, punched or shaken
				break;
		}
		return true;
	}
	bool SameAs(iTween other) {
		if (other.args.Count != args.Count || other.endPoint != endPoint || other.backAlpha != backAlpha) return false;
		foreach (DictionaryEntry e in args) {
			if (!other.args.Contains(e.Key) || !Equals(other.args[e.Key], e.Value)) return false;
		}
		return true;
	}

	void Apply(float p) {
		Transform tr = transform;
		Vector3 reach;
		switch (type + " " + method) {
			case "move to": tr.position = Vector3.Lerp(from, to, p); return;
			case "scale to": case "scale by": tr.localScale = Vector3.Lerp(from, to, p); return;
			case "color to":
				for (int i = 0; i < paints.Count; i++) {
					if (paints[i] != null) SetColor(paints[i], Color.Lerp(fromColors[i], toColors[i], p));
				}
				return;
			case "punch position": case "punch scale": reach = new Vector3(Punch(to.x, p), Punch(to.y, p), Punch(to.z, p)); break;
			case "shake position": reach = p >= 1f ? Vector3.zero : Vector3.Scale(to, new Vector3(Jitter(), Jitter(), Jitter())) * (1f - p); break;
			default: reach = to * p; break;  // move by / add, rotate add
		}
		// Relative tweens apply only the change since the last frame, so they add up with other movement.
		Vector3 d = reach - applied;
		applied = reach;
		if (type == "rotate") tr.Rotate(d, Space.Self);
		else if (method == "scale") tr.localScale += d;
		else if (type == "shake") tr.position += d;
		else tr.Translate(d, Space.Self);
	}
}
