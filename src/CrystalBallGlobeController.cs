/*
 * A globe whose full rotation rolls a new card and shows it. When the CrystalBallCardPayout
 * upgrade is owned, the payout for that rotation is scaled by the rolled card's scores. The rotate
 * flag is cleared while the card is rolled and bound, then set again along with a reset rotation
 * counter.
 */
using UnityEngine;

public class CrystalBallGlobeController : GlobeController
{
    public CardController cardController;
    private Card rolledCard;

    protected override void DoMaxRotationEvent(RotatorController rotator)
    {
        if (!rotator.canRotate)
        {
            return;
        }
        rotator.canRotate = false;
        rolledCard = ExpeditionManager.RollCard();
        cardController.Bind(rolledCard, null, 0, 0);

        rotator.currentRotationSinceLastTrigger = 0;
        rotator.canRotate = true;
    }

    protected override void EarnMoneyOnMaxRotation(RotatorController rotator)
    {
        PayoutObjectHelper.MaybeTriggerPayout(rotator.payoutObject, GetMultiplier(rolledCard));
    }

    private float GetMultiplier(Card card)
    {
        // With no upgrade level the payout is unscaled. Otherwise the multiplier is the product of
        // rarity, suit and value scores, read from the card stored by the latest
        // DoMaxRotationEvent, so a roll must have happened first.
        if (GlobalDataStore.ds.globalUpgrades.GetUpgradeLevel(UpgradeKey.CrystalBallCardPayout) <= 0)
        {
            return 1f;
        }
        return HandEvaluator.GetRarityMultiplier(card.Rarity) * HandEvaluator.GetSuitScore(card) * HandEvaluator.GetValueScore(card);
    }
}
