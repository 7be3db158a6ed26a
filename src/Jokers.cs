/*
 * Holds a fixed, shared table from each JokerType to a preconfigured IJoker instance, plus the
 * predicates that many of those jokers use to decide whether they apply to a hand. GetJoker is the
 * lookup entry point and returns a shared no-op instance for any type missing from the table. The
 * predicates read an EvaluationResult in one of two ways: some inspect the integer part of the
 * score, which GetIntegerPart derives from a BigDecimal mantissa and exponent, and the rest walk
 * the involved cards. The table is built once when the class is first used, and every lookup
 * returns the same instances.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

public class Jokers
{
    /// <summary>
    /// The key is repeated as the first constructor argument of each entry, so keep the two in step
    /// when adding a joker. A duplicate key makes the collection initializer's Add throw while the
    /// class initializes, so every later access to Jokers fails. The multiplier entries that pass
    /// `_ =&gt; true` apply to every hand. The high-card entry checks only handType. The buffet and
    /// storm entries need strictly more than 26 value options and more than 8 suit options.
    /// </summary>
    public static readonly Dictionary<JokerType, IJoker> JOKERS = new Dictionary<JokerType, IJoker> {
        { JokerType.JokerStraight4, new UnlockNewHandTypeJoker(JokerType.JokerStraight4, JokerGeneralType.UnlockNewHandType, CardRarity.Epic, "JOKER_NAME_STRAIGHT4", "JOKER_TOOLTIP_STRAIGHT4", HandType.Straight4, new HashSet<HandType>{HandType.Straight4, HandType.Straight3, HandType.Straight, HandType.Straight6, HandType.Straight7}, 5.0f) },
        { JokerType.JokerStraight3, new UnlockNewHandTypeJoker(JokerType.JokerStraight3, JokerGeneralType.UnlockNewHandType, CardRarity.Legendary, "JOKER_NAME_STRAIGHT3", "JOKER_TOOLTIP_STRAIGHT3", HandType.Straight3, new HashSet<HandType>{HandType.Straight4, HandType.Straight3, HandType.Straight, HandType.Straight6, HandType.Straight7}, 10.0f) },
        { JokerType.JokerFlush4, new UnlockNewHandTypeJoker(JokerType.JokerFlush4, JokerGeneralType.UnlockNewHandType, CardRarity.Epic, "JOKER_NAME_FLUSH4", "JOKER_TOOLTIP_FLUSH4", HandType.Flush4, new HashSet<HandType>{HandType.Flush4, HandType.Flush3, HandType.Flush, HandType.Flush6, HandType.Flush7}, 5.0f) },
        { JokerType.JokerFlush3, new UnlockNewHandTypeJoker(JokerType.JokerFlush3, JokerGeneralType.UnlockNewHandType, CardRarity.Legendary, "JOKER_NAME_FLUSH3", "JOKER_TOOLTIP_FLUSH3", HandType.Flush3, new HashSet<HandType>{HandType.Flush4, HandType.Flush3, HandType.Flush, HandType.Flush6, HandType.Flush7}, 10.0f) },
        { JokerType.CommunityAceHeart, new CommunityCardJoker(JokerType.CommunityAceHeart, JokerGeneralType.CommunityCard, CardRarity.Rare, "JOKER_NAME_COMMUNITY_ACE_HEART", "JOKER_TOOLTIP_COMMUNITY_CARD", new Card { Value = new List<Value>{Value.Ace}, Suit = new List<Suit>{Suit.Heart}, Rarity = CardRarity.None}) },
        { JokerType.CommunityKingSpade, new CommunityCardJoker(JokerType.CommunityKingSpade, JokerGeneralType.CommunityCard, CardRarity.Rare, "JOKER_NAME_COMMUNITY_KING_SPADE", "JOKER_TOOLTIP_COMMUNITY_CARD", new Card { Value = new List<Value>{Value.King}, Suit = new List<Suit>{Suit.Spade}, Rarity = CardRarity.None}) },
        { JokerType.CommunityQueenDiamond, new CommunityCardJoker(JokerType.CommunityQueenDiamond, JokerGeneralType.CommunityCard, CardRarity.Rare, "JOKER_NAME_COMMUNITY_QUEEN_DIAMOND", "JOKER_TOOLTIP_COMMUNITY_CARD", new Card { Value = new List<Value>{Value.Queen}, Suit = new List<Suit>{Suit.Diamond}, Rarity = CardRarity.None}) },
        { JokerType.CommunityJackClub, new CommunityCardJoker(JokerType.CommunityJackClub, JokerGeneralType.CommunityCard, CardRarity.Rare, "JOKER_NAME_COMMUNITY_JACK_CLUB", "JOKER_TOOLTIP_COMMUNITY_CARD", new Card { Value = new List<Value>{Value.Jack}, Suit = new List<Suit>{Suit.Club}, Rarity = CardRarity.None}) },
        { JokerType.CommunityTenHeart, new CommunityCardJoker(JokerType.CommunityTenHeart, JokerGeneralType.CommunityCard, CardRarity.Rare, "JOKER_NAME_COMMUNITY_TEN_HEART", "JOKER_TOOLTIP_COMMUNITY_CARD", new Card { Value = new List<Value>{Value.Ten}, Suit = new List<Suit>{Suit.Heart}, Rarity = CardRarity.None}) },
        { JokerType.CommunityNineSpade, new CommunityCardJoker(JokerType.CommunityNineSpade, JokerGeneralType.CommunityCard, CardRarity.Rare, "JOKER_NAME_COMMUNITY_NINE_SPADE", "JOKER_TOOLTIP_COMMUNITY_CARD", new Card { Value = new List<Value>{Value.Nine}, Suit = new List<Suit>{Suit.Spade}, Rarity = CardRarity.None}) },
        { JokerType.CommunityEightDiamond, new CommunityCardJoker(JokerType.CommunityEightDiamond, JokerGeneralType.CommunityCard, CardRarity.Rare, "JOKER_NAME_COMMUNITY_EIGHT_DIAMOND", "JOKER_TOOLTIP_COMMUNITY_CARD", new Card { Value = new List<Value>{Value.Eight}, Suit = new List<Suit>{Suit.Diamond}, Rarity = CardRarity.None}) },
        { JokerType.CommunitySevenClub, new CommunityCardJoker(JokerType.CommunitySevenClub, JokerGeneralType.CommunityCard, CardRarity.Rare, "JOKER_NAME_COMMUNITY_SEVEN_CLUB", "JOKER_TOOLTIP_COMMUNITY_CARD", new Card { Value = new List<Value>{Value.Seven}, Suit = new List<Suit>{Suit.Club}, Rarity = CardRarity.None}) },
        { JokerType.CommunitySixHeart, new CommunityCardJoker(JokerType.CommunitySixHeart, JokerGeneralType.CommunityCard, CardRarity.Rare, "JOKER_NAME_COMMUNITY_SIX_HEART", "JOKER_TOOLTIP_COMMUNITY_CARD", new Card { Value = new List<Value>{Value.Six}, Suit = new List<Suit>{Suit.Heart}, Rarity = CardRarity.None}) },
        { JokerType.CommunityFiveSpade, new CommunityCardJoker(JokerType.CommunityFiveSpade, JokerGeneralType.CommunityCard, CardRarity.Rare, "JOKER_NAME_COMMUNITY_FIVE_SPADE", "JOKER_TOOLTIP_COMMUNITY_CARD", new Card { Value = new List<Value>{Value.Five}, Suit = new List<Suit>{Suit.Spade}, Rarity = CardRarity.None}) },
        { JokerType.CommunityFourDiamond, new CommunityCardJoker(JokerType.CommunityFourDiamond, JokerGeneralType.CommunityCard, CardRarity.Rare, "JOKER_NAME_COMMUNITY_FOUR_DIAMOND", "JOKER_TOOLTIP_COMMUNITY_CARD", new Card { Value = new List<Value>{Value.Four}, Suit = new List<Suit>{Suit.Diamond}, Rarity = CardRarity.None}) },
        { JokerType.CommunityThreeClub, new CommunityCardJoker(JokerType.CommunityThreeClub, JokerGeneralType.CommunityCard, CardRarity.Rare, "JOKER_NAME_COMMUNITY_THREE_CLUB", "JOKER_TOOLTIP_COMMUNITY_CARD", new Card { Value = new List<Value>{Value.Three}, Suit = new List<Suit>{Suit.Club}, Rarity = CardRarity.None}) },
        { JokerType.CommunityTwoHeart, new CommunityCardJoker(JokerType.CommunityTwoHeart, JokerGeneralType.CommunityCard, CardRarity.Rare, "JOKER_NAME_COMMUNITY_TWO_HEART", "JOKER_TOOLTIP_COMMUNITY_CARD", new Card { Value = new List<Value>{Value.Two}, Suit = new List<Suit>{Suit.Heart}, Rarity = CardRarity.None}) },
        { JokerType.CommunityBetaBaton, new CommunityCardJoker(JokerType.CommunityBetaBaton, JokerGeneralType.CommunityCard, CardRarity.Epic, "JOKER_NAME_COMMUNITY_BETA_BATON", "JOKER_TOOLTIP_COMMUNITY_CARD", new Card { Value = new List<Value>{Value.Beta}, Suit = new List<Suit>{Suit.Baton}, Rarity = CardRarity.None}) },
        { JokerType.CommunityCopyrightCup, new CommunityCardJoker(JokerType.CommunityCopyrightCup, JokerGeneralType.CommunityCard, CardRarity.Epic, "JOKER_NAME_COMMUNITY_COPYRIGHT_CUP", "JOKER_TOOLTIP_COMMUNITY_CARD", new Card { Value = new List<Value>{Value.Copyright}, Suit = new List<Suit>{Suit.Cup}, Rarity = CardRarity.None}) },
        { JokerType.CommunityDCoin, new CommunityCardJoker(JokerType.CommunityDCoin, JokerGeneralType.CommunityCard, CardRarity.Epic, "JOKER_NAME_COMMUNITY_D_COIN", "JOKER_TOOLTIP_COMMUNITY_CARD", new Card { Value = new List<Value>{Value.d}, Suit = new List<Suit>{Suit.Coin}, Rarity = CardRarity.None}) },
        { JokerType.CommunityUpperDSword, new CommunityCardJoker(JokerType.CommunityUpperDSword, JokerGeneralType.CommunityCard, CardRarity.Epic, "JOKER_NAME_COMMUNITY_UPPERD_SWORD", "JOKER_TOOLTIP_COMMUNITY_CARD", new Card { Value = new List<Value>{Value.D}, Suit = new List<Suit>{Suit.Sword}, Rarity = CardRarity.None}) },
        { JokerType.CommunityAEBaton, new CommunityCardJoker(JokerType.CommunityAEBaton, JokerGeneralType.CommunityCard, CardRarity.Epic, "JOKER_NAME_COMMUNITY_AE_BATON", "JOKER_TOOLTIP_COMMUNITY_CARD", new Card { Value = new List<Value>{Value.AE}, Suit = new List<Suit>{Suit.Baton}, Rarity = CardRarity.None}) },
        { JokerType.CommunityPCup, new CommunityCardJoker(JokerType.CommunityPCup, JokerGeneralType.CommunityCard, CardRarity.Epic, "JOKER_NAME_COMMUNITY_P_CUP", "JOKER_TOOLTIP_COMMUNITY_CARD", new Card { Value = new List<Value>{Value.P}, Suit = new List<Suit>{Suit.Cup}, Rarity = CardRarity.None}) },
        { JokerType.CommunitySCoin, new CommunityCardJoker(JokerType.CommunitySCoin, JokerGeneralType.CommunityCard, CardRarity.Epic, "JOKER_NAME_COMMUNITY_S_COIN", "JOKER_TOOLTIP_COMMUNITY_CARD", new Card { Value = new List<Value>{Value.S}, Suit = new List<Suit>{Suit.Coin}, Rarity = CardRarity.None}) },
        { JokerType.CommunityThetaSword, new CommunityCardJoker(JokerType.CommunityThetaSword, JokerGeneralType.CommunityCard, CardRarity.Epic, "JOKER_NAME_COMMUNITY_THETA_SWORD", "JOKER_TOOLTIP_COMMUNITY_CARD", new Card { Value = new List<Value>{Value.Theta}, Suit = new List<Suit>{Suit.Sword}, Rarity = CardRarity.None}) },
        { JokerType.CommunityQuestionMarkBaton, new CommunityCardJoker(JokerType.CommunityQuestionMarkBaton, JokerGeneralType.CommunityCard, CardRarity.Epic, "JOKER_NAME_COMMUNITY_QUESTIONMARK_BATON", "JOKER_TOOLTIP_COMMUNITY_CARD", new Card { Value = new List<Value>{Value.QuestionMark}, Suit = new List<Suit>{Suit.Baton}, Rarity = CardRarity.None}) },
        { JokerType.StreakMultiplier, new StreakBonusJoker(JokerType.StreakMultiplier, JokerGeneralType.StreakMultiplier, CardRarity.Legendary, "JOKER_NAME_STREAK_MULTIPLIER", "JOKER_TOOLTIP_STREAK_MULTIPLIER", 5.0f, 8) },
        { JokerType.IncrementalBonusHighCard, new IncrementalBonusJoker(JokerType.IncrementalBonusHighCard, JokerGeneralType.IncrementalBonus, CardRarity.Legendary, "JOKER_NAME_INCREMENTAL_HIGH_CARD", "JOKER_TOOLTIP_INCREMENTAL_HAND_TYPE", HandType.HighCard, 0.5f, 0.5f, 5000) },
        { JokerType.IncrementalBonusPair, new IncrementalBonusJoker(JokerType.IncrementalBonusPair, JokerGeneralType.IncrementalBonus, CardRarity.Legendary, "JOKER_NAME_INCREMENTAL_PAIR", "JOKER_TOOLTIP_INCREMENTAL_HAND_TYPE", HandType.Pair, 0.5f, 0.5f, 5000) },
        { JokerType.IncrementalBonusTwoPair, new IncrementalBonusJoker(JokerType.IncrementalBonusTwoPair, JokerGeneralType.IncrementalBonus, CardRarity.Legendary, "JOKER_NAME_INCREMENTAL_TWO_PAIR", "JOKER_TOOLTIP_INCREMENTAL_HAND_TYPE", HandType.TwoPair, 0.5f, 0.5f, 5000) },
        { JokerType.IncrementalBonusThreeOfAKind, new IncrementalBonusJoker(JokerType.IncrementalBonusThreeOfAKind, JokerGeneralType.IncrementalBonus, CardRarity.Legendary, "JOKER_NAME_INCREMENTAL_THREE_OF_A_KIND", "JOKER_TOOLTIP_INCREMENTAL_HAND_TYPE", HandType.ThreeOfAKind, 0.5f, 0.5f, 5000) },
        { JokerType.IncrementalBonusStraight, new IncrementalBonusJoker(JokerType.IncrementalBonusStraight, JokerGeneralType.IncrementalBonus, CardRarity.Legendary, "JOKER_NAME_INCREMENTAL_STRAIGHT", "JOKER_TOOLTIP_INCREMENTAL_HAND_TYPE", HandType.Straight, 0.5f, 0.5f, 5000) },
        { JokerType.IncrementalBonusFlush, new IncrementalBonusJoker(JokerType.IncrementalBonusFlush, JokerGeneralType.IncrementalBonus, CardRarity.Legendary, "JOKER_NAME_INCREMENTAL_FLUSH", "JOKER_TOOLTIP_INCREMENTAL_HAND_TYPE", HandType.Flush, 0.5f, 0.5f, 5000) },
        { JokerType.IncrementalBonusFullHouse, new IncrementalBonusJoker(JokerType.IncrementalBonusFullHouse, JokerGeneralType.IncrementalBonus, CardRarity.Legendary, "JOKER_NAME_INCREMENTAL_FULL_HOUSE", "JOKER_TOOLTIP_INCREMENTAL_HAND_TYPE", HandType.FullHouse, 0.5f, 0.5f, 5000) },
        { JokerType.IncrementalBonusFourOfAKind, new IncrementalBonusJoker(JokerType.IncrementalBonusFourOfAKind, JokerGeneralType.IncrementalBonus, CardRarity.Legendary, "JOKER_NAME_INCREMENTAL_FOUR_OF_A_KIND", "JOKER_TOOLTIP_INCREMENTAL_HAND_TYPE", HandType.FourOfAKind, 0.5f, 0.5f, 5000) },
        { JokerType.IncrementalBonusStraightFlush, new IncrementalBonusJoker(JokerType.IncrementalBonusStraightFlush, JokerGeneralType.IncrementalBonus, CardRarity.Legendary, "JOKER_NAME_INCREMENTAL_STRAIGHT_FLUSH", "JOKER_TOOLTIP_INCREMENTAL_HAND_TYPE", HandType.StraightFlush, 0.5f, 0.5f, 5000) },
        { JokerType.IncrementalBonusRoyalFlush, new IncrementalBonusJoker(JokerType.IncrementalBonusRoyalFlush, JokerGeneralType.IncrementalBonus, CardRarity.Legendary, "JOKER_NAME_INCREMENTAL_ROYAL_FLUSH", "JOKER_TOOLTIP_INCREMENTAL_HAND_TYPE", HandType.RoyalFlush, 0.5f, 0.5f, 5000) },
        { JokerType.HandMultiplierUncommon, new PredicateMultiplierJoker(JokerType.HandMultiplierUncommon, JokerGeneralType.HandMultiplier, CardRarity.Rare, "JOKER_NAME_HAND_MULTIPLIER_UNCOMMON", "JOKER_TOOLTIP_HAND_MULTIPLIER", 2.0f, _ => true) },
        { JokerType.HandMultiplierRare, new PredicateMultiplierJoker(JokerType.HandMultiplierRare, JokerGeneralType.HandMultiplier, CardRarity.Rare, "JOKER_NAME_HAND_MULTIPLIER_RARE", "JOKER_TOOLTIP_HAND_MULTIPLIER", 3.0f, _ => true) },
        { JokerType.HandMultiplierEpic, new PredicateMultiplierJoker(JokerType.HandMultiplierEpic, JokerGeneralType.HandMultiplier, CardRarity.Epic, "JOKER_NAME_HAND_MULTIPLIER_EPIC", "JOKER_TOOLTIP_HAND_MULTIPLIER", 5.0f, _ => true) },
        { JokerType.HandMultiplierLegendary, new PredicateMultiplierJoker(JokerType.HandMultiplierLegendary, JokerGeneralType.HandMultiplier, CardRarity.Legendary, "JOKER_NAME_HAND_MULTIPLIER_LEGENDARY", "JOKER_TOOLTIP_HAND_MULTIPLIER", 10.0f, _ => true) },
        { JokerType.HandMultiplierHighCard, new PredicateMultiplierJoker(JokerType.HandMultiplierHighCard, JokerGeneralType.HandMultiplierHighCard, CardRarity.Legendary, "JOKER_NAME_HAND_MULTIPLIER_HIGH_CARD", "JOKER_TOOLTIP_HAND_MULTIPLIER_HIGH_CARD", 1000f, result => result.handType == HandType.HighCard) },
        { JokerType.RepeatingChorusJoker, new PredicateMultiplierJoker(JokerType.RepeatingChorusJoker, JokerGeneralType.RepeatingChorusJoker, CardRarity.Legendary, "JOKER_NAME_REPEATING_CHORUS", "JOKER_TOOLTIP_REPEATING_CHORUS", 10000f, HasUniformIntegerDigits) },
        { JokerType.OddCoupleJoker, new PredicateMultiplierJoker(JokerType.OddCoupleJoker, JokerGeneralType.OddCoupleJoker, CardRarity.Rare, "JOKER_NAME_ODD_COUPLE", "JOKER_TOOLTIP_ODD_COUPLE", 5.0f, HasOddIntegerScore) },
        { JokerType.EvenStevenJoker, new PredicateMultiplierJoker(JokerType.EvenStevenJoker, JokerGeneralType.EvenStevenJoker, CardRarity.Rare, "JOKER_NAME_EVEN_STEVEN", "JOKER_TOOLTIP_EVEN_STEVEN", 6.0f, HasEvenValueScoreSum) },
        { JokerType.ValueBuffetJoker, new PredicateMultiplierJoker(JokerType.ValueBuffetJoker, JokerGeneralType.ValueBuffetJoker, CardRarity.Legendary, "JOKER_NAME_VALUE_BUFFET", "JOKER_TOOLTIP_VALUE_BUFFET", 1000f, result => HasValueOptionTotalAboveX(result, 26)) },
        { JokerType.SuitStormJoker, new PredicateMultiplierJoker(JokerType.SuitStormJoker, JokerGeneralType.SuitStormJoker, CardRarity.Legendary, "JOKER_NAME_SUIT_STORM", "JOKER_TOOLTIP_SUIT_STORM", 1000f, result => HasSuitOptionTotalAboveX(result, 8)) },
        { JokerType.CommonCauseJoker, new PredicateMultiplierJoker(JokerType.CommonCauseJoker, JokerGeneralType.CommonCauseJoker, CardRarity.Rare, "JOKER_NAME_COMMON_CAUSE", "JOKER_TOOLTIP_COMMON_CAUSE", 100, AllCardsCommon) },
        { JokerType.HighSocietyJoker, new PredicateMultiplierJoker(JokerType.HighSocietyJoker, JokerGeneralType.HighSocietyJoker, CardRarity.Legendary, "JOKER_NAME_HIGH_SOCIETY", "JOKER_TOOLTIP_HIGH_SOCIETY", 1000, AllCardsAboveCommon) },
        { JokerType.HeartHoarderJoker, new PredicateMultiplierJoker(JokerType.HeartHoarderJoker, JokerGeneralType.HeartHoarderJoker, CardRarity.Rare, "JOKER_NAME_HEART_HOARDER", "JOKER_TOOLTIP_HEART_HOARDER", 60f, ContainsAtLeastThreeHearts) },
        { JokerType.FullCatalogJoker, new PredicateMultiplierJoker(JokerType.FullCatalogJoker, JokerGeneralType.FullCatalogJoker, CardRarity.Legendary, "JOKER_NAME_FULL_CATALOG", "JOKER_TOOLTIP_FULL_CATALOG", 650f, ContainsAllSuitsAndvalues) },
        { JokerType.CopyHighestCard, new CopyHighestCardJoker(JokerType.CopyHighestCard, JokerGeneralType.CopyHighestCard, CardRarity.Legendary, "JOKER_NAME_COPY_HIGHEST_CARD", "JOKER_TOOLTIP_COPY_HIGHEST_CARD") },
    };

    /// <summary>
    /// Declared after JOKERS. Static initializers run in textual order, and this works only because
    /// the dictionary initializer never reads this field.
    /// </summary>
    private static readonly IJoker NoopJoker = new NoopJoker();

    /// <summary>
    /// Never returns null. A type with no entry yields the shared NoopJoker, so callers can invoke
    /// the result without checking it.
    /// </summary>
    public static IJoker GetJoker(JokerType jokerType)
    {
        // On a miss, TryGetValue leaves joker at null, and the coalescing below turns that into
        // the fallback.
        JOKERS.TryGetValue(jokerType, out var joker);
        return joker ?? NoopJoker;
    }

    /// <summary>
    /// Dereferences result without a check, so every predicate that calls it needs a non-null
    /// result. The foreach loops that consume it also need involvedCards to be non-null.
    /// </summary>
    private static IEnumerable<Card> GetInvolvedCards(EvaluationResult result)
    {
        return result.involvedCards;
    }

    /// <summary>
    /// A BigDecimal here stands for Mantissa × 10^Exponent. The integer part is built from those
    /// two fields, with no floating-point step. For example, mantissa 12 with exponent 2 gives 12 ×
    /// 100 = 1200.
    /// </summary>
    private static BigInteger GetIntegerPart(BigDecimal value)
    {
        if (value.Exponent >= 0)
        {
            return value.Mantissa * BigInteger.Pow(10, value.Exponent);
        }

        // For a negative exponent the mantissa is divided by 10^-Exponent. BigInteger division
        // truncates toward zero. Mantissa 12345 with exponent -2 gives 123, and -12345 gives -123,
        // not -124.
        var divisor = BigInteger.Pow(10, -value.Exponent);
        return value.Mantissa / divisor;
    }

    /// <summary>
    /// Public predicate, unlike the others. It is true when the decimal text of the truncated score
    /// begins with at least three identical characters. 777.9 gives "777" and returns true. 77712
    /// also returns true, because only the leading run counts. 1222 has a leading run of 1 and
    /// returns false. Any score below 100 has fewer than three digits and returns false. A negative
    /// score starts with '-', which no digit matches, so it also returns false.
    /// </summary>
    public static bool HasUniformIntegerDigits(EvaluationResult result)
    {
        if (result == null)
        {
            return false;
        }

        // Only the integer part is examined, so fractional digits never help form a run.
        var score = result.score;

        var digitsChars = GetIntegerPart(score).ToString();
        if (digitsChars.Length == 0)
        {
            return false;
        }

        // The run always starts at the first character, and uniformCount begins at 1 to count it.
        var first = digitsChars[0];
        var uniformCount = 1;
        // The loop breaks at the first character that differs from the first one. Matching
        // characters later in the string are never counted.
        for (var i = 1; i < digitsChars.Length; i++)
        {
            if (digitsChars[i] != first)
            {
                break;
            }

            uniformCount++;
        }

        return uniformCount >= 3;
    }

    /// <summary>
    /// Parity is taken on the truncated integer part. 13.9 gives 13 and returns true. -7.5 gives
    /// -7, whose absolute value 7 returns true. 0.9 gives 0 and returns false.
    /// </summary>
    private static bool HasOddIntegerScore(EvaluationResult result)
    {
        if (result == null)
        {
            return false;
        }

        var integerPart = BigInteger.Abs(GetIntegerPart(result.score));
        // A zero integer part returns false here, before the parity test runs.
        if (integerPart.IsZero)
        {
            return false;
        }

        return !integerPart.IsEven;
    }

    /// <summary>
    /// Doubles each card's value score and rounds it away from zero, which turns scores into whole
    /// half-steps. It then sums them and tests the total for divisibility by 4. That is the same as
    /// asking whether the sum of the half-step scores is an even number. For example, scores 2.5
    /// and 3.5 give 5 + 7 = 12, which returns true. Scores 2 and 3 give 4 + 6 = 10, which returns
    /// false.
    /// </summary>
    private static bool HasEvenValueScoreSum(EvaluationResult result)
    {
        var total = 0;
        var hasCard = false;

        foreach (var card in GetInvolvedCards(result))
        {
            if (card == null)
            {
                continue;
            }

            hasCard = true;
            // Rounding away from zero sends an exact quarter such as 1.25 (2.5 after doubling) to
            // 3. A score of 2.3 doubles to 4.6 and becomes 5.
            var scaledValue = Math.Round(HandEvaluator.GetValueScore(card) * 2d, MidpointRounding.AwayFromZero);
            total += (int)scaledValue;
        }

        // If every card is null or the sequence is empty, the total would be 0, which is divisible
        // by 4. This guard keeps such hands from counting as a match.
        if (!hasCard)
        {
            return false;
        }

        // A negative total still works. In C#, -8 % 4 is 0, so divisible negatives match too.
        return total % 4 == 0;
    }

    /// <summary>
    /// Adds up how many value options each card carries, so a card whose Value list holds several
    /// entries counts them all. It returns true as soon as the running total exceeds amt strictly.
    /// With amt 26, cards of 6 options each reach 24 after four cards and 30 after five, so the
    /// fifth card triggers true.
    /// </summary>
    private static bool HasValueOptionTotalAboveX(EvaluationResult result, int amt)
    {
        var total = 0;

        foreach (var card in GetInvolvedCards(result))
        {
            // Skips cards that are null or have a null Value list. Such cards add nothing but do
            // not stop the scan.
            if (card?.Value == null)
            {
                continue;
            }

            total += card.Value.Count;
            if (total > amt)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Works like the value-option count but over Suit lists. With x = 8, nine suit options across
    /// the hand are needed. Three cards carrying three suits each total 9 and return true.
    /// </summary>
    private static bool HasSuitOptionTotalAboveX(EvaluationResult result, int x)
    {
        var total = 0;

        foreach (var card in GetInvolvedCards(result))
        {
            if (card?.Suit == null)
            {
                continue;
            }

            total += card.Suit.Count;
            if (total > x)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns true only if at least one non-null card exists and every non-null card has rarity
    /// None. An empty or all-null hand returns false because hasCard stays false.
    /// </summary>
    private static bool AllCardsCommon(EvaluationResult result)
    {
        var hasCard = false;

        foreach (var card in GetInvolvedCards(result))
        {
            if (card == null)
            {
                continue;
            }

            hasCard = true;
            // Returns at the first card with any other rarity, so the remaining cards are not
            // inspected.
            if (card.Rarity != CardRarity.None)
            {
                return false;
            }
        }

        return hasCard;
    }

    /// <summary>
    /// The opposite test. Every non-null card must have a rarity ordered above None, and at least
    /// one such card must exist. The &lt;= comparison relies on CardRarity's numeric ordering. Any
    /// member whose value is at or below None's fails the hand.
    /// </summary>
    private static bool AllCardsAboveCommon(EvaluationResult result)
    {
        var hasCard = false;

        foreach (var card in GetInvolvedCards(result))
        {
            if (card == null)
            {
                continue;
            }

            hasCard = true;
            if (card.Rarity <= CardRarity.None)
            {
                return false;
            }
        }

        return hasCard;
    }

    /// <summary>
    /// Counts cards whose Suit list contains Heart. A card listing several suits, Heart among them,
    /// still counts once. The scan stops at the third match. Cards with a null Suit list are
    /// ignored.
    /// </summary>
    private static bool ContainsAtLeastThreeHearts(EvaluationResult result)
    {
        var count = 0;

        foreach (var card in GetInvolvedCards(result))
        {
            if (card?.Suit == null)
            {
                continue;
            }

            if (card.Suit.Contains(Suit.Heart))
            {
                count++;
                if (count >= 3)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Collects the union of every suit and value option across the involved cards. Multi-option
    /// cards contribute all their entries, and duplicates collapse in the sets.
    /// </summary>
    private static bool ContainsAllSuitsAndvalues(EvaluationResult result)
    {
        if (result == null)
        {
            return false;
        }

        var suits = new HashSet<Suit>();
        var values = new HashSet<Value>();

        foreach (var card in GetInvolvedCards(result))
        {
            if (card == null)
            {
                continue;
            }

            if (card.Suit != null)
            {
                foreach (var suit in card.Suit)
                {
                    suits.Add(suit);
                }
            }

            if (card.Value != null)
            {
                foreach (var value in card.Value)
                {
                    values.Add(value);
                }
            }
        }

        // The thresholds count distinct enum members, not specific ones. Any four suits satisfy
        // the first, for example Baton, Cup, Heart and Spade with no Diamond. Any thirteen values
        // satisfy the second, so extra suits or values beyond these counts are harmless.
        return suits.Count >= 4 && values.Count >= 13;
    }
}
