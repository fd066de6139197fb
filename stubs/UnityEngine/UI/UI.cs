// Stand-in for UnityEngine.UI (Unity engine): the UI components keep what is set on them (nothing is
// drawn); Button.onClick runs only when the button is active, enabled and interactable. Also Canvas
// and CanvasGroup from UnityEngine.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine {
	[RequireComponent(typeof(RectTransform))]
	public class Canvas : Behaviour {
		public int sortingOrder;
		public RenderMode renderMode;
		public Camera worldCamera;
	}
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public class CanvasGroup : Behaviour {
		public float alpha = 1f;
		public bool interactable = true, blocksRaycasts = true, ignoreParentGroups;
	}
}

namespace UnityEngine.UI {
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	[RequireComponent(typeof(RectTransform))]
	public class Graphic : UIBehaviour {
		public Color color = Color.white;
		public bool raycastTarget = true;
		public RectTransform rectTransform { get { return (RectTransform)transform; } }
		/// <summary>
		/// Sets the alpha of color at once and ignores duration and ignoreTimeScale. Unity's
		/// Graphic instead fades the CanvasRenderer's alpha over the duration and leaves color as
		/// it was.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { color = new Color(color.r, color.g, color.b, alpha); }
	}
	public class MaskableGraphic : Graphic { }

	public class Image : MaskableGraphic {
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public Sprite sprite, overrideSprite;
		public Type type;
		public FillMethod fillMethod;
		public bool preserveAspect, fillClockwise = true;
		public int fillOrigin;
		float _fillAmount = 1f;
		public float fillAmount { get { return _fillAmount; } set { _fillAmount = Mathf.Clamp01(value); } }
		public void SetNativeSize() { if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height); }
	}

	public class Text : MaskableGraphic {
		string _text = "";
		public virtual string text { get { return _text; } set { _text = value ?? ""; } }
		public int fontSize = 14;
		public TextAnchor alignment;
		public bool supportRichText = true, resizeTextForBestFit;
	}

	[Serializable]
	public struct ColorBlock {
		public Color normalColor, highlightedColor, pressedColor, disabledColor;
		public float colorMultiplier, fadeDuration;
		public static ColorBlock defaultColorBlock {
			get {
				return new ColorBlock { normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f), pressedColor = new Color(0.78f, 0.78f, 0.78f, 1f), disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1f, fadeDuration = 0.1f };
			}
		}
	}
	[Serializable]
	public struct SpriteState {
		public Sprite highlightedSprite, pressedSprite, disabledSprite;
	}

	public class Selectable : UIBehaviour {
		public enum Transition { None, ColorTint, SpriteSwap, Animation }
		public Transition transition = Transition.ColorTint;
		public ColorBlock colors = ColorBlock.defaultColorBlock;
		public SpriteState spriteState;
		public Graphic targetGraphic;
		public bool interactable = true;
		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

		/// <summary>Interactable, and no CanvasGroup above it blocks interaction.</summary>
		public virtual bool IsInteractable() {
			if (!interactable) return false;
			for (Transform t = transform; t != null; t = t.parent) {
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup>()) {
					if (g.enabled && !g.interactable) return false;
					if (g.enabled && g.ignoreParentGroups) return true;
				}
			}
			return true;
		}
	}

	public class Button : Selectable {
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>A click delivered by the host (Unity's event system): runs onClick when the button can be pressed.</summary>
		public virtual void OnPointerClick(PointerEventData eventData) {
			// eventData is ignored, so a right or middle click also runs onClick in this stub.
			// Unity's Button returns early for any button but the left one.
			if (!IsActive() || !IsInteractable()) return;
			onClick.Invoke();
		}
	}

	public class Scrollbar : Selectable {
		public class ScrollEvent : UnityEvent<float> { }
		public ScrollEvent onValueChanged = new ScrollEvent();
		float _value;
		public float size = 0.2f;
		public float value {
			get { return _value; }
			set { float v = Mathf.Clamp01(value); if (v != _value) { _value = v; onValueChanged.Invoke(v); } }
		}
	}
}
