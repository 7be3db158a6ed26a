/// <summary>
/// Categories a hand can be classified as: standard poker hands plus six- and seven-card straights,
/// flushes and of-a-kinds, pair and triple combinations, and three- and four-card straights and
/// flushes.
/// </summary>
public enum HandType
{
    None,
    HighCard,
    Pair,
    TwoPair,           // AABB / AABBC
    ThreeOfAKind,
    Straight,
    Flush,
    FullHouse,
    FourOfAKind,
    StraightFlush,
    RoyalFlush,
    Straight6,
    Straight7,
    Flush6,
    Flush7,
    FiveOfAKind,
    SixOfAKind,
    SevenOfAKind,
    StraightFlush6,
    StraightFlush7,
    ThreePairs,         // AABBCC
    TwoThreeOfAKinds,   // AAABBB
    FullerHouse,        // AAABBBCCC
    Straight4,
    Straight3,
    Flush4,
    Flush3
}
