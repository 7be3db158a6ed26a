/*
 * Drives the joker shop panel from JokerShopManager. Bind redraws the refresh button label, the
 * curtains and the joker slots from the manager's status and current shop. It runs on enable, when
 * the shop status or data store changes, when the locale changes and after a refresh click. Update
 * polls refresh progress every frame to fill the bar, show the remaining time, gate the refresh
 * button and feed the notification and bounce helpers. Clicking a slot tries to buy the joker at
 * that slot's index and shows a dialog if the purchase fails.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Localization;

/// <summary>
/// UI for the joker shop in the overworld.
/// Controls 
/// - refresh shop button
/// - shop refresh progress bar and "shop ready" notification
/// - 5 joker slots
/// </summary>
public class JokerShopController : MonoBehaviour
{
    /// <summary>
    /// Slot order matters: a slot's list index is both the index passed to MaybeBuyJoker and the
    /// index into the current shop list in Bind.
    /// </summary>
    [SerializeField] private List<JokerControllerShopContainer> jokerSlots = new List<JokerControllerShopContainer>();
    [SerializeField] private MButton refreshButton;
    [SerializeField] private Image refreshProgressImage;
    public GameObject openCurtain;
    public GameObject closedCurtain;
    public TMP_Text refreshText;
    public AudioConfig refreshShopAudio;
    public AudioConfig shopRefreshCompleteAudio;
    public List<FlashingObject> shopRefreshCompleteFlashingObjects = new List<FlashingObject>();
    public Transform bounceScaleParent;
    public SimpleUnitySprings.SpringConfig bounceSpringConfig;
    BounceOnChangeHelper<float> bounceOnChangeHelper;
    NotificationHelper<float> notificationHelper;

    // ref to shop manager
    JokerShopManager shopManager;

    private void Awake()
    {
        // get refs to data/logic
        shopManager = JokerShopManager.Get();
        // setup listener to buy joker on click
        for (int i = 0; i < jokerSlots.Count; i++)
        {
            var jokerController = jokerSlots[i];
            // Copies i into a per-iteration local because a for-loop variable is shared by all
            // closures; without the copy every handler would buy at index jokerSlots.Count.
            var iClosure = i;
            jokerController.OnClick += () =>
            {
                var result = JokerShopManager.Get().MaybeBuyJoker(iClosure);
                // Any result other than Success shows a dialog with both buttons disabled; its
                // body text comes from GetBuyFailureReason.
                if (result != BuyJokerResult.Success)
                {
                    GenericDialogController.Show(new GenericDialogConfig(){
                        title = LocalizationHelper.GetLocalizedString("BUY_FAILURE_TITLE"),
                        body = GetBuyFailureReason(result),
                        enablePrimaryButton = false,
                        enableSecondaryButton = false,
                    });
                }
            };
        }
        // setup notification controller for 'shop ready' notification
        notificationHelper = new NotificationHelper<float>(val => val >= 1f, val =>
        {
            // Paired with the predicate val >= 1f (shop ready), this callback turns on every
            // flashing object and plays the completion sound; the next callback turns the flashing
            // off again.
            foreach (var obj in shopRefreshCompleteFlashingObjects)
            {
                obj.isFlashing = true;
            }
            AudioManager.PlaySound(shopRefreshCompleteAudio, transform);
        }, val =>
        {
            foreach (var obj in shopRefreshCompleteFlashingObjects)
            {
                obj.isFlashing = false;
            }
        });
        // setup bounce helper
        bounceOnChangeHelper = new BounceOnChangeHelper<float>(bounceSpringConfig, bounceScaleParent, new BounceConfig<float>()
        {
            increaseScaleFactor = 1.05f,
            decreaseScaleFactor = 0.95f,
            baseScale = bounceScaleParent.localScale
        });
    }

    /// <summary>
    /// Maps each failure result to localized text. The not-enough-money text embeds the sprite of
    /// the shop's buy currency, and any unlisted result gives an empty body.
    /// </summary>
    static string GetBuyFailureReason(BuyJokerResult result)
    {
        switch (result)
        {
            case BuyJokerResult.FailInternal:
                return LocalizationHelper.GetLocalizedString("UNKNOWN_ERROR");
            case BuyJokerResult.FailNotEnoughMoney:
                return LocalizationHelper.GetLocalizedString("BUY_FAILURE_NOT_ENOUGH_CURRENCY", CurrencyManager.GetSprite(JokerShopManager.BUY_CURRENCY));
            case BuyJokerResult.FailHandsFull:
                return LocalizationHelper.GetLocalizedString("BUY_FAILURE_JOKER_HANDS_FULL");
            default:
                return "";
        }
    }

    private void OnEnable()
    {
        // setup listeners to shop manager
        shopManager.OnShopStatusChanged += Bind;
        // setup button onclick
        refreshButton.onClick.AddListener(HandleRefreshClicked);
        GlobalDataStore.OnDataStoreChanged += Bind;
        // localization
        UnityEngine.Localization.Settings.LocalizationSettings.SelectedLocaleChanged += HandleLocaleChange;
        // Binds at once because events raised while the panel was disabled were missed, since
        // OnDisable unsubscribes from them.
        Bind();
    }

    private void OnDisable()
    {
        // Removes every handler that OnEnable added, so a disabled panel stops redrawing and
        // repeated enable/disable cycles do not stack duplicate handlers.
        shopManager.OnShopStatusChanged -= Bind;
        GlobalDataStore.OnDataStoreChanged -= Bind;
        UnityEngine.Localization.Settings.LocalizationSettings.SelectedLocaleChanged -= HandleLocaleChange;
        refreshButton.onClick.RemoveListener(HandleRefreshClicked);
    }

    private void HandleRefreshClicked()
    {
        shopManager.TryRefreshShop();
        // Rebinds right after the refresh attempt so the panel updates at once; the sound plays
        // whatever TryRefreshShop did, because its result is ignored.
        Bind();
        AudioManager.PlaySound(refreshShopAudio, refreshButton.transform);
    }

    private void HandleLocaleChange(Locale locale)
    {
        Bind();
    }

    void Bind()
    {
        var shopState = shopManager.GetStatus();
        refreshButton.SetText(LocalizationHelper.GetLocalizedString("JOKER_SHOP_REFRESH_BUTTON_TEXT", CurrencyManager.FormatCurrencyWithSprite(shopManager.GetRefreshCost())));
        // Outside ShopReady an empty list is used, so every slot is hidden while the shop is
        // refreshing.
        var currentShopJokers = shopState == JokerShopStatus.ShopReady ? shopManager.GetCurrentShop() : new List<JokerType>();
        openCurtain.SetActive(shopState == JokerShopStatus.ShopReady);
        closedCurtain.SetActive(shopState == JokerShopStatus.ShopRefreshing);

        for (int i = 0; i < jokerSlots.Count; i++)
        {
            var jokerController = jokerSlots[i];
            GameObject go = jokerController.gameObject;
            // A slot shows only if the shop has a non-None entry at its index; for example, with 5
            // slots and a 3-entry shop, slots 3 and 4 are hidden.
            var hasJoker = currentShopJokers != null && i < currentShopJokers.Count && currentShopJokers[i] != JokerType.None;
            go.SetActive(hasJoker);
            if (hasJoker)
            {
                jokerController.Bind(currentShopJokers[i], null);
            }
        }
    }

    private void Update()
    {
        // Read every frame because refresh progress moves with time and no event here reports it.
        refreshProgressImage.fillAmount = shopManager.GetRefreshProgressPct();
        refreshText.text = shopManager.GetStatus() == JokerShopStatus.ShopRefreshing ? 
            TimeFormatter.FormatTime(shopManager.GetRefreshRemainingSec()) : "";
        // The button is clickable only when the shop is not refreshing and the player holds at
        // least the refresh cost.
        refreshButton.interactable = shopManager.GetStatus() != JokerShopStatus.ShopRefreshing && CurrencyManager.Get().HasGte(shopManager.GetRefreshCost());
        notificationHelper.SetValue(shopManager.GetRefreshProgressPct());
        // Passes only 0 or 1 instead of raw progress, so the helper sees a change only when
        // progress reaches full or drops below it, not on every frame.
        bounceOnChangeHelper.OnUpdate(shopManager.GetRefreshProgressPct() >= 1f ? 1 : 0);
        bounceOnChangeHelper.Tick();
    }
}
