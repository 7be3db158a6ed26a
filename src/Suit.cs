/// <summary>
/// Eight card suits, Club through Sword, written as integers by SuitFormatter.
/// </summary>
public enum Suit
{
    Club,
    Heart,
    Diamond,
    Spade,
    Baton,
    Cup,
    Coin,
    Sword
}
