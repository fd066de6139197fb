// Stand-in for UnityEngine.EventSystems (Unity engine): UIBehaviour, the event data, and EventTrigger,
// whose entries run for the pointer and drag events the host delivers (Unity's event system is the
// host's part: the Player calls OnBeginDrag/OnDrag/OnEndDrag and the pointer methods).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems {
	public class UIBehaviour : MonoBehaviour {
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class BaseEventData { }
	public class PointerEventData : BaseEventData {
		public enum InputButton { Left, Right, Middle }
		public Vector2 position, delta, pressPosition;
		public InputButton button;
		public GameObject pointerPress;
	}

	public enum EventTriggerType { PointerEnter, PointerExit, PointerDown, PointerUp, PointerClick, Drag, Drop, Scroll, UpdateSelected, Select, Deselect, Move, InitializePotentialDrag, BeginDrag, EndDrag, Submit, Cancel }

	public class EventTrigger : MonoBehaviour {
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
		[Serializable] public class Entry : ICopyable {
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
			public object Copy(Func<object, object> remap) { return new Entry { eventID = eventID, callback = (TriggerEvent)callback.Copy(remap) }; }
		}
		public List<Entry> triggers = new List<Entry>();

		void Execute(EventTriggerType id, BaseEventData data) {
			foreach (Entry e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(data);
		}
		/// <summary>
		/// Only these eight event types have a method in this stub. Unity's EventTrigger also has
		/// OnDrop, OnScroll, OnSelect, OnSubmit and the others, so entries for those types never
		/// run here.
		/// </summary>
		public virtual void OnPointerEnter(PointerEventData eventData) { Execute(EventTriggerType.PointerEnter, eventData); }
		public virtual void OnPointerExit(PointerEventData eventData) { Execute(EventTriggerType.PointerExit, eventData); }
		public virtual void OnPointerDown(PointerEventData eventData) { Execute(EventTriggerType.PointerDown, eventData); }
		public virtual void OnPointerUp(PointerEventData eventData) { Execute(EventTriggerType.PointerUp, eventData); }
		public virtual void OnPointerClick(PointerEventData eventData) { Execute(EventTriggerType.PointerClick, eventData); }
		public virtual void OnBeginDrag(PointerEventData eventData) { Execute(EventTriggerType.BeginDrag, eventData); }
		public virtual void OnDrag(PointerEventData eventData) { Execute(EventTriggerType.Drag, eventData); }
		public virtual void OnEndDrag(PointerEventData eventData) { Execute(EventTriggerType.EndDrag, eventData); }
	}
}
