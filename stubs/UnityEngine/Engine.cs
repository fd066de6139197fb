// Stand-in for the Unity engine's player loop: the messages it sends by name (Awake, OnEnable, Start,
// Update, LateUpdate, OnDisable, OnDestroy), coroutines, Invoke, deferred Destroy and scene loading
// through a builder the host registers. Engine is not a Unity type: it is how the host (the Player or
// a test) runs frames. Also Time, Debug, Application, Screen and SystemInfo.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	/// <summary>
	/// The host calls LoadSceneNow, which raises deferAwake while SceneBuilder runs so every
	/// behaviour created then is queued and woken only after the whole scene exists, and then calls
	/// Step once per frame. Step sends Start, then Update, resumes ready coroutines, fires due
	/// Invoke entries, sends LateUpdate, carries out timed destroys and finally switches scene if
	/// SceneManager.LoadScene asked for one. Messages are found by name through reflection and
	/// cached per type, name and argument count, and a message method that returns an IEnumerator
	/// is started as a coroutine.
	/// </summary>
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<InvokeEntry> invokes = new List<InvokeEntry>();
		static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static int deferAwake;
		static List<MonoBehaviour> awakeQueue = new List<MonoBehaviour>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Builds the scene of a build index, as Unity's loader reads a scene file.</summary>
		public static Action<int> SceneBuilder;
		public static int activeScene = -1;
		static int? pendingScene;
		public static bool quitRequested;

		internal class InvokeEntry { public MonoBehaviour owner; public string method; public float time, repeat; }

		// ---- creation and activation ----
		internal static void Created(Component c) {
			if (!(c is MonoBehaviour mb)) return;
			behaviours.Add(mb);
			if (deferAwake > 0) awakeQueue.Add(mb);
			else Wake(mb);
		}
		internal static void FlushAwake() {
			if (deferAwake > 0) return;
			while (awakeQueue.Count > 0) {
				MonoBehaviour mb = awakeQueue[0];
				awakeQueue.RemoveAt(0);
				Wake(mb);
			}
		}
		static void Wake(MonoBehaviour mb) {
			if (mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			mb.awoken = true;
			Send(mb, "Awake");
			if (mb.isActiveAndEnabled && !mb.destroyed) Send(mb, "OnEnable");
		}
		static IEnumerable<MonoBehaviour> Subtree(GameObject go) {
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) yield return mb;
			foreach (Transform t in go.transform.children.ToArray()) foreach (MonoBehaviour mb in Subtree(t.gameObject)) yield return mb;
		}
		internal static List<Component> ActiveBehaviours(GameObject go) {
			return Subtree(go).Where(mb => mb.awoken && mb.isActiveAndEnabled).Cast<Component>().ToList();
		}
		internal static void ActivationChanged(GameObject go, List<Component> before) {
			if (deferAwake > 0) return;
			foreach (MonoBehaviour mb in Subtree(go).ToList()) {
				if (mb.destroyed) continue;
				if (!mb.awoken) { Wake(mb); continue; }
				bool was = before.Contains(mb), now = mb.isActiveAndEnabled;
				if (was && !now) { Send(mb, "OnDisable"); StopCoroutines(mb, null); }
				else if (!was && now) Send(mb, "OnEnable");
			}
		}
		internal static void EnabledChanged(Behaviour b, bool was) {
			if (!(b is MonoBehaviour mb) || !mb.awoken || deferAwake > 0) return;
			bool now = mb.isActiveAndEnabled;
			if (was && !now) Send(mb, "OnDisable");
			else if (!was && now) Send(mb, "OnEnable");
		}

		// ---- messages by name ----
		internal static MethodInfo FindMethod(Type type, string name, int args) {
			string key = type.FullName + ":" + name + ":" + args;
			if (methods.TryGetValue(key, out MethodInfo m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType) {
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
			}
			return methods[key] = m;
		}
		internal static bool Send(MonoBehaviour mb, string name, object arg = null, bool withArg = false) {
			MethodInfo m = withArg ? FindMethod(mb.GetType(), name, 1) ?? FindMethod(mb.GetType(), name, 0) : FindMethod(mb.GetType(), name, 0);
			if (m == null) return false;
			try {
				object r = m.Invoke(mb, m.GetParameters().Length == 1 ? new object[] { arg } : null);
				if (r is IEnumerator e) StartCoroutine(mb, e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
			catch (ArgumentException ex) { Debug.LogException(ex); }
			return true;
		}

		// ---- coroutines and Invoke ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine co = new Coroutine(owner, routine);
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				co.done = true;
				return co;
			}
			coroutines.Add(co);
			co.Step();
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine) {
			foreach (Coroutine co in coroutines) if (co.owner == owner && (routine == null || co.Routine == routine)) co.done = true;
		}
		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) {
			invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, repeat = repeat });
		}

		// ---- destroy ----
		internal static void QueueDestroy(Object obj, float t) { destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		internal static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			if (obj is GameObject go) {
				List<MonoBehaviour> all = Subtree(go).ToList();
				foreach (MonoBehaviour mb in all) if (mb.awoken && mb.isActiveAndEnabled) Send(mb, "OnDisable");
				foreach (MonoBehaviour mb in all) if (mb.awoken) Send(mb, "OnDestroy");
				MarkDestroyed(go);
				if (go.transform.parent != null) go.transform.SetParentLocal(null);
			}
			else if (obj is Component c) {
				if (c is MonoBehaviour mb && mb.awoken) {
					if (mb.isActiveAndEnabled) Send(mb, "OnDisable");
					Send(mb, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour m2) Forget(m2);
			}
			else obj.destroyed = true;
		}
		static void MarkDestroyed(GameObject go) {
			foreach (Transform t in go.transform.children.ToArray()) MarkDestroyed(t.gameObject);
			foreach (Component c in go.components) {
				c.destroyed = true;
				if (c is MonoBehaviour mb) Forget(mb);
			}
			go.destroyed = true;
			objects.Remove(go);
		}
		static void Forget(MonoBehaviour mb) {
			behaviours.Remove(mb);
			StopCoroutines(mb, null);
			invokes.RemoveAll(i => i.owner == mb);
		}

		// ---- the frame ----
		/// <summary>Runs one frame of dt seconds (unscaled).</summary>
		public static void Step(float dt) {
			// No FixedUpdate message or physics step is ever sent, unlike Unity, so
			// Time.fixedDeltaTime has no effect.
			Time.Advance(dt);
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (!mb.destroyed && mb.awoken && !mb.started && mb.isActiveAndEnabled) {
					mb.started = true;
					Send(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Send(mb, "Update");
			}
			foreach (Coroutine co in coroutines.ToArray()) {
				if (!co.done && (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)) co.done = true;
				if (!co.done && co.Ready()) co.Step();
			}
			coroutines.RemoveAll(c => c.done);
			foreach (InvokeEntry i in invokes.ToArray()) {
				if (Time.time < i.time || !invokes.Contains(i)) continue;
				if (i.repeat >= 0f) i.time += Mathf.Max(i.repeat, 0.0001f); else invokes.Remove(i);
				if (!i.owner.destroyed) Send(i.owner, i.method);
			}
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Send(mb, "LateUpdate");
			}
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray()) {
				if (d.Value > Time.time) continue;
				destroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
			Input.EndFrame();
			if (pendingScene.HasValue) {
				int n = pendingScene.Value;
				pendingScene = null;
				LoadSceneNow(n);
			}
		}

		/// <summary>Runs frames of step seconds until the given time has passed.</summary>
		public static void Run(float seconds, float step = 1f / 30f) {
			for (float t = 0f; t < seconds - 1e-5f && !quitRequested; t += step) Step(step);
		}

		internal static void RequestScene(int index) { pendingScene = index; }

		/// <summary>The objects at the top of the hierarchy, in creation order.</summary>
		public static List<GameObject> Roots() { return objects.Where(g => g.transform.parent == null).ToList(); }

		/// <summary>Destroys the scene's objects and builds the scene of that build index.</summary>
		public static void LoadSceneNow(int index) {
			foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(go);
			destroyQueue.RemoveAll(d => d.Key.destroyed);
			activeScene = index;
			deferAwake++;
			try { SceneBuilder?.Invoke(index); }
			finally { deferAwake--; }
			FlushAwake();
		}

		/// <summary>Destroys everything and clears the engine's state (between tests).</summary>
		public static void Reset() {
			foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList()) DestroyNow(go);
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); awakeQueue.Clear();
			deferAwake = 0;
			pendingScene = null;
			activeScene = -1;
			quitRequested = false;
			Time.Reset();
			Input.EndFrame();
			Input.ResetState();
		}
	}

	public class YieldInstruction { }
	public class CustomYieldInstruction : IEnumerator {
		public virtual bool keepWaiting { get { return false; } }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal bool done;
		Stack<IEnumerator> stack = new Stack<IEnumerator>();
		object waitFor;
		float until;
		internal IEnumerator Routine { get; }

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; Routine = routine; stack.Push(routine); }

		internal bool Ready() {
			switch (waitFor) {
				case WaitForSeconds _: return Time.time >= until;
				case WWW w: return w.isDone;
				case Coroutine c: return c.done;
				// WaitForEndOfFrame and any other yielded value fall here, so they resume in the
				// next frame's coroutine pass, whereas Unity resumes WaitForEndOfFrame at the end
				// of the same frame.
				default: return true;
			}
		}

		internal void Step() {
			while (!done) {
				IEnumerator top = stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); done = true; return; }
				if (!more) {
					stack.Pop();
					if (stack.Count == 0) { done = true; return; }
					continue;
				}
				object cur = top.Current;
				waitFor = cur;
				if (cur is WaitForSeconds ws) until = Time.time + ws.seconds;
				else if (cur is IEnumerator nested) { stack.Push(nested); waitFor = null; continue; }
				return;
			}
		}
	}

	public static class Time {
		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;
		public static float unscaledDeltaTime { get; private set; }
		public static float deltaTime { get { return unscaledDeltaTime * timeScale; } }
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// Built from the summed step lengths, not from a wall clock as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		/// <summary>
		/// Equals time and is never reset by a scene load, unlike Unity.
		/// </summary>
		public static float timeSinceLevelLoad { get { return time; } }
		public static int frameCount { get; private set; }
		internal static void Advance(float dt) { unscaledDeltaTime = dt; time += dt * timeScale; unscaledTime += dt; frameCount++; }
		internal static void Reset() { timeScale = 1f; unscaledDeltaTime = 0f; time = 0f; unscaledTime = 0f; frameCount = 0; }
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug {
		static void Write(object message, LogType type) {
			Application.Log(message == null ? "Null" : message.ToString(), type);
		}
		public static void Log(object message) { Write(message, LogType.Log); }
		public static void Log(object message, Object context) { Write(message, LogType.Log); }
		public static void LogFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Log); }
		public static void LogWarning(object message) { Write(message, LogType.Warning); }
		public static void LogError(object message) { Write(message, LogType.Error); }
		public static void LogErrorFormat(string format, params object[] args) { Write(string.Format(format, args), LogType.Error); }
		public static void LogException(Exception exception) {
			Write(exception.GetType().Name + ": " + exception.Message + "\n" + exception.StackTrace, LogType.Exception);
		}
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public enum RuntimePlatform { WindowsPlayer, Android, IPhonePlayer, LinuxPlayer }

	public static class Application {
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		/// <summary>Every Debug line goes here; the host prints them.</summary>
		public static event LogCallback logMessageReceived;
		internal static void Log(string message, LogType type) {
			int nl = message.IndexOf('\n');
			string condition = nl < 0 ? message : message.Substring(0, nl);
			logMessageReceived?.Invoke(condition, nl < 0 ? "" : message.Substring(nl + 1), type);
		}
		/// <summary>
		/// The working directory, not a per-application folder as in Unity.
		/// </summary>
		public static string persistentDataPath { get { return System.IO.Directory.GetCurrentDirectory(); } }
		public static string dataPath { get { return AppContext.BaseDirectory; } }
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static bool isPlaying { get { return true; } }
		public static void Quit() { Engine.quitRequested = true; }
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
	}

	public static class Screen {
		/// <summary>
		/// Fixed at 640 by 1136 (and 326 dpi) whatever the display, unlike Unity.
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
		public static float dpi { get { return 326f; } }
	}

	public enum DeviceType { Unknown, Handheld, Console, Desktop }

	public static class SystemInfo {
		public static DeviceType deviceType { get { return DeviceType.Desktop; } }
		/// <summary>
		/// Derived only from a hash of the machine name, as eight hex digits, so machines that
		/// share a name share it.
		/// </summary>
		public static string deviceUniqueIdentifier {
			get {
				uint h = 2166136261;
				foreach (char c in Environment.MachineName) h = (h ^ c) * 16777619;
				return h.ToString("x8");
			}
		}
		public static string deviceModel { get { return "PC"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public int buildIndex;
		public string name;
	}
	public static class SceneManager {
		public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }
		/// <summary>
		/// The name is the build index as text, not the scene's name as Unity gives it.
		/// </summary>
		public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.activeScene, name = Engine.activeScene.ToString() }; }
	}
}
