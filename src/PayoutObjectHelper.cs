/*
 * Holds the per-type payout and auto-interact settings and turns them into coin amounts and
 * speeds. Overloads go from a type to its table entry, and then to upgrade levels read from
 * GlobalDataStore. A type missing from the table gives a speed of 0 and a payout of 0, and spawns
 * no VFX. MaybeTriggerPayout spawns a coin blast only when the computed amount is nonzero. Callers
 * read the auto speed in their own way: GlobeController uses it as a target spin speed,
 * HornController as seconds between plays.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PayoutObject
{
    public PayoutObjectType payoutObjectType;
    public Transform payoutLocation;
}

[Serializable]
public class PayoutData
{
    public BigDecimal basePayoutAmount;
    public float baseAutoInteractSpeed;
    public float autoInteractLinearPercentPerUpgradeLevel;
}

public class PayoutObjectHelper
{
    /// <summary>
    /// Baked-in table keyed by type; the computed speeds are Planetarium 13.5, Darts 12 and
    /// CrystalBall 18.
    /// </summary>
    private static readonly Dictionary<PayoutObjectType, PayoutData> PAYOUT_DATA = new Dictionary<PayoutObjectType, PayoutData>()
    {
        // Scaling split total: 2x
        { PayoutObjectType.Globe, new PayoutData()
        {
            basePayoutAmount = 2500,
            baseAutoInteractSpeed = 72,
            autoInteractLinearPercentPerUpgradeLevel = 1f,
        }},
        
        // Scaling split total: 3x
        { PayoutObjectType.Mask, new PayoutData()
        {
            basePayoutAmount = 52000,
            baseAutoInteractSpeed = 10,
            autoInteractLinearPercentPerUpgradeLevel = -0.02f,
        }},
        
        // Scaling split total: 2x
        { PayoutObjectType.JackInABox, new PayoutData()
        {
            basePayoutAmount = 240000,
            baseAutoInteractSpeed = 9,
            autoInteractLinearPercentPerUpgradeLevel = 1f,
        }},
        
        // Scaling split total: 3x
        { PayoutObjectType.Birdhouse, new PayoutData()
        {
            basePayoutAmount = 60000,
            baseAutoInteractSpeed = 12,
            autoInteractLinearPercentPerUpgradeLevel = -0.025f,
        }},
        
        // Scaling split total: 3x
        { PayoutObjectType.Horn, new PayoutData()
        {
            basePayoutAmount = 10000,
            baseAutoInteractSpeed = 5,
            autoInteractLinearPercentPerUpgradeLevel = -0.04f,
        }},
        
        // Scaling split total: 2x
        { PayoutObjectType.Planetarium, new PayoutData()
        {
            basePayoutAmount = 13333,
            baseAutoInteractSpeed = (9f + 9f / 2f),
            autoInteractLinearPercentPerUpgradeLevel = 1f,
        }},
        
        // Scaling split total: 2x
        { PayoutObjectType.Monkey, new PayoutData()
        {
            basePayoutAmount = 110000,
            baseAutoInteractSpeed = 18,
            autoInteractLinearPercentPerUpgradeLevel = -0.02f,
        }},
        
        // Scaling split total: 2x
        { PayoutObjectType.Darts, new PayoutData()
        {
            basePayoutAmount = 60000,
            baseAutoInteractSpeed = (8f + 16f) / 2f,
            autoInteractLinearPercentPerUpgradeLevel = -0.025f,
        }},
        
        // Scaling split total: 3x
        { PayoutObjectType.Confetti, new PayoutData()
        {
            basePayoutAmount = 20000,
            baseAutoInteractSpeed = 5f,
            autoInteractLinearPercentPerUpgradeLevel = -0.03f,
        }},
        
        // Scaling split total: 2x
        { PayoutObjectType.CrystalBall, new PayoutData()
        {
            basePayoutAmount = 10000,
            baseAutoInteractSpeed = (9f + 27f) / 2f,
            autoInteractLinearPercentPerUpgradeLevel = 1f,
        }},
    };

    public static float GetAutoInteractSpeed(PayoutObjectType payoutObjectType)
    {
        if (!PAYOUT_DATA.ContainsKey(payoutObjectType))
        {
            return 0;
        }

        return GetAutoInteractSpeed(PAYOUT_DATA[payoutObjectType]);
    }
    
    public static float GetAutoInteractSpeed(PayoutObjectType payoutObjectType, int upgradeLevel)
    {
        if (!PAYOUT_DATA.ContainsKey(payoutObjectType))
        {
            return 0;
        }

        return GetAutoInteractSpeed(PAYOUT_DATA[payoutObjectType], upgradeLevel);
    }

    public static float GetAutoSpeedMultiplier(int upgradeLevel)
    {
        // A linear step per level: level 4 gives 0.2.
        return upgradeLevel * 0.05f;
    }

    public static float GetAutoInteractSpeed(PayoutData payoutData)
    {
        // Uses the ObjectAutoSpeed level from global upgrades.
        int upgradeLevel = GlobalDataStore.ds.globalUpgrades.GetUpgradeLevel(UpgradeKey.ObjectAutoSpeed);

        return GetAutoInteractSpeed(payoutData, upgradeLevel);
    }
    
    public static float GetAutoInteractSpeed(PayoutData payoutData, int upgradeLevel)
    {
        // Level 0 means auto-interact is not unlocked, so the speed is 0.
        if (upgradeLevel == 0)
        {
            return 0;
        }
        
        // Level 1 gives the base speed, and each later level adds the percent of the base. Globe
        // with percent 1 at level 3 gives 72 × 3 = 216; Mask with −0.02 at level 11 gives 10 × 0.8
        // = 8.
        return payoutData.baseAutoInteractSpeed * (1 + payoutData.autoInteractLinearPercentPerUpgradeLevel * (upgradeLevel - 1));
    }

    public static float GetPayoutMultiplier(int upgradeLevel)
    {
        // The ascension unlock adds a flat 1: level 0 with the unlock gives 1, and without it
        // gives 0, which means no payout.
        return upgradeLevel + (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.ObjectPayoutUnlock) ? 1 : 0);
    }

    public static float GetPayoutMultiplier()
    {
        return GetPayoutMultiplier(GlobalDataStore.ds.globalUpgrades.GetUpgradeLevel(UpgradeKey.ObjectPayout));
    }

    public static BigDecimal GetPayoutAmount(PayoutObjectType payoutObjectType)
    {
        if (!PAYOUT_DATA.ContainsKey(payoutObjectType))
        {
            return 0;
        }

        return GetPayoutAmount(PAYOUT_DATA[payoutObjectType]);
    }

    public static BigDecimal GetPayoutAmount(PayoutData payoutData)
    {
        // For Globe at multiplier 3 with an ascension coin multiplier of 1: 2500 × 3 × 1 × 0.1 =
        // 750.
        return payoutData.basePayoutAmount * GetPayoutMultiplier() * AscensionManager.GetCurrentAscensionCoinMultiplier() * 0.1f;
    }

    public static void MaybeTriggerPayout(PayoutObject payoutObject, float multiplier = 1)
    {
        MaybeTriggerPayout(payoutObject.payoutObjectType, payoutObject.payoutLocation, multiplier);
    }
    
    public static void MaybeTriggerPayout(PayoutObjectType objectType, Transform spawnLocation, float multiplier = 1)
    {
        if (!PAYOUT_DATA.ContainsKey(objectType))
        {
            return;
        }
        
        MaybeTriggerPayout(PAYOUT_DATA[objectType], spawnLocation, multiplier);
    }

    public static void MaybeTriggerPayout(PayoutData data, Transform spawnLocation, float multiplier = 1)
    {
        // The zero check uses the amount before the caller's multiplier, which is applied only
        // when the VFX is spawned.
        if (data == null || GetPayoutAmount(data) == 0)
        {
            return;
        }
        
        VfxManager.instance.SpawnCoinBlastVfxWithPayout(spawnLocation.position,
            GetPayoutAmount(data) * multiplier,
            true);
    }
}
