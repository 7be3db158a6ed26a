/*
 * Card is a playing card that MessagePack serializes by the integer keys on its fields. It holds
 * lists of suits and values, a rarity, a power type and a power amount. GetInitialDeck starts from
 * the fixed 52-card DEFAULT_DECK and, for each ascension upgrade owned in GlobalDataStore, chains
 * lazy UpdateSuit and UpdateValue projections that swap one suit or value for another; ToList then
 * builds the final deck. Equals and GetHashCode compare the lists element by element in order,
 * together with the three scalar fields, so equal cards hash alike.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MessagePack;

/// <summary>
/// Both attributes are present, so the type can go through MessagePack and also through the
/// platform's Serializable-based serializers.
/// </summary>
[MessagePackObject]
[Serializable]
public class Card
{
    /// <summary>
    /// Key numbers fix each field's position in the MessagePack data; renumbering or reusing one
    /// changes how stored cards are read back.
    /// </summary>
    [Key(0)]
    public List<Suit> Suit = new();
    
    /// <summary>
    /// Value is a list like Suit, so one card can carry several values; the deck helpers below read
    /// only the first entry.
    /// </summary>
    [Key(1)]
    public List<Value> Value = new();
    
    [Key(2)]
    public CardRarity Rarity;

    [Key(3)]
    public CardPowerType CardPowerType;

    /// <summary>
    /// Starts at 0 through an implicit conversion from int; the default deck never sets it.
    /// </summary>
    [Key(4)]
    public BigDecimal CardPower = 0;

    /// <summary>
    /// Empty constructor that the object initializers in DEFAULT_DECK and in the Update helpers
    /// build on.
    /// </summary>
    public Card()
    {
        
    }

    //Default deck used for initializing the deck
    public static readonly List<Card> DEFAULT_DECK = new()
    {
        new() { Suit = new() { global::Suit.Club }, Value = new() { global::Value.Ace } },
        new() { Suit = new() { global::Suit.Club }, Value = new() { global::Value.Two } },
        new() { Suit = new() { global::Suit.Club }, Value = new() { global::Value.Three } },
        new() { Suit = new() { global::Suit.Club }, Value = new() { global::Value.Four } },
        new() { Suit = new() { global::Suit.Club }, Value = new() { global::Value.Five } },
        new() { Suit = new() { global::Suit.Club }, Value = new() { global::Value.Six } },
        new() { Suit = new() { global::Suit.Club }, Value = new() { global::Value.Seven } },
        new() { Suit = new() { global::Suit.Club }, Value = new() { global::Value.Eight } },
        new() { Suit = new() { global::Suit.Club }, Value = new() { global::Value.Nine } },
        new() { Suit = new() { global::Suit.Club }, Value = new() { global::Value.Ten } },
        new() { Suit = new() { global::Suit.Club }, Value = new() { global::Value.Jack } },
        new() { Suit = new() { global::Suit.Club }, Value = new() { global::Value.Queen } },
        new() { Suit = new() { global::Suit.Club }, Value = new() { global::Value.King } },
        new() { Suit = new() { global::Suit.Spade }, Value = new() { global::Value.Ace } },
        new() { Suit = new() { global::Suit.Spade }, Value = new() { global::Value.Two } },
        new() { Suit = new() { global::Suit.Spade }, Value = new() { global::Value.Three } },
        new() { Suit = new() { global::Suit.Spade }, Value = new() { global::Value.Four } },
        new() { Suit = new() { global::Suit.Spade }, Value = new() { global::Value.Five } },
        new() { Suit = new() { global::Suit.Spade }, Value = new() { global::Value.Six } },
        new() { Suit = new() { global::Suit.Spade }, Value = new() { global::Value.Seven } },
        new() { Suit = new() { global::Suit.Spade }, Value = new() { global::Value.Eight } },
        new() { Suit = new() { global::Suit.Spade }, Value = new() { global::Value.Nine } },
        new() { Suit = new() { global::Suit.Spade }, Value = new() { global::Value.Ten } },
        new() { Suit = new() { global::Suit.Spade }, Value = new() { global::Value.Jack } },
        new() { Suit = new() { global::Suit.Spade }, Value = new() { global::Value.Queen } },
        new() { Suit = new() { global::Suit.Spade }, Value = new() { global::Value.King } },
        new() { Suit = new() { global::Suit.Heart }, Value = new() { global::Value.Ace } },
        new() { Suit = new() { global::Suit.Heart }, Value = new() { global::Value.Two } },
        new() { Suit = new() { global::Suit.Heart }, Value = new() { global::Value.Three } },
        new() { Suit = new() { global::Suit.Heart }, Value = new() { global::Value.Four } },
        new() { Suit = new() { global::Suit.Heart }, Value = new() { global::Value.Five } },
        new() { Suit = new() { global::Suit.Heart }, Value = new() { global::Value.Six } },
        new() { Suit = new() { global::Suit.Heart }, Value = new() { global::Value.Seven } },
        new() { Suit = new() { global::Suit.Heart }, Value = new() { global::Value.Eight } },
        new() { Suit = new() { global::Suit.Heart }, Value = new() { global::Value.Nine } },
        new() { Suit = new() { global::Suit.Heart }, Value = new() { global::Value.Ten } },
        new() { Suit = new() { global::Suit.Heart }, Value = new() { global::Value.Jack } },
        new() { Suit = new() { global::Suit.Heart }, Value = new() { global::Value.Queen } },
        new() { Suit = new() { global::Suit.Heart }, Value = new() { global::Value.King } },
        new() { Suit = new() { global::Suit.Diamond }, Value = new() { global::Value.Ace } },
        new() { Suit = new() { global::Suit.Diamond }, Value = new() { global::Value.Two } },
        new() { Suit = new() { global::Suit.Diamond }, Value = new() { global::Value.Three } },
        new() { Suit = new() { global::Suit.Diamond }, Value = new() { global::Value.Four } },
        new() { Suit = new() { global::Suit.Diamond }, Value = new() { global::Value.Five } },
        new() { Suit = new() { global::Suit.Diamond }, Value = new() { global::Value.Six } },
        new() { Suit = new() { global::Suit.Diamond }, Value = new() { global::Value.Seven } },
        new() { Suit = new() { global::Suit.Diamond }, Value = new() { global::Value.Eight } },
        new() { Suit = new() { global::Suit.Diamond }, Value = new() { global::Value.Nine } },
        new() { Suit = new() { global::Suit.Diamond }, Value = new() { global::Value.Ten } },
        new() { Suit = new() { global::Suit.Diamond }, Value = new() { global::Value.Jack } },
        new() { Suit = new() { global::Suit.Diamond }, Value = new() { global::Value.Queen } },
        new() { Suit = new() { global::Suit.Diamond }, Value = new() { global::Value.King } },
    };

    /// <summary>
    /// Returns a new list on each call, but any card no upgrade replaced is the same instance held
    /// in DEFAULT_DECK, so changing such a card also changes the static deck.
    /// </summary>
    public static List<Card> GetInitialDeck()
    {
        //So the issue about going to Prestige and having issue with GetInitialDeck going null is a common issue when you are trying to access a MonoBehavior class before the game is being loaded; thus reaching a null reference
        IEnumerable<Card> result = DEFAULT_DECK;
        
        // With no data store or no upgrade data, the plain 52-card deck comes back unchanged.
        if (GlobalDataStore.ds == null || GlobalDataStore.ds.ascensionUpgrades == null)
        {
            return result.ToList();
        }
        
        //Checks for the upgrades owned:
        if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockSuitBatons)) result = UpdateSuit(result, global::Suit.Club, global::Suit.Baton);
        
        // Each suit upgrade matches a different original suit, so the order of these four checks
        // does not change the result.
        if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockSuitCups)) result = UpdateSuit(result, global::Suit.Heart, global::Suit.Cup);
        
        if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockSuitCoins)) result = UpdateSuit(result, global::Suit.Diamond, global::Suit.Coin);
        
        if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockSuitSwords)) result = UpdateSuit(result, global::Suit.Spade, global::Suit.Sword);

        // Value sets run after the suit swaps. Club Two with UnlockSuitBatons and UnlockValuesSet1
        // becomes Baton Two in the first pass, then Baton Beta here.
        if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockValuesSet1))
        {
            // Each call adds another deferred Select over the previous one; nothing is evaluated
            // until ToList at the end.
            result = UpdateValue(result, global::Value.Two, global::Value.Beta);
            
            result = UpdateValue(result, global::Value.Three, global::Value.Copyright);
            
            result = UpdateValue(result, global::Value.Four, global::Value.d);
        }
        
        if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockValuesSet2))
        {
            result = UpdateValue(result, global::Value.Five, global::Value.D);
            
            result = UpdateValue(result, global::Value.Six, global::Value.AE);
            
            result = UpdateValue(result, global::Value.Seven, global::Value.P);
        }
        
        if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockValuesSet3))
        {
            result = UpdateValue(result, global::Value.Eight, global::Value.S);
            
            result = UpdateValue(result, global::Value.Nine, global::Value.Theta);
            
            result = UpdateValue(result, global::Value.Ten, global::Value.QuestionMark);
        }

        // Materializes the chained projections into one list, creating the replacement Card
        // objects at this point.
        return result.ToList();
    }

    //Fetches all the cards that have the original value and changes it to the new value
    static IEnumerable<Card> UpdateValue(IEnumerable<Card> result, Value originalValue, Value newValue)
    {
        // Compares only Value[0], so a card with an empty Value list throws here when the list is
        // built. A replacement card reuses the old card's Suit list instance, and its Rarity,
        // CardPowerType and CardPower go back to their defaults.
        result = result.Select(x => x.Value[0] == originalValue ? new Card() { Value = new() { newValue }, Suit = x.Suit } : x);
        
        return result;
    }

    //Fetches all the cards that have the original suit and changes it to the new suit
    static IEnumerable<Card> UpdateSuit(IEnumerable<Card> result, Suit originalSuit, Suit newSuit)
    {
        // Mirror of UpdateValue: tests only Suit[0] and reuses the old Value list instance in the
        // new card.
        result = result.Select(x => x.Suit[0] == originalSuit ? new Card() { Value = x.Value, Suit = new() { newSuit } } : x);
        
        return result;
    }

    public override string ToString()
    {
        // Several values or suits are joined with " & ". The rarity, power type and power follow
        // in parentheses with no space before them, after the text CardController gives for each
        // enum.
        return $"{string.Join(" & ", Value.Select(x => CardController.GetFullText(x)))} of {string.Join(" & ", Suit.Select(x => CardController.GetText(x)))}" + $"({Rarity}, {CardPowerType}, {CardPower})";
    }
    
    public override bool Equals(object obj)
    {
        // Any non-Card argument, null included, is unequal.
        if (obj is not Card other)
        {
            return false;
        }

        // SequenceEqual is order-sensitive, so a card with suits [Club, Heart] does not equal one
        // with [Heart, Club]. CardPower is compared with the == operator of BigDecimal.
        return Suit.SequenceEqual(other.Suit)
               && Value.SequenceEqual(other.Value)
               && Rarity == other.Rarity
               && CardPowerType == other.CardPowerType
               && CardPower == other.CardPower;
    }

    public override int GetHashCode()
    {
        // Each list element is added in order, matching the ordered comparison in Equals, so equal
        // cards give equal hashes.
        var hash = new HashCode();
        // A null list adds nothing here instead of throwing.
        if (Suit != null) foreach (var suit in Suit) hash.Add(suit);
        if (Value != null) foreach (var value in Value) hash.Add(value);
        hash.Add(Rarity);
        hash.Add(CardPowerType);
        hash.Add(CardPower);
        return hash.ToHashCode();
    }
    
    /// <summary>
    /// The four suits that DEFAULT_DECK is built from, before any upgrade replaces them.
    /// </summary>
    public static readonly HashSet<Suit> DefaultSuits = new()
    {
        global::Suit.Club,
        global::Suit.Diamond,
        global::Suit.Heart,
        global::Suit.Spade
    };
    
    /// <summary>
    /// The thirteen values used in DEFAULT_DECK, listed from Two up to Ace, though a HashSet keeps
    /// no order that callers can rely on.
    /// </summary>
    public static readonly HashSet<Value> DefaultValues = new()
    {
        global::Value.Two,
        global::Value.Three,
        global::Value.Four,
        global::Value.Five,
        global::Value.Six,
        global::Value.Seven,
        global::Value.Eight,
        global::Value.Nine,
        global::Value.Ten,
        global::Value.Jack,
        global::Value.Queen,
        global::Value.King,
        global::Value.Ace
    };
}
