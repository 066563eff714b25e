/*
 * Applies text and layout changes to TextMeshPro UI labels, with every method taking a GameObject
 * and looking up its TextMeshProUGUI or RectTransform component on each call. Nothing is cached or
 * shared between calls, so the methods can be used in any order. The pivot enum ties each anchor
 * position to both a RectTransform pivot and a matching text alignment, so the box and the text
 * inside it move together.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class WMG_TMP_Text_Functions : MonoBehaviour
{
	/// <summary>
	/// Nine anchor positions, which changeSpritePivot turns into normalized pivots where x and y
	/// each run from 0 (left or bottom) to 1 (right or top).
	/// </summary>
	public enum WMGpivotTypes
	{
		Bottom,
		BottomLeft,
		BottomRight,
		Center,
		Left,
		Right,
		Top,
		TopLeft,
		TopRight
	};

	public WMG_TMP_Text_Functions()
	{
	}

	public void changeLabelText(GameObject obj, string aText)
	{
		TextMeshProUGUI tmproLabel = obj.GetComponent<TextMeshProUGUI>();

		tmproLabel.text = aText;
	}

	public void changeLabelFontSize(GameObject obj, int newFontSize)
	{
		TextMeshProUGUI tmproLabel = obj.GetComponent<TextMeshProUGUI>();

		tmproLabel.fontSize = newFontSize;
	}

	public Vector2 getTextSize(GameObject obj)
	{
		TextMeshProUGUI tmproLabel = obj.GetComponent<TextMeshProUGUI>();

		// Need to force updating whole mesh to get preferred height and width
		tmproLabel.ForceMeshUpdate ();

		// Preferred width and height are the size the current text needs at its current font size,
		// returned as x for width and y for height.
		return new Vector2(tmproLabel.preferredWidth, tmproLabel.preferredHeight);
	}

	public void changeSpritePivot(GameObject obj, WMGpivotTypes theType)
	{
		RectTransform objRectTransform = obj.GetComponent<RectTransform>();
		TextMeshProUGUI tmproLabel = obj.GetComponent<TextMeshProUGUI> ();
		// Returns with no change when there is no RectTransform, while the alignment is set only
		// if a TextMeshProUGUI is also present, so a non-text UI element still gets its pivot
		// moved.
		if (objRectTransform == null) return;

		if (theType == WMGpivotTypes.Bottom) 
		{
			// For Bottom, the pivot (0.5, 0) puts the anchor point at the middle of the bottom
			// edge.
			objRectTransform.pivot = new Vector2 (0.5f, 0);
			if (tmproLabel != null) tmproLabel.alignment = TextAlignmentOptions.Bottom;
		} 
		else if (theType == WMGpivotTypes.BottomLeft) 
		{
			objRectTransform.pivot = new Vector2 (0, 0);
			if (tmproLabel != null) tmproLabel.alignment = TextAlignmentOptions.BottomLeft;
		}
		else if (theType == WMGpivotTypes.BottomRight) 
		{
			objRectTransform.pivot = new Vector2 (1, 0);
			if (tmproLabel != null) tmproLabel.alignment = TextAlignmentOptions.BottomRight;
		}
		else if (theType == WMGpivotTypes.Center) 
		{
			objRectTransform.pivot = new Vector2 (0.5f, 0.5f);
			if (tmproLabel != null) tmproLabel.alignment = TextAlignmentOptions.Center;
		}
		else if (theType == WMGpivotTypes.Left) 
		{
			objRectTransform.pivot = new Vector2 (0, 0.5f);
			if (tmproLabel != null) tmproLabel.alignment = TextAlignmentOptions.Left;
		}
		else if (theType == WMGpivotTypes.Right) 
		{
			objRectTransform.pivot = new Vector2 (1, 0.5f);
			if (tmproLabel != null) tmproLabel.alignment = TextAlignmentOptions.Right;
		}
		else if (theType == WMGpivotTypes.Top) 
		{
			objRectTransform.pivot = new Vector2 (0.5f, 1);
			if (tmproLabel != null) tmproLabel.alignment = TextAlignmentOptions.Top;
		}
		else if (theType == WMGpivotTypes.TopLeft) 
		{
			objRectTransform.pivot = new Vector2 (0, 1);
			if (tmproLabel != null) tmproLabel.alignment = TextAlignmentOptions.TopLeft;
		}
		else if (theType == WMGpivotTypes.TopRight) 
		{
			objRectTransform.pivot = new Vector2 (1, 1);
			if (tmproLabel != null) tmproLabel.alignment = TextAlignmentOptions.TopRight;
		}
	}

	public void changeLabelColor(GameObject obj, Color newColor)
	{
		TextMeshProUGUI tmproLabel = obj.GetComponent<TextMeshProUGUI>();

		tmproLabel.color = newColor;
	}

	// Valid font styles: UnityEngine.FontStyle.Bold, UnityEngine.FontStyle.Italic, UnityEngine.FontStyle.Normal
	public void changeLabelFontStyle(GameObject obj, FontStyle newFontStyle)
	{
		TextMeshProUGUI tmproLabel = obj.GetComponent<TextMeshProUGUI>();

		// Only Bold and Italic are carried over; FontStyle.BoldAndItalic falls through to the last
		// branch and becomes Normal.
		if (newFontStyle == FontStyle.Bold) tmproLabel.fontStyle = FontStyles.Bold;
		else if (newFontStyle == FontStyle.Italic) tmproLabel.fontStyle = FontStyles.Italic;
		else tmproLabel.fontStyle = FontStyles.Normal;
	}

	public void changeLabelFont(GameObject obj, Font newFont)
	{
	}
}
