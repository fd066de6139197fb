// Stand-in for UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour (Unity engine):
// objects, components, activation, Instantiate (deep copy with references inside the copy remapped),
// deferred Destroy, and the messages Unity sends by name. The frame loop is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	/// <summary>
	/// Header, Range, Tooltip and Space drop their arguments in this stub, while Unity keeps them
	/// in readonly fields (header; min and max; tooltip; height) for the Inspector.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute {
		public Type type;
		public RequireComponent(Type type) { this.type = type; }
	}
	/// <summary>Engine state that Instantiate copies, pointing references inside the copied tree at the copies.</summary>
	public interface ICopyable { object Copy(Func<object, object> remap); }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum HideFlags { None }

	public class Object {
		internal bool destroyed;
		string _name = "";
		public virtual string name { get { return _name; } set { _name = value; } }
		public HideFlags hideFlags;
		/// <summary>
		/// The ID is the runtime's identity hash code, which two live objects can share; Unity's
		/// instance IDs are distinct among loaded objects.
		/// </summary>
		public int GetInstanceID() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) {
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && IsNull(this)); }
		public override int GetHashCode() { return GetInstanceID(); }

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, null, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Cloner.Clone(original, null, position, rotation); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) {
			if (IsNull(obj)) return;
			Engine.QueueDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj) {
			if (IsNull(obj)) return;
			Engine.DestroyNow(obj);
		}
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Any object in a hierarchy marks its root to be kept here; Unity applies
			// DontDestroyOnLoad only to a root GameObject or a component on one, and otherwise
			// warns and keeps nothing.
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}
		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object {
			// Only components of active GameObjects are searched, so asking for GameObject or a
			// ScriptableObject type gives an empty array in this stub; Unity also returns active
			// GameObjects and loaded ScriptableObjects.
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool activeSelfValue = true, keepOnLoad;
		Transform _transform;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components) {
			this.name = name;
			bool rect = components.Any(t => typeof(RectTransform).IsAssignableFrom(t));
			_transform = rect ? new RectTransform() : new Transform();
			_transform.Attach(this);
			this.components.Add(_transform);
			Engine.objects.Add(this);
			foreach (Type t in components) {
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
			}
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy {
			get { return !destroyed && activeSelfValue && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
		}
		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value) {
			if (activeSelfValue == value) return;
			List<Component> before = Engine.ActiveBehaviours(this);
			activeSelfValue = value;
			Engine.ActivationChanged(this, before);
		}

		public Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true)) {
				if (GetComponent(r.type) == null) AddComponent(r.type);
			}
			if (typeof(RectTransform).IsAssignableFrom(type)) {
				if (!(_transform is RectTransform)) ReplaceTransform(new RectTransform());
				return _transform;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			components.Add(c);
			Engine.Created(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		internal void ReplaceTransform(Transform t) {
			Transform old = _transform;
			t.Attach(this);
			t.Adopt(old);
			components[components.IndexOf(old)] = t;
			_transform = t;
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list) {
			if (!includeInactive && !go.activeInHierarchy) return;
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, includeInactive, list);
		}
		/// <summary>
		/// Inactive GameObjects on the way up are searched too here; Unity's overload without
		/// includeInactive returns only components on active GameObjects.
		/// </summary>
		public T GetComponentInParent<T>() {
			for (Transform t = _transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		public static GameObject Find(string name) {
			// The leading slash is trimmed, so "/A/B" also matches a B under an A that has a
			// parent; in Unity a leading slash limits the match to an A at the root.
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (go.name != path[path.Length - 1] || !go.activeInHierarchy) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = path.Length - 2; i >= 0 && match; i--) {
					t = t.parent;
					match = t != null && t.name == path[i];
				}
				if (match) return go;
			}
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour mb && !c.destroyed) received |= Engine.Send(mb, methodName, value, true);
			}
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object {
		internal GameObject go;
		internal virtual void Attach(GameObject owner) { go = owner; }
		public GameObject gameObject { get { return go; } }
		public virtual Transform transform { get { return go.transform; } }
		public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) { return go.tag == t; }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component {
		bool _enabled = true;
		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value) return;
				bool was = isActiveAndEnabled;
				_enabled = value;
				Engine.EnabledChanged(this, was);
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && go != null && go.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) {
			return StartCoroutine((IEnumerator)Engine.FindMethod(GetType(), methodName, 0).Invoke(this, null));
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
		public bool IsInvoking(string methodName) { return Engine.invokes.Any(i => i.owner == this && i.method == methodName); }
	}

	public class ScriptableObject : Object {
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)Activator.CreateInstance(typeof(T), true); }
		public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
	}

	// Instantiate: copies a GameObject tree (or a component's tree) with its components. Engine types
	// copy all their fields; game scripts copy the fields Unity serializes (public or [SerializeField]).
	// A reference to an object inside the copied tree is pointed at its copy.
	static class Cloner {
		public static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation) {
			// ScriptableObject fields are copied by reference, so the clone shares lists, arrays
			// and nested serializable class instances with the original; Unity's serialized copy
			// gives the clone its own.
			if (original is ScriptableObject so) {
				ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(so.GetType(), true);
				foreach (FieldInfo f in Fields(so.GetType())) f.SetValue(copy, f.GetValue(so));
				copy.name = so.name + "(Clone)";
				return copy;
			}
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<KeyValuePair<Component, Component>> created = new List<KeyValuePair<Component, Component>>();
			Engine.deferAwake++;
			GameObject root;
			try {
				root = CopyTree(src, map, created);
				root.name = src.name + "(Clone)";
				foreach (KeyValuePair<Component, Component> pair in created) {
					foreach (FieldInfo f in Fields(pair.Key.GetType())) {
						if (!Internal(f)) f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
					}
				}
				Transform rt = root.transform;
				if (parent != null) rt.SetParent(parent, position.HasValue);
				if (position.HasValue) { rt.position = position.Value; rt.rotation = rotation.Value; }
			}
			finally { Engine.deferAwake--; }
			Engine.FlushAwake();
			return original is GameObject ? (Object)root : (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> created) {
			GameObject dst = new GameObject(src.name);
			map[src] = dst;
			dst.activeSelfValue = src.activeSelfValue;
			dst.tag = src.tag;
			dst.layer = src.layer;
			if (src.transform is RectTransform) dst.ReplaceTransform(new RectTransform());
			dst.transform.CopyFrom(src.transform);
			map[src.transform] = dst.transform;
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.Attach(dst);
				dst.components.Add(copy);
				map[c] = copy;
				created.Add(new KeyValuePair<Component, Component>(c, copy));
				Engine.Created(copy);
			}
			foreach (Transform child in src.transform.children) {
				GameObject cc = CopyTree(child.gameObject, map, created);
				cc.transform.SetParentLocal(dst.transform);
			}
			return dst;
		}

		static bool Internal(FieldInfo f) { return f.IsAssembly && f.DeclaringType.Assembly == typeof(Object).Assembly; }

		internal static IEnumerable<FieldInfo> Fields(Type t) {
			for (; t != null && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					bool engine = f.DeclaringType.Assembly == typeof(Object).Assembly;
					if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !engine) continue;
					// Public fields marked System.NonSerialized and fields of types Unity cannot
					// serialize, such as Dictionary, are still copied here; Unity leaves them as
					// the new instance starts them.
					if (engine || f.IsPublic || f.IsDefined(typeof(SerializeField), false)) yield return f;
				}
			}
		}

		static object Remap(object value, Dictionary<object, object> map) {
			if (value == null) return null;
			if (value is Object o) return map.TryGetValue(o, out object m) ? m : o;
			if (value is ICopyable c) return c.Copy(v => Remap(v, map));
			Type elem = value is Array ? value.GetType().GetElementType() : value is IList && value.GetType().IsGenericType ? value.GetType().GetGenericArguments()[0] : null;
			// Collections of other element types and nested class values come back as the same
			// instance, so a game script's copy shares them; Unity deserializes fresh ones for the
			// clone.
			if (elem == null || !(typeof(Object).IsAssignableFrom(elem) || typeof(ICopyable).IsAssignableFrom(elem))) return value;
			if (value is Array arr) {
				Array copy = (Array)arr.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
				return copy;
			}
			IList list = (IList)Activator.CreateInstance(value.GetType());
			foreach (object e in (IList)value) list.Add(Remap(e, map));
			return list;
		}
	}
}
