/*
 * Keeps a rolling window of recent hand results with a running score total and turns them into an
 * earn rate per second of game time.
 */
using MessagePack;
using System.Collections.Generic;
using System.Linq;

[MessagePackObject]
public class DataStoreHandLatestResults
{
    [Key(0)]
    public LinkedList<EvaluationResult> latestResults = new();

    [Key(1)]
    public BigDecimal totalScore;

    private static readonly int NUM_RESULTS_STORED = 100;
    private static readonly BigDecimal ZERO = 0;

    public BigDecimal GetEarnRatePerSecond()
    {
        if (latestResults.Count == 0)
        {
            return ZERO;
        }

        double timeNow = GlobalDataStore.ds.elapsedGameTime;
        double oldestResultGameTime = latestResults.First().earnedGameTime;
        // For example, a total of 500 with the oldest entry 50 s old gives 10 per second.
        return totalScore / (timeNow - oldestResultGameTime);
    }

    public void Add(EvaluationResult newValue)
    {
        latestResults.AddLast(newValue);
        totalScore += newValue.score;

        // Subtracting the evicted score keeps totalScore equal to the sum of the at most 100
        // stored results.
        if (latestResults.Count > NUM_RESULTS_STORED)
        {
            EvaluationResult oldValue = latestResults.First();
            totalScore -= oldValue.score;
            latestResults.RemoveFirst();
        }
    }
}
