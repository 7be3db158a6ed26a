/*
 * Runs card expeditions on a hand: starting one charges a cost and fills the hand's single
 * expedition slot with candidate cards, and claiming applies the player's selection to the deck.
 * Explore candidates are freshly rolled cards, while Destroy, Merge and Upgrade candidates are
 * drawn from the deck itself. Coin costs grow with each claimed expedition of that type. Rolling
 * uses weighted tables whose low-quality weight shrinks with an ascension upgrade, and merging
 * folds the rarity, value ranges, suits and power of the inputs into one card.
 * MaybeBeginExpedition must run before ClaimExpeditionResult, which clears the stored results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class ExpeditionManager {

	/// <summary>
	/// Destroy and Merge need strictly more than this many cards, so an 11-card deck is the
	/// smallest that qualifies.
	/// </summary>
	public const int REQUIRED_CARDS_FOR_MERGE_OR_DESTROY = 10;

	private const int BASE_SELECTION = 1;
	private const int MERGE_SELECTION = 2;
	/// <summary>
	/// Upper bound on the upgrade-boosted selection counts for Explore, Destroy and Upgrade.
	/// </summary>
	private const int MAX_ASCENSION_SELECTION = 3;

	/// <summary>
	/// Each level of the GoodCardExpeditionBonus upgrade adds this many percent to the good-card
	/// bonus.
	/// </summary>
	private const float GOOD_CARD_PERCENT_PER_LEVEL = 10f;

	public static ExpeditionBeginResult MaybeBeginExpedition(DataStoreHand hand, ExpeditionType type) {
		if (type == ExpeditionType.Destroy || type == ExpeditionType.Merge) {
			if (hand.deck.Count <= REQUIRED_CARDS_FOR_MERGE_OR_DESTROY) {
				return ExpeditionBeginResult.FailedTooFewCards;
			}
		}

		// The deck-size check comes first, so a deck that is too small is rejected before any
		// currency is taken.
		if (!CurrencyManager.Get().MaybeSubtractCurrency(ExpeditionManager.GetExpeditionCost(hand, type))) {
			return ExpeditionBeginResult.FailedTooPoor;
		}

		// Reuses the hand's single expedition slot and replaces whatever results it held.
		var expedition = GetExpedition(hand);
		expedition.type = type;
		expedition.expeditionStartGameTime = GlobalDataStore.ds.elapsedGameTime;
		expedition.expeditionResults = new List<Card>();

		if (expedition.type == ExpeditionType.Explore) {
			// Explore rolls brand-new cards, for example 2 + 1 = 3 cards at upgrade level 1.
			var count = 2 + GlobalDataStore.ds.globalUpgrades.GetUpgradeLevel(UpgradeKey.DiscoverExpeditionExtraCards);
			for (var i = 0; i < count; i++) {
				expedition.expeditionResults.Add(RollCard());
			}
		} else if (expedition.type == ExpeditionType.Destroy) {
			var count = 2 + GlobalDataStore.ds.globalUpgrades.GetUpgradeLevel(UpgradeKey.DestroyExpeditionExtraCards);
			// Take yields at most count cards, so the result holds no more cards than the deck
			// has.
			expedition.expeditionResults.AddRange(hand.deck.Shuffled().Take(count));
		} else if (expedition.type == ExpeditionType.Merge) {
			var count = 3 + GlobalDataStore.ds.globalUpgrades.GetUpgradeLevel(UpgradeKey.MergeExpeditionExtraCards);
			expedition.expeditionResults.AddRange(hand.deck.Shuffled().Take(count));
		} else if (expedition.type == ExpeditionType.Upgrade) {
			// Upgrade reads its level from runeUpgrades, and since it has no deck-size check a
			// small deck can give fewer candidates than count.
			var count = 2 + GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.UpgradeExpeditionExtraCards);
			expedition.expeditionResults.AddRange(hand.deck.Shuffled().Take(count));
		}

		return ExpeditionBeginResult.Success;
	}

	/// <summary>
	/// Explore at choice level 1 gives min(1 + 1, 3) = 2 picks, and any level of 2 or more reaches
	/// the cap of 3.
	/// </summary>
	public static int GetExpeditionSelectionMax(ExpeditionType type) {
		if (type == ExpeditionType.Merge) {
			return MERGE_SELECTION;
		}

		if (type == ExpeditionType.Explore) {
			return Mathf.Min(BASE_SELECTION + GlobalDataStore.ds.ascensionUpgrades.GetUpgradeLevel(UpgradeKey.ExploreExpeditionCardChoices), MAX_ASCENSION_SELECTION);
		} else if (type == ExpeditionType.Destroy) {
			return Mathf.Min(BASE_SELECTION + GlobalDataStore.ds.ascensionUpgrades.GetUpgradeLevel(UpgradeKey.DestroyExpeditionCardChoices), MAX_ASCENSION_SELECTION);
		} else if (type == ExpeditionType.Upgrade) {
			return Mathf.Min(BASE_SELECTION + GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.UpgradeExpeditionCardChoices), MAX_ASCENSION_SELECTION);
		}

		return BASE_SELECTION;
	}

	/// <summary>
	/// For Merge the minimum equals the maximum, so exactly two cards must be chosen.
	/// </summary>
	public static int GetExpeditionSelectionMin(ExpeditionType type) {
		if (type == ExpeditionType.Merge) {
			return MERGE_SELECTION;
		}

		return BASE_SELECTION;
	}

	public static float GetGoodCardBonusPercentForLevel(int level) {
		// Level 3 gives 30 percent.
		return level * GOOD_CARD_PERCENT_PER_LEVEL;
	}

	private static float GetGoodCardBonusPercentForLevel() {
		return GetGoodCardBonusPercentForLevel(GlobalDataStore.ds.ascensionUpgrades.GetUpgradeLevel(UpgradeKey.GoodCardExpeditionBonus));
	}

	/// <summary>
	/// Turns the bonus percent p into the factor 1 / (1 + p/100); at 30 percent a bad-result weight
	/// of 67 drops to about 67 / 1.3 ≈ 51.5.
	/// </summary>
	private static float GetWeightReductionForBadResult() {
		var percent = GetGoodCardBonusPercentForLevel();
		return 1f / ((100f + percent) / 100f);
	}

	/// <summary>
	/// Coin cost is baseCost * multiplier^n, where n counts earlier claimed expeditions of that
	/// type, for example an Explore with choice level 0 after three claims costs 40000 * 1.6^3 =
	/// 163840 coins.
	/// </summary>
	public static CurrencyAndValue GetExpeditionCost(DataStoreHand hand, ExpeditionType expeditionType) {
		if (HandsManager.isFreeForDebugMode) {
			return new CurrencyAndValue { currencyType = CurrencyType.Coins, value = 0 };
		}

		int numExpeditions;
		BigDecimal baseCost;
		float multiplier;

		// Stays Coins for the three scaled branches, and only the final else returns Runes.
		var currencyType = CurrencyType.Coins;

		if (expeditionType == ExpeditionType.Explore) {
			numExpeditions = hand.numDiscoverExpeditions;
			baseCost = 40000f * GetBaseCostMultiplier(GlobalDataStore.ds.ascensionUpgrades.GetUpgradeLevel(UpgradeKey.ExploreExpeditionCardChoices));
			multiplier = 1.6f;
		} else if (expeditionType == ExpeditionType.Destroy) {
			numExpeditions = hand.numDestroyExpeditions;
			baseCost = 500000f * GetBaseCostMultiplier(GlobalDataStore.ds.ascensionUpgrades.GetUpgradeLevel(UpgradeKey.DestroyExpeditionCardChoices));
			multiplier = 2f;
		} else if (expeditionType == ExpeditionType.Merge) {
			numExpeditions = hand.numMergeExpeditions;
			baseCost = 50000000;
			multiplier = 2.5f;
		} else {
			// Any other type, Upgrade included, costs 1 + 2n runes, for example 5 runes after two
			// claimed upgrades.
			return new CurrencyAndValue { currencyType = CurrencyType.Runes, value = 1 + hand.numUpgradeExpeditions * 2 };
		}

		var value = baseCost * BigDecimal.Pow(multiplier, numExpeditions);

		return new CurrencyAndValue { currencyType = currencyType, value = value };
	}

	/// <summary>
	/// Each choice-upgrade level multiplies the base cost by 1000, so level 2 gives a factor of
	/// 1,000,000.
	/// </summary>
	public static float GetBaseCostMultiplier(int upgradeLevel) {
		if (upgradeLevel <= 0) {
			return 1f;
		}

		return Mathf.Pow(1000f, upgradeLevel);
	}

	public static IExpeditionResult ClaimExpeditionResult(DataStoreHand hand, List<Card> selectedCards) {
		// Computes the upgraded cards first, then hands them to the claiming overload.
		var expedition = ExpeditionManager.GetExpedition(hand);
		var upgrades = ExpeditionManager.GetUpgradesForExpedition(expedition, selectedCards);
		return ExpeditionManager.ClaimExpeditionResult(expedition, hand, selectedCards, upgrades);
	}

	// Pre-compute upgrades for upgrade expeditions
	public static Dictionary<Card, Card> GetUpgradesForExpedition(DataStoreExpedition expedition, List<Card> selectedCards) {
		// Returns an empty map for any type other than Upgrade. UpgradeCard is random, so the
		// claiming overload takes this map instead of rolling again, which keeps the cards it adds
		// the same ones that were computed here.
		var upgrades = new Dictionary<Card, Card>();
		if (expedition.type != ExpeditionType.Upgrade) {
			return upgrades;
		}

		foreach (var card in selectedCards) {
			upgrades[card] = ExpeditionManager.UpgradeCard(card);
		}

		return upgrades;
	}

	public static IExpeditionResult ClaimExpeditionResult(DataStoreExpedition expedition, DataStoreHand hand, List<Card> selectedCards, Dictionary<Card, Card> upgrades) {
		// Quest progress is recorded before the results are cleared, because the Explore
		// objectives count the offered cards in expeditionResults.
		ExpeditionManager.AddQuestObjectivesForClaimedExpedition(expedition, selectedCards);

		if (expedition.type == ExpeditionType.Explore) {
			hand.deck.AddRange(selectedCards);
			// A claim with nothing selected leaves the counter, and so the next cost, unchanged,
			// and this holds in every branch.
			hand.numDiscoverExpeditions += selectedCards.Count > 0 ? 1 : 0;
			expedition.expeditionResults.Clear();
			return new IrrelevantExpeditionResult();
		} else if (expedition.type == ExpeditionType.Destroy) {
			foreach (var card in selectedCards) {
				// List.Remove takes out only the first matching card.
				hand.deck.Remove(card);
			}
			hand.numDestroyExpeditions += selectedCards.Count > 0 ? 1 : 0;
			expedition.expeditionResults.Clear();
			return new IrrelevantExpeditionResult();
		} else if (expedition.type == ExpeditionType.Merge) {
			foreach (var card in selectedCards) {
				hand.deck.Remove(card);
			}

			if (selectedCards.Count > 0) {
				// The selected cards are removed first and the single merged card replaces them.
				var newCard = ExpeditionManager.MergeCards(selectedCards);
				hand.deck.Add(newCard);
			}

			hand.numMergeExpeditions += selectedCards.Count > 0 ? 1 : 0;
			expedition.expeditionResults.Clear();
			return new IrrelevantExpeditionResult();
		} else if (expedition.type == ExpeditionType.Upgrade) {
			foreach (var card in selectedCards) {
				hand.deck.Remove(card);
				// Every selected card must have an entry in upgrades, or the indexer throws.
				hand.deck.Add(upgrades[card]);
			}

			hand.numUpgradeExpeditions += selectedCards.Count > 0 ? 1 : 0;
			expedition.expeditionResults.Clear();
			return new UpgradeExpeditionResult { upgrades = upgrades };
		}
		// An unhandled type changes only quest progress.
		return new IrrelevantExpeditionResult();
	}

	public static DataStoreExpedition GetExpedition(DataStoreHand hand) {
		// Creates the slot on first use, and the code reads and writes only the first entry.
		if (hand.expeditions.Count == 0) {
			hand.expeditions.Add(new DataStoreExpedition());
		}

		return hand.expeditions[0];
	}

	public static Card RollCard() {
		// Rarity, suits and values are rolled independently of one another.
		return new Card {
			Rarity = RollRarity(),
			Suit = RollSuit(),
			Value = RollValue(),
		};
	}

	public static Card MergeCards(List<Card> inputs) {
		// An empty or null input falls back to a freshly rolled card.
		if (inputs == null || inputs.Count == 0) {
			return RollCard();
		}

		var highestRarity = inputs.Max(c => c.Rarity);
		var highestRarityCount = inputs.Count(c => c.Rarity == highestRarity);
		// Rarity goes up one step only when at least two inputs share the highest rarity, and it
		// is clamped to the highest unlocked rarity.
		var rarityIncrease = highestRarityCount >= 2 ? 1 : 0;
		var newRarity = (CardRarity)Mathf.Clamp((int)highestRarity + rarityIncrease, 0, (int)GetMaxAllowedRarity());

		// Look at number of values first
		var rangeSizes = inputs.Select(i => i.Value != null ? i.Value.Count : 0).ToList();
		// The widest value range wins, and a tie moves it to the next allowed size, so sizes 2 and
		// 2 give 4 while 4 and 2 stay at 4.
		var bestValueRange = rangeSizes.Max();
		var bestValueRangeCount = rangeSizes.Count(sz => sz == bestValueRange);

		var rangeSize = bestValueRange;
		if (bestValueRangeCount >= 2) {
			rangeSize = GetNextValueRangeSize(bestValueRange);
		}

		// Then starting point
		var highestValue = inputs.Where(c => c.Value != null && c.Value.Count > 0).Select(c => (int)c.Value.Max()).DefaultIfEmpty(0).Max();
		var highestValueCount = inputs.Count(c => c.Value != null && c.Value.Count > 0 && (int)c.Value.Max() == highestValue);
		
		// A tie on the top value raises it by one before it is capped by the unlocks.
		var valueIncrease = highestValueCount >= 2 ? 1 : 0;
		highestValue += valueIncrease;
		var maxFromUnlocks = GetMaxPossibleValueFromUnlocks();
		highestValue = Mathf.Min(highestValue, (int)maxFromUnlocks);
		// Raising the top to at least rangeSize - 1 keeps the range from going below 0, so a size
		// of 4 with top 2 becomes values 0 to 3.
		highestValue = Mathf.Max(highestValue, rangeSize - 1);

		var newValues = new List<Value>(rangeSize);
		// Builds a contiguous run of rangeSize values ending at highestValue.
		for (var i = highestValue - (rangeSize - 1); i <= highestValue; i++) {
			newValues.Add((Value)i);
		}

		// Look at # of suits first
		var suitCounts = inputs.Select(i => i.Suit != null ? i.Suit.Count : 0).ToList();
		var bestSuitRange = suitCounts.Max();
		var bestSuitCount = suitCounts.Count(sz => sz == bestSuitRange);

		var suitCount = bestSuitRange;
		// A tie on suit count adds one suit, and the result is kept within 1 to 4.
		var suitIncreaseBonus = bestSuitCount >= 2 ? 1 : 0;
		suitCount += suitIncreaseBonus;
		suitCount = Mathf.Clamp(suitCount, 1, 4);

		// Must merge into specific number of suits
		// Include the upgraded result for any suit that must be promoted to get a bigger newSuitOptions pool
		var outputSuitSet = inputs.Where(c => c.Suit != null).SelectMany(c => c.Suit).Distinct().ToList();
		var suitCountMap = new Dictionary<Suit, int>();
		foreach (var card in inputs) {
			if (card.Suit == null) {
				continue;
			}

			foreach (var suit in card.Suit.Distinct()) {
				suitCountMap[suit] = suitCountMap.TryGetValue(suit, out var n) ? n + 1 : 1;
			}
		}

		foreach (var kv in suitCountMap) {
			if (kv.Value >= 2) {
				var upgradedSuit = NextSuit(kv.Key);
				if (!outputSuitSet.Contains(upgradedSuit)) {
					outputSuitSet.Add(upgradedSuit);
				}
			}
		}
		
		// Keeps the suitCount highest-numbered suits from the pool in ascending order, and a
		// smaller pool gives fewer suits, none if no input has suits.
		var newSuits = outputSuitSet.OrderByDescending(s => (int)s).Take(suitCount).OrderBy(s => (int)s).ToList();

		// Power is the sum of all input powers.
		var totalPower = (BigDecimal)0;
		foreach (var card in inputs) {
			totalPower += card.CardPower;
		}

		// Uses the first input with a power type other than None, and falls back to the enum's
		// default value when there is none.
		var newPowerType = inputs.Select(x => x.CardPowerType).Where(x => x != CardPowerType.None).FirstOrDefault();

		return new Card {
			Rarity = newRarity,
			Suit = newSuits,
			Value = newValues,
			CardPowerType = newPowerType,
			CardPower = totalPower,
		};
	}

	private static Suit NextSuit(Suit s) {
		int n = (int)s + 1;
		int max = (int)Suit.Sword;
		if (n > max) {
			// Promotion never goes past Sword.
			n = max; // cap at the highest suit
		}

		return (Suit)n;
	}

	private static CardRarity GetMaxAllowedRarity() {
		// Checked from the top tier down, so the highest unlock wins.
		if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockRarityEternal)) {
			return CardRarity.Eternal;
		}

		if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockRarityRelic)) {
			return CardRarity.Relic;
		}

		if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockRarityMythic)) {
			return CardRarity.Mythic;
		}

		return CardRarity.Legendary;
	}

	private static List<int> GetAllowedValueRangeSizes() {
		// The base sizes plus any unlocked ones, sorted and limited to sizes no greater than the
		// numeric value of GetMaxValue.
		var sizes = new List<int> { 1, 2, 4, 8, 13 };

		if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockValuesSet1)) {
			sizes.Add(16);
		}

		if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockValuesSet2)) {
			sizes.Add(18);
		}

		if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockValuesSet3)) {
			sizes.Add(22);
		}

		sizes.Sort();
		var maxCount = (int)GetMaxValue();
		return sizes.Where(s => s <= maxCount).ToList();
	}

	private static int GetNextValueRangeSize(int current) {
		var allowed = GetAllowedValueRangeSizes();

		// Returns the first allowed size strictly larger than current, or current when there is
		// none.
		foreach (var size in allowed) {
			if (size > current) {
				return size;
			}
		}

		return current;
	}

	private static void AddQuestObjectivesForClaimedExpedition(DataStoreExpedition expedition, List<Card> selectedCards) {
		QuestManager.AddObjectiveProgress(QuestObjectiveType.CompleteAnyExpedition, 1);

		if (expedition.type == ExpeditionType.Explore) {
			QuestManager.AddObjectiveProgress(QuestObjectiveType.AddCardToDeck, selectedCards.Count);
			QuestManager.AddObjectiveProgress(QuestObjectiveType.CompleteExplorationExpedition, 1);
			// Counts every offered card, not just the selected ones.
			QuestManager.AddObjectiveProgress(QuestObjectiveType.DiscoverCard, expedition.expeditionResults.Count);
			foreach (var card in expedition.expeditionResults) {
				if (card.Rarity == CardRarity.Uncommon) {
					QuestManager.AddObjectiveProgress(QuestObjectiveType.DiscoverUncommonCard, 1);
				} else if (card.Rarity == CardRarity.Rare) {
					QuestManager.AddObjectiveProgress(QuestObjectiveType.DiscoverRareCard, 1);
				} else if (card.Rarity == CardRarity.Epic) {
					QuestManager.AddObjectiveProgress(QuestObjectiveType.DiscoverEpicCard, 1);
				} else if (card.Rarity == CardRarity.Legendary) {
					QuestManager.AddObjectiveProgress(QuestObjectiveType.DiscoverLegendaryCard, 1);
				}

				if (card.Value.Count > 1) {
					QuestManager.AddObjectiveProgress(QuestObjectiveType.DiscoverWildcardValueCard, 1);
				}

				if (card.Suit.Count > 1) {
					QuestManager.AddObjectiveProgress(QuestObjectiveType.DiscoverWildcardValueSuit, 1);
				}
			}
		} else if (expedition.type == ExpeditionType.Destroy) {
			QuestManager.AddObjectiveProgress(QuestObjectiveType.RemoveCardFromDeck, selectedCards.Count);
			QuestManager.AddObjectiveProgress(QuestObjectiveType.CompleteDestructionExpedition, 1);
		} else if (expedition.type == ExpeditionType.Merge) {
			QuestManager.AddObjectiveProgress(QuestObjectiveType.CompleteMergeExpedition, 1);
			if (selectedCards.Count > 0) {
				QuestManager.AddObjectiveProgress(QuestObjectiveType.MergeCards, 1);

				// Counts each rarity among the selected cards, and each rarity with at least two
				// cards gets its own objective.
				var rarityCounts = selectedCards
					.GroupBy(c => c.Rarity)
					.ToDictionary(g => g.Key, g => g.Count());

				bool HasAtLeastTwo(CardRarity r) => rarityCounts.TryGetValue(r, out var n) && n >= 2;

				if (HasAtLeastTwo(CardRarity.Uncommon)) {
					QuestManager.AddObjectiveProgress(QuestObjectiveType.MergeUncommonCards, 1);
				}
				if (HasAtLeastTwo(CardRarity.Rare)) {
					QuestManager.AddObjectiveProgress(QuestObjectiveType.MergeRareCards, 1);
				}
				if (HasAtLeastTwo(CardRarity.Epic)) {
					QuestManager.AddObjectiveProgress(QuestObjectiveType.MergeEpicCards, 1);
				}
				if (HasAtLeastTwo(CardRarity.Legendary)) {
					QuestManager.AddObjectiveProgress(QuestObjectiveType.MergeLegendaryCards, 1);
				}
				if (HasAtLeastTwo(CardRarity.Mythic)) {
					QuestManager.AddObjectiveProgress(QuestObjectiveType.MergeMythicCards, 1);
				}
				if (HasAtLeastTwo(CardRarity.Relic)) {
					QuestManager.AddObjectiveProgress(QuestObjectiveType.MergeRelicCards, 1);
				}

				// Uses the same rule as MergeCards: the objective is met when two cards share the
				// highest top value.
				var highestValues = selectedCards
					.Where(c => c.Value != null && c.Value.Count > 0)
					.Select(c => (int)c.Value.Max())
					.ToList();

				if (highestValues.Count > 0) {
					var maxHighestValue = highestValues.Max();
					var maxHighestValueCount = highestValues.Count(v => v == maxHighestValue);
					if (maxHighestValueCount >= 2) {
						QuestManager.AddObjectiveProgress(QuestObjectiveType.MergeHighestValueUpgraded, 1);
					}
				}

				// Uses the same rule as MergeCards: the objective is met when any suit appears on
				// two or more selected cards.
				var suitCountMapMerged = new Dictionary<Suit, int>();
				foreach (var card in selectedCards) {
					if (card.Suit == null) {
						continue;
					}

					foreach (var suit in card.Suit.Distinct()) {
						suitCountMapMerged[suit] = suitCountMapMerged.TryGetValue(suit, out var n) ? n + 1 : 1;
					}
				}
				if (suitCountMapMerged.Values.Any(v => v >= 2)) {
					QuestManager.AddObjectiveProgress(QuestObjectiveType.MergeSuitPromoted, 1);
				}
			}
		}
	}

	private static Card UpgradeCard(Card card) {
		// Returns a null card as is.
		if (card == null) {
			return card;
		}

		var hasValueMult = card.CardPowerType != CardPowerType.None;
		var hasValidMultInput = card.CardPower > 0;
		// A card without a power type or without positive power gets a random type and a power of
		// 1 to 20, since the integer Random.Range excludes its upper bound.
		if (!hasValueMult || !hasValidMultInput) {
			return new Card {
				Value = card.Value,
				Suit = card.Suit,
				Rarity = card.Rarity,
				CardPowerType = ExpeditionManager.RollCardPowerType(),
				CardPower = UnityEngine.Random.Range(1, 21),
			};
		}

		// Otherwise power is scaled by a random factor from 1.5 to 2.5 and rounded up, for example
		// 10 * 1.73 = 17.3 becomes 18, and the result is at least 1.
		var ratio = UnityEngine.Random.Range(1.5f, 2.5f);
		var rawPower = card.CardPower * ratio;
		return new Card {
			Value = card.Value,
			Suit = card.Suit,
			Rarity = card.Rarity,
			CardPowerType = card.CardPowerType,
			CardPower = Mathf.Max(1, Mathf.CeilToInt((float)rawPower)),
		};
	}

	private static CardPowerType RollCardPowerType() {
		// Picks uniformly from every power type except None.
		var types = ((CardPowerType[])Enum.GetValues(typeof(CardPowerType))).Where(x => x != CardPowerType.None).ToList();
		var index = UnityEngine.Random.Range(0, types.Count);
		return types[index];
	}

	private static Dictionary<int, float> GetSuitRangeSizeWeights() {
		// Weights for the number of suits on a rolled card. With no bonus these sum to 100, so a
		// single suit comes up 80 percent of the time.
		return new Dictionary<int, float> {
			{ 4, 3 },
			{ 3, 6 },
			{ 2, 11 },
			{ 1, 80f * ExpeditionManager.GetWeightReductionForBadResult() },
		};
	}

	private static List<Suit> RollSuit() {
		var numWanted = RollWeights(GetSuitRangeSizeWeights());
		// Draws numWanted distinct suits from the unlocked ones, and Take gives fewer when fewer
		// suits are unlocked.
		return RollSuitList().Shuffled().Take(numWanted).OrderBy(x => (int)x).ToList();
	}

	private static Suit GetHighestSuit() {
		if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockSuitSwords)) {
			return Suit.Sword;
		}

		if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockSuitCoins)) {
			return Suit.Coin;
		}

		if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockSuitCups)) {
			return Suit.Cup;
		}

		if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockSuitBatons)) {
			return Suit.Baton;
		}

		return Suit.Spade;
	}

	private static List<Suit> RollSuitList() {
		var highestSuit = GetHighestSuit();
		var suits = new List<Suit>();

		// Keeps every suit not above the highest unlocked one, so this depends on the enum's
		// order.
		foreach (Suit x in Enum.GetValues(typeof(Suit))) {
			if (x <= highestSuit) {
				suits.Add(x);
			}
		}

		return suits;
	}

	private static List<Value> RollValue() {
		var rangeSize = RollRangeSize();
		// For a top value n and range size r, the start is drawn from 0 to n + 1 - r. The Max
		// keeps that bound at 0 when r exceeds n + 1, and the range then runs past n.
		var start = RollStartPoint(Mathf.Max((int)GetMaxValue() + 1, rangeSize), rangeSize);

		var values = new List<Value>();
		for (var i = start; i < start + rangeSize; i++) {
			values.Add((Value)i);
		}

		return values;
	}

	public static Value GetMaxValue() {
		if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockValuesSet3)) {
			return Value.QuestionMark;
		}

		if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockValuesSet2)) {
			return Value.P;
		}

		if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockValuesSet1)) {
			return Value.d;
		}

		return Value.Ace;
	}

	private static Value GetMaxPossibleValueFromUnlocks() {
		// Same unlock ladder as GetMaxValue, used here to cap the top value of a merged card.
		if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockValuesSet3)) {
			return Value.QuestionMark;
		}

		if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockValuesSet2)) {
			return Value.P;
		}

		if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockValuesSet1)) {
			return Value.d;
		}

		return Value.Ace;
	}

	private static int RollStartPoint(int maxValue, int rangeSize) {
		// The integer Range excludes its upper bound, so the start lies in 0 to maxValue -
		// rangeSize.
		return UnityEngine.Random.Range(0, maxValue - rangeSize + 1);
	}

	private static Dictionary<int, float> GetValueRangeSizeWeights() {
		// Weights for how many values a rolled card covers. Larger sizes are added only after they
		// are unlocked, and only the single-value weight is reduced by the good-card bonus.
		var w = new Dictionary<int, float> {
			{ 13, 3 },
			{ 8, 6 },
			{ 4, 11 },
			{ 2, 13 },
			{ 1, 67 * ExpeditionManager.GetWeightReductionForBadResult() },
		};

		if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockValuesSet1)) {
			w.Add(16, 1);
		}

		if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockValuesSet2)) {
			w.Add(18, 0.5f);
		}

		if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockValuesSet3)) {
			w.Add(22, 0.1f);
		}

		return w;
	}

	private static int RollRangeSize() {
		return RollWeights(GetValueRangeSizeWeights());
	}

	private static Dictionary<CardRarity, float> GetRarityWeights() {
		// The None rarity has the reduced bad-result weight, and the higher tiers appear only
		// after they are unlocked.
		var w = new Dictionary<CardRarity, float>() {
			{ CardRarity.Legendary, 3 },
			{ CardRarity.Epic, 6 },
			{ CardRarity.Rare, 11 },
			{ CardRarity.Uncommon, 13 },
			{ CardRarity.None, 67 * GetWeightReductionForBadResult() },
		};

		if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockRarityEternal)) {
			w.Add(CardRarity.Eternal, 0.1f);
		}

		if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockRarityRelic)) {
			w.Add(CardRarity.Relic, 0.5f);
		}

		if (GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockRarityMythic)) {
			w.Add(CardRarity.Mythic, 1);
		}

		return w;
	}

	private static CardRarity RollRarity() {
		return RollWeights(GetRarityWeights());
	}

	/// <summary>
	/// Walks the entries in dictionary order and adds up their weights, returning the first key
	/// whose running total exceeds the pick. With weights 3, 6, 11, 13, 67 and a pick of 15, the
	/// totals are 3, 9 and then 20, so the third key is returned.
	/// </summary>
	private static T RollWeights<T>(Dictionary<T, float> weights) {
		var totalWeight = weights.Values.Sum();
		var pick = UnityEngine.Random.Range(0f, totalWeight);

		var cumulative = 0f;
		foreach (var kvp in weights) {
			cumulative += kvp.Value;
			if (pick < cumulative) {
				return kvp.Key;
			}
		}

		// An empty table reaches this throw.
		throw new Exception($"Invalid weight setup passed to RollWeights: {weights}");
	}
}
