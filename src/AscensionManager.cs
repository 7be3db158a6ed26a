/*
 * Turns lifetime coins into poker chips and runs the two-step ascension reset. StartAscension
 * saves, clears per-run state, raises isAscending, resets the data store, then grants the
 * claimable chips. It adds them to chipsEarnedFromAscension so that later claims count only new
 * growth. While isAscending is set, this component activates the ascension screen on each data
 * store change. FinishAscension clears the flag, resets run state again with default hands, and
 * grants start money from the StartWithMoney upgrade level. Chips follow floor(30 × (coins /
 * 1e9)^0.1), and GetRequiredMoneyForNumChips is its inverse.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AscensionManager : MonoBehaviour
{
    public GameObject ascensionScreen;

    private void OnEnable()
    {
        GlobalDataStore.OnDataStoreChanged += MaybeTriggerAscension;
    }

    private void OnDisable()
    {
        GlobalDataStore.OnDataStoreChanged -= MaybeTriggerAscension;
    }

    private void MaybeTriggerAscension()
    {
        if (GlobalDataStore.ds.isAscending)
        {
            ascensionScreen.SetActive(true);
        }
    }

    private static readonly float COIN_POWER = 0.1f;
    private static readonly float BASE_CHIPS_EARNED = 30;
    public static readonly double BASE_COINS_FOR_BASE_CHIPS = 1e9;

    public static async Awaitable StartAscension()
    {
        GlobalDataStore.Save(true);
        var ds = GlobalDataStore.ds;
        // StartAscension empties the hands here, while ApplyAscensionUpgrades later restores the
        // defaults; ResetDS itself leaves hands alone.
        ds.hands = new List<DataStoreHand>();
        ResetDS(ds);
        ds.isAscending = true;
        await GlobalDataStore.ResetAll(ds);
        // The value is read after ResetAll, so it uses whatever lifetime coin total
        // CurrencyManager reports at that point.
        var ascensionValue = GetCurrentAscensionValue();
        CurrencyManager.Get().AddCurrency(ascensionValue);
        // Example: at 1e9 lifetime coins, 30 chips are granted and recorded here. Later claims
        // subtract these 30, so only levels above 30 pay out.
        ds.chipsEarnedFromAscension += ascensionValue.value;
        GlobalDataStore.Save(false);
    }

    /// <summary>
    /// This reset leaves ascensionUpgrades, seenDialogs, chipsEarnedFromAscension and the
    /// PokerChips balance untouched, so they carry across ascensions. Only the current Coins and
    /// Runes balances are zeroed.
    /// </summary>
    private static void ResetDS(DataStore ds)
    {
        ds.globalUpgrades = new DataStoreGlobalUpgrades();
        ds.elapsedGameTime = 0;
        ds.bestHands = new HashSet<EvaluationResult>();
        ds.quests = new List<DataStoreQuestSlot>();
        ds.achievementsByObjective = new Dictionary<QuestObjectiveType, DataStoreAchievementProgress>();
        ds.handTypeStats = new Dictionary<HandType, DataStoreHandTypeStats>();
        ds.runes = new DataStoreRunes();
        ds.runeUpgrades = new DataStoreRuneUpgrades();
        ds.currencies[CurrencyType.Coins] = 0;
        ds.currencies[CurrencyType.Runes] = 0;
        ds.jokerShop = new DataStoreJokerShop();
        ds.jokerDamageTaken = 0;
    }

    public static bool IsAscending()
    {
        return GlobalDataStore.ds.isAscending;
    }

    public static void FinishAscension()
    {
        Debug.Log("FInishing ascending");
        // The early return makes a repeated call, such as a second confirmation, do nothing
        // instead of resetting twice.
        if (!IsAscending())
        {
            return;
        }

        Debug.Log("Triggered ascension finish logic");
        GlobalDataStore.ds.isAscending = false;
        ApplyAscensionUpgrades();
    }

    public static BigDecimal GetCurrentAscensionCoinMultiplier()
    {
        return GetAscensionCoinMultiplier(CurrencyManager.Get().GetTotalEarnedValue(CurrencyType.PokerChips));
    }

    public static BigDecimal GetAscensionCoinMultiplier(BigDecimal numChips)
    {
        // Each lifetime chip adds 0.1, so 25 chips gives 3.5.
        return 1 + numChips * 0.1f;
    }

    public static string AscensionCoinMultiplierToPercentBonusString(BigDecimal multiplier)
    {
        // Example: a multiplier of 3.5 becomes (2.5 × 100), shown as "250%".
        return NumberFormatter.FormatBigInteger((multiplier - 1) * 100) + "%";
    }

    private static void ApplyAscensionUpgrades()
    {
        GlobalDataStore.ds.hands = DataStore.GetDefaultHands();
        ResetDS(GlobalDataStore.ds);
        GlobalDataStore.SetDataStore(GlobalDataStore.ds);
        CurrencyManager.Get().AddCurrency(GetStartMoney());
    }

    /// <summary>
    /// Level 0 grants nothing. Otherwise the grant doubles per level from 5e6: level 1 gives 1e7,
    /// level 3 gives 4e7. The value is computed in float.
    /// </summary>
    public static CurrencyAndValue GetStartMoney(int upgradeLevel)
    {
        if (upgradeLevel == 0)
        {
            return new CurrencyAndValue
            {
                value = 0,
                currencyType = CurrencyType.Coins
            };
        }

        return new CurrencyAndValue
        {
            value = 5e6f * Mathf.Pow(2, upgradeLevel),
            currencyType = CurrencyType.Coins
        };
    }

    public static CurrencyAndValue GetStartMoney()
    {
        return GetStartMoney(GlobalDataStore.ds.ascensionUpgrades.GetUpgradeLevel(UpgradeKey.StartWithMoney));
    }

    public static CurrencyAndValue GetCurrentAscensionValue()
    {
        var numChipsFromAscension = GlobalDataStore.ds.chipsEarnedFromAscension;
        // Subtracts chips already claimed through ascension, and the check below floors a negative
        // result at 0.
        var totalChips = GetAscensionValue(CurrencyManager.Get().GetTotalEarnedValue(CurrencyType.Coins)) - numChipsFromAscension;
        if (totalChips < 0)
        {
            totalChips = 0;
        }
        return new CurrencyAndValue()
        {
            currencyType = CurrencyType.PokerChips,
            value = BigDecimal.Floor(totalChips)
        };
    }

    /// <summary>
    /// Example: 1e9 coins gives ratio 1, so 30 chips. 1e10 coins gives 30 × 10^0.1 ≈ 37.8, floored
    /// to 37. The ratio passes through double before Pow.
    /// </summary>
    public static BigDecimal GetAscensionValue(BigDecimal totalCoins)
    {
        return BigDecimal.Floor((BigDecimal) BASE_CHIPS_EARNED * BigDecimal.Pow(
            (double) (totalCoins / (BigDecimal) BASE_COINS_FOR_BASE_CHIPS),
            COIN_POWER));
    }

    /// <summary>
    /// Inverts the chip formula: coins = (n / 30)^10 × 1e9. So 30 chips needs 1e9 and 60 chips
    /// needs 1024e9.
    /// </summary>
    public static CurrencyAndValue GetRequiredMoneyForNumChips(BigDecimal numChips)
    {
        var money = BigDecimal.Pow(
            (double) numChips / BASE_CHIPS_EARNED,
            (1f / COIN_POWER)) * (BigDecimal) BASE_COINS_FOR_BASE_CHIPS;
        return new CurrencyAndValue()
        {
            currencyType = CurrencyType.Coins,
            value = money
        };
    }
}
