using System;
using TMPro;
using UnityEngine;

/// <summary>
/// One slot of the joker shop: the joker on offer, its tooltip and its price. A click on the slot's
/// button raises OnClick.
/// </summary>
public class JokerControllerShopContainer : MonoBehaviour
{
    public JokerController jokerController;
    public MButton button;
    public TMP_Text priceText;

    public event Action OnClick;

    private void Awake()
    {
        button.onClick.AddListener(() => OnClick?.Invoke());
    }

    public void Bind(JokerType jokerType, IDataStoreJokerStoredData jokerData)
    {
        IJoker joker = Jokers.GetJoker(jokerType);
        jokerController.Bind(joker);
        button.SetTooltip(JokerControllerHandContainer.GetTooltipText(joker, jokerData));
        priceText.text = CurrencyManager.FormatCurrencyWithSprite(JokerShopManager.Get().GetBuyJokerCost());
    }
}
