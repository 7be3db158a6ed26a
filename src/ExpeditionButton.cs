/*
 * Drives one hand's expedition control from its saved expedition state. Bind runs every frame: it
 * stores the hand, feeds the state to a NotificationHelper that owns the claim flash and sound,
 * then sets the button text, icon and bar for that state. Clicks are routed by the state read at
 * click time, either toggling the option list or opening CardPickerController.instance. Each
 * option button asks ExpeditionManager to start its type for the stored hand, so Bind must have
 * run at least once before any click.
 */
using UI.CardPicker;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The expedition control of a hand, rebound every frame. By the state of the hand's expedition:
/// - Ready: the button opens a list of the unlocked expedition types with their costs; picking one
///   starts it, or tells why it can't start.
/// - OnExpedition: the bar fills in the type's colour and the button shows the time left.
/// - CompletedAndAwaitingClaim: the quad flashes and the sound plays once; the button opens the
///   card picker to claim the results.
/// </summary>
public class ExpeditionButton : MonoBehaviour
{
    public MButton button;
    public Image expeditionProgressBar;
    public GameObject expeditionOptions;
    public MButton exploreExpeditionButton;
    public MButton destroyExpeditionButton;
    public MButton mergeExpeditionButton;
    public MButton upgradeExpeditionButton;
    public Sprite expeditionDropdownIcon;

    public AudioConfig expeditionReadyToClaimAudioConfig;
    [ColorUsage(true, true)]
    public Color expeditionReadyFlashColor;
    public FlashingObject expeditionReadyFlashQuad;

    [Header("Colors")]
    public Color exploreFillBarColor;
    public Color destroyFillBarColor;
    public Color mergeFillBarColor;
    public Color upgradeFillBarColor;

    private DataStoreHand dataStoreHand;
    private NotificationHelper<ExpeditionState> readyToClaimNotificationHelper;

    private void Awake()
    {
        // Bind hands the helper the state on every call; the predicate below decides which states
        // count as showing, and the two callbacks turn the flash quad on and off.
        readyToClaimNotificationHelper = new NotificationHelper<ExpeditionState>(
            shouldShow: state => state == ExpeditionState.CompletedAndAwaitingClaim,
            onShow: state =>
            {
                expeditionReadyFlashQuad.maxFlashColor = expeditionReadyFlashColor;
                expeditionReadyFlashQuad.isFlashing = true;
                AudioManager.PlaySound(expeditionReadyToClaimAudioConfig, transform);
            },
            onHide: state =>
            {
                expeditionReadyFlashQuad.isFlashing = false;
            });

        // Listeners are added once here because Bind runs every frame, and each AddListener call
        // there would stack another handler per frame.
        button.onClick.AddListener(HandleClick);
        exploreExpeditionButton.onClick.AddListener(() => BeginExpedition(ExpeditionType.Explore));
        destroyExpeditionButton.onClick.AddListener(() => BeginExpedition(ExpeditionType.Destroy));
        mergeExpeditionButton.onClick.AddListener(() => BeginExpedition(ExpeditionType.Merge));
        upgradeExpeditionButton.onClick.AddListener(() => BeginExpedition(ExpeditionType.Upgrade));
        // The list starts closed; only HandleClick opens it, and only in the Ready state.
        expeditionOptions.SetActive(false);
    }

    public void Bind(DataStoreHand hand)
    {
        // Kept for HandleClick, BindOption and BeginExpedition, which all act on the hand from the
        // latest Bind.
        dataStoreHand = hand;
        DataStoreExpedition expedition = ExpeditionManager.GetExpedition(hand);
        ExpeditionState state = expedition.GetState();
        // Fed in every state, not only the claim state, so the helper also sees the state leave
        // CompletedAndAwaitingClaim after a claim.
        readyToClaimNotificationHelper.SetValue(state);

        // Ready returns early without touching the option list, so an open list stays open across
        // frames; the bar keeps the last expedition's colour but its fill is zero.
        if (state == ExpeditionState.Ready)
        {
            button.SetText(LocalizationHelper.GetLocalizedString("EXPEDITION_BUTTON_TEXT"));
            button.SetIcon(expeditionDropdownIcon);
            expeditionProgressBar.fillAmount = 0;
            BindOption(exploreExpeditionButton, ExpeditionType.Explore, "EXPEDITION_OPTION_EXPLORE",
                GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.DiscoverExpeditionUnlock));
            BindOption(destroyExpeditionButton, ExpeditionType.Destroy, "EXPEDITION_OPTION_DESTROY",
                GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.DestroyExpeditionUnlock));
            BindOption(mergeExpeditionButton, ExpeditionType.Merge, "EXPEDITION_OPTION_MERGE",
                GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.MergeExpeditionUnlock));
            // Unlike the other three options, the Upgrade option is unlocked through rune upgrades
            // rather than global upgrades.
            BindOption(upgradeExpeditionButton, ExpeditionType.Upgrade, "EXPEDITION_OPTION_UPGRADE",
                GlobalDataStore.ds.runeUpgrades.HasUpgrade(UpgradeKey.UpgradeExpeditionUnlock));
            return;
        }

        // Every non-Ready state closes the list, so once an expedition has started the list is
        // shut on the next Bind.
        expeditionOptions.SetActive(false);
        button.SetIcon(null);
        expeditionProgressBar.color = GetFillBarColor(expedition.type);

        // OnExpedition shows the remaining time and the elapsed fraction; every other non-Ready
        // state is treated as ready to claim, with a full bar.
        if (state == ExpeditionState.OnExpedition)
        {
            button.SetText(TimeFormatter.FormatTime(expedition.GetExpeditionRemainingSec()));
            expeditionProgressBar.fillAmount = expedition.GetExpeditionElapsedPct();
        }
        else
        {
            button.SetText(LocalizationHelper.GetLocalizedString("EXPEDITION_BUTTON_CLAIM"));
            expeditionProgressBar.fillAmount = 1;
        }
    }

    private void BindOption(MButton optionButton, ExpeditionType type, string localizationKey, bool isUnlocked)
    {
        // A locked option is hidden and its text left unbound; an unlocked one recomputes its cost
        // on each Bind, so the shown price follows the hand's current cost.
        optionButton.gameObject.SetActive(isUnlocked);
        if (!isUnlocked)
        {
            return;
        }

        optionButton.SetText(LocalizationHelper.GetLocalizedString(localizationKey, new
        {
            cost = CurrencyManager.FormatCurrencyWithSprite(ExpeditionManager.GetExpeditionCost(dataStoreHand, type))
        }));
    }

    private Color GetFillBarColor(ExpeditionType type)
    {
        // Upgrade, and any type not listed, falls through to the upgrade colour.
        return type switch
        {
            ExpeditionType.Explore => exploreFillBarColor,
            ExpeditionType.Destroy => destroyFillBarColor,
            ExpeditionType.Merge => mergeFillBarColor,
            _ => upgradeFillBarColor
        };
    }

    private void HandleClick()
    {
        // The state is read again here instead of reusing Bind's, and a click during OnExpedition
        // does nothing.
        ExpeditionState state = ExpeditionManager.GetExpedition(dataStoreHand).GetState();
        if (state == ExpeditionState.Ready)
        {
            expeditionOptions.SetActive(!expeditionOptions.activeSelf);
        }
        else if (state == ExpeditionState.CompletedAndAwaitingClaim)
        {
            // Needs the card picker's Awake to have run so that instance is set.
            CardPickerController.instance.Begin(dataStoreHand);
        }
    }

    private void BeginExpedition(ExpeditionType type)
    {
        ExpeditionBeginResult result = ExpeditionManager.MaybeBeginExpedition(dataStoreHand, type);
        // Only Success closes the list; on failure it stays open. FailedTooFewCards gets its own
        // message with the required card count, and every other failure is shown as not enough of
        // the cost's currency.
        if (result == ExpeditionBeginResult.Success)
        {
            expeditionOptions.SetActive(false);
            return;
        }

        // A failed start opens an error dialog with no buttons, as a failed joker purchase does.
        GenericDialogController.Show(new GenericDialogConfig
        {
            title = LocalizationHelper.GetLocalizedString("EXPEDITION_FAILURE_TITLE"),
            body = result == ExpeditionBeginResult.FailedTooFewCards
                ? LocalizationHelper.GetLocalizedString("EXPEDITION_FAILURE_TOO_FEW_CARDS", new { count = ExpeditionManager.REQUIRED_CARDS_FOR_MERGE_OR_DESTROY })
                : LocalizationHelper.GetLocalizedString("BUY_FAILURE_NOT_ENOUGH_CURRENCY", CurrencyManager.GetSprite(ExpeditionManager.GetExpeditionCost(dataStoreHand, type).currencyType)),
            enablePrimaryButton = false,
            enableSecondaryButton = false,
        });
    }
}
