/*
 * ScriptableObject asset that maps suits, values, rarities and power types to their materials,
 * sprites, colours and localization keys. Each getter scans its list with List.Find and takes the
 * first entry whose key matches, so later entries with a duplicate key are never used. When
 * nothing matches, the null-conditional access yields null, which for colours is a null Color? the
 * caller can replace with a fallback. RarityToText turns a rarity into its localized name.
 */
using System.Collections.Generic;
using MessagePack;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

/// <summary>
/// Per-suit colours and the two materials CardController picks between: base for single-suit cards,
/// wildcard for multi-suit cards.
/// </summary>
[System.Serializable]
public class SuitSprite
{
    public Suit suit;
    public Color color;
    public Color outlineColor;
    public Material baseMaterial;
    public Material wildcardMaterial;
}

[System.Serializable]
public class ValueSprite
{
    public Value value;
    public Sprite sprite;
}

/// <summary>
/// Background material per rarity; a missing entry hides CardController's background.
/// </summary>
[System.Serializable]
public class RaritySprite
{
    public CardRarity rarity;
    public Material bgMaterial;
}

/// <summary>
/// Display data per power type: icon, localization key and colour.
/// </summary>
[System.Serializable]
public class CardPowerTypeSprite
{
    public CardPowerType cardPowerType;
    public Sprite sprite;
    public string localizationKey;
    public Color color;
}

[CreateAssetMenu(fileName = "CardData", menuName = "Data/CardData", order = 0)]
public class CardData : ScriptableObject
{
    public List<SuitSprite> suitSprites = new List<SuitSprite>();
    public List<ValueSprite> valueSprites = new List<ValueSprite>();
    public List<RaritySprite> raritySprites = new List<RaritySprite>();
    public List<CardPowerTypeSprite> cardPowerTypeSprites = new List<CardPowerTypeSprite>();

    public Material GetBackgroundMaterial(CardRarity rarity)
    {
        return raritySprites.Find(x => x.rarity == rarity)?.bgMaterial;
    }
    
    public Material GetBaseMaterial(Suit suit)
    {
        return suitSprites.Find(x => x.suit == suit)?.baseMaterial;
    }
    
    public Material GetWildcardMaterial(Suit suit)
    {
        return suitSprites.Find(x => x.suit == suit)?.wildcardMaterial;
    }

    public Color? GetColor(Suit suit)
    {
        return suitSprites.Find(x => x.suit == suit)?.color;
    }

    public Color? GetOutlineColor(Suit suit)
    {
        return suitSprites.Find(x => x.suit == suit)?.outlineColor;
    }

    public Sprite GetSprite(Value value)
    {
        return valueSprites.Find(x => x.value == value)?.sprite;
    }

    public Sprite GetCardPowerTypeSprite(CardPowerType cardPowerType)
    {
        return cardPowerTypeSprites.Find(x => x.cardPowerType == cardPowerType)?.sprite;
    }

    public string GetLocalizedString(CardPowerType cardPowerType)
    {
        // When no entry matches, the helper receives a null key.
        return LocalizationHelper.GetLocalizedString(
            cardPowerTypeSprites.Find(x => x.cardPowerType == cardPowerType)?.localizationKey);
    }
    
    public Color? GetColor(CardPowerType cardPowerType)
    {
        return cardPowerTypeSprites.Find(x => x.cardPowerType == cardPowerType)?.color;
    }

    public static string RarityToText(CardRarity cardRarity)
    {
        // Unmapped rarities give an empty string without a lookup.
        return cardRarity switch
        {
            CardRarity.None => LocalizationHelper.GetLocalizedString("CARD_RARITY_NONE"),
            CardRarity.Uncommon => LocalizationHelper.GetLocalizedString("CARD_RARITY_UNCOMMON"),
            CardRarity.Rare => LocalizationHelper.GetLocalizedString("CARD_RARITY_RARE"),
            CardRarity.Epic => LocalizationHelper.GetLocalizedString("CARD_RARITY_EPIC"),
            CardRarity.Legendary => LocalizationHelper.GetLocalizedString("CARD_RARITY_LEGENDARY"),
            CardRarity.Mythic => LocalizationHelper.GetLocalizedString("CARD_RARITY_MYTHIC"),
            CardRarity.Relic => LocalizationHelper.GetLocalizedString("CARD_RARITY_RELIC"),
            CardRarity.Eternal => LocalizationHelper.GetLocalizedString("CARD_RARITY_ETERNAL"),
            _ => ""
        };
    }
}
