/*
 * Classifies a list of cards into the strongest hand type it forms and gives that hand a score.
 * EvaluateHand builds per-value and per-suit lookup maps once. It then tries hand types in a fixed
 * priority order and returns at the first match; many types are gated on ascension upgrades or on
 * the caller's extra hand types. Every result goes through FinalizeEvaluationResult, which
 * combines probability-derived hand scores with summed card value scores, summed suit scores and a
 * product of rarity multipliers. A card can carry several values and suits, so it can sit in
 * several map buckets: straights use bipartite matching so each card fills only one rank, and the
 * pair and trip finders require enough distinct cards across the chosen values. Public helpers
 * also expose display names and per-card and per-hand score parts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MessagePack;
using UnityEngine;

/// <summary>
/// Holds only static members; the two cached sequences below are shared by every call.
/// </summary>
public class HandEvaluator
{
    /// <summary>
    /// Value members in the reverse of Enum.GetValues order, so the highest underlying number comes
    /// first; FindBestMultiCardOrNull walks this to reach the strongest value first. Cast and
    /// Reverse are deferred, so each foreach re-runs the query.
    /// </summary>
    private static readonly IEnumerable<Value> inversedValues = Enum.GetValues(typeof(Value)).Cast<Value>().Reverse();
    private static readonly IEnumerable<Suit> inversedSuits = Enum.GetValues(typeof(Suit)).Cast<Suit>().Reverse();
    
    /// <summary>
    /// Maps a hand type to display text through localization keys. Straight4 and Straight3 reuse
    /// the Straight key, and Flush4 and Flush3 reuse the Flush key, so smaller variants show the
    /// same name. None and any unlisted type fall through to the invalid key.
    /// </summary>
    public static string ToHumanString(HandType handType)
    {
        switch (handType)
        {
            case HandType.HighCard:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_HIGH_CARD");
            case HandType.Pair:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_PAIR");
            case HandType.TwoPair:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_TWO_PAIR");
            case HandType.ThreeOfAKind:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_THREE_OF_A_KIND");
            case HandType.Straight:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_STRAIGHT");
            case HandType.Flush:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_FLUSH");
            case HandType.FullHouse:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_FULL_HOUSE");
            case HandType.FourOfAKind:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_FOUR_OF_A_KIND");
            case HandType.StraightFlush:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_STRAIGHT_FLUSH");
            case HandType.RoyalFlush:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_ROYAL_FLUSH");
            case HandType.Straight6:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_STRAIGHT_6");
            case HandType.Straight7:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_STRAIGHT_7");
            case HandType.Flush6:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_FLUSH_6");
            case HandType.Flush7:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_FLUSH_7");
            case HandType.FiveOfAKind:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_FIVE_OF_A_KIND");
            case HandType.SixOfAKind:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_SIX_OF_A_KIND");
            case HandType.SevenOfAKind:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_SEVEN_OF_A_KIND");
            case HandType.StraightFlush6:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_STRAIGHT_FLUSH_6");
            case HandType.StraightFlush7:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_STRAIGHT_FLUSH_7");
            case HandType.ThreePairs:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_THREE_PAIRS");
            case HandType.TwoThreeOfAKinds:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_TWO_THREE_OF_A_KINDS");
            case HandType.FullerHouse:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_FULLER_HOUSE");
            case HandType.Straight4:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_STRAIGHT");
            case HandType.Straight3:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_STRAIGHT");
            case HandType.Flush4:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_FLUSH");
            case HandType.Flush3:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_FLUSH");
            default:
                return LocalizationHelper.GetLocalizedString("HANDTYPE_INVALID");
        }
    }
    
    /// <summary>
    /// Logs the base and flat score of every hand type and the sum of their estimated
    /// probabilities, for tuning the score tables.
    /// </summary>
    public static void PrintHandScores()
    {
        float totalProb = 0.0f;
        foreach (HandType handType in Enum.GetValues(typeof(HandType)))
        {
            switch (handType)
            {
                // None is skipped entirely. HighCard is logged but kept out of the total, because
                // it has no entry in GetEstimatedProbability and would add the fallback 200.
                case HandType.None: continue;
                case HandType.HighCard: break;
                default: totalProb += GetEstimatedProbability(handType); break;
            }
            Debug.Log($"Hand {handType} -- base: {GetBaseHandScore(handType)}, flat: {GetFlatHandScore(handType)}");
        }
        
        Debug.Log($"Total probability: {totalProb}");
    }
    
    // ------------------------------------------------------------
    // Universal straight finder with Ace-low wheel (A-2-3-4-5).
    // ------------------------------------------------------------
    private static HashSet<Card> FindBestStraightOrNull(
        List<Card> cards,
        int straightLength = 5,
        bool aceLowWheel   = true)
    {
        // Gives up on null or empty input and on runs of length 1 or less. Otherwise it returns
        // the cards for the first window, highest top rank first, that distinct cards can fully
        // cover, or null if no window can be covered.
        if (cards == null || cards.Count == 0 || straightLength <= 1)
            return null;

        // Cache the distinct rank ints of each card
        var cardRanks = cards.Select(c =>
            c.Value.Select(v => (int)v).Distinct().ToArray()
        ).ToArray();

        // Sliding windows sorted by highest first
        foreach (int[] window in GenerateWindows(straightLength, aceLowWheel)
                                 .OrderByDescending(w => w.Max())
                                 .ToList())
        {
            // OrderByDescending is a stable sort, so windows with the same maximum keep their
            // generated order. For length 5, the run ending at index 12 is therefore tried before
            // the wheel, which also has 12 as its maximum.
            var hit = TryGetStraightForWindow(cardRanks, window, cards);
            if (hit != null) return hit;
        }

        return null;
    }

    // Produces every run of consecutive ranks up to rank 21, then (optionally) A,2,3,4,5
    private static IEnumerable<int[]> GenerateWindows(
        int len,
        bool aceLowWheel)
    {
        // Example for len 5: this yields [0..4], [1..5] and so on, ending with the window whose
        // last rank is (int)Value.QuestionMark. The wheel below is added only for length 5, and
        // its indexes are the fixed ones labelled A,2,3,4,5.
        for (int start = 0; start <= (int)Value.QuestionMark - len + 1; start++)
            yield return Enumerable.Range(start, len).ToArray();

        // Ace-low wheel
        if (aceLowWheel && len == 5)
            yield return new[] { 12, 0, 1, 2, 3 }; // A,2,3,4,5
    }

    // Simple backtracking matcher (<=7 cards so it's cheap enough).
    // Returns null if we can't cover every rank for this window.
    private static HashSet<Card> TryGetStraightForWindow(
        int[][] cardRanks,
        int[]   window,
        List<Card> cards)
    {
        // The cardRanks rows line up with cards by index, so a card index found in the matching
        // maps straight back to cards[c] at the end.
        int n       = cardRanks.Length;
        int winLen  = window.Length;
        // canPlay[w] lists the indexes of the cards that hold window[w]. A card with several
        // values can appear in several lists, which is why a matching is needed instead of simply
        // picking any card per rank.
        var canPlay = new List<int>[winLen];        // rankIdx -> card indexes

        // Build bipartite graph
        for (int w = 0; w < winLen; ++w)
        {
            int target = window[w];
            var list   = new List<int>(n);

            for (int c = 0; c < n; c++)
                if (Array.IndexOf(cardRanks[c], target) >= 0)
                    list.Add(c);

            // If no card holds some rank, the window can never be covered, so this returns before
            // running the matching.
            if (list.Count == 0) return null;
            canPlay[w] = list;
        }

        // Kuhn's augmenting path
        int[] rankAssignedToCard = new int[n];
        // Entries are indexed by card and hold a window position (not a rank); -1 marks a card not
        // yet used by any rank.
        Array.Fill(rankAssignedToCard, -1);

        // Every window position must get its own card. The first position that cannot get one,
        // even after reshuffling earlier assignments, ends the attempt.
        for (int rankIdx = 0; rankIdx < winLen; ++rankIdx)
        {
            // A fresh seen array per rank lets each search visit every card once. Sharing one
            // array across ranks would block valid augmenting paths found later.
            var seen = new bool[n];
            if (!Augment(rankIdx, canPlay, rankAssignedToCard, seen))
                return null; // incomplete coverage
        }

        // Reconstruct the HashSet<Card>
        var result = new HashSet<Card>();
        // Only matched cards are collected, so a successful call returns exactly winLen cards, one
        // per rank. Example: window [a,b], X holds {a,b}, Y holds {a}. Rank a takes X. Rank b
        // finds X taken, re-homes rank a onto Y, then takes X. The result is {X,Y}.
        for (int c = 0; c < n; ++c)
            if (rankAssignedToCard[c] != -1)
                result.Add(cards[c]);

        // Cards outside the matching are never included, even if they also hold ranks of the
        // window.
        return result;
    }

    /// <summary>
    /// Depth-first search for a card for rankIdx. It takes a free card that holds the rank, or a
    /// card whose current rank can itself be moved to another card through a recursive call.
    /// Returns false when neither exists.
    /// </summary>
    private static bool Augment(
        int rankIdx,
        List<int>[] canPlay,
        int[] rankAssignedToCard,
        bool[] seen)
    {
        foreach (int card in canPlay[rankIdx])
        {
            // Marking the card before recursing stops the recursive calls from cycling back to it
            // within the same search.
            if (seen[card]) continue;
            seen[card] = true;

            // The recursion passes the rank currently held by this card, trying to find that rank
            // a different card.
            if (rankAssignedToCard[card] == -1 ||
                Augment(rankAssignedToCard[card], canPlay, rankAssignedToCard, seen))
            {
                // Assigned only after the displaced rank has a new card, so every rank keeps
                // exactly one card along the path.
                rankAssignedToCard[card] = rankIdx;
                return true;
            }
        }
        // No card for this rank could be freed. The caller treats this as the window being
        // uncoverable.
        return false;
    }
    
    private static bool CheckForStraight(Dictionary<Value, HashSet<Card>> cardsByPossibleValues, int straightSize, HashSet<Card> tempHashSet,
        int i)
    {
        for (int j = 0; j < straightSize; j++)
        {
            Value checkedValue = (Value)(i - j);
            if (!cardsByPossibleValues.ContainsKey(checkedValue)) return false;
            tempHashSet.UnionWith(cardsByPossibleValues[checkedValue]);
        }
        return true;
    }
    
    /// <summary>
    /// Buckets cards under every value they carry, so a multi-value card appears in several sets.
    /// Keys exist only for values present in the hand, which is why callers check ContainsKey
    /// before indexing.
    /// </summary>
    private static Dictionary<Value, HashSet<Card>> CardsByValue(IEnumerable<Card> cards)
    {
        Dictionary<Value, HashSet<Card>> cardsByValue = new Dictionary<Value, HashSet<Card>>();
        foreach (var card in cards)
        {
            foreach (var value in card.Value)
            {
                // The set is created on the first card with that value; a card listing the same
                // value twice is added once.
                if (!cardsByValue.ContainsKey(value)) cardsByValue[value] = new HashSet<Card>();
                cardsByValue[value].Add(card);
            }
        }
        return cardsByValue;
    }

    /// <summary>
    /// Same bucketing as CardsByValue, keyed by each suit a card carries; a card with two suits
    /// counts toward both flushes.
    /// </summary>
    private static Dictionary<Suit, HashSet<Card>> CardsBySuit(IEnumerable<Card> cards)
    {
        Dictionary<Suit, HashSet<Card>> cardsBySuit = new Dictionary<Suit, HashSet<Card>>();
        foreach (var card in cards)
        {
            foreach (var suit in card.Suit)
            {
                if (!cardsBySuit.ContainsKey(suit)) cardsBySuit[suit] = new HashSet<Card>();
                cardsBySuit[suit].Add(card);
            }
        }
        return cardsBySuit;
    }
    
    /// <summary>
    /// Finds a group of at least pair1Size cards of one value plus a group of at least pair2Size of
    /// another, preferring the highest first value and then the highest second. Example with three
    /// Kings and two Fives for (3,2): i stops at King, j scans down to Five, and five cards come
    /// back.
    /// </summary>
    private static HashSet<Card> FindBestMultiPairOrNull(Dictionary<Value, HashSet<Card>> cardsByValue, int pair1Size, int pair2Size)
    {
        // Walks indexes from (int)Value.QuestionMark down to 0, so higher-numbered values win ties
        // between candidates.
        for (int i = (int)Value.QuestionMark; i >= 0; i--)
        {
            var triedValue = (Value)i;
            if (!cardsByValue.ContainsKey(triedValue)) continue;
            if (cardsByValue[triedValue].Count < pair1Size) continue;
            
            for (int j = (int)Value.QuestionMark; j >= 0; j--)
            {
                if (i == j) continue;
                var allowedValue = (Value)j;
                if (!cardsByValue.ContainsKey(allowedValue)) continue;
                if (cardsByValue[allowedValue].Count < pair2Size) continue;

                var triedSet = cardsByValue[triedValue];
                var allowedSet = cardsByValue[allowedValue];
                HashSet<Card> mergedHashSet = new HashSet<Card>();
                mergedHashSet.UnionWith(triedSet);
                mergedHashSet.UnionWith(allowedSet);

                // A card holding both values sits in both sets, so the union can be smaller than
                // the two counts suggest. Such a pairing is skipped and the next second value is
                // tried.
                if (mergedHashSet.Count < pair1Size + pair2Size) continue;
                // Takes the first pair1Size + pair2Size cards in the merged set's enumeration
                // order, not a fixed split between the two values.
                return mergedHashSet.Take(pair1Size + pair2Size).ToHashSet();
            }
        }

        return null;
    }

    /// <summary>
    /// Returns multiSize cards of the first value, in inversedValues order, that has at least that
    /// many cards; multiSize 1 yields a single card of the highest value present. Returns null when
    /// no value qualifies.
    /// </summary>
    private static HashSet<Card> FindBestMultiCardOrNull(Dictionary<Value, HashSet<Card>> cardsByValue, int multiSize)
    {
        foreach (var value in inversedValues)
        {
            if(!cardsByValue.ContainsKey(value)) continue;
            if (cardsByValue[value].Count >= multiSize)
            {
                // When a value has more cards than needed, the extra cards are left out by
                // enumeration order, not by rarity or suit.
                return cardsByValue[value].Take(multiSize).ToHashSet();
            }
        }

        return null;
    }
    
    /// <summary>
    /// Fills in the score fields of a result built by EvaluateHand, and every EvaluateHand return
    /// passes through here.
    /// </summary>
    private static EvaluationResult FinalizeEvaluationResult(EvaluationResult evaluationResult, DataStoreHand dataStoreHand)
    {
        float multiplier = GetMultiplier(evaluationResult);
        // Score = flat + base × summed value × summed suit × rarity product. Example: a Pair of
        // two Aces of Clubs with multiplier 1 gives 100 + 5 × 14 × 2 × 1 = 240.
        BigDecimal score = GetFlatHandScore(evaluationResult.handType) +
                           (GetBaseHandScore(evaluationResult.handType) * GetValueScore(evaluationResult) * GetSuitScore(evaluationResult) * multiplier);
        // The rarity product is stored on the result, separately from the score.
        evaluationResult.multiplier = multiplier;
        evaluationResult.score = score;
        // Stamps the result with the current global elapsed game time; the empty-hand path sets
        // the same field before this overwrites it.
        evaluationResult.earnedGameTime = GlobalDataStore.ds.elapsedGameTime;
        if(dataStoreHand != null && dataStoreHand.joker != null)
        {
            // The MessagePack serialize-and-deserialize round trip produces a separate
            // DataStoreJoker instance, so later changes to the hand's joker do not alter the
            // stored result.
            evaluationResult.joker = MessagePackSerializer.Deserialize<DataStoreJoker>(MessagePackSerializer.Serialize(dataStoreHand.joker, GlobalDataStore.serializerOptions), GlobalDataStore.serializerOptions);
        }
        return evaluationResult;
    }

    /// <summary>
    /// Rarity table per hand type; smaller numbers give larger base and flat scores. The smaller
    /// straights and flushes share the five-card entries. HighCard, None and anything unlisted get
    /// 200.
    /// </summary>
    private static float GetEstimatedProbability(HandType handType)
    {
        return handType switch
        {
            HandType.Pair => 40f,
            HandType.TwoPair => 22f,
            HandType.ThreeOfAKind => 7.2f,
            HandType.FullHouse => 4.8f,
            HandType.Flush or HandType.Flush4 or HandType.Flush3 => 3.8f,
            HandType.Straight or HandType.Straight4 or HandType.Straight3 => 3.2f,
            HandType.ThreePairs => 2.4f,
            HandType.FourOfAKind => 0.8f,
            HandType.Straight6 => 0.56f,
            HandType.Flush6 => 0.38f,
            HandType.TwoThreeOfAKinds => 0.1282f,
            HandType.Straight7 => 0.061f,
            HandType.StraightFlush => 0.022f,
            HandType.Flush7 => 0.0148f,
            HandType.FullerHouse => 0.0043f,
            HandType.FiveOfAKind => 0.00263f,
            HandType.RoyalFlush => 0.0023f,
            HandType.StraightFlush6 => 0.001f,
            HandType.SixOfAKind => 0.0004f,
            HandType.StraightFlush7 => 0.000001f,
            HandType.SevenOfAKind => 0.0000001f,
            _ => 200f
        };
    }

    public static float GetBaseHandScore(HandType handType)
    {
        float estimatedProbability = GetEstimatedProbability(handType);
        // Base score is 200 / probability. Example: Pair 40 gives 5, FourOfAKind 0.8 gives 250,
        // and the 200 fallback gives 1.
        return (1f / estimatedProbability) * 200f;
    }

    private static float GetFlatHandScore(HandType handType)
    {
        float estimatedProbability = GetEstimatedProbability(handType);
        float baseScore = 100f;
        // Flat score is 100 scaled by how much rarer the hand is than a Pair. Example: Pair gives
        // 100, FourOfAKind 0.8 gives 100 × 40 / 0.8 = 5000, and the fallback gives 20.
        float multiplier = GetEstimatedProbability(HandType.Pair) / estimatedProbability;
        return baseScore * multiplier;
    }

    /// <summary>
    /// Sums the value score of each involved card. An empty set gives 0, which zeroes the whole
    /// multiplied term in the score.
    /// </summary>
    private static float GetValueScore(EvaluationResult evaluationResult)
    {
        float valueScore = 0f;
        foreach (var involvedCard in evaluationResult.involvedCards)
        {
            valueScore += GetValueScore(involvedCard);
        }
        return valueScore;
    }

    public static float GetValueScore(Card card)
    {
        // Only the card's last listed value counts, whichever value actually formed the hand.
        // Enumerable.Last throws on a card with no values.
        return GetValueScore(card.Value.Last());
    }
    
    public static float GetValueScore(Value value)
    {
        // Two to Ace climb by 0.5 from 1 to 7. The values past Ace each grow by roughly 1.5×, from
        // 10 to 268. Unlisted values score 0.
        return value switch
        {
            Value.Two => 1f,
            Value.Three => 1.5f,
            Value.Four => 2f,
            Value.Five => 2.5f,
            Value.Six => 3f,
            Value.Seven => 3.5f,
            Value.Eight => 4f,
            Value.Nine => 4.5f,
            Value.Ten => 5f,
            Value.Jack => 5.5f,
            Value.Queen => 6f,
            Value.King => 6.5f,
            Value.Ace => 7f,
            Value.Beta => 10f,
            Value.Copyright => 15f,
            Value.d => 23f,
            Value.D => 34f,
            Value.AE => 52f,
            Value.P => 78f,
            Value.S => 118f,
            Value.Theta => 178f,
            Value.QuestionMark => 268f,
            _ => 0f
        };
    }

    /// <summary>
    /// Sums the suit score of each involved card, the same way as the value sum. When every card's
    /// suit is unlisted, the sum is 0 and only the flat score remains.
    /// </summary>
    private static float GetSuitScore(EvaluationResult evaluationResult)
    {
        float suitScore = 0f;
        foreach (var involvedCard in evaluationResult.involvedCards)
        {
            suitScore += GetSuitScore(involvedCard);
        }
        return suitScore;
    }
    
    public static float GetSuitScore(Card card)
    {
        // As with values, only the last listed suit counts, and a card with no suits makes Last
        // throw.
        return GetSuitScore(card.Suit.Last());
    }
    
    public static float GetSuitScore(Suit suit)
    {
        // The four standard suits score 1 to 4, and the next four double from 33 up to 264.
        // Unlisted suits score 0.
        return suit switch
        {
            Suit.Club => 1,
            Suit.Heart => 2,
            Suit.Diamond => 3,
            Suit.Spade => 4,
            Suit.Baton => 33,
            Suit.Cup => 66,
            Suit.Coin => 132,
            Suit.Sword => 264,
            _ => 0
        };
    }
    
    /// <summary>
    /// Multiplies the rarity factors of all involved cards, starting from 1, so an empty set gives
    /// 1. Example: two Rare cards give 3 × 3 = 9.
    /// </summary>
    private static float GetMultiplier(EvaluationResult evaluationResult)
    {
        float multiplier = 1f;
        foreach (var involvedCard in evaluationResult.involvedCards)
        {
            multiplier *= GetRarityMultiplier(involvedCard.Rarity);
        }
        
        return multiplier;
    }
    
    /// <summary>
    /// Builds five consecutive rank indexes ending at the expedition's current maximum value, in
    /// ascending order. Example: a maximum of 12 gives [8,9,10,11,12]. A royal flush therefore
    /// tracks whatever the current maximum rank is.
    /// </summary>
    private static int[] GetRoyalFlushStraightWindow()
    {
        int maxRankIdx   = (int)ExpeditionManager.GetMaxValue();
        var window = new List<int>();
        for (int offset = 4; offset >= 0; --offset)
        {
            // offset counts down from 4, so the lowest rank is added first.
            int idx = maxRankIdx - offset;
            window.Add(idx);
        }
        return window.ToArray();
    }

    /* --------------------------------------------------------
     *  EvaluateHand
     *  (Prioritised hand evaluator that supports per-result multipliers)
     * -------------------------------------------------------- */
    public static EvaluationResult EvaluateHand(
        List<Card>  cards,
        DataStoreHand dataStoreHand = null,
        HashSet<HandType> extraHandTypesToCheck = null)
    {
        // With no cards, the result is None with no involved cards, and no further checks run.
        if (cards == null || cards.Count == 0)
            return FinalizeEvaluationResult(new EvaluationResult
            {
                handType       = HandType.None,
                earnedGameTime = GlobalDataStore.ds.elapsedGameTime
            }, dataStoreHand);

        // Pre-compute helper maps
        Dictionary<Value, HashSet<Card>> cardsByValue = CardsByValue(cards);
        // Both maps are built once and shared by every check below, and they never change during
        // evaluation.
        Dictionary<Suit,  HashSet<Card>> cardsBySuit  = CardsBySuit(cards);

        /*----------------- Eternal Tier Hands -----------------*/
        if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockSevenOfAKind))
        {
            // SevenOfAKind is the top-priority check and needs its upgrade; any match returns
            // immediately, so lower checks never run.
            var set = FindBestMultiCardOrNull(cardsByValue, 7);
            if (set != null) return FinalizeEvaluationResult(new EvaluationResult { handType = HandType.SevenOfAKind, involvedCards = set }, dataStoreHand);
        }
        /* StraightFlush7 */
        foreach (var suit in Suit.GetValues(typeof(Suit)).Cast<Suit>().Reverse())
        {
            // Suits are tried from the highest enum member down, and the first qualifying suit
            // decides the result. Suits with fewer than five cards cannot hold any straight flush
            // checked here.
            if (!cardsBySuit.ContainsKey(suit) || cardsBySuit[suit].Count < 5) continue;

            var suitSub = cardsBySuit[suit].ToList();
            var suitCardRanks = suitSub.Select(c => c.Value.Select(v => (int)v).Distinct().ToArray()).ToArray();

            if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockStraightFlush7) && suitSub.Count >= 7)
            {
                // Searching only this suit's cards guarantees that every card of the run shares
                // the suit. The upgrade and seven suited cards are both required.
                var flush7 = FindBestStraightOrNull(suitSub, 7);
                if (flush7 != null)
                    return FinalizeEvaluationResult(new EvaluationResult { 
                                                        handType       = HandType.StraightFlush7,
                                                        involvedCards  = flush7
                                                    }, dataStoreHand);
            }
        }
        if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockSixOfAKind))
        {
            var set = FindBestMultiCardOrNull(cardsByValue, 6);
            // SixOfAKind ranks between the seven- and six-card straight flushes.
            if (set != null) return FinalizeEvaluationResult(new EvaluationResult { handType = HandType.SixOfAKind, involvedCards = set }, dataStoreHand);
        }
        /* Straight + Flush 6 */
        foreach (var suit in Suit.GetValues(typeof(Suit)).Cast<Suit>().Reverse())
        {
            if (!cardsBySuit.ContainsKey(suit) || cardsBySuit[suit].Count < 5) continue;

            var suitSub = cardsBySuit[suit].ToList();
            var suitCardRanks = suitSub.Select(c => c.Value.Select(v => (int)v).Distinct().ToArray()).ToArray();

            if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockStraightFlush6) && suitSub.Count >= 6) 
            {
                // Same as the seven-card case, with a six-card run and its own upgrade.
                var flush6 = FindBestStraightOrNull(suitSub, 6);
                if (flush6 != null)
                    return FinalizeEvaluationResult(new EvaluationResult { 
                                                        handType       = HandType.StraightFlush6,
                                                        involvedCards  = flush6
                                                    }, dataStoreHand);
            }
        }
        /* Royal Flush */
        foreach (var suit in Suit.GetValues(typeof(Suit)).Cast<Suit>().Reverse())
        {
            if (!cardsBySuit.ContainsKey(suit) || cardsBySuit[suit].Count < 5) continue;

            var suitSub = cardsBySuit[suit].ToList();
            var suitCardRanks = suitSub.Select(c => c.Value.Select(v => (int)v).Distinct().ToArray()).ToArray();

            // The royal flush needs no upgrade. It matches only the fixed top window from
            // GetRoyalFlushStraightWindow, so no window scan or wheel applies.
            var royalFlush = TryGetStraightForWindow(suitCardRanks,GetRoyalFlushStraightWindow(), suitSub);
            if (royalFlush != null)
                return FinalizeEvaluationResult(new EvaluationResult { 
                                                        handType       = HandType.RoyalFlush,
                                                        involvedCards  = royalFlush
                                                    }, dataStoreHand);
        }
        if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockFiveOfAKind))
        {
            var set = FindBestMultiCardOrNull(cardsByValue, 5);
            // FiveOfAKind is checked after RoyalFlush and before FullerHouse.
            if (set != null) return FinalizeEvaluationResult(new EvaluationResult { handType = HandType.FiveOfAKind, involvedCards = set }, dataStoreHand);
        }
        if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockFullerHouse))
        {
            var set = FindBestFullerHouseOrNull(cardsByValue); // 4+3
            if (set != null) return FinalizeEvaluationResult(new EvaluationResult { handType = HandType.FullerHouse, involvedCards = set }, dataStoreHand);
        }
        /* Flush 7 */
        foreach (var suit in Suit.GetValues(typeof(Suit)).Cast<Suit>().Reverse())
        {
            if (!cardsBySuit.ContainsKey(suit)) continue;
            var set = cardsBySuit[suit];

            // Flush7 takes the first seven suited cards in enumeration order, not the highest
            // ranks.
            if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockFlush7) && set.Count >= 7)
            {
                return FinalizeEvaluationResult(new EvaluationResult
                {
                    handType      = HandType.Flush7,
                    involvedCards = set.Take(7).ToHashSet()
                }, dataStoreHand);
            }
        }
        
        /* Normal straight-flush (5) */
        foreach (var suit in Suit.GetValues(typeof(Suit)).Cast<Suit>().Reverse())
        {
            if (!cardsBySuit.ContainsKey(suit) || cardsBySuit[suit].Count < 5) continue;

            var suitSub       = cardsBySuit[suit].ToList();
            var suitCardRanks = suitSub.Select(c => c.Value.Select(v => (int)v).Distinct().ToArray()).ToArray();

            // The default length 5 with the wheel allowed, so A-2-3-4-5 in one suit counts. It
            // runs on every evaluation because it is not gated.
            var found = FindBestStraightOrNull(suitSub);
            if (found != null)
                return FinalizeEvaluationResult(new EvaluationResult { 
                                                    handType       = HandType.StraightFlush,
                                                    involvedCards  = found
                                                }, dataStoreHand);
        }
        /* Straight 7 */
        if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockStraight7))
        {
            // Straight7 searches the whole hand, so suits are ignored.
            var bigset7 = FindBestStraightOrNull(cards, 7);
            if (bigset7 != null)
                return FinalizeEvaluationResult(new EvaluationResult {
                                                    handType       = HandType.Straight7,
                                                    involvedCards  = bigset7
                                                }, dataStoreHand);
        }
        /* Two Three-of-a-kinds (6) */
        if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockTwoThreeOfAKinds))
        {
            // TwoThreeOfAKinds needs its upgrade and six distinct cards.
            var set = FindBestTwoTripsOrNull(cardsByValue);
            if (set != null) return FinalizeEvaluationResult(new EvaluationResult { handType = HandType.TwoThreeOfAKinds, involvedCards = set }, dataStoreHand);
        }
        /* Flush 6 */
        foreach (var suit in Suit.GetValues(typeof(Suit)).Cast<Suit>().Reverse())
        {
            if (!cardsBySuit.ContainsKey(suit)) continue;
            var set = cardsBySuit[suit];

            // Flush6 takes the first six cards of the first suit that has six, in enumeration
            // order.
            if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockFlush6) && set.Count >= 6)
            {
                return FinalizeEvaluationResult(new EvaluationResult
                {
                    handType      = HandType.Flush6,
                    involvedCards = set.Take(6).ToHashSet()
                }, dataStoreHand);
            }
        }
        /* Straight 6 */
        if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockStraight6))
        {
            // Straight6 searches the whole hand with a six-card run and no wheel.
            var bigset6 = FindBestStraightOrNull(cards, 6);
            if (bigset6 != null)
                return FinalizeEvaluationResult(new EvaluationResult {
                                                    handType       = HandType.Straight6,
                                                    involvedCards  = bigset6
                                                }, dataStoreHand);
        }

        /*----------------- Poker's Classic Hands -----------------*/
        /* 4-of-a-kind */
        var set4 = FindBestMultiCardOrNull(cardsByValue, 4);
        // FourOfAKind is the highest check with no gate.
        if (set4 != null) return FinalizeEvaluationResult(new EvaluationResult { handType = HandType.FourOfAKind, involvedCards = set4 }, dataStoreHand);

        /* Three-Pair (6) */
        if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockThreePairs))
        {
            // ThreePairs sits between FourOfAKind and Straight and needs its upgrade.
            var tp = FindBestThreePairsOrNull(cardsByValue);
            if (tp != null) return FinalizeEvaluationResult(new EvaluationResult { handType = HandType.ThreePairs, involvedCards = tp }, dataStoreHand);
        }
        /* Straight 5 */
        var bigset5 = FindBestStraightOrNull(cards);
        // In this order a five-card Straight outranks a Flush, since the flush loop runs only
        // after this returns nothing.
        if (bigset5 != null)
            return FinalizeEvaluationResult(new EvaluationResult {
                                                handType       = HandType.Straight,
                                                involvedCards  = bigset5
                                            }, dataStoreHand);
        // Short straights are tried only when the caller lists them. The result type is Straight4
        // or Straight3, with no wheel.
        if(extraHandTypesToCheck != null && extraHandTypesToCheck.Contains(HandType.Straight4))
        {
            /* Straight 4 */
            var bigset4 = FindBestStraightOrNull(cards, 4);
            if (bigset4 != null)
                return FinalizeEvaluationResult(new EvaluationResult {
                                                    handType       = HandType.Straight4,
                                                    involvedCards  = bigset4
                                                }, dataStoreHand);
        }
        if(extraHandTypesToCheck != null && extraHandTypesToCheck.Contains(HandType.Straight3))
        {
            /* Straight 3 */
            var bigset3 = FindBestStraightOrNull(cards, 3);
            if (bigset3 != null)
                return FinalizeEvaluationResult(new EvaluationResult {
                                                    handType       = HandType.Straight3,
                                                    involvedCards  = bigset3
                                                }, dataStoreHand);
        }
        
        /* Flush (5) */
        foreach (var suit in Suit.GetValues(typeof(Suit)).Cast<Suit>().Reverse())
        {
            // Suits are checked from the highest enum member down; suits absent from the hand are
            // skipped.
            if (!cardsBySuit.ContainsKey(suit)) continue;
            var set = cardsBySuit[suit];

            // The first suit with five cards wins, and its first five cards by enumeration order
            // are used.
            if (set.Count >= 5)
            {
                return FinalizeEvaluationResult(new EvaluationResult
                {
                    handType      = HandType.Flush,
                    involvedCards = set.Take(5).ToHashSet()
                }, dataStoreHand);
            }
            // A four-card flush is recorded with handType Flush. The Any check stops an earlier
            // suit with four cards from shadowing a later suit that has a full five.
            if(extraHandTypesToCheck != null && extraHandTypesToCheck.Contains(HandType.Flush4) && set.Count >= 4 && !cardsBySuit.Values.Any(s => s.Count >= 5))
            {
                return FinalizeEvaluationResult(new EvaluationResult
                {
                    handType      = HandType.Flush,
                    involvedCards = set.Take(4).ToHashSet()
                }, dataStoreHand);
            }
            // A three-card flush is also recorded as Flush. It is allowed only when no suit
            // reaches the next enabled size: 4 if Flush4 was requested, otherwise 5.
            if(extraHandTypesToCheck != null && extraHandTypesToCheck.Contains(HandType.Flush3) && set.Count >= 3 && !cardsBySuit.Values.Any(s => s.Count >= (extraHandTypesToCheck.Contains(HandType.Flush4) ? 4 : 5)))
            {
                return FinalizeEvaluationResult(new EvaluationResult
                {
                    handType      = HandType.Flush,
                    involvedCards = set.Take(3).ToHashSet()
                }, dataStoreHand);
            }
        }
        
        /* Full-house (3+2) */
        var set3p2 = FindBestMultiPairOrNull(cardsByValue, 3, 2);
        // FullHouse is three of one value plus two of another, drawn from distinct cards.
        if (set3p2 != null)
            return FinalizeEvaluationResult(new EvaluationResult { handType = HandType.FullHouse, involvedCards = set3p2 }, dataStoreHand);
        
        /* 3-of-a-kind */
        var set3 = FindBestMultiCardOrNull(cardsByValue, 3);
        // ThreeOfAKind is checked after FullHouse, so a full house is never reported as trips.
        if (set3 != null) return FinalizeEvaluationResult(new EvaluationResult { handType = HandType.ThreeOfAKind, involvedCards = set3 }, dataStoreHand);
        
        /* Two Pair */
        var set2p2 = FindBestMultiPairOrNull(cardsByValue, 2, 2);
        // TwoPair uses the same finder with two plus two cards.
        if (set2p2 != null)
            return FinalizeEvaluationResult(new EvaluationResult { handType = HandType.TwoPair, involvedCards = set2p2 }, dataStoreHand);
        
        /* Pair */
        var set2 = FindBestMultiCardOrNull(cardsByValue, 2);
        // Pair returns two cards of the highest value that has at least two.
        if (set2 != null) return FinalizeEvaluationResult(new EvaluationResult { handType = HandType.Pair, involvedCards = set2 }, dataStoreHand);
        
        /* High-Card */
        var set1 = FindBestMultiCardOrNull(cardsByValue, 1);
        /*
         * Should never reach here, but just in case :)
         */
        if (set1 == null) throw new Exception("How?");
        // HighCard is a single card of the highest value present. This is reached only when a
        // value bucket exists, which needs at least one card that lists a value.
        return FinalizeEvaluationResult(new EvaluationResult { handType = HandType.HighCard, involvedCards = set1 }, dataStoreHand);
    }
    
    /// <summary>
    /// Looks for four cards of one value and three of another, preferring the highest four-card
    /// value and then the highest three-card value. The seven cards must all be distinct.
    /// </summary>
    private static HashSet<Card> FindBestFullerHouseOrNull(Dictionary<Value, HashSet<Card>> cardsByValue)
    {
        for (int i = (int)Value.QuestionMark; i >= 0; i--)
        {
            var triedValue = (Value)i;
            if (!cardsByValue.ContainsKey(triedValue)) continue;
            if (cardsByValue[triedValue].Count < 4) continue;
            
            for (int j = (int)Value.QuestionMark; j >= 0; j--)
            {
                if (i == j) continue;
                var allowedValue = (Value)j;
                if (!cardsByValue.ContainsKey(allowedValue)) continue;
                if (cardsByValue[allowedValue].Count < 3) continue;

                var triedSet = cardsByValue[triedValue];
                var allowedSet = cardsByValue[allowedValue];

                HashSet<Card> hash = new HashSet<Card>();
                // Four and three cards are taken by enumeration order from each set before the
                // union.
                hash.UnionWith(triedSet.Take(4));
                hash.UnionWith(allowedSet.Take(3));

                // Fewer than seven means a multi-value card was taken for both values. The loop
                // then moves to the next three-card value instead of choosing other cards.
                if (hash.Count < 7) continue;
                return hash;
            }
        }

        return null;
    }
    
    /// <summary>
    /// Two different values with at least three cards each. The highest first value is tried first,
    /// and three cards are taken from each set.
    /// </summary>
    private static HashSet<Card> FindBestTwoTripsOrNull(Dictionary<Value, HashSet<Card>> cardsByValue)
    {
        for (int i = (int)Value.QuestionMark; i >= 0; i--)
        {
            var value1 = (Value)i;
            if (!cardsByValue.ContainsKey(value1)) continue;
            if (cardsByValue[value1].Count < 3) continue;
            
            for (int j = (int)Value.QuestionMark; j >= 0; j--)
            {
                if (i == j) continue;
                var value2 = (Value)j;
                if (!cardsByValue.ContainsKey(value2)) continue;
                if (cardsByValue[value2].Count < 3) continue;

                var set1 = cardsByValue[value1];
                var set2 = cardsByValue[value2];

                HashSet<Card> hash = new HashSet<Card>();
                hash.UnionWith(set1.Take(3));
                hash.UnionWith(set2.Take(3));

                // Rejects a pairing where a shared multi-value card leaves fewer than six distinct
                // cards.
                if (hash.Count < 6) continue;
                return hash;
            }
        }

        return null;
    }
    
    /// <summary>
    /// Three distinct values with at least two cards each, scanning from the highest index down in
    /// nested loops. It returns the first combination whose six taken cards are all distinct.
    /// </summary>
    private static HashSet<Card> FindBestThreePairsOrNull(Dictionary<Value, HashSet<Card>> cardsByValue)
    {
        for (int i = (int)Value.QuestionMark; i >= 0; i--)
        {
            var value1 = (Value)i;
            if (!cardsByValue.ContainsKey(value1)) continue;
            if (cardsByValue[value1].Count < 2) continue;
            
            for (int j = (int)Value.QuestionMark; j >= 0; j--)
            {
                
                if (i == j) continue;
                var value2 = (Value)j;
                if (!cardsByValue.ContainsKey(value2)) continue;
                if (cardsByValue[value2].Count < 2) continue;

                for (int k = (int)Value.QuestionMark; k >= 0; k--)
                {
                    // Only k is checked against both earlier indexes; j is already kept different
                    // from i by the check above.
                    if (k == i || k == j) continue;
                    var value3 = (Value)k;
                    if (!cardsByValue.ContainsKey(value3)) continue;
                    if (cardsByValue[value3].Count < 2) continue;
                    
                    var set1 = cardsByValue[value1];
                    var set2 = cardsByValue[value2];
                    var set3 = cardsByValue[value3];

                    HashSet<Card> hash = new HashSet<Card>();
                    hash.UnionWith(set1.Take(2));
                    hash.UnionWith(set2.Take(2));
                    hash.UnionWith(set3.Take(2));

                    // As in the other finders, overlap from multi-value cards makes the loops try
                    // the next combination instead.
                    if (hash.Count < 6) continue;
                    return hash;
                }
            }
        }

        return null;
    }
    
    public static float GetRarityMultiplier(CardRarity cardRarity)
    {
        // Uncommon gives 1.5, then each rarity from Rare upward doubles, from 3 to 96. Any other
        // rarity gives the neutral 1.
        return cardRarity switch
        {
            CardRarity.Uncommon => 1.5f,
            CardRarity.Rare => 3f,
            CardRarity.Epic => 6f,
            CardRarity.Legendary => 12f,
            CardRarity.Mythic => 24f,
            CardRarity.Relic => 48f,
            CardRarity.Eternal => 96f,
            _ => 1f
        };
    }
}
