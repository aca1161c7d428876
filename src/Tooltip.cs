using UnityEngine;

/// <summary>
/// Hover text of an interface element, one string per language. Hovering shows the tooltip panel
/// (body) with the text of the current Localization.language in tooltipLabel; leaving clears the
/// label, zeroes the panel's alpha and moves it far off screen, as TooltipOnHighlight does for the
/// shared slot.
/// </summary>
public class Tooltip : MonoBehaviour
{
	public string text = string.Empty;
	public string russianText = string.Empty;
	public string chineseText = string.Empty;
	public string frText = string.Empty;
	public string geText = string.Empty;
	public string spText = string.Empty;

	public Transform body;
	public UILabel tooltipLabel;

	public void OnMouseEnter()
	{
		OnHover(true);
	}

	public void OnMouseExit()
	{
		OnHover(false);
	}

	/// <summary>
	/// NGUI sends OnHover to the hovered button; menus driven by the gamepad send it by hand.
	/// </summary>
	public void OnHover(bool isOver)
	{
		tooltipLabel.pivot = UIWidget.Pivot.BottomLeft;
		if (isOver)
		{
			// Inspector strings hold a literal backslash-n, which becomes a real line break.
			tooltipLabel.text = CurrentText().Replace("\\n", "\n");
			tooltipLabel.transform.localPosition = new Vector3(24f, 24f, 0f);
			body.GetComponent<UIPanel>().alpha = 1f;
			// The panel opens at the hovered element.
			body.position = transform.position;
		}
		else
		{
			tooltipLabel.text = string.Empty;
			body.GetComponent<UIPanel>().alpha = 0f;
			body.localPosition = new Vector3(2000f, 2000f, 2000f);
		}
	}

	/// <summary>
	/// The text of the current language; English for any other language.
	/// </summary>
	string CurrentText()
	{
		switch (Localization.language)
		{
		case "Russian":
			return russianText;
		case "Chinese":
			return chineseText;
		case "French":
			return frText;
		case "German":
			return geText;
		case "Spanish":
			return spText;
		}
		return text;
	}
}
