/*
 * Each frame, counts the global upgrades that can be bought and afforded right now and shows that
 * count on the button's label, badge and tint. Update passes the global container to
 * BindToUpgradeContainer, which gets the count from GetNumUpgradesAvailable.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class UpgradeContainerButton : MonoBehaviour
{
  public MButton button;

  void Update()
  {
    BindToUpgradeContainer(GlobalDataStore.ds.globalUpgrades);
  }

  void BindToUpgradeContainer(IUpgradeContainer upgradeContainer)
  {
    var numUpgradesAvailable = GetNumUpgradesAvailable(upgradeContainer);
    button.SetText("Upgrades (" + numUpgradesAvailable + ")");
    ColorBlock colors = button.colors;
    // With nothing available the normal color is near-opaque black (alpha 225); otherwise it is
    // fully transparent.
    colors.normalColor = numUpgradesAvailable == 0 ? new Color32(0, 0, 0, 225) : new Color32(0, 0, 0, 0);
    button.colors = colors;
    // A null badge is passed when the count is zero.
    button.SetBadge(numUpgradesAvailable == 0 ? null : numUpgradesAvailable.ToString());
  }

  int GetNumUpgradesAvailable(IUpgradeContainer upgradeContainer)
  {
    var upgrades = Upgrades.GetUpgrades(upgradeContainer.GetUpgradeType());
    var count = 0;
    foreach (var upgrade in upgrades)
    {
      // An upgrade counts only if it is buyable and the cost of one more level is affordable.
      if (HandsManager.Get().CanBuyUpgrade(upgrade.upgradeKey, upgradeContainer))
      {
        var newUpgradeCost = HandsManager.Get().GetNewUpgradeCost(upgrade.upgradeKey, upgradeContainer, 1);
        if (CurrencyManager.Get().HasGte(newUpgradeCost))
        {
          count++;
        }
      }
    }

    return count;
  }
}
