using TMPro;
using UnityEngine;

/// <summary>
/// Shows one upgrade of one upgrade container: its name, level, tooltip and the cost of the next
/// level. A click buys that level. Whether it can be bought is checked every frame, since the wallet
/// changes all the time.
/// </summary>
public class UpgradeButton : MonoBehaviour
{
    public MButton button;
    public TMP_Text nameText;
    public TMP_Text levelText;
    public TMP_Text costText;

    private UpgradeKey upgradeKey;
    private IUpgradeContainer upgradeContainer;

    private void Awake()
    {
        button.onClick.AddListener(OnClick);
    }

    public void Bind(UpgradeKey upgradeKey, IUpgradeContainer upgradeContainer)
    {
        this.upgradeKey = upgradeKey;
        this.upgradeContainer = upgradeContainer;

        Upgrade upgrade = Upgrades.Get(upgradeKey);
        int level = upgradeContainer.GetUpgradeLevel(upgradeKey);
        int maxLevel = upgrade.maxLevel(GlobalDataStore.ds.globalUpgrades);
        bool isMaxed = level >= maxLevel;

        nameText.text = upgrade.name.GetLocalizedString();
        levelText.text = level + "/" + maxLevel;
        costText.text = CurrencyManager.FormatCurrencyWithSprite(HandsManager.Get().GetNewUpgradeCost(upgradeKey, upgradeContainer));
        // A maxed upgrade has no next level to pay for.
        costText.gameObject.SetActive(!isMaxed);
        // The tooltip tells what the level this button buys gives; at max level, what the last one gave.
        button.SetTooltip(new TooltipConfig
        {
            title = nameText.text,
            text = upgrade.tooltip(HandsManager.Get().GetUpgradeLevel(upgradeKey, upgradeContainer))
        });
        UpdateInteractable();
    }

    private void Update()
    {
        if (upgradeContainer == null)
        {
            return;
        }

        UpdateInteractable();
    }

    private void UpdateInteractable()
    {
        button.interactable = HandsManager.Get().CanBuyUpgrade(upgradeKey, upgradeContainer) &&
                              CurrencyManager.Get().HasGte(HandsManager.Get().GetNewUpgradeCost(upgradeKey, upgradeContainer));
    }

    private void OnClick()
    {
        if (HandsManager.Get().MaybeBuyUpgrade(upgradeKey, upgradeContainer))
        {
            Bind(upgradeKey, upgradeContainer);
        }
    }
}
