// Stand-in for Unity's UnityEngine.UI: graphics keep their values (text, sprite, fill, color), selectables keep
// interactable/navigation and run their events (Button click, Toggle and Slider value changes). No layout or drawing.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		Material mat;
		public Color color = new Color(1f, 1f, 1f, 1f);
		/// <summary>
		/// When no material is set, each graphic makes and keeps its own blank Material, while
		/// Unity hands back one shared default material.
		/// </summary>
		public virtual Material material { get { return mat ?? (mat = new Material()); } set { mat = value; } }
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic
	{
		string t = "";
		public virtual string text { get { return t; } set { t = value ?? ""; } }
	}

	public class Image : Graphic
	{
		float fill = 1f;
		public Sprite sprite;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	[Serializable]
	public struct Navigation
	{
		public Selectable selectOnUp, selectOnDown, selectOnLeft, selectOnRight;
	}

	public class Selectable : UIBehaviour, ISelectHandler, IDeselectHandler
	{
		public Navigation navigation;
		public bool interactable = true;

		// interactable and no enclosing enabled CanvasGroup with interactable off.
		public virtual bool IsInteractable()
		{
			if (!interactable) return false;
			for (var t = transform; t != null; t = t.parent)
			{
				var g = t.GetComponent<CanvasGroup>();
				if (g != null && g.enabled && !g.interactable) return false;
			}
			return true;
		}

		public virtual void Select()
		{
			var es = EventSystem.current;
			if (es != null) es.SetSelectedGameObject(gameObject);
		}

		public virtual void OnSelect(BaseEventData eventData) { }
		public virtual void OnDeselect(BaseEventData eventData) { }
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		void Press() { if (IsActive() && IsInteractable()) onClick.Invoke(); }
		public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Press(); }
		public virtual void OnSubmit(BaseEventData eventData) { Press(); }
	}

	public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		bool on;

		public ToggleGroup group;

		// In an active group a toggle turned on turns the others off first; the last one on stays on unless allowSwitchOff.
		public bool isOn
		{
			get { return on; }
			set
			{
				if (on == value) return;
				on = value;
				if (group != null && IsActive() && (on || !group.allowSwitchOff && !Array.Exists(group.Toggles(), t => t.on)))
				{
					on = true;
					foreach (var t in group.Toggles()) if (t != this) t.isOn = false;
				}
				onValueChanged.Invoke(on);
			}
		}

		void Flip() { if (IsActive() && IsInteractable()) isOn = !isOn; }
		public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Flip(); }
		public virtual void OnSubmit(BaseEventData eventData) { Flip(); }
	}

	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff;
		internal Toggle[] Toggles() { return Array.FindAll(FindObjectsOfType<Toggle>(), t => t.group == this && t.IsActive()); }
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged = new SliderEvent();
		float min, max = 1f, v;
		bool whole;

		public float minValue { get { return min; } set { min = value; Set(v); } }
		public float maxValue { get { return max; } set { max = value; Set(v); } }
		public bool wholeNumbers { get { return whole; } set { whole = value; Set(v); } }
		public virtual float value { get { return v; } set { Set(value); } }

		// Clamps (and rounds for wholeNumbers) and tells the listeners when the stored value changes.
		void Set(float input)
		{
			float n = Mathf.Clamp(input, min, max);
			if (whole) n = Mathf.Round(n);
			if (n == v) return;
			v = n;
			onValueChanged.Invoke(n);
		}
	}

	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
	{
		/// <summary>
		/// Drag and scroll events do nothing here, while Unity's ScrollRect moves its content with
		/// them.
		/// </summary>
		public virtual void OnBeginDrag(PointerEventData eventData) { }
		public virtual void OnDrag(PointerEventData eventData) { }
		public virtual void OnEndDrag(PointerEventData eventData) { }
		public virtual void OnScroll(PointerEventData data) { }
	}

	public class GraphicRaycaster : UIBehaviour { }
}
