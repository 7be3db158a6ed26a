/// <summary>
/// Card power category: None, or melee, ranged or magic.
/// </summary>
public enum CardPowerType
{
    None,
    Melee,
    Ranged,
    Magic
}
