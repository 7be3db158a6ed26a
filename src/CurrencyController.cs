/*
 * Shows one currency value as sprite-embedded text and redraws it whenever that currency or the
 * global data store changes. OnEnable subscribes to the change event that matches currencyType,
 * plus the data store event, and then draws once so the text is current at once. OnDisable removes
 * the same handlers. Values of currencyType outside the three cases subscribe only to the data
 * store event.
 */
using TMPro;
using UnityEngine;

/// <summary>
/// Minimal currency display that reads CurrencyManager values when changes fire
/// and renders sprite-embedded text via CurrencyManager helpers.
/// </summary>
public class CurrencyController : MonoBehaviour
{
    public TMP_Text currencyText;
    public CurrencyType currencyType;

    void OnEnable()
    {
        switch (currencyType)
        {
            case CurrencyType.Coins:
                CurrencyManager.Get().OnCoinsChanged += UpdateText;
                break;
            case CurrencyType.PokerChips:
                CurrencyManager.Get().OnChipsChanged += UpdateText;
                break;
            case CurrencyType.Runes:
                CurrencyManager.Get().OnRunesChanged += UpdateText;
                break;
        }

        GlobalDataStore.OnDataStoreChanged += UpdateText;
        // Draws at once, because no change event may fire until later.
        UpdateText();
    }

    /// <summary>
    /// Picks the event to leave by currencyType's current value, so it undoes OnEnable only if that
    /// value has not changed in between.
    /// </summary>
    void OnDisable()
    {
        switch (currencyType)
        {
            case CurrencyType.Coins:
                CurrencyManager.Get().OnCoinsChanged -= UpdateText;
                break;
            case CurrencyType.PokerChips:
                CurrencyManager.Get().OnChipsChanged -= UpdateText;
                break;
            case CurrencyType.Runes:
                CurrencyManager.Get().OnRunesChanged -= UpdateText;
                break;
        }

        GlobalDataStore.OnDataStoreChanged -= UpdateText;
    }

    /// <summary>
    /// The parameterless overload reads the current value from CurrencyManager itself.
    /// </summary>
    void UpdateText()
    {
        UpdateText(CurrencyManager.Get().GetValue(currencyType));
    }

    /// <summary>
    /// Formats the value it is given directly, without reading CurrencyManager again.
    /// </summary>
    void UpdateText(BigDecimal newValue)
    {
        currencyText.text = CurrencyManager.FormatCurrencyWithSprite(newValue, currencyType);
    }
}
