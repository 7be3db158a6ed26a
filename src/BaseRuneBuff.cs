/*
 * Abstract base for timed rune buffs. Subclasses supply the damage bonus, the duration and the
 * tooltip. By default the crack threshold is zero and cracking does nothing.
 */
using System.Collections.Generic;

using UnityEngine.Assertions;

public abstract class BaseRuneBuff : IBuff
{
    public BuffType BuffType { get; }
    public double StartTime { get; }
    public abstract float GetBonusPercent(DamageType damageType);
    public abstract float GetDuration();
    public abstract string GetTooltipDescription(string localizationKey, int numStacks);

    protected BaseRuneBuff(BuffType buffType, double startTime)
    {
        BuffType = buffType;
        StartTime = startTime;
    }

    public virtual bool IsExpired()
    {
        // Expiry is inclusive. A buff started at 5 with duration 10 counts as expired from elapsed
        // game time 15 onward.
        return GlobalDataStore.ds.elapsedGameTime >= StartTime + GetDuration();
    }

    public virtual int GetCrackStackThreshold()
    {
        return 0;
    }

    public virtual void OnCrack(JokerCharacterManager owner, LinkedList<IBuff> stacks)
    {
    }
}
