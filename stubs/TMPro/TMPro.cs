// Stand-in for TextMesh Pro (TMP_Text, TextMeshProUGUI, TextMeshPro, TMP_InputField, TMP_Dropdown, FontStyles, TextAlignmentOptions): state kept, events fired, nothing drawn (package not available here).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
	[System.Flags]
	public enum FontStyles { Normal = 0, Bold = 1, Italic = 2 }

	public enum TextAlignmentOptions { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public abstract class TMP_Text : Graphic
	{
		string m_Text = string.Empty;

		public string text
		{
			get { return m_Text; }
			set { m_Text = value ?? string.Empty; }
		}

		public float fontSize = 36f;
		public FontStyles fontStyle;
		public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
		public Color faceColor = Color.white;
		public Color outlineColor = Color.black;

		public void ForceMeshUpdate() { }

		// No glyphs are laid out here: the size is estimated from the characters of the longest line.
		public float preferredWidth
		{
			get
			{
				int longest = 0;
				foreach (string line in m_Text.Split('\n')) if (line.Length > longest) longest = line.Length;
				return longest * fontSize * 0.5f;
			}
		}

		public float preferredHeight
		{
			get { return m_Text.Length == 0 ? 0f : m_Text.Split('\n').Length * fontSize * 1.2f; }
		}
	}

	public class TextMeshProUGUI : TMP_Text
	{
	}

	public class TextMeshPro : TMP_Text
	{
	}

	public class TMP_InputField : Selectable
	{
		public class OnChangeEvent : UnityEvent<string> { }
		public class SubmitEvent : UnityEvent<string> { }

		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public SubmitEvent onEndEdit = new SubmitEvent();

		string m_Text = string.Empty;

		public string text
		{
			get { return m_Text; }
			set
			{
				string v = value ?? string.Empty;
				if (m_Text == v) return;
				m_Text = v;
				// The field's text component (its child) shows what was typed.
				TMP_Text shown = GetComponentInChildren<TMP_Text>(true);
				if (shown != null) shown.text = m_Text;
				onValueChanged.Invoke(m_Text);
			}
		}
	}

	public class TMP_Dropdown : Selectable
	{
		public class OptionData
		{
			public string text;
			public Sprite image;
			public int value;

			public OptionData() { }
			public OptionData(string text) { this.text = text; }
		}

		public class DropdownEvent : UnityEvent<int> { }

		public DropdownEvent onValueChanged = new DropdownEvent();

		public List<OptionData> options = new List<OptionData>();

		TMP_Text m_CaptionText;
		int m_Value;

		public TMP_Text captionText
		{
			get
			{
				if (m_CaptionText == null)
				{
					GameObject label = new GameObject("Label");
					label.transform.SetParent(transform);
					m_CaptionText = label.AddComponent<TextMeshProUGUI>();
				}
				return m_CaptionText;
			}
			set { m_CaptionText = value; }
		}

		// An empty list ignores the new value; otherwise it is clamped to the options and reported when it changes.
		public int value
		{
			get { return m_Value; }
			set
			{
				if (value == m_Value || options.Count == 0) return;
				m_Value = value < 0 ? 0 : (value > options.Count - 1 ? options.Count - 1 : value);
				RefreshShownValue();
				onValueChanged.Invoke(m_Value);
			}
		}

		public void RefreshShownValue()
		{
			captionText.text = (m_Value >= 0 && m_Value < options.Count) ? options[m_Value].text ?? string.Empty : string.Empty;
		}

		public void AddOptions(List<OptionData> list)
		{
			options.AddRange(list);
			RefreshShownValue();
		}

		public void ClearOptions()
		{
			options.Clear();
			m_Value = 0;
			RefreshShownValue();
		}
	}
}
