/*
 * Tests game rules one by one: hands built from values above Ace, the integer-digit check on a
 * score, rune damage per upgrade level and the destroy expedition's cost. RuneScene wires a
 * minimal scene through TestScene's Add and Audio, imported with using static. It holds a camera,
 * game manager, audio, floating text, particle managers and a hand of one melee card. The rune
 * test can then call the hand's private flip-end handler and read the damage from the slash
 * particles' death event.
 */
using BigDecimal = ExtendedNumerics.BigDecimal;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SimpleUnitySprings;
using TMPro;
using UnityEngine;
using Xunit;
using static TestScene;

public class SlipTests : GameTest {
    /// <summary>
    /// Take(n) on this array gives the first n suits, so no count may exceed four.
    /// </summary>
    static readonly Suit[] suits = { Suit.Club, Suit.Spade, Suit.Heart, Suit.Diamond };

    /// <summary>Beta, King and Copyright in the counts given (Beta Beta King King for Two Pair), each copy of another suit.</summary>
    [Theory]
    [InlineData(HandType.TwoPair, null, 2, 2)]
    [InlineData(HandType.ThreePairs, UpgradeKey.UnlockThreePairs, 2, 2, 2)]
    [InlineData(HandType.TwoThreeOfAKinds, UpgradeKey.UnlockTwoThreeOfAKinds, 3, 3)]
    [InlineData(HandType.FullerHouse, UpgradeKey.UnlockFullerHouse, 4, 3)]
    public void ValuesAboveAceMakeMultiPairHands(HandType expected, UpgradeKey? unlock, params int[] counts) {
        // Two Pair comes with no unlock; the other hand types need their ascension upgrade first.
        if (unlock != null) GlobalDataStore.ds.ascensionUpgrades.AddUpgrade(unlock.Value, 1);
        var values = new[] { Value.Beta, Value.King, Value.Copyright };
        // The index v picks the value for each count: counts 4, 3 give four Betas in Club, Spade,
        // Heart and Diamond, then three Kings in Club, Spade and Heart.
        var cards = counts.SelectMany((n, v) => suits.Take(n).Select(s => new Card { Value = { values[v] }, Suit = { s } })).ToList();
        Assert.Equal(expected, HandEvaluator.EvaluateHand(cards).handType);
    }

    [Fact]
    public void RepeatingChorusReadsTheIntegerDigitsOfTheScore() {
        Assert.True(Jokers.HasUniformIntegerDigits(new EvaluationResult { score = 5550 }));
        Assert.False(Jokers.HasUniformIntegerDigits(new EvaluationResult { score = BigDecimal.Parse("55.5") }));
    }

    [Fact]
    public void RuneDamageGrowsWithEachRuneHandScoreBonusLevel() {
        var damage = new List<BigDecimal>();
        // Each slash adds into the last entry, so every entry sums the damage of one level.
        var hand = RuneScene(value => damage[^1] += value);
        var card = hand.cards[0].bindedCard;
        // Reflection is needed because OnHandFlipEnd is a non-public instance method.
        var onFlipEnd = typeof(CardHandController).GetMethod("OnHandFlipEnd", BindingFlags.Instance | BindingFlags.NonPublic);
        for (int level = 0; level <= 3; level++) {
            // Writing the dictionary sets an absolute level each pass instead of adding to the
            // last one.
            GlobalDataStore.ds.runeUpgrades.upgrades[UpgradeKey.RuneHandScoreBonus] = level;
            var result = new EvaluationResult { score = 1, handType = HandType.HighCard, involvedCards = { card } };
            // A new zero entry opens this level's total before the flip.
            damage.Add(0);
            onFlipEnd.Invoke(hand, new object[] { null, null, result, false, false }); // the unbound hand answers the null hand's flip
            // 1.2 s is longer than the particles' 1 s lifetime, so this level's slashes have died
            // and reported.
            Engine.RunFor(1.2f);
        }
        // At level 0 the damage is the card's power of 100.
        Assert.Equal((BigDecimal)100, damage[0]);
        // Each level from 1 to 3 must deal strictly more than the one before.
        for (int i = 1; i < damage.Count; i++) Assert.True(damage[i] > damage[i - 1], $"level {i}: {damage[i]} after {damage[i - 1]}");
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void DestroyCostFollowsDestroyExpeditionCardChoices() {
        var hand = GlobalDataStore.ds.hands[0];
        var upgrades = GlobalDataStore.ds.ascensionUpgrades;
        upgrades.AddUpgrade(UpgradeKey.ExploreExpeditionCardChoices, 2);
        // With two explore card choices the destroy cost is 500,000; one destroy card choice
        // raises it a thousandfold to 500,000,000.
        Assert.Equal((BigDecimal)500000, ExpeditionManager.GetExpeditionCost(hand, ExpeditionType.Destroy).value);
        upgrades.AddUpgrade(UpgradeKey.DestroyExpeditionCardChoices, 1);
        Assert.Equal((BigDecimal)500000000, ExpeditionManager.GetExpeditionCost(hand, ExpeditionType.Destroy).value);
    }

    /// <summary>A hand holding one melee card, with the effects its flip end reaches; the slash particles report the damage they carry when they die.</summary>
    CardHandController RuneScene(System.Action<BigDecimal> onSlash) {
        new GameObject("Camera", typeof(Camera));
        new GameObject("Game", typeof(GameManagerSingleton), typeof(TimerManager));
        Audio();
        var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
        Add<FloatingTextController>(f => {
            f.transform.SetParent(canvas.transform, false);
            // The floating text is left inactive, kept as a prefab.
            f.floatingTextPrefab = Add<FloatingText>(t => {
                t.text = t.gameObject.AddComponent<TextMeshProUGUI>();
                // One SpringConfig serves both springs.
                t.scaleSpringConfig = t.translatepringConfig = ScriptableObject.CreateInstance<SpringConfig>();
            }, false, typeof(RectTransform));
        }, true, typeof(RectTransform));
        // Each call gives its manager an object and particle system of its own, with particles
        // living 1 s.
        ParticleSystemEventManager Particles() => Add<ParticleSystemEventManager>(p => {
            p.particleSystem = p.gameObject.AddComponent<ParticleSystem>();
            var main = p.particleSystem.main;
            main.startLifetime = 1f;
        });
        var slash = Particles();
        Add<VfxManager>(v => {
            v.slashParticles = slash;
            // The four other effects share one manager apart from the slash one, so only slashes
            // reach onSlash.
            v.coinParticles = v.magicParticles = v.fireballParticles = v.rangedParticles = Particles();
            v.slashSpawnAudio = new AudioConfig();
        });
        var hand = Add<CardHandController>(h => {
            h.buttonsParent = new GameObject("Buttons").transform;
            h.upgradeButtonPrefab = Add<UpgradeButton>(active: false);
            h.jokerController = Add<JokerControllerHandContainer>(active: false);
            h.handText = new GameObject("HandText", typeof(RectTransform)).AddComponent<TextMeshProUGUI>();
            h.cards.Add(Add<CardController>(c => c.bindedCard = new Card {
                Value = { Value.King }, Suit = { Suit.Heart }, CardPowerType = CardPowerType.Melee, CardPower = 100 }, false));
        });
        Engine.Frame();
        slash.SetDeathEvent(onSlash, doBatchCallbacks: true);
        return hand;
    }
}
