/*
 * Holds the outcome of scoring one hand, serialized with MessagePack by integer key; ToString
 * prints only the score and hand type.
 */
using MessagePack;
using System.Collections.Generic;

[MessagePackObject]
public class EvaluationResult {
    [Key(0)] public BigDecimal score;
    [Key(1)] public HandType handType;
    [Key(2)] public double earnedGameTime;
    [Key(3)] public HashSet<Card> involvedCards = new();
    [Key(4)] public float multiplier;
    [Key(5)] public DataStoreJoker joker;

    public override string ToString() {
        return $"{{EvaluationResult;score={score},handType={handType}}}";
    }
}
