// Stand-in for DOTween (Demigiant's tweening library for Unity, namespace DG.Tweening): the calls the game
// makes. Tweens play at once: a hidden "[DOTween]" GameObject, made on the first tween and kept across scene
// loads, runs them from its Update by Time.deltaTime (or unscaled time when the tween is independent of
// the time scale, as DOVirtual.DelayedCall is by default). A tween takes its start value when it first
// runs, and one put in a Sequence when the Sequence reaches it. Every Ease eases linearly. A tween whose
// target is destroyed dies with it (so does a delayed call to a destroyed MonoBehaviour's method or lambda);
// an exception in a callback is logged as a warning, as DOTween's safe mode does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening {
	public delegate void TweenCallback();

	public enum Ease { OutElastic }

	public abstract class Tween {
		internal float duration, elapsed;
		internal bool independentUpdate, nested, done;
		internal UnityEngine.Object target;
		internal TweenCallback onComplete;

		internal bool TargetGone { get { return (object)target != null && target == null; } }
		/// <summary>Puts the tween at time t from its start; true once it has reached its end.</summary>
		internal abstract bool Goto(float t);
	}

	public class Tweener : Tween {
		readonly Func<Action<float>> startup;  // takes the start value, gives the setter for progress 0..1
		Action<float> apply;

		internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> startup) {
			this.target = target;
			this.duration = duration;
			this.startup = startup;
			DOTween.Play(this);
		}
		internal override bool Goto(float t) {
			if (apply == null) apply = startup();
			float p = duration > 0f ? Mathf.Clamp01(t / duration) : 1f;
			apply(p);
			return p >= 1f;
		}
	}

	public sealed class Sequence : Tween {
		readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
		float lastStart;

		internal Sequence() { DOTween.Play(this); }

		public Sequence Append(Tween t) {
			lastStart = duration;
			return Add(duration, t);
		}
		public Sequence Join(Tween t) { return Add(lastStart, t); }
		Sequence Add(float at, Tween t) {
			t.nested = true;
			items.Add(new KeyValuePair<float, Tween>(at, t));
			duration = Mathf.Max(duration, at + t.duration);
			return this;
		}

		internal override bool Goto(float time) {
			bool end = time >= duration;
			foreach (KeyValuePair<float, Tween> item in items) {
				Tween t = item.Value;
				if (t.done || (time < item.Key && !end)) continue;
				if (t.TargetGone) { t.done = true; continue; }
				if (t.Goto(end ? float.MaxValue : time - item.Key)) {
					t.done = true;
					DOTween.Call(t.onComplete);
				}
			}
			return end;
		}
	}

	public static class DOTween {
		static readonly List<Tween> playing = new List<Tween>();
		static TweenRunner runner;

		public static Sequence Sequence() { return new Sequence(); }

		internal static void Play(Tween t) {
			if (runner == null) {
				playing.Clear();  // the runner went with the engine's reset: its tweens are gone too
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				runner = go.AddComponent<TweenRunner>();
			}
			playing.Add(t);
		}

		internal static void Update() {
			foreach (Tween t in playing.ToArray()) {
				if (t.nested || t.TargetGone) { playing.Remove(t); continue; }
				t.elapsed += t.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime;
				if (!t.Goto(t.elapsed)) continue;
				playing.Remove(t);
				t.done = true;
				Call(t.onComplete);
			}
		}

		internal static void Call(TweenCallback callback) {
			if (callback == null) return;
			try { callback(); }
			catch (Exception e) { Debug.LogWarning("DOTween: an error in a tween callback was taken care of: " + e.GetType().Name + ": " + e.Message); }
		}
	}

	sealed class TweenRunner : MonoBehaviour {
		void Update() { DOTween.Update(); }
	}

	public static class DOVirtual {
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) {
			Sequence s = DOTween.Sequence();
			s.duration = delay;
			s.independentUpdate = ignoreTimeScale;
			s.onComplete = callback;
			s.target = callback != null ? callback.Target as UnityEngine.Object : null;
			return s;
		}
	}

	public static class TweenSettingsExtensions {
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
	}

	public static class ShortcutExtensions {
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) {
			return new Tweener(target, duration, () => {
				Vector3 from = target.position;
				return p => target.position = Vector3.Lerp(from, endValue, p);
			});
		}
		public static Tweener DOScale(this Transform target, float endValue, float duration) {
			return new Tweener(target, duration, () => {
				Vector3 from = target.localScale;
				return p => target.localScale = Vector3.Lerp(from, Vector3.one * endValue, p);
			});
		}
		public static Tweener DOScaleX(this Transform target, float endValue, float duration) {
			return new Tweener(target, duration, () => {
				float from = target.localScale.x;
				return p => { Vector3 s = target.localScale; s.x = Mathf.Lerp(from, endValue, p); target.localScale = s; };
			});
		}
		// Blendable: adds only the change since the last frame (in world space), so several add up.
		public static Tweener DOBlendableRotateBy(this Transform target, Vector3 byValue, float duration) {
			return new Tweener(target, duration, () => {
				float done = 0f;
				return p => { target.Rotate(byValue * (p - done), Space.World); done = p; };
			});
		}
		public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration) {
			return new Tweener(target, duration, () => {
				float from = target.anchoredPosition.y;
				return p => target.anchoredPosition = new Vector2(target.anchoredPosition.x, Mathf.Lerp(from, endValue, p));
			});
		}
		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) {
			return new Tweener(target, duration, () => {
				float from = target.alpha;
				return p => target.alpha = Mathf.Lerp(from, endValue, p);
			});
		}
	}
}
