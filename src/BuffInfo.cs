/*
 * Serializable data pairing a buff type with its icon and localization keys.
 */
using System;
using UnityEngine;

[Serializable]
public class BuffInfo
{
    public BuffType buffType;
    public Sprite icon;
    public string nameLocalizationKey;
    public string descriptionLocalizationKey;
}
