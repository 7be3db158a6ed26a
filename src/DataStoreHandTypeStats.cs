/*
 * Keeps a running score total and a count of hands played for one hand type, and gives their mean.
 * Zero hands played returns zero instead of dividing.
 */
using System;
using MessagePack;
using UnityEngine;

[MessagePackObject]
public class DataStoreHandTypeStats
{
    [Key(0)]
    public BigDecimal totalScore = 0;

    [Key(1)]
    public Int32 handsPlayed = 0;

    public BigDecimal GetAverageScore()
    {
        if (handsPlayed <= 0) return DataStoreHandTypeStats.ZERO;
        return totalScore / handsPlayed;
    }

    private static readonly BigDecimal ZERO = 0;
}
