/*
 * Builds the game's full upgrade catalog once and provides lookups over it. A static constructor
 * creates every Upgrade entry, each with a localized name, a key, the container kind it belongs to
 * (per hand, global, ascension or rune), and a max-level function. Each entry also has a cost
 * function, a tooltip function, and an optional purchase hook and prerequisites. The entries are
 * then indexed by UpgradeKey. Cost functions come from the factory methods at the top, which
 * capture their parameters in closures that are evaluated per level only when a price is asked
 * for. Callers fetch entries by key or type, count how many a container can currently buy and
 * afford, and map an upgrade type to the shared container held in GlobalDataStore.ds.
 */
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Has only static members, so there is one catalog for the whole process. C# runs the static
/// constructor before the first access to any member, so Get, GetUpgrades and the helpers below
/// always see the finished table and never a partly filled one.
/// </summary>
public class Upgrades {
	/// <summary>
	/// Holds the entries in the order they are written in the static constructor. Readonly fixes
	/// only the reference, which is assigned once in the static constructor; the list object itself
	/// is still mutable.
	/// </summary>
	private static readonly List<Upgrade> _upgrades;
	/// <summary>
	/// Index from key to entry, filled from _upgrades in the static constructor. Get and
	/// GetUpgrades read only this dictionary, so an entry is reachable only through its upgradeKey.
	/// If two entries share a key, only the later one remains here.
	/// </summary>
	private static readonly Dictionary<UpgradeKey, Upgrade> upgrades;

	/// <summary>
	/// Returns a cost closure computing baseCost × levelMultiplier^(lvl − 1), so level 1 costs
	/// exactly baseCost and each later level multiplies the previous price by the same factor.
	/// Example ClickBonus (50, 1.5): level 1 → 50, level 2 → 75, level 3 → 112.5. Example NumHands
	/// (1000, 2): level 1 → 1000, level 9 → 1000 × 2^8 = 256,000. The container argument is
	/// ignored, so every container pays the same price for a given level. With maxLevel 1, the
	/// multiplier (often 1000 here) never affects a price.
	/// </summary>
	public static Func<int, IUpgradeContainer, BigDecimal> ExponentialCostFn(BigDecimal baseCost, float levelMultiplier) {
		// baseCost and levelMultiplier are captured once when the factory runs; only lvl varies
		// between calls. Results can grow very large, which is why BigDecimal is used. For
		// example, ObjectPayout (2000, 2) reaches 2000 × 2^99 at its level 100.
		return (lvl, upgradeContainer) => baseCost * BigDecimal.Pow(levelMultiplier, lvl - 1);
	}

	/// <summary>
	/// Returns a cost closure computing baseCost + (lvl − 1) × extraEachLevel, so each level adds a
	/// fixed step instead of a factor. Example RuneAllDamageBoost (6, 8): level 1 → 6, level 2 →
	/// 14, level 10 → 6 + 9 × 8 = 78. Example RuneRangedMultishot (3, 1): levels 1 to 5 cost 3, 4,
	/// 5, 6, 7.
	/// </summary>
	public static Func<int, IUpgradeContainer, BigDecimal> LinearCostFn(BigDecimal baseCost, BigDecimal extraEachLevel) {
		// lvl − 1 is an int multiplied by a BigDecimal. The formula has no lower bound, so a level
		// of 0 would give baseCost − extraEachLevel, which is 0 for the single-argument overload
		// below.
		return (lvl, upgradeContainer) => baseCost + (lvl - 1) * extraEachLevel;
	}

	/// <summary>
	/// Uses the base as the step, so level n costs n × baseCost. LinearCostFn(1) gives 1, 2, 3…,
	/// and LinearCostFn(2) for GoodCardExpeditionBonus gives 2, 4, 6… up to 2 + 99 × 2 = 200 at its
	/// level 100. LinearCostFn(20) for RuneHandScoreBonus gives 20 at level 1 and 200 at level 10.
	/// </summary>
	public static Func<int, IUpgradeContainer, BigDecimal> LinearCostFn(BigDecimal baseCost) {
		return LinearCostFn(baseCost, baseCost);
	}

	/// <summary>
	/// Per-hand variant of ExponentialCostFn. It computes the same level curve, then multiplies by
	/// handLevelMultiplier raised to the container's position in the hands list, so each additional
	/// hand pays more for the same level. Example NumCardsInHand (25, 1.8, 2.56): first hand level
	/// 1 → 25; second hand level 1 → 25 × 2.56 = 64; second hand level 2 → 25 × 1.8 × 2.56 = 115.2.
	/// Example AutoBonus (1000, 1.25, 1.55): third hand level 1 → 1000 × 1.55² = 2402.5.
	/// </summary>
	public static Func<int, IUpgradeContainer, BigDecimal> ExponentialCostFnWithHandLevel(BigDecimal baseCost, float levelMultiplier, float handLevelMultiplier) {
		return (lvl, upgradeContainer) => {
			// The unscaled level price, identical to what ExponentialCostFn would return for the
			// same base and multiplier.
			BigDecimal cost = baseCost * BigDecimal.Pow(levelMultiplier, lvl - 1);
			// The position is looked up on every call, not when the factory runs, so the price
			// follows the hand's current index in GlobalDataStore.ds.hands. It is therefore only
			// correct once that list is loaded. FindIndex returns −1 when the container is not an
			// element of the list.
			int handLevel = GlobalDataStore.ds.hands.FindIndex(x => x == upgradeContainer);
			// Not a hand but this is for global upgrades so just return the cost
			if (handLevel == -1) {
				// Returning here also keeps −1 out of the exponent below, which would otherwise
				// divide the price by handLevelMultiplier and make a non-hand container cheaper
				// than the first hand.
				return cost;
			}

			// The index counts from 0, so the first hand gets multiplier^0 = 1 and pays the plain
			// level curve. Hands appended later by the NumHands purchase hook sit at higher
			// indices and so pay more.
			return cost * BigDecimal.Pow(handLevelMultiplier, handLevel);
		};
	}

	/// <summary>
	/// Runs once, before the first use of any Upgrades member. Every entry's name is fetched from
	/// LocalizationHelper.GetLocalizedStringObject at that moment and stored on the entry. tooltip,
	/// maxLevel and cost are lambdas that run only when called, so their text, limits and prices
	/// reflect game state and localized strings at call time. onPurchased runs only when a purchase
	/// triggers it. Tooltip lambdas that call into QuestManager, JokerCharacterManager,
	/// AchievementManager and similar classes therefore need those to be usable whenever a tooltip
	/// is built.
	/// </summary>
	static Upgrades() {
		// Inside this constructor the local list named upgrades hides the static dictionary field
		// of the same name, so the dictionary is later reached as Upgrades.upgrades. type decides
		// which container an entry belongs to. Hand and Global entries leave costCurrency unset,
		// Ascension entries set PokerChips, and Rune entries set Runes. Prerequisites are stored
		// as keys, with an optional level and container type, and may name keys declared further
		// down. For example, UnlockMergeExpeditions requires JokerShopMoreChoices, which appears
		// after it. Some tooltips pass fixed values instead of lvl, such as the debuff unlocks
		// passing 1, so their text does not change with level.
		var upgrades = new List<Upgrade> {
			new() {
				// maxLevel for NumCardsInHand is 5 plus the global IncreaseMaxCardsPerHand level,
				// so it is read from the container passed in at call time. Since that upgrade tops
				// out at 2, a hand can reach at most level 7. Tooltips that format numbers with
				// "#", "#.##" or "0.##" print no digits for a zero integer part: AutoBonus shows
				// an empty value at lvl 0 but "30" at lvl 3, and AutoFlipSpeed at lvl 1 shows
				// ".1". Hand-rank bonuses form one chain from HighCardBonus to SevenOfAKindBonus;
				// from ThreePairsBonus on, each link also needs an ascension unlock.
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_NUMCARDSINHAND_NAME"),
				upgradeKey = UpgradeKey.NumCardsInHand,
				type = UpgradeType.Hand,
				maxLevel = (globalUpgrades) => 5 + globalUpgrades.GetUpgradeLevel(UpgradeKey.IncreaseMaxCardsPerHand),
				cost = ExponentialCostFnWithHandLevel(25, 1.8f, 2.56f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_NUMCARDSINHAND_TOOLTIP")
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_AUTOBONUS_NAME"),
				upgradeKey = UpgradeKey.AutoBonus,
				type = UpgradeType.Hand,
				maxLevel = _ => 10_000,
				cost = ExponentialCostFnWithHandLevel(1000, 1.25f, 1.55f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_AUTOBONUS_TOOLTIP", (lvl * 10).ToString("#.##")),
				dependencies = new List<UpgradeDependency> { new() { upgrade = UpgradeKey.AutoFlipUpgradeUnlock, type = UpgradeDependencyType.GlobalUpgradeContainer } }
			},

			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_NUMHANDS_NAME"),
				upgradeKey = UpgradeKey.NumHands,
				type = UpgradeType.Global,
				maxLevel = _ => 9,
				cost = ExponentialCostFn(1000, 2),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_NUMHANDS_TOOLTIP"),
				onPurchased = amount => {
					// The deck for the new hands depends on an ascension unlock. With
					// UnlockGlobalExpeditions owned, they start from the first hand's current
					// deck, and ToList makes a new list holding the same elements, so later edits
					// to the first hand's list do not reach it. Without it, they start from
					// Card.GetInitialDeck(). The hands[0] index requires at least one hand to
					// exist whenever that unlock is owned. This deck is chosen once, before the
					// loop, for the whole purchase.
					List<Card> deck = GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(UpgradeKey.UnlockGlobalExpeditions) ? GlobalDataStore.ds.hands[0].deck.ToList() : Card.GetInitialDeck();
					// One hand is appended per unit of amount, so an amount of 2 adds two hands.
					// An amount of zero or less adds none and leaves the hands list unchanged.
					for (var i = 0; i < amount; i++) {
						// Every hand appended in this call receives the same deck list instance.
						// Each gets its own new upgrades dictionary starting at NumCardsInHand
						// level 1. Because new hands go to the end of GlobalDataStore.ds.hands,
						// each one's index, and so its ExponentialCostFnWithHandLevel price, is
						// the highest so far: after the first purchase the new hand sits at index
						// 1 and pays 2.56× for NumCardsInHand.
						GlobalDataStore.ds.hands.Add(new DataStoreHand
						{
							upgrades = new Dictionary<UpgradeKey, int>{{UpgradeKey.NumCardsInHand, 1 }},
							deck = deck
						});
					}
				},
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.ClickBonus, level = 3} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_CLICKBONUS_NAME"),
				upgradeKey = UpgradeKey.ClickBonus,
				type = UpgradeType.Global,
				maxLevel = _ => 3,
				cost = ExponentialCostFn(50, 1.5f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_CLICKBONUS_TOOLTIP", (lvl * 33).ToString("#.##"))
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_AUTOFLIP_NAME"),
				upgradeKey = UpgradeKey.AutoFlip,
				type = UpgradeType.Global,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(3000, 2),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_AUTOFLIP_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.ClickBonus, level = 3} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_AUTOFLIPUPGRADEUNLOCK_NAME"),
				upgradeKey = UpgradeKey.AutoFlipUpgradeUnlock,
				type = UpgradeType.Global,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(2000, 2.05f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_AUTOFLIPUPGRADEUNLOCK_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.AutoFlip} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_AUTOFLIPSPEED_NAME"),
				upgradeKey = UpgradeKey.AutoFlipSpeed,
				type = UpgradeType.Global,
				maxLevel = _ => 20,
				cost = ExponentialCostFn(2000, 2.05f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_AUTOFLIPSPEED_TOOLTIP", (lvl * 0.1f).ToString("0.##")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.AutoFlip} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_INCREASEMAXCARDSPERHAND_NAME"),
				upgradeKey = UpgradeKey.IncreaseMaxCardsPerHand,
				type = UpgradeType.Global,
				maxLevel = _ => 2,
				cost = ExponentialCostFn(300_000, 1000),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_INCREASEMAXCARDSPERHAND_TOOLTIP", (lvl + 5).ToString()),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.AutoFlip} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_HANDEARNINGSPERMINSTATS_NAME"),
				upgradeKey = UpgradeKey.HandEarningsPerMinStats,
				type = UpgradeType.Global,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(20000, 1000),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_HANDEARNINGSPERMINSTATS_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.AutoFlip} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_DISCOVEREXPEDITIONUNLOCK_NAME"),
				upgradeKey = UpgradeKey.DiscoverExpeditionUnlock,
				type = UpgradeType.Global,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(80_000, 1000),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_DISCOVEREXPEDITIONUNLOCK_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.HandEarningsPerMinStats} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_VIEWDECKUNLOCK_NAME"),
				upgradeKey = UpgradeKey.ViewDeckUnlock,
				type = UpgradeType.Global,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(350_000, 1000),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_VIEWDECKUNLOCK_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.DiscoverExpeditionUnlock} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_DISCOVEREXPEDITIONEXTRACARDS_NAME"),
				upgradeKey = UpgradeKey.DiscoverExpeditionExtraCards,
				type = UpgradeType.Global,
				maxLevel = _ => 3,
				cost = ExponentialCostFn(1_000_000, 10),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_DISCOVEREXPEDITIONEXTRACARDS_TOOLTIP", 2 + lvl),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.ViewDeckUnlock} }
			},

			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_EXPEDDITIONSPEEDUP_NAME"),
				upgradeKey = UpgradeKey.ExpeditionSpeedup,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(800_000, 2),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_EXPEDDITIONSPEEDUP_TOOLTIP", (lvl * 9).ToString("#.##")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.ViewDeckUnlock} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_DESTROYEXPEDITIONUNLOCK_NAME"),
				upgradeKey = UpgradeKey.DestroyExpeditionUnlock,
				type = UpgradeType.Global,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(1_000_000, 1000),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_DESTROYEXPEDITIONUNLOCK_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.ViewDeckUnlock} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_DESTROYEXPEDITIONEXTRACARDS_NAME"),
				upgradeKey = UpgradeKey.DestroyExpeditionExtraCards,
				type = UpgradeType.Global,
				maxLevel = _ => 3,
				cost = ExponentialCostFn(50_000_000, 10),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_DESTROYEXPEDITIONEXTRACARDS_TOOLTIP", 2 + lvl),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.DestroyExpeditionUnlock} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_MERGEEXPEDITIONUNLOCK_NAME"),
				upgradeKey = UpgradeKey.MergeExpeditionUnlock,
				type = UpgradeType.Global,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(1_000_000_000, 1000),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_MERGEEXPEDITIONUNLOCK_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.DestroyExpeditionUnlock}, new() {upgrade = UpgradeKey.UnlockMergeExpeditions, type = UpgradeDependencyType.AscensionUpgradeContainer } }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_MERGEEXPEDITIONEXTRACARDS_NAME"),
				upgradeKey = UpgradeKey.MergeExpeditionExtraCards,
				type = UpgradeType.Global,
				maxLevel = _ => 4,
				cost = ExponentialCostFn(50_000_000, 10),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_MERGEEXPEDITIONEXTRACARDS_TOOLTIP", 3 + lvl),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.MergeExpeditionUnlock}, new() {upgrade = UpgradeKey.UnlockMergeExpeditions, type = UpgradeDependencyType.AscensionUpgradeContainer } }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_HIGHCARDBONUS_NAME"),
				upgradeKey = UpgradeKey.HighCardBonus,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(2500, 4),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_HIGHCARDBONUS_TOOLTIP", (700 * lvl).ToString()),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.AutoFlip} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_PAIRBONUS_NAME"),
				upgradeKey = UpgradeKey.PairBonus,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(4500, 3.5f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_PAIRBONUS_TOOLTIP", (200 * lvl).ToString()),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.HighCardBonus} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_TWOPAIRBONUS_NAME"),
				upgradeKey = UpgradeKey.TwoPairBonus,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(15_000, 3),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_TWOPAIRBONUS_TOOLTIP", (150 * lvl).ToString()),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.PairBonus} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_THREEOFAKINDBONUS_NAME"),
				upgradeKey = UpgradeKey.ThreeOfAKindBonus,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(30_000, 2.5f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_THREEOFAKINDBONUS_TOOLTIP", (100 * lvl).ToString()),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.TwoPairBonus} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_STRAIGHTBONUS_NAME"),
				upgradeKey = UpgradeKey.StraightBonus,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(60_000, 2),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_STRAIGHTBONUS_TOOLTIP", (100 * lvl).ToString()),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.ThreeOfAKindBonus} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_FLUSHBONUS_NAME"),
				upgradeKey = UpgradeKey.FlushBonus,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(80_000, 1.9f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_FLUSHBONUS_TOOLTIP", (100 * lvl).ToString()),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.StraightBonus} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_FULLHOUSEBONUS_NAME"),
				upgradeKey = UpgradeKey.FullHouseBonus,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(160_000, 1.8f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_FULLHOUSEBONUS_TOOLTIP", (100 * lvl).ToString()),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.FlushBonus} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_FOUROFAKINDBONUS_NAME"),
				upgradeKey = UpgradeKey.FourOfAKindBonus,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(320_000, 1.8f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_FOUROFAKINDBONUS_TOOLTIP", (100 * lvl).ToString()),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.FullHouseBonus} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_THREEPAIRSBONUS_NAME"),
				upgradeKey = UpgradeKey.ThreePairsBonus,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(500_000, 1.8f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_THREEPAIRSBONUS_TOOLTIP", (100 * lvl).ToString()),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.FourOfAKindBonus}, new() {upgrade = UpgradeKey.UnlockThreePairs, type = UpgradeDependencyType.AscensionUpgradeContainer } }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_STRAIGHT6BONUS_NAME"),
				upgradeKey = UpgradeKey.Straight6Bonus,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(1_000_000, 1.8f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_STRAIGHT6BONUS_TOOLTIP", (100 * lvl).ToString()),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.ThreePairsBonus}, new() {upgrade = UpgradeKey.UnlockStraight6, type = UpgradeDependencyType.AscensionUpgradeContainer } }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_FLUSH6BONUS_NAME"),
				upgradeKey = UpgradeKey.Flush6Bonus,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(2_000_000, 1.8f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_FLUSH6BONUS_TOOLTIP", (100 * lvl).ToString()),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.Straight6Bonus}, new() {upgrade = UpgradeKey.UnlockFlush6, type = UpgradeDependencyType.AscensionUpgradeContainer } }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_STRAIGHT7BONUS_NAME"),
				upgradeKey = UpgradeKey.Straight7Bonus,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(4_000_000, 1.8f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_STRAIGHT7BONUS_TOOLTIP", (100 * lvl).ToString()),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.Flush6Bonus}, new() {upgrade = UpgradeKey.UnlockStraight7, type = UpgradeDependencyType.AscensionUpgradeContainer } }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_FIVEOFAKINDBONUS_NAME"),
				upgradeKey = UpgradeKey.FiveOfAKindBonus,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(8_000_000, 1.8f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_FIVEOFAKINDBONUS_TOOLTIP", (100 * lvl).ToString()),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.Straight7Bonus}, new() {upgrade = UpgradeKey.UnlockFiveOfAKind, type = UpgradeDependencyType.AscensionUpgradeContainer } }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_TWOTHREEOFAKINDSBONUS_NAME"),
				upgradeKey = UpgradeKey.TwoThreeOfAKindsBonus,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(12_000_000, 1.8f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_TWOTHREEOFAKINDSBONUS_TOOLTIP", (100 * lvl).ToString()),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.FiveOfAKindBonus}, new() {upgrade = UpgradeKey.UnlockTwoThreeOfAKinds, type = UpgradeDependencyType.AscensionUpgradeContainer } }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_FLUSH7BONUS_NAME"),
				upgradeKey = UpgradeKey.Flush7Bonus,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(16_000_000, 1.8f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_FLUSH7BONUS_TOOLTIP", (100 * lvl).ToString()),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.TwoThreeOfAKindsBonus}, new() {upgrade = UpgradeKey.UnlockFlush7, type = UpgradeDependencyType.AscensionUpgradeContainer } }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_STRAIGHTFLUSH6BONUS_NAME"),
				upgradeKey = UpgradeKey.StraightFlush6Bonus,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(24_000_000, 1.8f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_STRAIGHTFLUSH6BONUS_TOOLTIP", (100 * lvl).ToString()),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.Flush7Bonus}, new() {upgrade = UpgradeKey.UnlockStraightFlush6, type = UpgradeDependencyType.AscensionUpgradeContainer } }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_FULLERHOUSEBONUS_NAME"),
				upgradeKey = UpgradeKey.FullerHouseBonus,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(32_000_000, 1.8f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_FULLERHOUSEBONUS_TOOLTIP", (100 * lvl).ToString()),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.StraightFlush6Bonus}, new() {upgrade = UpgradeKey.UnlockFullerHouse, type = UpgradeDependencyType.AscensionUpgradeContainer } }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_SIXOFAKINDBONUS_NAME"),
				upgradeKey = UpgradeKey.SixOfAKindBonus,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(48_000_000, 1.8f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_SIXOFAKINDBONUS_TOOLTIP", (100 * lvl).ToString()),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.FullerHouseBonus}, new() {upgrade = UpgradeKey.UnlockSixOfAKind, type = UpgradeDependencyType.AscensionUpgradeContainer } }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_STRAIGHTFLUSH7BONUS_NAME"),
				upgradeKey = UpgradeKey.StraightFlush7Bonus,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(64_000_000, 1.8f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_STRAIGHTFLUSH7BONUS_TOOLTIP", (100 * lvl).ToString()),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.SixOfAKindBonus}, new() {upgrade = UpgradeKey.UnlockStraightFlush7, type = UpgradeDependencyType.AscensionUpgradeContainer } }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_SEVENOFAKINDBONUS_NAME"),
				upgradeKey = UpgradeKey.SevenOfAKindBonus,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(96_000_000, 1.8f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_SEVENOFAKINDBONUS_TOOLTIP", (100 * lvl).ToString()),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.StraightFlush7Bonus}, new() {upgrade = UpgradeKey.UnlockSevenOfAKind, type = UpgradeDependencyType.AscensionUpgradeContainer } }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_ZOOMANDDRAG_NAME"),
				upgradeKey = UpgradeKey.ZoomAndDrag,
				type = UpgradeType.Global,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(4000, 1.8f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_ZOOMANDDRAG_TOOLTIP"),
				dependencies = new List<UpgradeDependency> {new() {upgrade = UpgradeKey.NumHands, level = 1}}
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_FASTEREXPEDITIONCHESTOPEN_NAME"),
				upgradeKey = UpgradeKey.FasterExpeditionChestOpen,
				type = UpgradeType.Global,
				maxLevel = _ => 2,
				cost = ExponentialCostFn(850_000, 1.8f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_FASTEREXPEDITIONCHESTOPEN_TOOLTIP", (lvl == 1 ? 2 : 1)),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.ViewDeckUnlock} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_IMMEDIATEEXPEDITIONCHESTOPEN_NAME"),
				upgradeKey = UpgradeKey.ImmediateExpeditionChestOpen,
				type = UpgradeType.Global,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(3_000_000, 1.8f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_IMMEDIATEEXPEDITIONCHESTOPEN_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.FasterExpeditionChestOpen, level = 2} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_OBJECTPAYOUT_NAME"),
				upgradeKey = UpgradeKey.ObjectPayout,
				type = UpgradeType.Global,
				maxLevel = _ => 100,
				cost = ExponentialCostFn(2000, 2),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_OBJECTPAYOUT_TOOLTIP",(PayoutObjectHelper.GetPayoutMultiplier(lvl) - 1f) * 100f),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.HandEarningsPerMinStats}, new() {upgrade = UpgradeKey.ObjectPayoutUnlock, type = UpgradeDependencyType.AscensionUpgradeContainer } }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_OBJECTSPEED_NAME"),
				upgradeKey = UpgradeKey.ObjectAutoSpeed,
				type = UpgradeType.Global,
				maxLevel = _ => 20,
				cost = ExponentialCostFn(2000, 2),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_OBJECTSPEED_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.ObjectPayout}, new() {upgrade = UpgradeKey.ObjectPayoutUnlock, type = UpgradeDependencyType.AscensionUpgradeContainer } }
			},

			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_CRYSTALBALLCARDPAYOUT_NAME"),
				upgradeKey = UpgradeKey.CrystalBallCardPayout,
				type = UpgradeType.Global,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(120000, 1.5f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_CRYSTALBALLCARDPAYOUT_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.ObjectAutoSpeed, level = 20}, new() {upgrade = UpgradeKey.ObjectPayoutUnlock, type = UpgradeDependencyType.AscensionUpgradeContainer } }
			},


			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_QUESTREFRESHTIME_NAME"),
				upgradeKey = UpgradeKey.QuestRefreshTime,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(120000, 1.5f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_QUESTREFRESHTIME_TOOLTIP", TimeFormatter.FormatTime(QuestManager.GetQuestSlotFillTimeSec(lvl))),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.ClickBonus}, new() {upgrade = UpgradeKey.QuestUnlock, type = UpgradeDependencyType.AscensionUpgradeContainer } }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_QUESTREWARDIMPROVEMENTUPPERBOUND_NAME"),
				upgradeKey = UpgradeKey.QuestRewardImprovementUpperBound,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(120000, 1.5f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_QUESTREWARDIMPROVEMENTUPPERBOUND_TOOLTIP", CurrencyManager.FormatCurrencyWithSprite(QuestManager.GetMaximumQuestReward(lvl))),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.QuestRefreshTime}, new() {upgrade = UpgradeKey.QuestUnlock, type = UpgradeDependencyType.AscensionUpgradeContainer } }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_QUESTREWARDIMPROVEMENTLOWERBOUND_NAME"),
				upgradeKey = UpgradeKey.QuestRewardImprovementLowerBound,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(120000, 1.5f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_QUESTREWARDIMPROVEMENTLOWERBOUND_TOOLTIP", CurrencyManager.FormatCurrencyWithSprite(QuestManager.GetMinimumQuestReward(lvl))),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.QuestRefreshTime}, new() {upgrade = UpgradeKey.QuestUnlock, type = UpgradeDependencyType.AscensionUpgradeContainer } }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_QUESTREQUIREMENTREDUCTION_NAME"),
				upgradeKey = UpgradeKey.QuestRequirementReduction,
				type = UpgradeType.Global,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(120000, 1.5f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_QUESTREQUIREMENTREDUCTION_TOOLTIP", (QuestManager.GetQuestObjectiveDifficultyMultiplier(lvl) * 100f).ToString("#.##")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.QuestRefreshTime}, new() {upgrade = UpgradeKey.QuestUnlock, type = UpgradeDependencyType.AscensionUpgradeContainer } }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_QUESTDECLINECOST_NAME"),
				upgradeKey = UpgradeKey.QuestDeclineCost,
				type = UpgradeType.Global,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(120000, 1.5f),
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_QUESTDECLINECOST_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.QuestRefreshTime}, new() {upgrade = UpgradeKey.QuestUnlock, type = UpgradeDependencyType.AscensionUpgradeContainer } }
			},


			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCKGLOBALEXPEDITIONS_NAME"),
				upgradeKey = UpgradeKey.UnlockGlobalExpeditions,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(6, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCKGLOBALEXPEDITIONS_TOOLTIP", 2 * 1)
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_STARTWITHMONEY_NAME"),
				upgradeKey = UpgradeKey.StartWithMoney,
				type = UpgradeType.Ascension,
				maxLevel = _ => 20,
				cost = LinearCostFn(1),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_STARTWITHMONEY_TOOLTIP", CurrencyManager.FormatCurrencyWithSprite(AscensionManager.GetStartMoney(lvl))),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockGlobalExpeditions} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_QUESTUNLOCK_NAME"),
				upgradeKey = UpgradeKey.QuestUnlock,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(6, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_QUESTUNLOCK_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.StartWithMoney} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCKACHIEVEMENTS_NAME"),
				upgradeKey = UpgradeKey.UnlockAchievements,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(6, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCKACHIEVEMENTS_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.StartWithMoney} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCKJOKERS_NAME"),
				upgradeKey = UpgradeKey.UnlockJokers,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(20, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCKJOKERS_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.QuestUnlock}, new() {upgrade = UpgradeKey.UnlockAchievements} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCKMERGEEXPEDITIONS_NAME"),
				upgradeKey = UpgradeKey.UnlockMergeExpeditions,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(6, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCKMERGEEXPEDITIONS_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.JokerShopMoreChoices}, new() {upgrade = UpgradeKey.JokerShopRefreshSpeed} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_JOKERSHOPMORECHOICES_NAME"),
				upgradeKey = UpgradeKey.JokerShopMoreChoices,
				type = UpgradeType.Ascension,
				maxLevel = _ => 2,
				cost = LinearCostFn(1),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_JOKERSHOPMORECHOICES_TOOLTIP", JokerShopManager.GetJokerCountForLevel(lvl)),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockJokers} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_JOKERSHOPREFRESHSPEED_NAME"),
				upgradeKey = UpgradeKey.JokerShopRefreshSpeed,
				type = UpgradeType.Ascension,
				maxLevel = _ => 2,
				cost = LinearCostFn(1),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_JOKERSHOPREFRESHSPEED_TOOLTIP", TimeFormatter.FormatTime(JokerShopManager.GetRefreshDurationForLevel(lvl))),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockJokers} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_EXPLOREEXPEDITIONCARDCHOICES_NAME"),
				upgradeKey = UpgradeKey.ExploreExpeditionCardChoices,
				type = UpgradeType.Ascension,
				maxLevel = _ => 2,
				cost = ExponentialCostFn(4, 10),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_EXPLOREEXPEDITIONCARDCHOICES_TOOLTIP", 1 + lvl, ExpeditionManager.GetBaseCostMultiplier(lvl)),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockMergeExpeditions} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_DESTROYEXPEDITIONCARDCHOICES_NAME"),
				upgradeKey = UpgradeKey.DestroyExpeditionCardChoices,
				type = UpgradeType.Ascension,
				maxLevel = _ => 2,
				cost = ExponentialCostFn(4, 10),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_DESTROYEXPEDITIONCARDCHOICES_TOOLTIP", 1 + lvl, ExpeditionManager.GetBaseCostMultiplier(lvl)),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockMergeExpeditions} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_ACHIEVEMENTBASEPAYOUT_NAME"),
				upgradeKey = UpgradeKey.AchievementBasePayout,
				type = UpgradeType.Ascension,
				maxLevel = _ => 4,
				cost = (lvl, _) => 1,
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_ACHIEVEMENTBASEPAYOUT_TOOLTIP", CurrencyManager.FormatCurrencyWithSprite(new CurrencyAndValue{currencyType = CurrencyType.Coins, value = AchievementManager.GetBaseReward(lvl)})),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockAchievements} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_ACHIEVEMENTREQUIREMENTREDUCTION_NAME"),
				upgradeKey = UpgradeKey.AchievementRequirementReduction,
				type = UpgradeType.Ascension,
				maxLevel = _ => 4,
				cost = (lvl, _) => 1,
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_ACHIEVEMENTREQUIREMENTREDUCTION_TOOLTIP", (AchievementManager.GetRequirementReductionPercent(lvl) * 100f).ToString("#.##")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockAchievements} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_QUESTSLOTS_NAME"),
				upgradeKey = UpgradeKey.QuestSlots,
				type = UpgradeType.Ascension,
				maxLevel = _ => 2,
				cost = LinearCostFn(1),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_QUESTSLOTS_TOOLTIP", QuestManager.GetQuestSlots(lvl)),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.QuestUnlock} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_QUESTAUTOACCEPT_NAME"),
				upgradeKey = UpgradeKey.QuestAutoAccept,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(4, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_QUESTAUTOACCEPT_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.QuestSlots} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_QUESTAUTOHANDIN_NAME"),
				upgradeKey = UpgradeKey.QuestAutoHandIn,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(4, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_QUESTAUTOHANDIN_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.QuestSlots} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_QUESTPOKERCHIPRAREREWARD_NAME"),
				upgradeKey = UpgradeKey.QuestPokerChipRareReward,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(4, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_QUESTPOKERCHIPRAREREWARD_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.QuestAutoAccept}, new() {upgrade = UpgradeKey.QuestAutoHandIn}, }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCKSUITBATONS_NAME"),
				upgradeKey = UpgradeKey.UnlockSuitBatons,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(3, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCKSUITBATONS_TOOLTIP", HandEvaluator.GetSuitScore(Suit.Baton)),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.GoodCardExpeditionBonus} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCKSUITCUPS_NAME"),
				upgradeKey = UpgradeKey.UnlockSuitCups,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(3, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCKSUITCUPS_TOOLTIP", HandEvaluator.GetSuitScore(Suit.Cup)),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockSuitBatons} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCKSUITCOINS_NAME"),
				upgradeKey = UpgradeKey.UnlockSuitCoins,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(3, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCKSUITCOINS_TOOLTIP", HandEvaluator.GetSuitScore(Suit.Coin)),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockSuitCups} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCKSUITSWORDS_NAME"),
				upgradeKey = UpgradeKey.UnlockSuitSwords,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(3, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCKSUITSWORDS_TOOLTIP", HandEvaluator.GetSuitScore(Suit.Sword)),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockSuitCoins} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCKRARITYMYTHIC_NAME"),
				upgradeKey = UpgradeKey.UnlockRarityMythic,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(4, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCKRARITYMYTHIC_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.GoodCardExpeditionBonus} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCKRARITYRELIC_NAME"),
				upgradeKey = UpgradeKey.UnlockRarityRelic,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(4, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCKRARITYRELIC_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockRarityMythic} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCKRARITYETERNAL_NAME"),
				upgradeKey = UpgradeKey.UnlockRarityEternal,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(4, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCKRARITYETERNAL_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockRarityRelic} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_OBJECTPAYOUTUNLOCK_NAME"),
				upgradeKey = UpgradeKey.ObjectPayoutUnlock,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = LinearCostFn(1),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_OBJECTPAYOUTUNLOCK_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.StartWithMoney} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCK_VALUES_SET1_NAME"),
				upgradeKey = UpgradeKey.UnlockValuesSet1,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(4, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCK_VALUES_SET1_TOOLTIP",
					HandEvaluator.GetValueScore(Value.Beta),
					HandEvaluator.GetValueScore(Value.Copyright),
					HandEvaluator.GetValueScore(Value.d)),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.GoodCardExpeditionBonus} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCK_VALUES_SET2_NAME"),
				upgradeKey = UpgradeKey.UnlockValuesSet2,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(4, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCK_VALUES_SET2_TOOLTIP",
					HandEvaluator.GetValueScore(Value.D),
					HandEvaluator.GetValueScore(Value.AE),
					HandEvaluator.GetValueScore(Value.P)),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockValuesSet1} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCK_VALUES_SET3_NAME"),
				upgradeKey = UpgradeKey.UnlockValuesSet3,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(4, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCK_VALUES_SET3_TOOLTIP",
					HandEvaluator.GetValueScore(Value.S),
					HandEvaluator.GetValueScore(Value.Theta),
					HandEvaluator.GetValueScore(Value.QuestionMark)),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockValuesSet2} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCKTHREEPAIRS_NAME"),
				upgradeKey = UpgradeKey.UnlockThreePairs,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(1, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCKTHREEPAIRS_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.GoodCardExpeditionBonus} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCKSTRAIGHT6_NAME"),
				upgradeKey = UpgradeKey.UnlockStraight6,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(2, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCKSTRAIGHT6_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockThreePairs} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCKFLUSH6_NAME"),
				upgradeKey = UpgradeKey.UnlockFlush6,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(3, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCKFLUSH6_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockStraight6} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCKSTRAIGHT7_NAME"),
				upgradeKey = UpgradeKey.UnlockStraight7,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(4, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCKSTRAIGHT7_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockFlush6} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCKFIVEOFAKIND_NAME"),
				upgradeKey = UpgradeKey.UnlockFiveOfAKind,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(5, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCKFIVEOFAKIND_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockStraight7} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCKTWOTHREEOFAKINDS_NAME"),
				upgradeKey = UpgradeKey.UnlockTwoThreeOfAKinds,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(6, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCKTWOTHREEOFAKINDS_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockFiveOfAKind} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCKFLUSH7_NAME"),
				upgradeKey = UpgradeKey.UnlockFlush7,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(7, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCKFLUSH7_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockTwoThreeOfAKinds} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCKSTRAIGHTFLUSH6_NAME"),
				upgradeKey = UpgradeKey.UnlockStraightFlush6,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(8, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCKSTRAIGHTFLUSH6_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockFlush7} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCKFULLERHOUSE_NAME"),
				upgradeKey = UpgradeKey.UnlockFullerHouse,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(9, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCKFULLERHOUSE_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockStraightFlush6} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCKSIXOFAKIND_NAME"),
				upgradeKey = UpgradeKey.UnlockSixOfAKind,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(10, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCKSIXOFAKIND_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockFullerHouse} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCKSTRAIGHTFLUSH7_NAME"),
				upgradeKey = UpgradeKey.UnlockStraightFlush7,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(11, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCKSTRAIGHTFLUSH7_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockSixOfAKind} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UNLOCKSEVENOFAKIND_NAME"),
				upgradeKey = UpgradeKey.UnlockSevenOfAKind,
				type = UpgradeType.Ascension,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(12, 2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UNLOCKSEVENOFAKIND_TOOLTIP"),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UnlockStraightFlush7} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_GOODCARDEXPEDITIONBONUS_NAME"),
				upgradeKey = UpgradeKey.GoodCardExpeditionBonus,
				type = UpgradeType.Ascension,
				maxLevel = _ => 100,
				cost = LinearCostFn(2),
				costCurrency = CurrencyType.PokerChips,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_GOODCARDEXPEDITIONBONUS_TOOLTIP", ExpeditionManager.GetGoodCardBonusPercentForLevel(lvl).ToString("#")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.ExploreExpeditionCardChoices}, new() {upgrade = UpgradeKey.DestroyExpeditionCardChoices} }
			},


			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UPGRADEEXPEDITIONUNLOCK_NAME"),
				upgradeKey = UpgradeKey.UpgradeExpeditionUnlock,
				type = UpgradeType.Rune,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(1, 1000),
				costCurrency = CurrencyType.Runes,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UPGRADEEXPEDITIONUNLOCK_TOOLTIP")
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UPGRADEEXPEDITIONEXTRACARDS_NAME"),
				upgradeKey = UpgradeKey.UpgradeExpeditionExtraCards,
				type = UpgradeType.Rune,
				maxLevel = _ => 3,
				cost = LinearCostFn(5),
				costCurrency = CurrencyType.Runes,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UPGRADEEXPEDITIONEXTRACARDS_TOOLTIP", 2 + lvl),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UpgradeExpeditionUnlock}, }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_UPGRADEEXPEDITIONCARDCHOICES_NAME"),
				upgradeKey = UpgradeKey.UpgradeExpeditionCardChoices,
				type = UpgradeType.Rune,
				maxLevel = _ => 2,
				cost = ExponentialCostFn(60, 2),
				costCurrency = CurrencyType.Runes,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_UPGRADEEXPEDITIONCARDCHOICES_TOOLTIP", Math.Min(1 + lvl, 3)),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UpgradeExpeditionExtraCards, level = 3 } }
			},

			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_RUNE_ALLDAMAGE_NAME"),
				upgradeKey = UpgradeKey.RuneAllDamageBoost,
				type = UpgradeType.Rune,
				maxLevel = _ => 10,
				cost = LinearCostFn(6, 8),
				costCurrency = CurrencyType.Runes,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_RUNE_ALLDAMAGE_TOOLTIP", (lvl * 10).ToString("#")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.UpgradeExpeditionUnlock} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_RUNE_MAGICDEBUFF_NAME"),
				upgradeKey = UpgradeKey.RuneMagicDebuff,
				type = UpgradeType.Rune,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(2, 2),
				costCurrency = CurrencyType.Runes,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_RUNE_MAGICDEBUFF_TOOLTIP", JokerCharacterManager.GetRuneMagicDebuffPowerPercent(1).ToString("#"), JokerCharacterManager.GetRuneMagicDebuffDurationSeconds(1).ToString("#.#"), JokerCharacterManager.GetRuneMagicDebuffStackCap(1).ToString("#")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.RuneAllDamageBoost} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_RUNE_MAGICDEBUFF_POWER_NAME"),
				upgradeKey = UpgradeKey.RuneMagicDebuffPower,
				type = UpgradeType.Rune,
				maxLevel = _ => 10,
				cost = LinearCostFn(1),
				costCurrency = CurrencyType.Runes,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_RUNE_MAGICDEBUFF_POWER_TOOLTIP", JokerCharacterManager.GetRuneMagicDebuffPowerPercentForUpgradeLevel(lvl).ToString("#")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.RuneMagicDebuff} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_RUNE_MAGICDEBUFF_DURATION_NAME"),
				upgradeKey = UpgradeKey.RuneMagicDebuffDuration,
				type = UpgradeType.Rune,
				maxLevel = _ => 10,
				cost = LinearCostFn(1),
				costCurrency = CurrencyType.Runes,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_RUNE_MAGICDEBUFF_DURATION_TOOLTIP", JokerCharacterManager.GetRuneMagicDebuffDurationSecondsForUpgradeLevel(lvl).ToString("#.#")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.RuneMagicDebuff} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_RUNE_MAGICDEBUFF_STACKS_NAME"),
				upgradeKey = UpgradeKey.RuneMagicDebuffStacks,
				type = UpgradeType.Rune,
				maxLevel = _ => 10,
				cost = LinearCostFn(1),
				costCurrency = CurrencyType.Runes,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_RUNE_MAGICDEBUFF_STACKS_TOOLTIP", JokerCharacterManager.GetRuneMagicDebuffStackCapForUpgradeLevel(lvl).ToString("#")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.RuneMagicDebuff} }
			},

			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_RUNE_RANGEDDEBUFF_NAME"),
				upgradeKey = UpgradeKey.RuneRangedDebuff,
				type = UpgradeType.Rune,
				maxLevel = _ => 1,
				cost = LinearCostFn(1),
				costCurrency = CurrencyType.Runes,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_RUNE_RANGEDDEBUFF_TOOLTIP", JokerCharacterManager.GetRuneRangedDebuffPowerPercent(1).ToString("#"), JokerCharacterManager.GetRuneRangedDebuffDurationSeconds(1).ToString("#.#"), JokerCharacterManager.GetRuneRangedDebuffStackCap(1).ToString("#")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.RuneAllDamageBoost} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_RUNE_RANGEDDEBUFF_POWER_NAME"),
				upgradeKey = UpgradeKey.RuneRangedDebuffPower,
				type = UpgradeType.Rune,
				maxLevel = _ => 10,
				cost = LinearCostFn(1),
				costCurrency = CurrencyType.Runes,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_RUNE_RANGEDDEBUFF_POWER_TOOLTIP", JokerCharacterManager.GetRuneRangedDebuffPowerPercentForUpgradeLevel(lvl).ToString("#")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.RuneRangedDebuff} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_RUNE_RANGEDDEBUFF_DURATION_NAME"),
				upgradeKey = UpgradeKey.RuneRangedDebuffDuration,
				type = UpgradeType.Rune,
				maxLevel = _ => 10,
				cost = LinearCostFn(1),
				costCurrency = CurrencyType.Runes,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_RUNE_RANGEDDEBUFF_DURATION_TOOLTIP", JokerCharacterManager.GetRuneRangedDebuffDurationSecondsForUpgradeLevel(lvl).ToString("#.#")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.RuneRangedDebuff} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_RUNE_RANGEDDEBUFF_STACKS_NAME"),
				upgradeKey = UpgradeKey.RuneRangedDebuffStacks,
				type = UpgradeType.Rune,
				maxLevel = _ => 10,
				cost = LinearCostFn(1),
				costCurrency = CurrencyType.Runes,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_RUNE_RANGEDDEBUFF_STACKS_TOOLTIP", JokerCharacterManager.GetRuneRangedDebuffStackCapForUpgradeLevel(lvl).ToString("#")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.RuneRangedDebuff} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_RUNE_MELEEDEBUFF_NAME"),
				upgradeKey = UpgradeKey.RuneMeleeDebuff,
				type = UpgradeType.Rune,
				maxLevel = _ => 1,
				cost = ExponentialCostFn(2, 2),
				costCurrency = CurrencyType.Runes,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_RUNE_MELEEDEBUFF_TOOLTIP", JokerCharacterManager.GetRuneMeleeDebuffPowerPercent(1).ToString("#"), JokerCharacterManager.GetRuneMeleeDebuffDurationSeconds(1).ToString("#.#"), JokerCharacterManager.GetRuneMeleeDebuffStackCap(1).ToString("#")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.RuneAllDamageBoost} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_RUNE_MELEEDEBUFF_POWER_NAME"),
				upgradeKey = UpgradeKey.RuneMeleeDebuffPower,
				type = UpgradeType.Rune,
				maxLevel = _ => 10,
				cost = LinearCostFn(1),
				costCurrency = CurrencyType.Runes,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_RUNE_MELEEDEBUFF_POWER_TOOLTIP", JokerCharacterManager.GetRuneMeleeDebuffPowerPercentForUpgradeLevel(lvl).ToString("#")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.RuneMeleeDebuff} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_RUNE_MELEEDEBUFF_DURATION_NAME"),
				upgradeKey = UpgradeKey.RuneMeleeDebuffDuration,
				type = UpgradeType.Rune,
				maxLevel = _ => 10,
				cost = LinearCostFn(1),
				costCurrency = CurrencyType.Runes,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_RUNE_MELEEDEBUFF_DURATION_TOOLTIP", JokerCharacterManager.GetRuneMeleeDebuffDurationSecondsForUpgradeLevel(lvl).ToString("#.#")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.RuneMeleeDebuff} }
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_RUNE_MELEEDEBUFF_STACKS_NAME"),
				upgradeKey = UpgradeKey.RuneMeleeDebuffStacks,
				type = UpgradeType.Rune,
				maxLevel = _ => 10,
				cost = LinearCostFn(1),
				costCurrency = CurrencyType.Runes,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_RUNE_MELEEDEBUFF_STACKS_TOOLTIP", JokerCharacterManager.GetRuneMeleeDebuffStackCapForUpgradeLevel(lvl).ToString("#")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.RuneMeleeDebuff} }
			},

			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_RUNE_CURRENTSTOCKDAMAGE_NAME"),
				upgradeKey = UpgradeKey.RuneCurrentStockDamage,
				type = UpgradeType.Rune,
				maxLevel = _ => 10,
				cost = ExponentialCostFn(2, 2),
				costCurrency = CurrencyType.Runes,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_RUNE_CURRENTSTOCKDAMAGE_TOOLTIP", JokerCharacterManager.GetRuneCurrentStockDamagePercentPerRune(lvl).ToString("#")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.RuneHandScoreBonus} }
			},

			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_RUNE_RANGEDMULTISHOT_NAME"),
				upgradeKey = UpgradeKey.RuneRangedMultishot,
				type = UpgradeType.Rune,
				maxLevel = _ => 5,
				cost = LinearCostFn(3, 1),
				costCurrency = CurrencyType.Runes,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_RUNE_RANGEDMULTISHOT_TOOLTIP", JokerCharacterManager.GetRuneRangedMultishotArrowCountForUpgradeLevel(lvl).ToString("#"), JokerCharacterManager.GetRuneRangedMultishotPerArrowPercentForUpgradeLevel(lvl).ToString("#.##")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.RuneRangedDebuffPower, level = 3 }, new() {upgrade = UpgradeKey.RuneRangedDebuffDuration, level = 3 }, new() {upgrade = UpgradeKey.RuneRangedDebuffStacks, level = 3 }}
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_RUNE_MAGICFIREBALL_NAME"),
				upgradeKey = UpgradeKey.RuneMagicFireball,
				type = UpgradeType.Rune,
				maxLevel = _ => 5,
				cost = LinearCostFn(3, 1),
				costCurrency = CurrencyType.Runes,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_RUNE_MAGICFIREBALL_TOOLTIP", JokerCharacterManager.GetRuneMagicFireballChancePercentForUpgradeLevel(lvl).ToString("#.##"), JokerCharacterManager.RUNE_MAGIC_FIREBALL_DAMAGE_MULTIPLIER.ToString("#")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.RuneMagicDebuffPower, level = 3 }, new() {upgrade = UpgradeKey.RuneMagicDebuffDuration, level = 3 }, new() {upgrade = UpgradeKey.RuneMagicDebuffStacks, level = 3 }}

			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_RUNE_MAGICFIREBALL_RESONANCE_NAME"),
				upgradeKey = UpgradeKey.RuneMagicFireballResonance,
				type = UpgradeType.Rune,
				maxLevel = _ => 10,
				cost = LinearCostFn(5),
				costCurrency = CurrencyType.Runes,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_RUNE_MAGICFIREBALL_RESONANCE_TOOLTIP", JokerCharacterManager.GetRuneMagicFireballMaxAdditionalFireballsForUpgradeLevel(lvl).ToString("#")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.RuneMagicFireball, level = 3 }}
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_RUNE_MELEEWHIRLWIND_NAME"),
				upgradeKey = UpgradeKey.RuneMeleeWhirlwind,
				type = UpgradeType.Rune,
				maxLevel = _ => 5,
				cost = LinearCostFn(3, 1),
				costCurrency = CurrencyType.Runes,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_RUNE_MELEEWHIRLWIND_TOOLTIP", "1", JokerCharacterManager.GetRuneMeleeWhirlwindDamageMultiplierForUpgradeLevel(lvl).ToString("#"), JokerCharacterManager.RUNE_MELEE_WHIRLWIND_DURATION_SECONDS.ToString("#.#")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.RuneMeleeDebuffPower, level = 3 }, new() {upgrade = UpgradeKey.RuneMeleeDebuffDuration, level = 3 }, new() {upgrade = UpgradeKey.RuneMeleeDebuffStacks, level = 3 }}

			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_RUNE_MELEEWHIRLWIND_RESONANCE_NAME"),
				upgradeKey = UpgradeKey.RuneMeleeWhirlwindResonance,
				type = UpgradeType.Rune,
				maxLevel = _ => 10,
				cost = LinearCostFn(5),
				costCurrency = CurrencyType.Runes,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_RUNE_MELEEWHIRLWIND_RESONANCE_TOOLTIP", JokerCharacterManager.GetRuneMeleeWhirlwindEmpowermentStackCapForUpgradeLevel(lvl), JokerCharacterManager.RUNE_MELEE_WHIRLWIND_CRACK_STACK_THRESHOLD, JokerCharacterManager.RUNE_MELEE_WHIRLWIND_EMPOWER_DAMAGE_MULTIPLIER, JokerCharacterManager.RUNE_MELEE_WHIRLWIND_EMPOWERMENT_DURATION_SECONDS),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.RuneMeleeWhirlwind, level = 3 }}
			},
			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_RUNE_RANGEDBURN_NAME"),
				upgradeKey = UpgradeKey.RuneRangedDamageOverTime,
				type = UpgradeType.Rune,
				maxLevel = _ => 10,
				cost = LinearCostFn(5),
				costCurrency = CurrencyType.Runes,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_RUNE_RANGEDBURN_TOOLTIP", JokerCharacterManager.GetRuneRangedDamageOverTimePercentForUpgradeLevel(lvl).ToString("#"), JokerCharacterManager.RANGED_DOT_TICK_INTERVAL_SECONDS.ToString("#.#"), JokerCharacterManager.RANGED_DOT_DURATION_SECONDS.ToString("#.#")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.RuneRangedMultishot, level = 3 }}
			},

			new() {
				name = LocalizationHelper.GetLocalizedStringObject("UPGRADE_RUNE_HAND_SCORE_NAME"),
				upgradeKey = UpgradeKey.RuneHandScoreBonus,
				type = UpgradeType.Rune,
				maxLevel = _ => 10,
				cost = LinearCostFn(20),
				costCurrency = CurrencyType.Runes,
				tooltip = lvl => LocalizationHelper.GetLocalizedString("UPGRADE_RUNE_HAND_SCORE_TOOLTIP", JokerCharacterManager.GetRuneDamageBonusPercentForHands(lvl).ToString("#")),
				dependencies = new List<UpgradeDependency> { new() {upgrade = UpgradeKey.RuneRangedDamageOverTime, level = 3 }, new() {upgrade = UpgradeKey.RuneMeleeWhirlwindResonance, level = 3 }, new() {upgrade = UpgradeKey.RuneMagicFireballResonance, level = 3 } }
			},
		};
		// Stores the table in written order. Enumerating the dictionary built below does not carry
		// an order guarantee from Dictionary itself.
		_upgrades = upgrades;

		// Written with the class name because the local list declared at the top of this
		// constructor hides the static field. A bare upgrades here would name the local List
		// instead.
		Upgrades.upgrades = new Dictionary<UpgradeKey, Upgrade>();
		// Reads from _upgrades, which was just assigned, so the index covers exactly the entries
		// written above.
		foreach (Upgrade upgrade in _upgrades) {
			// The indexer assignment replaces any existing value instead of throwing, so a
			// repeated key keeps only the later entry and no error is raised. Using Add instead
			// would throw ArgumentException on a duplicate inside the static constructor, and C#
			// would then report TypeInitializationException on every later use of Upgrades.
			Upgrades.upgrades[upgrade.upgradeKey] = upgrade;
		}
	}

	/// <summary>
	/// Plain indexer lookup. A key with no entry in the table throws KeyNotFoundException instead
	/// of returning null, so only keys declared in the static constructor may be passed. Dependency
	/// keys and UpgradeKey values outside the table would fail here if looked up.
	/// </summary>
	public static Upgrade Get(UpgradeKey upgradeKey) {
		return upgrades[upgradeKey];
	}

	/// <summary>
	/// Lazy LINQ filter over every entry. It reruns on each enumeration and yields nothing for a
	/// type with no entries, such as a value not used by any entry in the table.
	/// </summary>
	public static IEnumerable<Upgrade> GetUpgrades(UpgradeType upgradeType) {
		return GetUpgrades().Where(x => x.type == upgradeType);
	}

	/// <summary>
	/// Returns the dictionary's live value collection rather than a copy. Because each key keeps
	/// only one entry, the count can be lower than the number of entries written in the constructor
	/// if any keys repeat.
	/// </summary>
	public static IEnumerable<Upgrade> GetUpgrades() {
		return upgrades.Values;
	}

	/// <summary>
	/// Counts the upgrades of the container's own type that pass HandsManager.CanBuyUpgrade and
	/// whose next cost from HandsManager.GetNewUpgradeCost is covered by CurrencyManager.HasGte.
	/// The container is passed to both calls, so per-hand prices from
	/// ExponentialCostFnWithHandLevel are used for a hand. The result is 0 when nothing qualifies
	/// or the type has no entries.
	/// </summary>
	public static int GetNumUpgradesAvailable(IUpgradeContainer upgradeContainer) {
		// The container reports its own UpgradeType, so a hand counts only Hand entries and the
		// global container only Global ones. The filter is enumerated once by the loop below.
		IEnumerable<Upgrade> containerUpgrades = GetUpgrades(upgradeContainer.GetUpgradeType());
		int sum = 0;
		foreach (Upgrade upgrade in containerUpgrades) {
			// Because && short-circuits, the cost is looked up and compared only for upgrades that
			// pass CanBuyUpgrade. HandsManager.Get() and CurrencyManager.Get() are fetched on
			// every iteration, so they must be available whenever this count is asked for.
			if (HandsManager.Get().CanBuyUpgrade(upgrade.upgradeKey, upgradeContainer) && CurrencyManager.Get().HasGte(HandsManager.Get().GetNewUpgradeCost(upgrade.upgradeKey, upgradeContainer))) {
				sum++;
			}
		}

		// Each qualifying upgrade adds exactly 1, whatever its price or how many levels remain.
		return sum;
	}

	/// <summary>
	/// Maps a type to the single shared container stored in GlobalDataStore.ds. Hand upgrades have
	/// no single container, since each hand in ds.hands is its own, so UpgradeType.Hand, like any
	/// value without a case, reaches the default branch and returns null. Callers passing a hand's
	/// type must handle that null.
	/// </summary>
	public static IUpgradeContainer GetUpgradeContainer(UpgradeType upgradeType) {
		switch (upgradeType) {
			case UpgradeType.Global:
				// Global entries, such as ClickBonus and the hand-rank bonuses, all share this one
				// container.
				return GlobalDataStore.ds.globalUpgrades;
			case UpgradeType.Ascension:
				// Ascension entries priced in PokerChips live here. The NumHands purchase hook
				// also reads this container, checking for UnlockGlobalExpeditions.
				return GlobalDataStore.ds.ascensionUpgrades;
			case UpgradeType.Rune:
				// Rune entries priced in Runes live here, including the debuff, multishot,
				// fireball and whirlwind lines.
				return GlobalDataStore.ds.runeUpgrades;
			default:
				return null;
		}
	}
}
