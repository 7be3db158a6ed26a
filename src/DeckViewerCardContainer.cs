/*
 * Shows one card in a deck viewer, with a tooltip and a selection marker, and animates it with
 * three springs. Bind fills the card view and builds the tooltip text.
 * SetDesiredTranslatePositionAndScale and FlipAndSetVisible set spring targets, and Update ticks
 * the springs each frame and applies them to the two pivots. As the card turns on its y axis, it
 * moves along z and the power text is shown or hidden. MaybeInitialize lets callers use the
 * container before Start runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SimpleUnitySprings;
using UnityEngine;
using UnityEngine.UI;

public class DeckViewerCardContainer : MonoBehaviour
{
    public RectTransform translatePivot;
    public Transform flipPivot;
    public CardController cardController;
    public MButton button;
    public GameObject selectedIndicator;
    public SpringConfig translateSpringConfig;
    public SpringConfig scaleSpringConfig;
    public SpringConfig flipSpringConfig;

    private Vector3Spring translateSpring;
    private Spring scaleSpring;
    private Spring flipSpring;
    private bool isInitialized;
    public bool isSelected;

    /// <summary>
    /// This is the flip target in degrees. It only grows, and the card counts as face-up when it is
    /// a multiple of 360.
    /// </summary>
    private float curRotation;

    // Start is called once before the first execution of Update after the MonoBehaviour is created
    void Start()
    {
        MaybeInitialize();
    }

    /// <summary>
    /// Bind and the position setter can run before Start, so each of them calls this. The flag
    /// makes sure the springs are created only once and are never reset.
    /// </summary>
    private void MaybeInitialize()
    {
        if (isInitialized)
        {
            return;
        }

        isInitialized = true;
        translateSpring = new Vector3Spring(Vector3.zero, Vector3.zero, translateSpringConfig);
        scaleSpring = new Spring(1.0f, 1.0f, scaleSpringConfig);
        flipSpring = new Spring(curRotation, curRotation, flipSpringConfig);
    } 

    /// <summary>
    /// This list is reused across Bind calls and cleared at the start of each one.
    /// </summary>
    private readonly List<string> tooltipPieces = new();
    public void Bind(Card card)
    {
        MaybeInitialize();
        cardController.MaybeInitialize();
        cardController.Bind(card, null, 0, 0);
        cardController.cardPowerText.sortingOrder = 1005;

        tooltipPieces.Clear();
        // Rarity and power lines are added only when the card has them. The value and suit score
        // lines are always added.
        if (card.Rarity > CardRarity.None)
        {
            tooltipPieces.Add(LocalizationHelper.GetLocalizedString("CARD_TOOLTIP_RARITY", new
            {
                str = CardData.RarityToText(card.Rarity),
                mult = HandEvaluator.GetRarityMultiplier(card.Rarity)
            }));
        }
        
        if (card.CardPowerType != CardPowerType.None)
        {
            // A power type with no configured color is tinted white.
            var col = cardController.cardData.GetColor(card.CardPowerType) ?? Color.white;
            var colorStr = ColorUtility.ToHtmlStringRGB(col);
            var typeText = $"<color=#{colorStr}>{cardController.cardData.GetLocalizedString(card.CardPowerType)}</color>";
            tooltipPieces.Add(LocalizationHelper.GetLocalizedString("CARD_TOOLTIP_POWER_TYPE", new
            {
                str = typeText
            }));
            
            tooltipPieces.Add(LocalizationHelper.GetLocalizedString("CARD_TOOLTIP_POWER", new
            {
                num = NumberFormatter.FormatBigInteger(card.CardPower)
            }));
        }
        
        tooltipPieces.Add(LocalizationHelper.GetLocalizedString("CARD_TOOLTIP_VALUE_SCORE", new
        {
            num = HandEvaluator.GetValueScore(card)
        }));
        
        tooltipPieces.Add(LocalizationHelper.GetLocalizedString("CARD_TOOLTIP_SUIT_SCORE", new
        {
            num = HandEvaluator.GetSuitScore(card)
        }));

        button.SetTooltip(new TooltipConfig()
        {
            title = GetCardTitle(card),
            text = string.Join("\n", tooltipPieces)
        });
        
        // Rebinding always clears the selection.
        SetSelected(false);
    }

    public static string GetCardTitle(Card card)
    {
        // Value and Suit are collections, and each is turned into a single listed phrase for the
        // title.
        var valText = LocalizationHelper.Listify(card.Value.Select(x => CardController.GetFullText(x)));
        var suitText = LocalizationHelper.Listify(card.Suit.Select(x => CardController.GetText(x)));
        return LocalizationHelper.GetLocalizedString("CARD_TOOLTIP_TITLE", new
        {
            value = valText,
            suit = suitText
        });
    }

    public async Awaitable FlipAndSetVisible(bool isVisible, float numDegreesToFlip = 180f)
    {
        // == and != share precedence and are read left to right, so this checks whether the
        // current face-up state differs from the request. For example, with curRotation 0 and
        // isVisible false, true != false holds, so the rotation becomes 180.
        if (curRotation % 360.0f == 0.0f != isVisible)
        {
            curRotation += numDegreesToFlip;
        }

        flipSpring.To(curRotation);
        var start = Time.time;
        // The loop waits frame by frame while Tick reports true, and it stops after 0.5 seconds of
        // Time.time in any case.
        while (flipSpring.Tick(Time.deltaTime) && Time.time - start < 0.5f)
        {
            await Awaitable.NextFrameAsync();
        }
    }

    public void SetDesiredTranslatePositionAndScale(Vector3 pos, float scale, bool instant = false)
    {
        MaybeInitialize();
        if (instant)
        {
            translateSpring.Instant(pos);
            scaleSpring.Instant(scale);
            return;
        }
        translateSpring.To(pos);
        scaleSpring.To(scale);
    }
    

    // Update is called once per frame
    void Update()
    {
        // Unscaled delta time keeps these animations running at any Time.timeScale.
        translateSpring.Tick(Time.unscaledDeltaTime);
        scaleSpring.Tick(Time.unscaledDeltaTime);
        flipSpring.Tick(Time.unscaledDeltaTime);
        var translatePos = translateSpring.Get();
        // Only x and y come from the spring, and z stays at this object's own z.
        translatePivot.position = new Vector3(translatePos.x, translatePos.y, transform.position.z);
        translatePivot.localScale = Vector3.one * scaleSpring.Get();
        var flipAmount = flipSpring.Get();
        flipPivot.SetLocalPositionAndRotation(new Vector3(flipPivot.localPosition.x, flipPivot.localPosition.y, GetZForRotation(flipAmount)), 
            Quaternion.Euler(0.0f, flipAmount, 0.0f));

        MaybeHidePowerText(flipAmount);
    }

    /// <summary>
    /// This maps the flip angle to a z offset that peaks halfway through each half-turn. For
    /// example, 0 gives -2, 45 gives -102, 90 gives -202, 135 gives -102 and 180 gives -2.
    /// </summary>
    private float GetZForRotation(float rotation)
    {
        var angle = rotation % 180f;
        
        float z;
        if (angle <= 90.0)
        {
            z = angle / 90f;
        }
        else
        {
            z = (180f - angle) / 90f;
        }

        return -2.0f - z * 200.0f;
    }

    private void MaybeHidePowerText(float flipAmount)
    {
        // The text stays visible within 90 degrees of a multiple of 360. For example, 300 shows it
        // and 180 hides it.
        flipAmount %= 360.0f;
        var isVisible = flipAmount <= 90.0f || flipAmount >= 270f;
        cardController.cardPowerText.gameObject.SetActive(isVisible);
    }

    public void ToggleSelected()
    {
        SetSelected(!isSelected);
    }

    public void SetSelected(bool selected)
    {
        isSelected = selected;
        selectedIndicator.SetActive(isSelected);
    }
}
