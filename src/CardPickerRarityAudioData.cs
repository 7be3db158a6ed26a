/*
 * Lists the audio configs that belong to a single card rarity.
 */
using System.Collections.Generic;
using UI.CardPicker;
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CardPickerRarityAudioData
{
    public CardRarity cardRarity;
    public List<AudioConfig> audioConfigs = new List<AudioConfig>();
}
