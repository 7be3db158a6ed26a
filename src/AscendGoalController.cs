/*
 * Fills the ascension goal panel with three lines: the current chip balance, lifetime earned
 * chips, and the chips an ascension would grant right now. While the component is enabled,
 * UpdateText rebuilds everything whenever chips, coins, the data store or the locale change. It
 * also drives a progress bar that shows how far lifetime coins have moved from the current chip
 * level to the next one. Whether the claimable value has reached 30 chips is passed to a
 * notification helper, whose callbacks play a sound and start or stop flashing.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.UI;

public class AscendGoalController : MonoBehaviour
{
    public TMP_Text text;
    public Image progressFill;
    public TMP_Text progressText;
    public AudioConfig audioConfigAchClaimable;
    public FlashingObject flashingObject;

    private NotificationHelper<bool> notificationHelper;
    
    /// <summary>
    /// This goal is shown in the total line only until the Phase3Start dialog has been seen.
    /// </summary>
    public static readonly BigDecimal ASCEND_CHIP_GOAL = 240;
    private static readonly CurrencyAndValue ONE_CHIP = new CurrencyAndValue()
    {
        currencyType = CurrencyType.PokerChips,
        value = 1
    };
    
    private bool isInitialized = false;
    /// <summary>
    /// UpdateText calls this as well as Start, because Unity runs OnEnable, and so UpdateText,
    /// before Start; without it the first refresh would find notificationHelper null. The flag
    /// makes every later call a no-op.
    /// </summary>
    private void MaybeInitialize()
    {
        if (isInitialized)
        {
            return;
        }
        isInitialized = true;
        
        // The callbacks passed here play the claimable sound and set flashing on, or set flashing
        // off.
        notificationHelper = new(
            (hasNotification) => hasNotification,
            (hasNotification) =>
            {
                AudioManager.PlaySound(audioConfigAchClaimable, transform);
                flashingObject.isFlashing = true;
            },
            (hasNotification) =>
            {
                flashingObject.isFlashing = false;
            }
        );
    }

    private void Start()
    {
        MaybeInitialize();
    }

    private void OnEnable()
    {
        CurrencyManager.Get().OnChipsChanged += UpdateText;
        CurrencyManager.Get().OnCoinsChanged += UpdateText;
        GlobalDataStore.OnDataStoreChanged += UpdateText;
        LocalizationSettings.SelectedLocaleChanged += OnLocaleChange;
        // Refreshes at once so the panel is current even if values changed while it was disabled.
        UpdateText();
    }

    private void OnDisable()
    {
        CurrencyManager.Get().OnChipsChanged -= UpdateText;
        CurrencyManager.Get().OnCoinsChanged -= UpdateText;
        GlobalDataStore.OnDataStoreChanged -= UpdateText;
        LocalizationSettings.SelectedLocaleChanged -= OnLocaleChange;
    }

    private void OnLocaleChange(UnityEngine.Localization.Locale locale)
    {
        UpdateText();
    }

    private void UpdateText()
    {
        MaybeInitialize();
        
        var earnedChips = CurrencyManager.Get().GetTotalEarnedValue(CurrencyType.PokerChips);
        var chipCountCurrencyStr = CurrencyManager.FormatCurrencyWithSprite(CurrencyManager.Get().GetValue(CurrencyType.PokerChips), CurrencyType.PokerChips);
        var curLine = LocalizationHelper.GetLocalizedString("ASCEND_CURRENT_LINE", chipCountCurrencyStr);
        
        var curEarnedChipStr = NumberFormatter.FormatBigInteger(earnedChips);
        string totalLine;
        if (GlobalDataStore.ds.seenDialogs.Contains(CharacterDialogKey.Phase3Start))
        {
            totalLine = LocalizationHelper.GetLocalizedString("ASCEND_TOTAL_LINE_NO_GOAL", curEarnedChipStr);
        }
        else
        {
            totalLine = LocalizationHelper.GetLocalizedString("ASCEND_TOTAL_LINE", curEarnedChipStr, NumberFormatter.FormatBigInteger(ASCEND_CHIP_GOAL));
        }
        
        var curAscensionValue = AscensionManager.GetCurrentAscensionValue();
        var curEarnedChipCurrencyStr = CurrencyManager.FormatCurrencyWithSprite(curAscensionValue);
        
        var curValueLine = LocalizationHelper.GetLocalizedString("ASCEND_VALUE_LINE", curEarnedChipCurrencyStr);

        var totalCoins = CurrencyManager.Get().GetTotalEarnedValue(CurrencyType.Coins);
        // This is the raw level from lifetime coins and ignores chipsEarnedFromAscension, so the
        // bar tracks the next level, not the next claimable chip.
        var numChipsLevel = AscensionManager.GetAscensionValue(totalCoins);
        var curRequiredMoney = AscensionManager.GetRequiredMoneyForNumChips(numChipsLevel);
        var nextRequiredMoney = AscensionManager.GetRequiredMoneyForNumChips(numChipsLevel + 1);
        var moneyTowardNextChip = totalCoins - curRequiredMoney.value;
        var moneyDiff = nextRequiredMoney.value - curRequiredMoney.value;
        // Example: 2e9 lifetime coins gives level floor(30 × 2^0.1) = 32. The thresholds are about
        // 1.907e9 for 32 chips and 2.594e9 for 33 chips, so the fill is about 0.093e9 / 0.687e9 ≈
        // 0.14.
        var percentThroughChip = moneyTowardNextChip / moneyDiff;
        progressFill.fillAmount = (float) percentThroughChip;
        progressText.text = CurrencyManager.FormatCurrencyWithSprite(ONE_CHIP) + LocalizationHelper.GetColon() + " " + CurrencyManager.FormatCurrencyWithSprite(totalCoins, curRequiredMoney.currencyType) + " / " +
                            CurrencyManager.FormatCurrencyWithSprite(nextRequiredMoney);

        text.text = curLine + "\n" + totalLine + "\n" + curValueLine;
        
        // The helper is fed true once at least 30 chips could be claimed by ascending now.
        notificationHelper.SetValue(curAscensionValue.value >= 30);
    }
}
