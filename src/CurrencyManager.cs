using UnityEngine;

public class CurrencyManager
{
    /// <summary>
    /// One eagerly created instance shared through Get. The balances themselves live in
    /// GlobalDataStore.ds.
    /// </summary>
    private static readonly CurrencyManager instance = new CurrencyManager();

    public static CurrencyManager Get()
    {
        return instance;
    }
    
    public delegate void CurrencyChangedEvent();
    
    public event CurrencyChangedEvent OnCoinsChanged;
    public event CurrencyChangedEvent OnChipsChanged;
    public event CurrencyChangedEvent OnRunesChanged;
    
    public static string FormatCurrencyWithSprite(CurrencyAndValue currencyAndValue)
    {
        return FormatCurrencyWithSprite(currencyAndValue.value, currencyAndValue.currencyType);
    }

    public static string FormatCurrencyWithSprite(BigDecimal amount, CurrencyType currencyType)
    {
        // A non-breaking space keeps the number and its currency icon on one line when text wraps.
        return NumberFormatter.FormatBigInteger(amount) + "\u00A0" +  GetSprite(currencyType);
    }

    public static string GetSprite(CurrencyType currencyType)
    {
        switch (currencyType)
        {
            case CurrencyType.Coins:
                return "<sprite name=\"gold\">";
            case CurrencyType.PokerChips:
                return "<sprite name=\"chip\">";
            case CurrencyType.Runes:
                return "<sprite name=\"rune\">";
        }
        // Currency types not listed fall back to the gold icon.
        return "<sprite name=\"gold\">";
    }

    /// <summary>
    /// Use this to determine if a user has enough money for something.
    /// </summary>
    public bool HasGte(CurrencyAndValue currencyAndValue)
    {
        return HasGte(currencyAndValue.value, currencyAndValue.currencyType);
    }

    public bool HasGte(BigDecimal amount, CurrencyType currencyType)
    {
        // A missing balance reads as zero, so zero or negative amounts always pass.
        return GetValue(currencyType).CompareTo(amount) >= 0;
    }
    
    /// <summary>
    /// Use this to determine if a user has enough money for something.
    /// </summary>
    public bool HasTotalEarnedGte(CurrencyAndValue currencyAndValue)
    {
        return HasTotalEarnedGte(currencyAndValue.value, currencyAndValue.currencyType);
    }

    public bool HasTotalEarnedGte(BigDecimal amount, CurrencyType currencyType)
    {
        return GetTotalEarnedValue(currencyType).CompareTo(amount) >= 0;
    }
    
    public void AddCurrency(CurrencyAndValue currencyAndValue)
    {
        AddCurrency(currencyAndValue.value, currencyAndValue.currencyType);
    }

    public void AddCurrency(BigDecimal amount, CurrencyType currencyType)
    {
        // Missing keys start at zero in both maps so += has a value to add to.
        if (!GlobalDataStore.ds.currencies.ContainsKey(currencyType))
        {
            GlobalDataStore.ds.currencies[currencyType] = 0;
        }
        if (!GlobalDataStore.ds.totalCurrencyEarnings.ContainsKey(currencyType))
        {
            GlobalDataStore.ds.totalCurrencyEarnings[currencyType] = 0;
        }
        GlobalDataStore.ds.currencies[currencyType] += amount;
        // Every add also raises the lifetime total, which MaybeSubtractCurrency never lowers.
        GlobalDataStore.ds.totalCurrencyEarnings[currencyType] += amount;
        // Listeners run after both maps are updated, so handlers read the new values.
        InvokeEventOnCurrencyChange(currencyType);
    }

    /// <summary>
    /// Will subtract values from the GlobalDataStore only when the user has enough money.
    /// USE THIS WHENEVER MONEY BEING SUBTRACTED.
    /// </summary>
    public bool MaybeSubtractCurrency(CurrencyAndValue currencyAndValue)
    {
        return MaybeSubtractCurrency(currencyAndValue.value, currencyAndValue.currencyType);
    }
    
    /// <summary>
    /// Will subtract values from the GlobalDataStore only when the user has enough money.
    /// USE THIS WHENEVER MONEY BEING SUBTRACTED.
    /// </summary>
    public bool MaybeSubtractCurrency(BigDecimal amount, CurrencyType currencyType)
    {
        // Checked first, so on a shortfall nothing changes and no event fires.
        if (!HasGte(amount, currencyType)) return false;
        
        if (!GlobalDataStore.ds.currencies.ContainsKey(currencyType))
        {
            GlobalDataStore.ds.currencies[currencyType] = 0;
        }
        GlobalDataStore.ds.currencies[currencyType] -= amount;
        InvokeEventOnCurrencyChange(currencyType);
        return true;
    }

    /// <summary>
    /// Use this to get the amount of currency the user has.
    /// </summary>
    public BigDecimal GetValue(CurrencyType currencyType)
    {
        if (!GlobalDataStore.ds.currencies.ContainsKey(currencyType)) return 0;
        else
            return GlobalDataStore.ds.currencies[currencyType];
    }
    
    /// <summary>
    /// Use this to get the amount of currency the user has ever gotten.
    /// </summary>
    public BigDecimal GetTotalEarnedValue(CurrencyType currencyType)
    {
        if (!GlobalDataStore.ds.totalCurrencyEarnings.ContainsKey(currencyType)) return 0;
        else
            return GlobalDataStore.ds.totalCurrencyEarnings[currencyType];
    }

    /// <summary>
    /// Delegates are immutable, so this is a snapshot: null with no subscribers, and blind to later
    /// subscriptions.
    /// </summary>
    public CurrencyChangedEvent GetCurrencyChangeEvent(CurrencyType currencyType)
    {
        switch (currencyType)
        {
            case CurrencyType.Coins:
                return OnCoinsChanged;
            case CurrencyType.PokerChips:
                return OnChipsChanged;
            case CurrencyType.Runes:
                return OnRunesChanged;
        }
        
        return null;
    }

    private void InvokeEventOnCurrencyChange(CurrencyType currencyType)
    {
        // Currency types not listed change their balance without any event.
        switch (currencyType)
        {
            case CurrencyType.Coins:
                OnCoinsChanged?.Invoke();
                break;
            case CurrencyType.PokerChips:
                OnChipsChanged?.Invoke();
                break;
            case CurrencyType.Runes:
                OnRunesChanged?.Invoke();
                break;
        }
    }
}
