// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, UnityEngine.EventSystems): the
// elements' values and events that the scripts read and set; nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
	}

	public class Image : MonoBehaviour
	{
		public Color color = Color.white;
		public float fillAmount = 1;
		public Sprite sprite;
	}

	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Slider : Selectable
	{
		float sliderValue;

		/// <summary>
		/// Kept within 0..1.
		/// </summary>
		public float value
		{
			get { return sliderValue; }
			// Unlike Unity, whose Slider clamps to minValue..maxValue and invokes onValueChanged
			// when the value changes, this stub always clamps to 0..1 and raises no event.
			set { sliderValue = Mathf.Clamp(value, 0, 1); }
		}
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class Toggle : Selectable { }

	public class InputField : Selectable
	{
		/// <summary>
		/// Setting text here raises no onValueChanged, unlike Unity's InputField.
		/// </summary>
		public string text = "";
	}

	/// <summary>
	/// Setting a normalized position invokes onValueChanged with the normalized position.
	/// </summary>
	public class ScrollRect : MonoBehaviour
	{
		public class ScrollRectEvent : UnityEvent<Vector2> { }

		public RectTransform content;
		public bool horizontal = true;
		public bool vertical = true;
		public ScrollRectEvent onValueChanged = new ScrollRectEvent();
		Vector2 normalizedPosition;

		public float horizontalNormalizedPosition
		{
			set { normalizedPosition.x = value; onValueChanged.Invoke(normalizedPosition); }
		}

		public float verticalNormalizedPosition
		{
			set { normalizedPosition.y = value; onValueChanged.Invoke(normalizedPosition); }
		}
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract class UnityEventBase { }

	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			listeners.Add(call);
		}

		public void RemoveAllListeners()
		{
			listeners.Clear();
		}

		public void Invoke()
		{
			listeners.ToList().ForEach(l => l());
		}
	}

	public class UnityEvent<T0> : UnityEventBase
	{
		List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			listeners.Add(call);
		}

		public void Invoke(T0 arg0)
		{
			listeners.ToList().ForEach(l => l(arg0));
		}
	}

	public class UnityEvent<T0, T1> : UnityEventBase
	{
		List<UnityAction<T0, T1>> listeners = new List<UnityAction<T0, T1>>();

		public void AddListener(UnityAction<T0, T1> call)
		{
			listeners.Add(call);
		}

		public void Invoke(T0 arg0, T1 arg1)
		{
			listeners.ToList().ForEach(l => l(arg0, arg1));
		}
	}
}

namespace UnityEngine.EventSystems
{
	public class PointerEventData
	{
		public Vector2 delta;
	}

	public interface IEndDragHandler
	{
		void OnEndDrag(PointerEventData eventData);
	}
}
