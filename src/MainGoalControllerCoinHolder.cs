/*
 * Shows the current coin balance and lifetime earned coins. The lifetime line includes a 1e9 goal
 * until the FirstGoal dialog has been seen. It also drops physical coins into a holder in
 * proportion to progress toward that goal, up to maxCoins. New coins are queued through a
 * TaskQueue that spawns them 0.2 seconds apart. Each spawned coin waits 5 seconds, then passes the
 * oldest queued Rigidbody to Destroy if more than 20 are queued. Updates run on enable and on
 * coin, data store and locale changes.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.Pool;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class MainGoalControllerCoinHolder : MonoBehaviour
{
    public Transform coinSpawnPoint;
    public GameObject coinPrefab;
    public int maxCoins = 100;

    public TMP_Text currentText;
    public TMP_Text totalText;
    
    /// <summary>
    /// Counts coins scheduled so far. It is raised before they spawn and is never lowered in this
    /// class, even when rigidbodies are destroyed.
    /// </summary>
    private int curNumCoins = 0;
    
    public static readonly BigDecimal GOAL = 1e9;

    private void OnEnable()
    {
        CurrencyManager.Get().OnCoinsChanged += UpdateText;
        GlobalDataStore.OnDataStoreChanged += UpdateText;
        LocalizationSettings.SelectedLocaleChanged += OnLocaleChange;
        UpdateText();
    }
    
    private void OnLocaleChange(UnityEngine.Localization.Locale locale)
    {
        UpdateText();
    }

    private void OnDisable()
    {
        CurrencyManager.Get().OnCoinsChanged -= UpdateText;
        GlobalDataStore.OnDataStoreChanged -= UpdateText;
        LocalizationSettings.SelectedLocaleChanged -= OnLocaleChange;
    }

    /// <summary>
    /// The balance shown comes from the argument, but lifetime progress is always read from
    /// CurrencyManager.
    /// </summary>
    private void UpdateText(BigDecimal newCoinAmount)
    {
        var curTotal = CurrencyManager.Get().GetTotalEarnedValue(CurrencyType.Coins);
        var moneyString = CurrencyManager.FormatCurrencyWithSprite(newCoinAmount, CurrencyType.Coins);
        currentText.text = LocalizationHelper.GetLocalizedString("MAIN_GOAL_CURRENT_LINE", moneyString);
        var curTotalStr = NumberFormatter.FormatBigInteger(curTotal);
        if (GlobalDataStore.ds.seenDialogs.Contains(CharacterDialogKey.FirstGoal))
        {
            totalText.text = LocalizationHelper.GetLocalizedString("MAIN_GOAL_TOTAL_LINE_NO_GOAL", curTotalStr);
        }
        else
        {
            totalText.text = LocalizationHelper.GetLocalizedString("MAIN_GOAL_TOTAL_LINE", curTotalStr,
                NumberFormatter.FormatBigInteger(GOAL));
        }
        
        MaybeAddCoin(curTotal);
    }

    private void UpdateText()
    {
        UpdateText(CurrencyManager.Get().GetValue(CurrencyType.Coins));
    }

    private readonly TaskQueue spawnCoinTaskQueue = new();

    /// <summary>
    /// Example: with maxCoins 100 and 2.5e8 lifetime coins, the target is floor(0.25 × 100) = 25;
    /// if 20 already exist, 5 are queued. Clamp01 stops the target at 100 once the goal is passed.
    /// </summary>
    private void MaybeAddCoin(BigDecimal curTotal)
    {
        var maxCoinsAtPoint = Mathf.FloorToInt(Mathf.Clamp01((float) (curTotal / GOAL)) * maxCoins);
        var numNewCoins = maxCoinsAtPoint - curNumCoins;
        if (numNewCoins <= 0)
        {
            return;
        }

        // Counting the coins before the task runs keeps overlapping updates from scheduling the
        // same coins twice.
        curNumCoins += numNewCoins;
        spawnCoinTaskQueue.Enqueue(async () =>
        {
            for (var i = 0; i < numNewCoins; i++)
            {
                // SpawnCoin is async void and is not awaited, so its own 5-second wait runs
                // independently of this loop.
                SpawnCoin();
                await Awaitable.WaitForSecondsAsync(.2f);
            }

            return true; 
        });
    }

    private readonly Queue<Rigidbody> coinRigidbodies = new();

    private async void SpawnCoin()
    {
        // Unity's null check here is true for a destroyed object, which covers the component being
        // destroyed during a pending task or wait.
        if (this == null)
        {
            return;
        }
        var curCoin = Instantiate(coinPrefab, coinSpawnPoint.position, coinSpawnPoint.rotation, transform)
            .GetComponent<Rigidbody>();
        coinRigidbodies.Enqueue(curCoin);
        await Awaitable.WaitForSecondsAsync(5);
        if (this == null)
        {
            return;
        }

        // Keeps at most about 20 tracked coins; each spawn removes at most one old entry.
        if (coinRigidbodies.Count > 20)
        {
            Destroy(coinRigidbodies.Dequeue());
        }
    }
}
