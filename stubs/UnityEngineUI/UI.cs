// Stand-in for Unity's UnityEngine.UI widgets (Graphic, Image, RawImage, Text, Selectable, Button, Toggle, Slider, Scrollbar, ScrollRect): state kept, events fired, nothing drawn (engine not available here).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform { get { return transform as RectTransform ?? gameObject.AddComponent<RectTransform>(); } }
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Text : Graphic
	{
		public string text = string.Empty;
	}

	public struct ColorBlock
	{
		public Color normalColor;
		public Color highlightedColor;
		public Color pressedColor;
		public Color disabledColor;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public ColorBlock colors;

		protected bool IsActiveAndInteractable() { return interactable && enabled && gameObject.activeInHierarchy; }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		// What a player's click does: fires onClick when the button is active and interactable.
		public void Press()
		{
			if (IsActiveAndInteractable()) onClick.Invoke();
		}
	}

	public class Toggle : Selectable
	{
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();

		bool m_IsOn;

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				onValueChanged.Invoke(m_IsOn);
			}
		}

		// What a player's click does: flips isOn when the toggle is active and interactable.
		public void Press()
		{
			if (IsActiveAndInteractable()) isOn = !isOn;
		}
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		public SliderEvent onValueChanged = new SliderEvent();

		float m_MinValue;
		float m_MaxValue = 1f;
		bool m_WholeNumbers;
		float m_Value;

		public float minValue
		{
			get { return m_MinValue; }
			set { if (m_MinValue == value) return; m_MinValue = value; Set(m_Value); }
		}

		public float maxValue
		{
			get { return m_MaxValue; }
			set { if (m_MaxValue == value) return; m_MaxValue = value; Set(m_Value); }
		}

		public bool wholeNumbers
		{
			get { return m_WholeNumbers; }
			set { if (m_WholeNumbers == value) return; m_WholeNumbers = value; Set(m_Value); }
		}

		public float value
		{
			get { return m_WholeNumbers ? Round(m_Value) : m_Value; }
			set { Set(value); }
		}

		void Set(float input)
		{
			float v = input;
			if (v < m_MinValue) v = m_MinValue;
			else if (v > m_MaxValue) v = m_MaxValue;
			if (m_WholeNumbers) v = Round(v);
			if (m_Value == v) return;
			m_Value = v;
			onValueChanged.Invoke(v);
		}

		static float Round(float v) { return (float)System.Math.Round(v); }
	}

	public class Scrollbar : Selectable
	{
		float m_Value;

		public float value
		{
			get { return m_Value; }
			// This clamps to 0..1 but raises no change event, unlike Unity's Scrollbar, which
			// fires onValueChanged.
			set { m_Value = value < 0f ? 0f : (value > 1f ? 1f : value); }
		}
	}

	public class ScrollRect : UIBehaviour
	{
		Scrollbar m_VerticalScrollbar;

		public Scrollbar verticalScrollbar
		{
			// When unset, this finds or creates a child Scrollbar, unlike Unity, which returns
			// null.
			get
			{
				if (m_VerticalScrollbar == null) m_VerticalScrollbar = GetComponentInChildren<Scrollbar>();
				if (m_VerticalScrollbar == null)
				{
					GameObject bar = new GameObject("Scrollbar Vertical");
					bar.transform.SetParent(transform);
					m_VerticalScrollbar = bar.AddComponent<Scrollbar>();
				}
				return m_VerticalScrollbar;
			}
			set { m_VerticalScrollbar = value; }
		}
	}
}
