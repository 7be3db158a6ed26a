/*
 * Drives one scrolling row that displays a hand. Bind copies a DataStoreHand into the card views,
 * upgrade buttons, joker slot, deck button and expedition button, and Tick refreshes the hand text
 * springs and the cards. Game manager events act only on the row whose hand matches: flip start
 * clears the joker glow, and flip end plays top-hand effects and spawns damage numbers for
 * involved cards. A joker swap records each joker's current world position in a static table
 * shared by all rows, so the receiving row's next Bind can animate the joker in from there.
 * Pointer events rescale the cards with a staggered animation that a newer pointer event cancels.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using MessagePack;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

public class CardHandController : DynamicScrollCell<DataStoreHand>, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    public Transform cardParent;
    public List<CardController> cards = new();
    public CardController cardPrefab;
    public UpgradeButton buyButton;
    public Button viewDeckButton;
    public ExpeditionButton expeditionButton;
    public Image expeditionProgressBar;
    public GameObject expeditionOptions;
    public MButton exploreExpeditionButton;
    public MButton destroyExpeditionButton;
    public MButton mergeExpeditionButton;
    public MButton upgradeExpeditionButton;
    public Sprite expeditionDropdownIcon;
    public TMP_Text handText;
    public UpgradeButton upgradeButtonPrefab;
    public Transform buttonsParent;
    /// <summary>
    /// Filled once in Awake with one button per hand upgrade. Bind rebinds each button and shows it
    /// only when that upgrade can be bought for the hand.
    /// </summary>
    private readonly Dictionary<UpgradeKey, UpgradeButton> upgradeButtons = new();
    public TMP_Text statsText;
    
    public ParticleSystem topHandVfx;
    public AudioConfig topHandAudioConfig;

    public JokerControllerHandContainer jokerController;
    /// <summary>
    /// Local position of the card row while a joker is present, which leaves room for the joker.
    /// Without a joker the row returns to zero.
    /// </summary>
    public Vector3 cardParentJokerOffset = new(0, 1.4f, 0);
    
    public AudioConfig expeditionReadyToClaimAudioConfig;
    [ColorUsage(true, true)]
    public Color expeditionReadyFlashColor;
    public FlashingObject expeditionReadyFlashQuad;
    
    [Header("Colors")]
    public Color exploreFillBarColor;
    public Color destroyFillBarColor;
    public Color mergeFillBarColor;
    public Color upgradeFillBarColor;
    /// <summary>
    /// Shared by all rows. The key is the row that will display a joker, and the value is the world
    /// position that joker should fly in from. Entries are written during a swap and removed by
    /// that row's next Bind.
    /// </summary>
    private static readonly Dictionary<CardHandController, Vector3> pendingJokerAnimations = new();

    private static void RegisterPendingJokerAnimation(CardHandController controller, Vector3 worldStartPosition)
    {
        // A null controller is ignored. A second registration for the same row overwrites the
        // first.
        if (controller == null)
            return;
        
        pendingJokerAnimations[controller] = worldStartPosition;
    }

    private bool TryConsumePendingJokerAnimation(out Vector3 worldStartPosition)
    {
        // Reads and deletes this row's entry in one step, so each registration plays at most one
        // animation. Returns false and a zero vector when there is no entry.
        if (pendingJokerAnimations.TryGetValue(this, out worldStartPosition))
        {
            pendingJokerAnimations.Remove(this);
            return true;
        }

        worldStartPosition = default;
        return false;
    }

    /// <summary>
    /// Lets Bind and pointer-up restore the hover scale 1.05 instead of 1 while the pointer is
    /// still over the row.
    /// </summary>
    private bool isHovered = false;
    /// <summary>
    /// Belongs to the newest SetCardScale run. Starting a new run cancels the previous one.
    /// </summary>
    private CancellationTokenSource cancellationTokenSource;
    private DataStoreHand dataStoreHand;

    private void Awake()
    {
        // Placeholder children are destroyed first, so only the generated upgrade buttons remain
        // under the parent.
        foreach (Transform child in buttonsParent)
            Destroy(child.gameObject);
        foreach (Upgrade upgrade in Upgrades.GetUpgrades(UpgradeType.Hand))
        {
            UpgradeButton button = Instantiate(upgradeButtonPrefab, buttonsParent);
            upgradeButtons[upgrade.upgradeKey] = button;
        }
    }

    void OnEnable()
    {
        // Each subscription here has a matching removal in OnDisable, so a disabled row receives
        // no flip, joker or drag events.
        GameManagerSingleton.GetGameManager().OnHandFlipStart += OnHandFlipStart;
        GameManagerSingleton.GetGameManager().OnHandFlipEnd += OnHandFlipEnd;
        GameManagerSingleton.GetGameManager().OnJokerActivated += HandleJokerTrigger;

        jokerController.OnDragStop += HandleJokerSwap;
        jokerController.OnClick += HandleJokerClick;
    }

    void OnDisable()
    {
        GameManagerSingleton.GetGameManager().OnHandFlipStart -= OnHandFlipStart;
        GameManagerSingleton.GetGameManager().OnHandFlipEnd -= OnHandFlipEnd;
        GameManagerSingleton.GetGameManager().OnJokerActivated -= HandleJokerTrigger;
        
        jokerController.OnDragStop -= HandleJokerSwap;
        jokerController.OnClick -= HandleJokerClick;
    }

    private void HandleJokerTrigger(DataStoreJoker joker)
    {
        // Every row receives every joker activation. Only the row whose hand holds this exact
        // joker instance lights up.
        if (dataStoreHand == null || dataStoreHand.joker != joker)
            return;

        jokerController.SetActivated(true);
    }

    private void HandleJokerClick()
    {
        // Clicks do nothing when the hand has no real joker. Otherwise a confirmation dialog
        // opens, and the joker is sold only from its primary button.
        if (dataStoreHand == null || dataStoreHand.joker == null || dataStoreHand.joker.jokerType == JokerType.None)
            return;

        IJoker joker = Jokers.GetJoker(dataStoreHand.joker.jokerType);
        GenericDialogController.Show(new GenericDialogConfig
        {
            title = LocalizationHelper.GetLocalizedString("SELL_JOKER_DIALOG_TITLE"),
            body = LocalizationHelper.GetLocalizedString("SELL_JOKER_DIALOG_TEXT",
                joker.GetLocalizedName(dataStoreHand.joker.jokerData), 
                CurrencyManager.FormatCurrencyWithSprite(JokerShopManager.Get().GetJokerSellPrice())),
            onPrimaryButtonPressed = () =>
            {
                JokerShopManager.Get().SellJoker(dataStoreHand);
            }
        });
        
    }

    public void HandleJokerSwap(CardHandController swapWith)
    {
        // Called when this row's joker is dropped onto another row. Dropping onto itself or onto
        // nothing does nothing.
        if (swapWith == null || swapWith == this)
            return;

        if (swapWith.dataStoreHand == null || dataStoreHand == null)
            return;

        DataStoreJoker incomingJoker = dataStoreHand.joker;
        DataStoreJoker outgoingJoker = swapWith.dataStoreHand.joker;

        bool hasIncomingJoker = incomingJoker != null && incomingJoker.jokerType != JokerType.None;
        bool hasOutgoingJoker = outgoingJoker != null && outgoingJoker.jokerType != JokerType.None;

        // Each side that holds a joker registers its current pivot position under the opposite
        // row, because after the swap that joker is shown there. For example, if this row holds
        // joker A and the other row is empty, only the other row gets an entry, and its next Bind
        // flies A in from this row's pivot.
        if (hasIncomingJoker)
            RegisterPendingJokerAnimation(swapWith, jokerController.pivot.position);

        if (hasOutgoingJoker)
            RegisterPendingJokerAnimation(this, swapWith.jokerController.pivot.position);

        // Both positions are captured before the data swap, so they reflect where each joker is
        // drawn now.
        JokerShopManager.Get().SwapJokers(dataStoreHand, swapWith.dataStoreHand);
    }

    public override float GetPreferredHeight()
    {
        // Fixed row height reported to the scroll view.
        return 370;
    }

    public override void Bind(DataStoreHand hand)
    {
        dataStoreHand = hand;

        // The list of card views is never grown or shrunk. Views beyond the hand's card count are
        // hidden, and cards beyond the view count get no view.
        for (var i = 0; i < cards.Count; i++)
        {
            CardController cardController = cards[i];
            if (i < hand.cards.Count)
            {
                cardController.Bind(hand.cards[i].card, hand.cards[i], i, hand.cards.Count);
                // Keeps the hover scale if the row is rebound while the pointer is over it.
                cardController.SetDesiredScale(isHovered ? 1.05f : 1f);
                cardController.gameObject.SetActive(true);
            }
            else
            {
                cardController.gameObject.SetActive(false);
            }
        }

        foreach (KeyValuePair<UpgradeKey, UpgradeButton> kv in upgradeButtons)
            BindUpgradeButton(kv.Value, hand, kv.Key);

        bool hasJoker = hand.joker != null && hand.joker.jokerType != JokerType.None;
        cardParent.transform.localPosition = hasJoker ? cardParentJokerOffset : Vector3.zero;
        jokerController.gameObject.SetActive(hasJoker);
        if (hasJoker)
        {
            // With a pending entry, the joker is bound without snapping home and then animated
            // from the recorded world position. Without one, it binds in place.
            bool hadPendingAnimation = TryConsumePendingJokerAnimation(out Vector3 worldStartPosition);
            jokerController.Bind(hand.joker.jokerType, hand.joker.jokerData, !hadPendingAnimation);
            if (hadPendingAnimation)
                jokerController.AnimateToHomeFromWorldPosition(worldStartPosition);
        }
        else
        {
            // Discards any leftover entry so a later joker bind does not replay an old animation.
            TryConsumePendingJokerAnimation(out _);
        }

        // Once global expeditions are unlocked, the per-hand deck viewer and expedition button
        // stay hidden whatever the other unlocks are.
        bool globalExpeditionsUnlocked = GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockGlobalExpeditions);
        
        viewDeckButton.gameObject.SetActive(!globalExpeditionsUnlocked && GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.ViewDeckUnlock));
        // Bind runs again whenever the row is rebound. Clearing first keeps a single click from
        // opening the viewer several times.
        viewDeckButton.onClick.RemoveAllListeners();
        viewDeckButton.onClick.AddListener(() =>
        {
            DeckViewerController.instance.Bind(dataStoreHand.deck);
            DeckViewerController.instance.gameObject.SetActive(true);
        });

        bool canExplore = GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.DiscoverExpeditionUnlock);
        bool canDestroy = GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.DestroyExpeditionUnlock);
        bool canMerge = GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.MergeExpeditionUnlock);
        // This unlock is read from rune upgrades, while the other three come from global upgrades.
        // Any one of the four shows the expedition button.
        bool canUpgrade = GlobalDataStore.ds.runeUpgrades.HasUpgrade(UpgradeKey.UpgradeExpeditionUnlock);
        
        expeditionButton.gameObject.SetActive(!globalExpeditionsUnlocked && (canExplore || canDestroy || canMerge || canUpgrade));

        statsText.gameObject.SetActive(GlobalDataStore.ds.globalUpgrades.GetUpgradeLevel(UpgradeKey.HandEarningsPerMinStats) > 0);
        MaybeUpdateStats();
    }
    
    private void OnHandFlipStart(DataStoreHand dataStoreHand)
    {
        if (this.dataStoreHand != dataStoreHand)
            return;
        
        // Clears the joker's activated state when this row's hand starts to flip.
        jokerController.SetActivated(false);
    }

    private void OnHandFlipEnd(DataStoreHand dataStoreHand, List<Card> hand, EvaluationResult newValue, bool isTopHand, ref bool didPayout)
    {
        // Other hands and inactive rows leave didPayout untouched, so the caller can tell that no
        // visible row handled the payout.
        if (this.dataStoreHand != dataStoreHand)
            return;
        
        if (!gameObject.activeInHierarchy)
            return;
        
        if (isTopHand)
        {
            PlayTopHandVFX();
            AudioManager.PlaySound(topHandAudioConfig, transform);
        }

        MaybeUpdateStats();

        // The coin blast spawns at the center of the hand text's world rect.
        Vector3 coinBlastPosition = handText.transform.As<RectTransform>().GetWorldRect().center;

        VfxManager.instance.SpawnCoinBlastVfxWithPayout(coinBlastPosition, newValue.score);

        foreach (CardController cardController in cards)
        {
            Card card = cardController.bindedCard;
            // Only involved cards with nonzero power get a damage number.
            if (newValue.involvedCards.Contains(card) && card.CardPower != 0)
            {
                float valueScore = HandEvaluator.GetValueScore(card);
                float suitScore = HandEvaluator.GetSuitScore(card);
                float totalScore = valueScore + suitScore;
                // The rune bonus percent is divided by 100, multiplied by the card's value score
                // plus suit score, and then 1 is added. For example, a bonus of 20 and a total
                // score of 5 give 1 + 0.2 * 5 = 2, which doubles the shown damage.
                float percentBonus = 1 + JokerCharacterManager.GetRuneDamageBonusPercentForHands() / 100f * totalScore;
                // The float factor is widened to double before it is converted to BigDecimal.
                BigDecimal modifiedDamage = card.CardPower * (BigDecimal)(double)percentBonus;
                
                // Each power type spawns its own effect, offset one unit along negative z from the
                // card. Power types other than these three show nothing.
                if (card.CardPowerType == CardPowerType.Melee)
                    VfxManager.instance.SpawnSlashVfxWithDamage(cardController.transform.position - Vector3.forward, modifiedDamage);
                if (card.CardPowerType == CardPowerType.Magic)
                    VfxManager.instance.SpawnMagicVfxWithDamage(cardController.transform.position - Vector3.forward, modifiedDamage);
                if (card.CardPowerType == CardPowerType.Ranged)
                    VfxManager.instance.SpawnRangedVfxWithDamage(cardController.transform.position - Vector3.forward, modifiedDamage);
            }
        }

        didPayout = true;
    }
    

    private void PlayTopHandVFX()
    {
        topHandVfx.Play();
        // A top hand also calls SlowDownTime with 0.5, in addition to the particle burst.
        GameTimeManager.SlowDownTime(0.5f);
    }

    public void Tick()
    {
        // The expedition button is rebound only while it is visible in the hierarchy. The hand
        // text and every card update on each call.
        if (expeditionButton.gameObject.activeInHierarchy)
            expeditionButton.Bind(dataStoreHand);

        HandleText();
        foreach (CardController card in cards)
        {
            card.Tick();
        }
    }

    /// <summary>
    /// The last result drawn, compared by reference so the text string is rebuilt only when a
    /// different result object arrives.
    /// </summary>
    private EvaluationResult previousResult;
    private void HandleText()
    {
        if (dataStoreHand.dataStoreHandText.result == null)
        {
            // With no result, the text is emptied and the stored result is reset. The next result
            // then always rebuilds the text.
            handText.text = "";
            previousResult = null;
            return;
        }
        if (previousResult != dataStoreHand.dataStoreHandText.result)
        {
            handText.text = DataStoreHandText.GetHandText(dataStoreHand);
        }
        // The scale spring is clamped at zero, so an overshooting spring never mirrors the text.
        float scale = Mathf.Max(0, dataStoreHand.dataStoreHandText.scaleSpring.Get());
        handText.transform.localScale = new Vector3(scale, scale, scale);

        // The translate spring moves the text vertically only.
        Vector2 offset = Vector2.up * dataStoreHand.dataStoreHandText.translateSpring.Get();
        handText.transform.As<RectTransform>().anchoredPosition = offset;
        previousResult = dataStoreHand.dataStoreHandText.result;
    }

    private void MaybeUpdateStats()
    {
        // Skipped when the earnings-stats upgrade level is zero or less. This matches the text
        // visibility set in Bind.
        if (GlobalDataStore.ds.globalUpgrades.GetUpgradeLevel(UpgradeKey.HandEarningsPerMinStats) <= 0)
            return;
        
        statsText.text = NumberFormatter.FormatBigInteger(GetEarnRatePerSecond()) + "<sprite name=\"gold\">/" + TimeFormatter.GetSecondsChar();
    }

    private BigDecimal GetEarnRatePerSecond()
    {
        return dataStoreHand.latestResults.GetEarnRatePerSecond();
    }

    private void BindUpgradeButton(UpgradeButton button, DataStoreHand hand, UpgradeKey upgradeKey)
    {
        // The button is bound even while it is hidden.
        button.gameObject.SetActive(HandsManager.Get().CanBuyUpgrade(upgradeKey, hand));
        button.Bind(upgradeKey, hand);
    }

    /// <summary>
    /// The last scale requested by SetCardScale. It is used to choose between the hover and click
    /// sounds.
    /// </summary>
    private float currentDesiredScale = 1;
    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks do nothing while the buy button is shown, so pressing it does not also flip the
        // hand.
        if (buyButton != null && buyButton.gameObject.activeInHierarchy)
            return;

        GameManagerSingleton.GetGameManager().MaybeFlipHand(dataStoreHand, true);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isHovered = true;
        SetCardScale(1.05f);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isHovered = false;
        SetCardScale(1f);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        SetCardScale(0.95f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        SetCardScale(isHovered ? 1.05f : 1f);
    }
    
    /// <summary>
    /// Applies the scale to one card at a time, 0.01 seconds apart, which produces a ripple. A
    /// newer call cancels this run between cards, so only the latest scale finishes. Moving from
    /// exactly 1 to above 1 plays the hover sound, and moving below 1 from 1 or more plays the
    /// click sound. So pointer-down at 0.95 after hovering at 1.05 clicks, while rising back from
    /// 0.95 plays nothing.
    /// </summary>
    private async void SetCardScale(float scale)
    {
        cancellationTokenSource?.Cancel();
        // The field always points at the newest source. This run checks its own local copy, so
        // cancelling it does not affect the run that replaced it.
        CancellationTokenSource cts = new CancellationTokenSource();
        cancellationTokenSource = cts;
        
        if(scale > 1 && currentDesiredScale == 1)
            AudioManager.PlaySound(AudioManager.instance.audioClips.cardHover, transform);
        else if(scale < 1 && currentDesiredScale >= 1)
            AudioManager.PlaySound(AudioManager.instance.audioClips.cardClick, transform);
        
        currentDesiredScale = scale;
        foreach (CardController card in cards)
        {
            card.SetDesiredScale(scale);
            await Awaitable.WaitForSecondsAsync(0.01f);
            if(cts.IsCancellationRequested)
                return;
        }
    }
}
