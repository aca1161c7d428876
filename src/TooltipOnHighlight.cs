/*
 * Shows a shared tooltip while the pointer is over this object and hides it when the pointer
 * leaves, using the first entry of GameManager's inventory tooltips.
 */
using System;
using UnityEngine;

public class TooltipOnHighlight : MonoBehaviour
{
    public string tooltipText;

    public string tooltipTextRus;

    public void OnMouseEnter()
    {
        GameManager.instance.inventoryTooltips[0].tooltipLabel.pivot = UIWidget.Pivot.BottomLeft;
        // Only "English" and "Russian" set the text; any other language leaves the label's text as
        // it was.
        switch (Localization.language)
        {
            case "English":
                // Turns typed backslash-n pairs into real line breaks, so text entered as one line
                // can span several.
                GameManager.instance.inventoryTooltips[0].tooltipLabel.text = this.tooltipText.Replace("\\n", "\n");
                break;
            case "Russian":
                GameManager.instance.inventoryTooltips[0].tooltipLabel.text = this.tooltipTextRus.Replace("\\n", "\n");
                break;
        }

        GameManager.instance.inventoryTooltips[0].tooltipLabel.transform.localPosition = Vector3.zero + new Vector3(24f, 24f, 0f);
        GameManager.instance.inventoryTooltips[0].body.GetComponent<UIPanel>().alpha = 1f;
        // Moves the tooltip body on screen near the bottom left; OnMouseExit hides it again.
        GameManager.instance.inventoryTooltips[0].body.localPosition = new Vector3(-184f, -400f, 0f);
    }

    public void OnMouseExit()
    {
        GameManager.instance.inventoryTooltips[0].tooltipLabel.pivot = UIWidget.Pivot.BottomLeft;
        GameManager.instance.inventoryTooltips[0].tooltipLabel.text = string.Empty;
        // Hides the tooltip by making it transparent and also moving it far off-screen.
        GameManager.instance.inventoryTooltips[0].body.GetComponent<UIPanel>().alpha = 0f;
        GameManager.instance.inventoryTooltips[0].body.localPosition = new Vector3(2000f, 2000f, 2000f);
    }
}
