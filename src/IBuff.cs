using System.Collections.Generic;

public interface IBuff
{
    BuffType BuffType { get; }
    double StartTime { get; }
    public bool IsExpired();
    public float GetDuration();
    public float GetBonusPercent(DamageType damageType);
    public string GetTooltipDescription(string localizationKey, int numStacks);
    
    // Called when buff hits max stacks and needs to "crack" (e.g. dealing burst damage)
    // Returns the threshold to check: e.g. 5 means "if stack count hits 5"
    public int GetCrackStackThreshold();
    
    // Handle the crack effect
    public void OnCrack(JokerCharacterManager owner, LinkedList<IBuff> stacks);
}

public interface IDoTBuff
{
    // Returns false if the DoT should be removed (e.g. expired).
    public bool TryApplyTick(JokerCharacterManager target);
}
