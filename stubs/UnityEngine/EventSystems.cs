// Stand-in for Unity's UnityEngine.EventSystems: the EventSystem's selection with Select/Deselect messages,
// event data, EventTrigger and the handler interfaces. No input module: player/ sends pointer/submit events itself.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IScrollHandler : IEventSystemHandler { void OnScroll(PointerEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
	public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }
	public interface ICancelHandler : IEventSystemHandler { void OnCancel(BaseEventData eventData); }

	public class BaseEventData
	{
		readonly EventSystem es;
		public BaseEventData(EventSystem eventSystem) { es = eventSystem; }
		public GameObject selectedObject
		{
			get { return es.currentSelectedGameObject; }
			set { es.SetSelectedGameObject(value, this); }
		}
	}

	public class PointerEventData : BaseEventData
	{
		public enum InputButton { Left, Right, Middle }
		public InputButton button;
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
	}

	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class EventSystem : UIBehaviour
	{
		static readonly List<EventSystem> systems = new List<EventSystem>();
		GameObject selected;
		bool selecting;

		// The first enabled EventSystem, as in Unity; destroyed ones are dropped.
		public static EventSystem current
		{
			get { systems.RemoveAll(s => s == null); return systems.Count > 0 ? systems[0] : null; }
		}

		public GameObject currentSelectedGameObject { get { return selected; } }

		void OnEnable() { if (!systems.Contains(this)) systems.Add(this); }
		void OnDisable() { systems.Remove(this); }

		public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }

		// Sends OnDeselect to the old selection's handlers, then OnSelect to the new one's (Unity ignores a nested call).
		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			// A call made while a selection change is in progress returns silently in this stub;
			// Unity logs an error for it before returning.
			if (selecting || selected == this.selected) return;
			selecting = true;
			try
			{
				Send<IDeselectHandler>(this.selected, h => h.OnDeselect(pointer));
				this.selected = selected;
				Send<ISelectHandler>(selected, h => h.OnSelect(pointer));
			}
			finally { selecting = false; }
		}

		// Like Unity's ExecuteEvents.Execute: every handler component on an active object, skipping disabled Behaviours.
		internal static void Send<T>(GameObject go, Action<T> f) where T : IEventSystemHandler
		{
			if (go == null || !go.activeInHierarchy) return;
			foreach (var c in go.GetComponents<Component>())
				if (c is T h && (!(c is Behaviour b) || b.isActiveAndEnabled)) f(h);
		}
	}

	public enum EventTriggerType { PointerEnter, PointerExit, PointerClick, Scroll, Select, Deselect, BeginDrag, Drag, EndDrag, Submit, Cancel }

	public class EventTrigger : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, IBeginDragHandler,
		IDragHandler, IEndDragHandler, IScrollHandler, ISelectHandler, IDeselectHandler, ISubmitHandler, ICancelHandler
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
		[Serializable] public class Entry { public EventTriggerType eventID = EventTriggerType.PointerClick; public TriggerEvent callback = new TriggerEvent(); }

		List<Entry> list;
		public List<Entry> triggers { get { return list ?? (list = new List<Entry>()); } set { list = value; } }

		void Run(EventTriggerType id, BaseEventData data)
		{
			foreach (var e in triggers.ToArray())
				if (e.eventID == id && e.callback != null) e.callback.Invoke(data);
		}

		public virtual void OnPointerClick(PointerEventData eventData) { Run(EventTriggerType.PointerClick, eventData); }
		public virtual void OnPointerEnter(PointerEventData eventData) { Run(EventTriggerType.PointerEnter, eventData); }
		public virtual void OnPointerExit(PointerEventData eventData) { Run(EventTriggerType.PointerExit, eventData); }
		public virtual void OnBeginDrag(PointerEventData eventData) { Run(EventTriggerType.BeginDrag, eventData); }
		public virtual void OnDrag(PointerEventData eventData) { Run(EventTriggerType.Drag, eventData); }
		public virtual void OnEndDrag(PointerEventData eventData) { Run(EventTriggerType.EndDrag, eventData); }
		public virtual void OnScroll(PointerEventData eventData) { Run(EventTriggerType.Scroll, eventData); }
		public virtual void OnSelect(BaseEventData eventData) { Run(EventTriggerType.Select, eventData); }
		public virtual void OnDeselect(BaseEventData eventData) { Run(EventTriggerType.Deselect, eventData); }
		public virtual void OnSubmit(BaseEventData eventData) { Run(EventTriggerType.Submit, eventData); }
		public virtual void OnCancel(BaseEventData eventData) { Run(EventTriggerType.Cancel, eventData); }
	}
}
