/*
 * Runs a timed joker shop as a singleton over the shop data in the global data store. Tick drives
 * a small state machine: an uninitialized shop starts a refresh, and a refreshing shop is rolled
 * anew once its remaining time runs out. Players can pay to refresh, buy offered jokers into empty
 * hand slots, sell jokers back, or swap them between hands. Costs grow with counters kept in the
 * shop data, and every change to shop or hand state raises OnShopStatusChanged. Each public entry
 * point except buying, selling and swapping returns early or a neutral value while the shop
 * upgrade is locked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class JokerShopManager {
    public static readonly CurrencyType BUY_CURRENCY = CurrencyType.Coins;
    static readonly CurrencyType REFRESH_CURRENCY = CurrencyType.Coins;
    static readonly BigDecimal BASE_REFRESH_COST = 500000000;
    static readonly float REFRESH_MULTIPLIER = 1.5f;
    static readonly BigDecimal BASE_BUY_COST = 1000000000;
    static readonly float BUY_MULTIPLIER = 2f;
    static readonly JokerShopManager instance = new JokerShopManager();

    public const float REFRESH_DURATION_SEC = 120f;

    public event Action OnShopStatusChanged;
    public static JokerShopManager Get() { return instance; }

    /// <summary>
    /// Each call advances the state at most one step.
    /// </summary>
    public void Tick() {
        if (!IsJokerShopUnlocked()) return;

        var data = GetData();
        if (data.status == JokerShopStatus.Uninitialized) BeginRefresh();
        else if (data.status == JokerShopStatus.ShopRefreshing) {
            if (data.GetRemainingRefreshSec() <= 0) {
                RollNewShop();
            }
        }
    }

    public void RollNewShop() {
        if (!IsJokerShopUnlocked()) return;
        PopulateShop(GetData());
    }

    public List<JokerType> GetCurrentShop() {
        if (!IsJokerShopUnlocked()) return new List<JokerType>();
        return GetData().currentShop;
    }

    public JokerShopStatus GetStatus() {
        if (!IsJokerShopUnlocked()) return JokerShopStatus.Uninitialized;
        return GetData().status;
    }

    public CurrencyAndValue GetRefreshCost() {
        if (HandsManager.isFreeForDebugMode) return new CurrencyAndValue{currencyType = REFRESH_CURRENCY, value = 0};
        if (!IsJokerShopUnlocked()) return new CurrencyAndValue{currencyType = REFRESH_CURRENCY, value = 0};

        // Cost grows by 1.5x per refresh; with refreshCount 2 it is 500000000 * 2.25 = 1125000000.
        return new CurrencyAndValue{currencyType = REFRESH_CURRENCY, value = BASE_REFRESH_COST * (BigDecimal)(double)Mathf.Pow(REFRESH_MULTIPLIER, GetData().refreshCount)};
    }

    public bool TryRefreshShop() {
        if (!IsJokerShopUnlocked()) return false;

        var data = GetData();
        // A refresh already running cannot be paid for again.
        if (data.status == JokerShopStatus.ShopRefreshing) return false;

        // Payment is taken before any state changes, so a failed payment leaves the shop as it
        // was.
        if (!CurrencyManager.Get().MaybeSubtractCurrency(GetRefreshCost())) return false;

        BeginRefresh(data);
        return true;
    }

    public CurrencyAndValue GetBuyJokerCost() {
        if (HandsManager.isFreeForDebugMode) return new CurrencyAndValue{currencyType = BUY_CURRENCY, value = 0};

        // Doubles per joker bought; with numJokersBought 3 it is 1000000000 * 8 = 8000000000.
        return new CurrencyAndValue{currencyType = BUY_CURRENCY, value = BASE_BUY_COST * (BigDecimal)(double)Mathf.Pow(BUY_MULTIPLIER, GetData().numJokersBought)};
    }
    
    public BuyJokerResult MaybeBuyJoker(int shopIndex) {
        var currentShop = GetData().currentShop;
        // Bought slots hold None, so a slot cannot be bought twice.
        if (shopIndex >= currentShop.Count || currentShop[shopIndex] == JokerType.None) return BuyJokerResult.FailInternal;

        // A hand counts as empty when it has no joker or a joker of type None.
        int thisHandEmptyIndex = GlobalDataStore.ds.hands.FindIndex(x => x.joker == null || x.joker.jokerType == JokerType.None);
        if (thisHandEmptyIndex == -1) return BuyJokerResult.FailHandsFull;

        // Money is subtracted only after the slot and hand checks pass.
        if (!CurrencyManager.Get().MaybeSubtractCurrency(GetBuyJokerCost())) return BuyJokerResult.FailNotEnoughMoney;

        var jokerType = currentShop[shopIndex];
        var joker = Jokers.GetJoker(jokerType);

        GlobalDataStore.ds.hands[thisHandEmptyIndex].joker = new DataStoreJoker{
            jokerType = jokerType,
            jokerData = joker.CreateData()
        };
        // The slot is set to None rather than removed, so the indices of the other slots stay
        // valid.
        currentShop[shopIndex] = JokerType.None;

        // This raises both the next buy cost and the sell price.
        GetData().numJokersBought++;
        OnShopStatusChanged?.Invoke();

        return BuyJokerResult.Success;
    }

    public float GetRefreshProgressPct() {
        if (!IsJokerShopUnlocked()) return 0;
        return GetData().GetRemainingRefreshPct();
    }

    public float GetRefreshRemainingSec() {
        if (!IsJokerShopUnlocked()) return 0;

        return GetData().GetRemainingRefreshSec();
    }

    /// <summary>
    /// "from" dataStore is supposed to be the dataStore for a joker.
    /// In the event it is not, function wouldn't work properly.
    /// </summary>
    public void SellJoker(DataStoreHand from) {
        if (from.joker == null || from.joker.jokerType == JokerType.None) return;

        var sellPrice = GetJokerSellPrice();
        CurrencyManager.Get().AddCurrency(sellPrice);
        
        // The hand gets a fresh DataStoreJoker rather than null.
        from.joker = new DataStoreJoker();
        OnShopStatusChanged?.Invoke();
    }

    public CurrencyAndValue GetJokerSellPrice() {
        var sellPrice = GetBuyJokerCost();
        // A quarter of the current buy cost; with numJokersBought 1 it is 2000000000 / 4 =
        // 500000000.
        sellPrice.value /= 4;
        return sellPrice;
    }

    public void SwapJokers(DataStoreHand from, DataStoreHand to) {
        // Holding both references first lets the swap also move a joker into an empty hand.
        var a = from.joker; var b = to.joker;

        to.joker = a; from.joker = b;
        OnShopStatusChanged?.Invoke();
    }

    void BeginRefresh() {
        if (!IsJokerShopUnlocked()) return;
        BeginRefresh(GetData());
    }

    /// <summary>
    /// Also clears the current shop
    /// </summary>
    void BeginRefresh(DataStoreJokerShop data) {
        if (!IsJokerShopUnlocked()) return;

        // Every refresh, including the one Tick starts from Uninitialized, increments this and so
        // raises the next refresh cost.
        data.refreshCount++;
        // The shop data works out the remaining refresh time from this game-time start.
        data.refreshStartTime = GlobalDataStore.ds.elapsedGameTime;
        data.status = JokerShopStatus.ShopRefreshing;
        data.currentShop.Clear();
        OnShopStatusChanged?.Invoke();
    }

    void PopulateShop(DataStoreJokerShop data) {
        if (!IsJokerShopUnlocked()) return;

        // Each slot is rolled on its own, so the same joker can appear more than once.
        int shopSize = GetCurrentJokerCount();
        var newShop = new List<JokerType>();

        for (int i = 0; i < shopSize; i++) {
            var rarity = RollRarity();
            // Picking a general type first, uniformly, gives each general type of the rarity equal
            // odds however many jokers it holds; the joker is then picked uniformly within it.
            var allGeneralTypesOfSameRarity = Jokers.JOKERS.Values.Where(x => x.Rarity == rarity).Select(x => x.GeneralType).ToHashSet().ToList();
            var generalType = allGeneralTypesOfSameRarity[UnityEngine.Random.Range(0, allGeneralTypesOfSameRarity.Count)];

            var jokersMatchingRarityAndGeneralType = Jokers.JOKERS.Values.Where(x => x.Rarity == rarity && x.GeneralType == generalType).ToList();
            var chosenJoker = jokersMatchingRarityAndGeneralType[UnityEngine.Random.Range(0, jokersMatchingRarityAndGeneralType.Count)];

            newShop.Add(chosenJoker.JokerType);
        }
        data.currentShop = newShop;
        data.status = JokerShopStatus.ShopReady;
        OnShopStatusChanged?.Invoke();
    }

    CardRarity RollRarity() {
        float random = UnityEngine.Random.Range(0f, 1f);
        // Thresholds give 10% Legendary, 20% Epic and 70% Rare.
        return random < .1f ? CardRarity.Legendary :
            random < .3f ? CardRarity.Epic :
            CardRarity.Rare;
    }

    /// <summary>
    /// Level 0 gives 1 slot, level 2 gives 5.
    /// </summary>
    public static int GetJokerCountForLevel(int level) => 1 + level * 2;
    public static int GetCurrentJokerCount() => GetJokerCountForLevel(GlobalDataStore.ds.ascensionUpgrades.GetUpgradeLevel(UpgradeKey.JokerShopMoreChoices));

    const float REFRESH_DECREASE_SPEED_PER_LEVEL = 0.45f; // 45% each level
    public static float GetRefreshDurationForLevel(int level) {
        // Level 1 gives 120 * 0.55 = 66 seconds; level 2 gives 120 * 0.1 = 12 seconds.
        float durationMultiplier = 1 - REFRESH_DECREASE_SPEED_PER_LEVEL * level;
        return REFRESH_DURATION_SEC * durationMultiplier; 
    }
    public static float GetCurrentRefreshDuration() => GetRefreshDurationForLevel(GlobalDataStore.ds.ascensionUpgrades.GetUpgradeLevel(UpgradeKey.JokerShopRefreshSpeed));

    /// <summary>
    /// Also false while no data store is loaded.
    /// </summary>
    static bool IsJokerShopUnlocked() => GlobalDataStore.ds != null && GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockJokers);

    DataStoreJokerShop GetData() {
        return GlobalDataStore.ds.jokerShop;
    }
}
