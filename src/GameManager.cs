/*
 * Drives the card-flipping game loop. Each frame, Tick resizes every hand to its upgraded card
 * count, starts timed automatic flips and advances the card and text springs. A flip, manual
 * through MaybeFlipHand or automatic, deals a shuffled subset of a deck and turns each card
 * face-down. It swaps each card's value, turns it face-up, then scores the hand through its joker
 * with stacked upgrade and ascension multipliers. The result then feeds hand-type stats, the
 * top-five best hands, quest progress and the coin balance, while events let listeners react or
 * claim the payout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameManager {

  public delegate void HandFlipStartHandler(DataStoreHand dataStoreHand);
  public event HandFlipStartHandler OnHandFlipStart;

  /// <summary>
  /// Raised after scoring; a handler that sets didPayout to true stops FlipHand from adding the
  /// score to coins itself.
  /// </summary>
  public delegate void HandFlipEndHandler(DataStoreHand dataStoreHand, List<Card> hand, EvaluationResult result, bool isTop5Hand, ref bool didPayout);
  public event HandFlipEndHandler OnHandFlipEnd;

  public delegate void JokerActivatedHandler(DataStoreJoker joker);
  public event JokerActivatedHandler OnJokerActivated;

  static readonly float AUTO_FLIP_START_DELAY = 6f;
  /// <summary>
  /// Checked after each wait in FlipHand so an in-flight flip stops before touching stats, currency
  /// or events once the game is torn down.
  /// </summary>
  bool isGameDestroyed = false;

  public void SetDestroyed() {
    this.isGameDestroyed = true;
  }

  /// <summary>
  /// Hands are resized before auto-flipping so FlipHand finds as many card slots as NumCardsInHand.
  /// </summary>
  public void Tick(DataStore dataStore) {
    QuestManager.ManageQuestSlots();
    UpdateHands(dataStore);
    ManageHandFlipping(dataStore);
    foreach (var hand in dataStore.hands) {
      foreach (var card in hand.cards) {
        card.translateSpring.Tick(Time.deltaTime);
      }
      hand.dataStoreHandText.scaleSpring.Tick(Time.deltaTime);
      hand.dataStoreHandText.translateSpring.Tick(Time.deltaTime);
    }
    JokerShopManager.Get().Tick();
    RuneManager.Get().Tick();
  }

  /// <summary>
  /// Maps a hand type to the global upgrade that boosts it and the per-level weight FlipHand uses
  /// as 1 + level * multiplier; Pair at level 3 gives 1 + 3 * 2 = 7. A null key means no bonus and
  /// is skipped.
  /// </summary>
  public static (UpgradeKey? key, float multiplier) ResolveBonus(HandType handType) {
    switch (handType) {
    case HandType.HighCard: return (UpgradeKey.HighCardBonus, 7f);
    case HandType.Pair: return (UpgradeKey.PairBonus, 2f);
    case HandType.TwoPair: return (UpgradeKey.TwoPairBonus, 1.5f);
    case HandType.ThreeOfAKind: return (UpgradeKey.ThreeOfAKindBonus, 1f);
    case HandType.Straight: return (UpgradeKey.StraightBonus, 1);
    case HandType.Flush: return (UpgradeKey.FlushBonus, 1);
    case HandType.FullHouse: return (UpgradeKey.FullHouseBonus, 1);
    case HandType.FourOfAKind: return (UpgradeKey.FourOfAKindBonus, 1);
    case HandType.ThreePairs: return (UpgradeKey.ThreePairsBonus, 1);
    case HandType.Straight6: return (UpgradeKey.Straight6Bonus, 1);
    case HandType.Flush6: return (UpgradeKey.Flush6Bonus, 1);
    case HandType.Straight7: return (UpgradeKey.Straight7Bonus, 1);
    case HandType.FiveOfAKind: return (UpgradeKey.FiveOfAKindBonus, 1);
    case HandType.TwoThreeOfAKinds: return (UpgradeKey.TwoThreeOfAKindsBonus, 1);
    case HandType.Flush7: return (UpgradeKey.Flush7Bonus, 1);
    case HandType.StraightFlush6: return (UpgradeKey.StraightFlush6Bonus, 1);
    case HandType.FullerHouse: return (UpgradeKey.FullerHouseBonus, 1);
    case HandType.SixOfAKind: return (UpgradeKey.SixOfAKindBonus, 1);
    case HandType.StraightFlush7: return (UpgradeKey.StraightFlush7Bonus, 1);
    case HandType.SevenOfAKind: return (UpgradeKey.SevenOfAKindBonus, 1);
    default: return (null, 0);
    }
  }
  /// <summary>
  /// Each AutoFlipSpeed level cuts 0.2 s, so level 5 gives 6 - 1 = 5 seconds.
  /// </summary>
  float GetAutoFlipDelay() {
    return AUTO_FLIP_START_DELAY - GlobalDataStore.ds.globalUpgrades.GetUpgradeLevel(UpgradeKey.AutoFlipSpeed) * 0.2f;
  }
  /// <summary>
  /// Tick does not await this; lastFlipTime is stamped before the loop so later ticks return early
  /// while this round staggers hands 0.2 s apart.
  /// </summary>
  async void ManageHandFlipping(DataStore dataStore) {
    if (GlobalDataStore.ds.globalUpgrades.GetUpgradeLevel(UpgradeKey.AutoFlip) == 0) return;
    if (Time.time - dataStore.lastFlipTime < GetAutoFlipDelay()) return;
    dataStore.lastFlipTime = Time.time;
    foreach (var hand in dataStore.hands) {
      MaybeFlipHand(hand, false);
      await Awaitable.WaitForSecondsAsync(0.2f);
    }
  }
  public void UpdateHands(DataStore dataStore) {
    foreach (var hand in dataStore.hands) {
      ManageHand(hand);
    }
  }
  /// <summary>
  /// Adds and removes slots only at the end, so lower-index slots keep their state.
  /// </summary>
  void ManageHand(DataStoreHand dataStoreHand) {
    int curLen = dataStoreHand.cards.Count;
    int expectedLen = dataStoreHand.GetUpgradeLevel(UpgradeKey.NumCardsInHand);
    if (curLen < expectedLen) {
      int delta = expectedLen - curLen;
      for (int i = 0; i < delta; i++) {
        dataStoreHand.cards.Add(DataStoreHandCard.Create());
      }
    } else if (expectedLen < curLen) {
      int delta = curLen - expectedLen;
      for (int i = 0; i < delta; i++) {
        dataStoreHand.cards.RemoveAt(dataStoreHand.cards.Count - 1);
      }
    }
  }

  /// <summary>
  /// The new value is assigned only while the card is turned away, and each half-flip waits at
  /// least 0.45 s even if the spring settles sooner.
  /// </summary>
  async Awaitable FlipAndChangeCard(DataStoreHandCard dataStoreHandCard, Card newCardValue) {
    dataStoreHandCard.isHighlighted = false;
    var flipHiddenTask = FlipAndSetVisible(dataStoreHandCard, false);
    await Awaitable.WaitForSecondsAsync(0.3f + 0.15f);
    await flipHiddenTask;
    dataStoreHandCard.card = newCardValue;
    var flipVisibleTask = FlipAndSetVisible(dataStoreHandCard, true);
    await Awaitable.WaitForSecondsAsync(0.3f + 0.15f);
    await flipVisibleTask;
  }
  async Awaitable FlipAndSetVisible(DataStoreHandCard dataStoreHandCard, bool isVisible) {
    // A multiple of 360 counts as face-up; 180 is added only when the face must change, e.g. 180
    // with isVisible true becomes 360.
    if ((dataStoreHandCard.curRotation % 360 == 0) != isVisible) {
      dataStoreHandCard.curRotation += 180f;
    }
    dataStoreHandCard.flipSpring.To(dataStoreHandCard.curRotation, 0f);
    dataStoreHandCard.TriggerFlipBegin();
    var flipBeginTime = Time.time;
    // Ticks until the spring's Tick returns false or 0.5 s pass.
    while (dataStoreHandCard.flipSpring.Tick(Time.deltaTime) && Time.time - flipBeginTime < 0.5f) {
      await Awaitable.NextFrameAsync();
    }
  }
  /// <summary>
  /// canFlip locks the hand so a click during an auto flip, or the reverse, is ignored; finally
  /// reopens it even if the flip faults.
  /// </summary>
  public async void MaybeFlipHand(DataStoreHand dataStoreHand, bool isManualFlip) {
    if (!dataStoreHand.canFlip) return;
    try {
      dataStoreHand.canFlip = false;
      await FlipHand(dataStoreHand, isManualFlip);
    } finally {
      dataStoreHand.canFlip = true;
    }
  }
  async Awaitable FlipHand(DataStoreHand dataStoreHand, bool isManualFlip) {
    try {
      var tasks = new List<Awaitable>();

      int numCards = dataStoreHand.GetUpgradeLevel(UpgradeKey.NumCardsInHand);
      // With UnlockGlobalExpeditions every hand draws from the first hand's deck. The deck must
      // hold at least numCards cards, since hand[i] is indexed up to numCards.
      var deck = GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockGlobalExpeditions) ? GlobalDataStore.ds.hands[0].deck : dataStoreHand.deck;
      var hand = deck.Shuffled().Take(numCards).ToList();

      OnHandFlipStart?.Invoke(dataStoreHand);
      dataStoreHand.dataStoreHandText.translateSpring.To(0.3f, 0f);
      dataStoreHand.dataStoreHandText.scaleSpring.To(0, 0f);
      for (int i = 0; i < numCards; i++) {
        dataStoreHand.cards[i].translateSpring.To(0, 0f);
      }
      for (int i = 0; i < numCards; i++) {
        tasks.Add(FlipAndChangeCard(dataStoreHand.cards[i], hand[i]));
        await Awaitable.WaitForSecondsAsync(0.05f);
      }
      if (isGameDestroyed) return;

      var joker = Jokers.GetJoker(dataStoreHand.joker.jokerType);
      EvaluationResult evaluationResult = joker.EvaluateHand(hand, dataStoreHand, dataStoreHand.joker.jokerData, out var activated);
      BigDecimal scoreToAdd = evaluationResult.score;

      // Example: a manual flip with ClickBonus 3 gives 1.99, AutoFlipUpgradeUnlock 1 makes it
      // 2.388, and Pair level 2 multiplies by 5 for 11.94, before the ascension multiplier.
      float bonusMult = 1.0f;
      if (isManualFlip) {
        int clickBonus = GlobalDataStore.ds.globalUpgrades.GetUpgradeLevel(UpgradeKey.ClickBonus);
        bonusMult = 1.0f + clickBonus * 0.33f;
      } else {
        int autoBonus = dataStoreHand.GetUpgradeLevel(UpgradeKey.AutoBonus);
        bonusMult = 1.0f + autoBonus * 0.1f;
      }
      int autoFlipUpgradeUnlockAmt = GlobalDataStore.ds.globalUpgrades.GetUpgradeLevel(UpgradeKey.AutoFlipUpgradeUnlock);
      bonusMult *= 1.0f + autoFlipUpgradeUnlockAmt * 0.2f;
      var (handTypeUpgradeKey, mult) = GameManager.ResolveBonus(evaluationResult.handType);
      if (handTypeUpgradeKey != null) {
        int upgradeLevel = GlobalDataStore.ds.globalUpgrades.GetUpgradeLevel(handTypeUpgradeKey.Value);
        bonusMult *= 1.0f + upgradeLevel * mult;
      }
      scoreToAdd *= (BigDecimal)bonusMult;
      scoreToAdd *= AscensionManager.GetCurrentAscensionCoinMultiplier();
      evaluationResult.score = scoreToAdd;

      await Awaitable.WaitForSecondsAsync(0.5f);
      if (isGameDestroyed) return;

      if (activated) {
        OnJokerActivated?.Invoke(dataStoreHand.joker);
      }

      dataStoreHand.latestResults.Add(evaluationResult);
      if (!GlobalDataStore.ds.handTypeStats.TryGetValue(evaluationResult.handType, out var handTypeStats) || handTypeStats == null) {
        handTypeStats = new DataStoreHandTypeStats();
        GlobalDataStore.ds.handTypeStats[evaluationResult.handType] = handTypeStats;
      }
      handTypeStats.totalScore += scoreToAdd;
      handTypeStats.handsPlayed += 1;

      // An empty list gives a floor of 0. A hand qualifies when it ranks above HighCard in enum
      // order and beats the lowest kept score or fewer than five are kept; when full, one lowest
      // entry is evicted.
      BigDecimal lowestBestHandScore = GlobalDataStore.ds.bestHands.Min(x => x.score) ?? (BigDecimal)0;
      var isTop5Hand = false;
      if (evaluationResult.handType > HandType.HighCard && (scoreToAdd > lowestBestHandScore || GlobalDataStore.ds.bestHands.Count < 5)) {
        if (GlobalDataStore.ds.bestHands.Count >= 5) {
          GlobalDataStore.ds.bestHands.RemoveFirstWhere(x => x.score == lowestBestHandScore);
        }
        GlobalDataStore.ds.bestHands.Add(evaluationResult);
        isTop5Hand = true;
      }
      RecordQuestProgressForHand(hand, evaluationResult);

      dataStoreHand.dataStoreHandText.result = evaluationResult;
      // Instant then To restarts the text from below at zero scale so it animates in; top-five
      // hands grow to 1.6.
      dataStoreHand.dataStoreHandText.translateSpring.Instant(-0.5f);
      dataStoreHand.dataStoreHandText.translateSpring.To(0.18f, 0f);
      dataStoreHand.dataStoreHandText.scaleSpring.Instant(0f);
      dataStoreHand.dataStoreHandText.scaleSpring.To(isTop5Hand ? 1.6f : 1f, 0f);

      var didPayout = false;
      OnHandFlipEnd?.Invoke(dataStoreHand, hand, evaluationResult, isTop5Hand, ref didPayout);
      // Cards used by the evaluation are highlighted and raised; the rest drop back to 0.
      for (int i = 0; i < numCards; i++) {
        var shouldHighlight = evaluationResult.involvedCards.Contains(hand[i]);
        dataStoreHand.cards[i].isHighlighted = shouldHighlight;
        dataStoreHand.cards[i].translateSpring.To(shouldHighlight ? 1 : 0, 0f);
      }

      if (!didPayout) {
        CurrencyManager.Get().AddCurrency(scoreToAdd, CurrencyType.Coins);
      }

      foreach (var task in tasks) {
        await task;
      }
    } catch (Exception e) {
      Debug.LogError($"Error {e}");
    }
  }

  void RecordQuestProgressForHand(List<Card> hand, EvaluationResult evaluationResult) {
    QuestManager.AddObjectiveProgress(QuestObjectiveType.FlipCard, hand.Count);
    QuestManager.AddObjectiveProgress(QuestObjectiveType.FlipHand, 1);
    QuestManager.AddObjectiveProgress(GetQuestObjectiveTypeForHandType(evaluationResult.handType), 1);
  }

  /// <summary>
  /// Hand types without a matching objective map to None.
  /// </summary>
  QuestObjectiveType GetQuestObjectiveTypeForHandType(HandType handType) {
    return handType switch {
      HandType.HighCard => QuestObjectiveType.ScoreHighCard,
      HandType.Pair => QuestObjectiveType.ScorePair,
      HandType.TwoPair => QuestObjectiveType.ScoreTwoPair,
      HandType.ThreeOfAKind => QuestObjectiveType.ScoreThreeOfAKind,
      HandType.Straight => QuestObjectiveType.ScoreStraight,
      HandType.Flush => QuestObjectiveType.ScoreFlush,
      HandType.FullHouse => QuestObjectiveType.ScoreFullHouse,
      HandType.FourOfAKind => QuestObjectiveType.ScoreFourOfAKind,
      HandType.StraightFlush => QuestObjectiveType.ScoreStraightFlush,
      HandType.RoyalFlush => QuestObjectiveType.ScoreRoyalFlush,
      _ => QuestObjectiveType.None
    };
  }
}
