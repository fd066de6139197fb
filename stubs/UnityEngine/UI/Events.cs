// Stand-in for UnityEngine.Events (Unity engine): UnityAction delegates and UnityEvent. Listeners added
// at run time are plain delegates; a persistent listener (what the inspector wires: a target object and
// a method name) is called by name and follows its target into a copy made by Instantiate.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events {
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase : ICopyable {
		internal List<KeyValuePair<Object, string>> persistent = new List<KeyValuePair<Object, string>>();

		/// <summary>The inspector's wiring: calls target's method (no argument, or the event's one) by name.</summary>
		public void AddPersistentListener(Object target, string methodName) { persistent.Add(new KeyValuePair<Object, string>(target, methodName)); }
		public int GetPersistentEventCount() { return persistent.Count; }

		protected void InvokePersistent(object arg) {
			foreach (KeyValuePair<Object, string> p in persistent.ToArray()) {
				if (p.Key == null) continue;
				MethodInfo m = Engine.FindMethod(p.Key.GetType(), p.Value, 1) ?? Engine.FindMethod(p.Key.GetType(), p.Value, 0);
				try { m.Invoke(p.Key, m.GetParameters().Length == 1 ? new object[] { arg } : null); }
				catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
			}
		}

		public object Copy(Func<object, object> remap) {
			UnityEventBase e = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (KeyValuePair<Object, string> p in persistent) e.persistent.Add(new KeyValuePair<Object, string>((Object)remap(p.Key), p.Value));
			return e;
		}
	}

	public class UnityEvent : UnityEventBase {
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke() {
			InvokePersistent(null);
			foreach (UnityAction c in calls.ToArray()) c();
		}
	}

	public class UnityEvent<T0> : UnityEventBase {
		List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke(T0 arg0) {
			InvokePersistent(arg0);
			foreach (UnityAction<T0> c in calls.ToArray()) c(arg0);
		}
	}
}
