/*
 * One hand's saved state. It holds the hand's own upgrade levels (key 0 from the base class), its
 * deck, latest results, expeditions, joker and expedition counters. It also holds working fields
 * that are marked ignored and never saved.
 */
using System.Collections.Generic;
using MessagePack;

[MessagePackObject]
public class DataStoreHand : BaseUpgradeContainer
{
    [Key(1)]
    public List<Card> deck;

    [Key(2)]
    public DataStoreHandLatestResults latestResults;

    [Key(3)]
    public List<DataStoreExpedition> expeditions;

    [Key(4)]
    public int numDiscoverExpeditions;

    [Key(5)]
    public int numDestroyExpeditions;

    [Key(6)]
    public int numMergeExpeditions;

    [Key(7)]
    public DataStoreJoker joker;

    [Key(8)]
    public int numUpgradeExpeditions;

    [IgnoreMember]
    public List<DataStoreHandCard> cards;

    [IgnoreMember]
    public bool canFlip;

    [IgnoreMember]
    public DataStoreHandText dataStoreHandText;

    public override UpgradeType GetUpgradeType()
    {
        return UpgradeType.Hand;
    }

    /// <summary>
    /// Gives a new hand an empty deck, a fresh joker and exactly one expedition. The ignored
    /// members cards, canFlip and dataStoreHandText are never read from a save, so their starting
    /// values are set here.
    /// </summary>
    public DataStoreHand()
    {
        deck = new List<Card>();
        latestResults = new DataStoreHandLatestResults();
        expeditions = new List<DataStoreExpedition>()
        {
            new DataStoreExpedition()
        };
        joker = new DataStoreJoker();
        cards = new List<DataStoreHandCard>();
        canFlip = true;
        dataStoreHandText = new DataStoreHandText();
    }
}
