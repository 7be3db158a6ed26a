/*
 * Shows or hides the expedition and view-deck buttons according to unlocked upgrades. It
 * recomputes whenever upgrades or the data store change, and keeps the expedition button bound to
 * the first hand while that button is visible.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GlobalActionsManager : MonoBehaviour {
    public ExpeditionButton expeditionButton;
    public MButton viewDeckButton;

    private void OnEnable() {
        HandsManager.Get().OnUpgradesChanged += UpdateVisibility;
        GlobalDataStore.OnDataStoreChanged += UpdateVisibility;
        // Refreshes immediately so the buttons match the current state without waiting for the
        // next change event.
        UpdateVisibility();
    }

    private void OnDisable() {
        HandsManager.Get().OnUpgradesChanged -= UpdateVisibility;
        GlobalDataStore.OnDataStoreChanged -= UpdateVisibility;
    }

    private void UpdateVisibility() {
        bool hasUnlockedExpeditionsAscension = GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockGlobalExpeditions);
        bool hasDiscover = GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.DiscoverExpeditionUnlock);
        bool hasDestroy = GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.DestroyExpeditionUnlock);
        bool hasMerge = GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey.MergeExpeditionUnlock);

        bool hasUpgrade = GlobalDataStore.ds.runeUpgrades.HasUpgrade(UpgradeKey.UpgradeExpeditionUnlock);

        // The ascension unlock gates both buttons. The expedition button also needs at least one
        // of four expedition unlocks, and the upgrade unlock among them is read from rune
        // upgrades, not global ones.
        expeditionButton.gameObject.SetActive(
            hasUnlockedExpeditionsAscension && (hasDiscover || hasDestroy || hasMerge || hasUpgrade));

        viewDeckButton.gameObject.SetActive(hasUnlockedExpeditionsAscension &&
                                            GlobalDataStore.ds.globalUpgrades.HasUpgrade(UpgradeKey
                                                .ViewDeckUnlock));

        // Clearing first matters because this runs on every change event, and adding again would
        // stack duplicate click handlers.
        viewDeckButton.onClick.RemoveAllListeners();
        viewDeckButton.onClick.AddListener(() => {
            DeckViewerController.instance.Bind(GlobalDataStore.ds.hands[0].deck);
            DeckViewerController.instance.gameObject.SetActive(true);
        });
    }

    private void Update() {
        if (!expeditionButton.gameObject.activeInHierarchy) {
            return;
        }

        expeditionButton.Bind(GlobalDataStore.ds.hands[0]);
    }
}
