/// <summary>
/// Eight card rarity levels, listed from None through Eternal.
/// </summary>
public enum CardRarity
{
    None,
    Uncommon,
    Rare,
    Epic,
    Legendary,
    Mythic,
    Relic,
    Eternal
}
