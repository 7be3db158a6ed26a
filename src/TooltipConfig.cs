/*
 * Plain title and body text pair for a tooltip.
 */
using TMPro;
using UnityEngine;

public struct TooltipConfig
{
    public string title;
    public string text;
}
