/*
 * Drives the visuals of one card: Bind places it on a curved hand arc from its slot and the hand
 * size, fills suits, value text, rarity objects and power from a CardData asset, and subscribes to
 * a DataStoreHandCard for change and flip events. UpdateWithCoreData reads the store's translate
 * and flip springs into nested pivot transforms, and a local hover spring drives scalePivot. There
 * is no Update method, so the owner must call Tick every frame; Tick advances the hover spring and
 * reapplies the store springs. MaybeInitialize must have run (Awake runs it) before
 * SetDesiredScale or Tick use the hover spring.
 */
using System;
using MessagePack;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using SimpleUnitySprings;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

/// <summary>
/// Pairs a rarity with an object that Bind enables only while the bound card has that rarity, and
/// disables otherwise.
/// </summary>
[Serializable]
public class CardRarityData
{
    public CardRarity rarity;
    public GameObject toEnable;
}

public class CardController : MonoBehaviour
{
    public CardData cardData;
    public List<Renderer> suitRenderers;
    public Image iconRenderer;
    public Renderer backgroundRenderer;
    public TMP_Text valueText;
    public SpriteRenderer cardPowerTypeRenderer;
    public TextMeshPro cardPowerText;
    public GameObject valueVfx;
    [GradientUsage(true)] public Gradient valueColorGradient;
    public Transform rotatePivot;
    public Transform flipPivot;
    public Transform scalePivot;
    public Transform translatePivot;
    public Transform handPosRotatePivot;
    public GameObject highlightVfx;
    /// <summary>
    /// Scale spring for hover feedback, built in MaybeInitialize, retargeted by SetDesiredScale and
    /// applied to scalePivot in Tick.
    /// </summary>
    private Spring hoverSpring;
    private DataStoreHandCard dataStoreHandCard;
    public List<CardRarityData> cardRarityData = new List<CardRarityData>();
    /// <summary>
    /// Hand slot and size from the last Bind, kept so HandleCardChange can rebind a new card
    /// without moving it.
    /// </summary>
    private int handIndex;
    private int handSize;

    private const float ellipsisFactor = .05f;
    private const float maxHandSize = 7;
    private const float cardSize = 4.4f;
    private const float cardGap = 1.5f;
    private const float cardPosSize = 11.8f;
    private const float handWidth = 39.800003f;
    private bool isInitialized = false;
    /// <summary>
    /// Card shown by the last Bind; a later Bind rebuilds the visuals only when its card differs
    /// from this one.
    /// </summary>
    [NonSerialized]
    public Card bindedCard;

    void Awake()
    {
        MaybeInitialize();
    }

    /// <summary>
    /// Public so an owner can call it before Awake has run; the flag keeps a second call from
    /// replacing the spring and losing its current value.
    /// </summary>
    public void MaybeInitialize()
    {
        if (isInitialized)
            return;
        isInitialized = true;
        hoverSpring = new Spring(1, 1,
            SpringConfig.Create(600, 20, 1, 0.1f));
    }

    private void HandleCardChange(Card card)
    {
        // Rebinding with the same store unsubscribes and resubscribes, so each handler stays
        // registered once.
        Bind(card, dataStoreHandCard, handIndex, handSize);
    }

    void OnDestroy()
    {
        // Detach from the store so it does not call back into a destroyed card.
        if (dataStoreHandCard != null)
        {
            dataStoreHandCard.OnCardChanged -= HandleCardChange;
            dataStoreHandCard.OnCardFlipBegin -= HandleCardFlip;
        }
    }

    float GetArrayDistFromCenter(int index, int length)
    {
        // Signed offset of a slot from the middle of the hand, e.g. length 4 gives -1.5, -0.5,
        // 0.5, 1.5 and length 5 gives -2 to 2.
        return index - (length - 1f) / 2;
    }

    float GetRotationDegForHandPos(int index, int length)
    {
        var distFromCenter = GetArrayDistFromCenter(index, length);
        // Horizontal offset is slot offset times cardPosSize; for slot offset 1.5 that is x =
        // 17.7.
        var normal = GetNormalOnEllipsis(distFromCenter * cardPosSize, handWidth, ellipsisFactor);
        var tangentRad = Mathf.Atan2(normal.y, normal.x);
        // The normal's angle is 90° at the centre card, so subtracting 90 gives 0 there; at x =
        // 17.7 the normal is about (0.0224, 1), atan2 gives about 88.7° and the card turns about
        // -1.3°, leaning cards right of centre clockwise.
        return Mathf.Rad2Deg * tangentRad - 90;
    }

    float GetHeightForHandPos(int index, int length)
    {
        var distFromCenter = GetArrayDistFromCenter(index, length);
        // Negated so cards further from the centre sit lower; for x = 17.7 the sag is about 0.197,
        // so the height is about -0.197.
        return -GetEllipsisPoint(distFromCenter * cardPosSize, handWidth, ellipsisFactor);
    }

    private float GetEllipsisPoint(float x, float radius, float ellipsisFactor)
    {
        // Depth of the arc below its top at x, 0 at x = 0. The square root needs
        // ellipsisFactor*x*x no larger than radius squared, i.e. |x| up to about 178, roughly 15
        // slots from centre.
        return radius - Mathf.Sqrt(radius * radius - ellipsisFactor * x * x);
    }

    private Vector2 GetNormalOnEllipsis(float x, float radius, float ellipsisFactor)
    {
        var y = Mathf.Sqrt(radius * radius - ellipsisFactor * x * x);
        // (ellipsisFactor*x/y, 1) is perpendicular to the curve's tangent (1,
        // -ellipsisFactor*x/y); GetRotationDegForHandPos turns its direction into an angle.
        return new Vector2(ellipsisFactor * x / y, 1f);
    }

    public void Bind(Card card, DataStoreHandCard dataStoreHandCard = null, int handIndex = 0, int handSize = 0)
    {
        // Unsubscribe from the previous store first so a card moved to another store, or rebound
        // to the same one, holds no duplicate or stale handlers.
        if (this.dataStoreHandCard != null)
        {
            this.dataStoreHandCard.OnCardChanged -= HandleCardChange;
            this.dataStoreHandCard.OnCardFlipBegin -= HandleCardFlip;
        }

        this.dataStoreHandCard = dataStoreHandCard;
        this.handIndex = handIndex;
        this.handSize = handSize;
        if (this.dataStoreHandCard != null)
        {
            this.dataStoreHandCard.OnCardChanged += HandleCardChange;
            this.dataStoreHandCard.OnCardFlipBegin += HandleCardFlip;
        }

        // A hand size of 0 places the card off the hand arc, so the hand pivot is reset to the
        // origin.
        if (handSize == 0)
        {
            handPosRotatePivot.SetLocalPositionAndRotation(Vector3.zero, Quaternion.identity);
        }
        else
        {
            var quaternion = Quaternion.Euler(0, 0, GetRotationDegForHandPos(handIndex, handSize));
            handPosRotatePivot.SetLocalPositionAndRotation(
                new Vector2(0, GetHeightForHandPos(handIndex, handSize)), quaternion);
        }

        // Visual rebuild is skipped when the same card is bound again, e.g. when only the hand
        // slot changes.
        if (bindedCard != card)
        {
            var value = card.Value.FirstOrDefault();
            var suit = card.Suit.FirstOrDefault();
            var bgMaterial = cardData.GetBackgroundMaterial(card.Rarity);
            if (bgMaterial != null)
                backgroundRenderer.material = bgMaterial;
            // Background is hidden when the asset has no material for this rarity.
            backgroundRenderer.gameObject.SetActive(bgMaterial != null);
            foreach (var cardRarity in cardRarityData)
                cardRarity.toEnable.SetActive(cardRarity.rarity == card.Rarity);
            // Extra effect for cards carrying more than one value.
            valueVfx.SetActive(card.Value.Count > 1);

            // One renderer per suit in order; renderers beyond the suit count are hidden and suits
            // beyond the renderer count are not shown. Multi-suit cards use each suit's wildcard
            // material.
            for (int i = 0; i < suitRenderers.Count; i++)
            {
                if (card.Suit.Count <= i)
                    suitRenderers[i].gameObject.SetActive(false);
                else
                {
                    suitRenderers[i].gameObject.SetActive(true);
                    suitRenderers[i].material =
                        card.Suit.Count > 1
                            ? cardData.GetWildcardMaterial(card.Suit[i])
                            : cardData.GetBaseMaterial(card.Suit[i]);
                }
            }

            // A single value shows as its short text; several show the first and last joined by a
            // dash, e.g. Ace and King give "A-K".
            if (card.Value.Count == 1)
                valueText.text = GetText(value);
            else
            {
                var secondValue = card.Value.LastOrDefault();
                valueText.text = GetText(value) + "-" + GetText(secondValue);
            }

            // Colour follows the first suit, white when the asset has no entry for it.
            valueText.color = cardData.GetColor(suit) ?? Color.white;

            // Power text is blank unless the card has both a nonzero power and a power type.
            bool showPower = card.CardPower != 0 && card.CardPowerType != CardPowerType.None;
            cardPowerText.text = showPower ? NumberFormatter.FormatBigInteger(card.CardPower) : "";
            Sprite cardPowerTypeSprite = cardData.GetCardPowerTypeSprite(card.CardPowerType);
            cardPowerTypeRenderer.sprite = cardPowerTypeSprite;
            // Icon renderer is disabled when the asset has no sprite for this power type.
            cardPowerTypeRenderer.enabled = cardPowerTypeSprite != null;
        }

        // Apply the spring-driven pose at once so a fresh bind shows correctly before the next
        // Tick.
        UpdateWithCoreData();
        bindedCard = card;
    }

    private void HandleCardFlip()
    {
        // Quiet 2D card sound at the card's transform whenever the store starts a flip.
        var config = new AudioConfig()
        {
            audioClip = AudioManager.instance.audioClips.cardMoveSound,
            twoD = true,
            volume = 0.1f
        };
        AudioManager.PlaySound(config, transform);
    }


    float GetFlipScale(float flipAmount)
    {
        // Triangle wave over each half turn: 0 at 0° and 180°, peaking at 0.25 at 90°; e.g. 45°
        // and 135° both give 0.125.
        flipAmount %= 180;
        if (flipAmount < 90)
            return (flipAmount / 90) * .25f;
        else
            return ((180 - flipAmount) / 90) * .25f;
    }

    /// <summary>
    /// Localized suit name; suits without a case give an empty string.
    /// </summary>
    static public string GetText(Suit suit)
    {
        return suit switch
        {
            Suit.Club => LocalizationHelper.GetLocalizedString("SUIT_CLUBS"),
            Suit.Spade => LocalizationHelper.GetLocalizedString("SUIT_SPADES"),
            Suit.Diamond => LocalizationHelper.GetLocalizedString("SUIT_DIAMONDS"),
            Suit.Heart => LocalizationHelper.GetLocalizedString("SUIT_HEARTS"),
            Suit.Cup => LocalizationHelper.GetLocalizedString("SUIT_CUPS"),
            Suit.Coin => LocalizationHelper.GetLocalizedString("SUIT_COINS"),
            Suit.Sword => LocalizationHelper.GetLocalizedString("SUIT_SWORDS"),
            Suit.Baton => LocalizationHelper.GetLocalizedString("SUIT_BATONS"),
            _ => "",
        };
    }
    
    /// <summary>
    /// Long form of a value: ace and face cards use localized names, number cards their digits, the
    /// remaining values the same symbols as GetText, unmapped values an empty string.
    /// </summary>
    static public string GetFullText(Value value)
    {
        return value switch
        {
            Value.Ace => LocalizationHelper.GetLocalizedString("VALUE_ACE"),
            Value.Two => "2",
            Value.Three => "3",
            Value.Four => "4",
            Value.Five => "5",
            Value.Six => "6",
            Value.Seven => "7",
            Value.Eight => "8",
            Value.Nine => "9",
            Value.Ten => "10",
            Value.Jack => LocalizationHelper.GetLocalizedString("VALUE_JACK"),
            Value.Queen => LocalizationHelper.GetLocalizedString("VALUE_QUEEN"),
            Value.King => LocalizationHelper.GetLocalizedString("VALUE_KING"),
            
            Value.QuestionMark => "¿",
            Value.Copyright => "©",
            Value.S => "§",
            Value.AE => "Æ",
            Value.D => "Ð",
            Value.Theta => "Ø",
            Value.P => "Þ",
            Value.Beta => "ß",
            Value.d => "ð",
            _ => ""
        };
    }

    /// <summary>
    /// Short form for the card face: single letters for ace and face cards.
    /// </summary>
    static public string GetText(Value value)
    {
        return value switch
        {
            Value.Ace => "A",
            Value.Two => "2",
            Value.Three => "3",
            Value.Four => "4",
            Value.Five => "5",
            Value.Six => "6",
            Value.Seven => "7",
            Value.Eight => "8",
            Value.Nine => "9",
            Value.Ten => "10",
            Value.Jack => "J",
            Value.Queen => "Q",
            Value.King => "K",
            
            Value.QuestionMark => "¿",
            Value.Copyright => "©",
            Value.S => "§",
            Value.AE => "Æ",
            Value.D => "Ð",
            Value.Theta => "Ø",
            Value.P => "Þ",
            Value.Beta => "ß",
            Value.d => "ð",
            _ => ""
        };
    }

    public void SetDesiredScale(float newScale)
    {
        // Only sets the target; the scale moves toward it as Tick advances the spring.
        hoverSpring.To(newScale);
    }

    public void Tick()
    {
        hoverSpring.Tick(Time.deltaTime);
        // Uniform scale from the hover spring, which starts at 1.
        scalePivot.localScale = Vector3.one * hoverSpring.Get();

        UpdateWithCoreData();
    }

    private void UpdateWithCoreData()
    {
        // Without a store every spring reads 0 and the card rests in its neutral pose.
        var translateSpringPosition = dataStoreHandCard != null ? dataStoreHandCard.translateSpring.Get() : 0;
        var isHighlighted = dataStoreHandCard != null && dataStoreHandCard.isHighlighted;
        // Lift by the translate spring also grows and tilts the card: at 20 units up it scales to
        // 1.1 and turns 1°.
        translatePivot.localScale = Vector3.one * (1 + .1f * translateSpringPosition / 20);
        translatePivot.SetLocalPositionAndRotation(
            new Vector2(0, translateSpringPosition),
            Quaternion.Euler(0, 0, translateSpringPosition / 20 * 1));

        var flipSpringPosition = dataStoreHandCard != null ? dataStoreHandCard.flipSpring.Get() : 0;
        // Flip wobble: tilts up to 11.25° (0.25 × 45) at 90° of flip.
        rotatePivot.transform.localRotation =
            Quaternion.Euler(0, 0, GetFlipScale(flipSpringPosition) * 45);
        flipPivot.transform.localRotation = Quaternion.Euler(0, -flipSpringPosition, 0);
        // Shrinks to 0.75 at 90° of flip and back to 1 at 0° and 180°.
        flipPivot.transform.localScale = Vector3.one * (1 - GetFlipScale(flipSpringPosition));
        MaybeHidePowerText(flipSpringPosition);

        highlightVfx.SetActive(isHighlighted);
    }

    private void MaybeHidePowerText(float flipAmount)
    {
        // Leaves the text alone when the card has no power to show, matching Bind's blank text.
        if (bindedCard == null || bindedCard.CardPower == 0 || bindedCard.CardPowerType == CardPowerType.None)
            return;
        flipAmount %= 360;
        // Visible while the face is within 90° of front; e.g. 180 hides it and 300 shows it.
        cardPowerText.gameObject.SetActive(flipAmount <= 90 || flipAmount >= 270);
    }
}
