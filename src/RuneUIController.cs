/*
 * Drives the rune panel by mixing polling and events: every frame it reads the currency, the
 * mission timer and the count of available rune upgrades, while the collector count and buy-button
 * label refresh only on data-store or rune-change events and after a successful purchase. The
 * upgrade count feeds two helpers built in Awake: a notification helper that plays particles and
 * sound and flashes while the count is above zero, and a bounce helper on the scale parent. Awake
 * runs before OnEnable and Update, and Update relies on the helpers it creates.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// UI controller for the rune currency panel. Displays current rune count
/// and handles rune collector purchasing with notification effects.
/// </summary>
public class RuneUIController : MonoBehaviour
{
    [SerializeField] private TMP_Text runeCountText;
    [SerializeField] private TMP_Text runeCollectorCountText;
    [SerializeField] private UnityEngine.UI.Image runeProgressFill;
    [SerializeField] private TMP_Text runeProgressText;
    [SerializeField] private MButton buyCollectorButton;

    public ParticleSystem notifParticleSystem;
    public AudioConfig notifAudioConfig;
    public FlashingObject flashingObject;
    public Transform bounceScaleParent;
    public SimpleUnitySprings.SpringConfig bounceSpringConfig;

    BounceOnChangeHelper<int> bounceOnChangeHelper;
    NotificationHelper<int> notificationHelper;

    private void Awake()
    {
        // Shows while at least one rune upgrade is available; onHide stops the particles and the
        // flashing but plays no sound.
        notificationHelper = new NotificationHelper<int>(
            shouldShow: (val) => val > 0,
            onShow: (val) =>
            {
                notifParticleSystem.Play();
                AudioManager.PlaySound(notifAudioConfig, transform);
                flashingObject.isFlashing = true;
            },
            onHide: (val) =>
            {
                notifParticleSystem.Stop();
                flashingObject.isFlashing = false;
            }
        );

        // baseScale is captured once here from the parent's current scale and passed together with
        // the 1.05 and 0.95 factors.
        bounceOnChangeHelper = new BounceOnChangeHelper<int>(
            bounceSpringConfig,
            bounceScaleParent,
            new BounceConfig<int>
            {
                increaseScaleFactor = 1.05f,
                decreaseScaleFactor = 0.95f,
                baseScale = bounceScaleParent.localScale
            }
        );

        // Clearing first leaves exactly one runtime click handler even if Awake runs on an object
        // that already had listeners added.
        buyCollectorButton.onClick.RemoveAllListeners();
        buyCollectorButton.onClick.AddListener(OnBuyCollectorClicked);
    }

    private void OnEnable()
    {
        GlobalDataStore.OnDataStoreChanged += RefreshRuneData;
        RuneManager.Get().OnRunesChanged += RefreshRuneData;
        // Refreshes right away because rune changes made while disabled raised no callback here.
        RefreshRuneData();
    }

    private void OnDisable()
    {
        GlobalDataStore.OnDataStoreChanged -= RefreshRuneData;
        RuneManager.Get().OnRunesChanged -= RefreshRuneData;
    }

    private void Update()
    {
        // Mission progress, affordability and rune count are polled each frame so the timer
        // display follows the remaining time frame by frame.
        RefreshMissionProgress();

        buyCollectorButton.interactable = CurrencyManager.Get()
            .HasGte(RuneManager.Get().GetCurrentRuneCollectorPrice());
        runeCountText.text = CurrencyManager.FormatCurrencyWithSprite(
            CurrencyManager.Get().GetValue(CurrencyType.Runes), CurrencyType.Runes);

        int availableUpgrades = Upgrades.GetNumUpgradesAvailable(GlobalDataStore.ds.runeUpgrades);
        notificationHelper.SetValue(availableUpgrades);
        bounceOnChangeHelper.OnUpdate(availableUpgrades);
        bounceOnChangeHelper.Tick();
    }

    private void RefreshRuneData()
    {
        UpdateCollectorCountText();
        UpdateBuyButton();
    }

    private void RefreshMissionProgress()
    {
        UpdateMissionProgressFill();
        UpdateMissionProgressText(GlobalDataStore.ds.runes);
    }

    private void UpdateBuyButton()
    {
        string priceText = CurrencyManager.FormatCurrencyWithSprite(
            RuneManager.Get().GetCurrentRuneCollectorPrice());
        string buttonLabel = LocalizationHelper.GetLocalizedString(
            "RUNE_BUY_COLLECTOR_BUTTON", new { price = priceText });
        buyCollectorButton.SetText(buttonLabel);
    }

    private void UpdateCollectorCountText()
    {
        DataStoreRunes runeData = GlobalDataStore.ds.runes;
        // A negative collector count is shown as 0.
        int collectorCount = Mathf.Max(0, runeData.runeCollectors);
        string collectorText = LocalizationHelper.GetLocalizedString(
            "RUNE_COLLECTOR_COUNT_LABEL", new { count = collectorCount });
        runeCollectorCountText.text = collectorText;
    }

    private void UpdateMissionProgressFill()
    {
        float remainingTime = RuneManager.Get().GetCurrentMissionTimeRemaining();
        float totalTime = RuneManager.Get().GetRuneMissionDurationSec();
        // The fill grows as time runs out: with 30 s remaining of 120, the ratio is 1 - 0.25 =
        // 0.75; Clamp01 keeps the fill within 0–1 if the remaining time is negative or longer than
        // the duration.
        float progressRatio = 1f - Mathf.Clamp01(remainingTime / totalTime);
        runeProgressFill.fillAmount = progressRatio;
    }

    private void UpdateMissionProgressText(DataStoreRunes runeData)
    {
        // With no collectors the progress label is blanked; otherwise negative remaining time is
        // shown as 0.
        if (runeData.runeCollectors <= 0)
        {
            runeProgressText.text = string.Empty;
            return;
        }

        string timeText = TimeFormatter.FormatTime(Mathf.Max(0f, RuneManager.Get().GetCurrentMissionTimeRemaining()));
        string countText = LocalizationHelper.GetLocalizedString(
            "RUNE_COLLECTOR_PROGRESS_LABEL", new { count = 1, time = timeText });
        runeProgressText.text = countText;
    }

    private void OnBuyCollectorClicked()
    {
        // Labels refresh only on a successful purchase; a failed attempt leaves the panel
        // unchanged.
        if (RuneManager.Get().TryPurchaseRuneCollector())
        {
            RefreshRuneData();
        }
    }
}
