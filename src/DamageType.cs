/// <summary>
/// Three damage categories, passed to buffs when they compute bonus percentages.
/// </summary>
public enum DamageType
{
    Melee,
    Ranged,
    Magic,
}
