/*
 * Serializable pairing of an UpgradeButton with its UpgradeKey.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.UI;

[Serializable]
public class UpgradeButtonData
{
    public UpgradeButton button;
    public UpgradeKey upgrade;
}
