/*
 * Small value types: a time-mode choice, last-played timing data, and a currency-and-amount pair
 * serialized with MessagePack keys 0 and 1.
 */
using MessagePack;
using UnityEngine;

public enum TimeMode {
    Delta,
    UnscaledDelta,
}

public struct LastPlayedData {
    public float playTime;
    public float pitch;
}

[MessagePackObject]
public struct CurrencyAndValue {
    [Key(0)] public CurrencyType currencyType;
    [Key(1)] public BigDecimal value;
}

public enum CurrencyType {
    Coins,
    PokerChips,
    Runes
}
