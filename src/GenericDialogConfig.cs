/*
 * Plain dialog settings: title and body text, three button toggles that all default to on, and
 * callbacks for the primary and secondary buttons.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.Localization.Components;
using UnityEngine.UI;

public class GenericDialogConfig
{
    public string title;
    public string body;
    public bool enablePrimaryButton = true;
    public bool enableSecondaryButton = true;
    public bool enableCloseButton = true;
    public Action onPrimaryButtonPressed;
    public Action onSecondaryButtonPressed;
}
