/*
 * Connects to Steam at startup and unlocks achievements whose conditions the game state now meets.
 * Awake initializes the client; on failure it logs, destroys the component, and leaves
 * isSteamInitialized false, which makes OnDestroy, Update and CheckAchievementProgress return
 * early. CheckAchievementProgress walks the static achievements list and triggers each locked
 * achievement whose predicate returns true. It reads instance, so Awake must have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using Steamworks;
using Steamworks.Data;
using UnityEngine;

/// <summary>
/// Pairs a Steam achievement with a predicate over game state that decides whether it has been
/// earned.
/// </summary>
public class SteamAchievement {
	public Achievement achievement;
	public Func<bool> isUnlocked;
}

public class Steam : MonoBehaviour {
	public static readonly uint appId = 0;

	/// <summary>
	/// Thresholds are parsed from digit strings into BigInteger so they stay exact.
	/// </summary>
	private static readonly CurrencyAndValue ONE_MILLION_COINS = new () {
		currencyType = CurrencyType.Coins,
		value = new BigDecimal(BigInteger.Parse("1000000"))
	};
	private static readonly CurrencyAndValue ONE_BILLION_COINS = new () {
		currencyType = CurrencyType.Coins,
		value = new BigDecimal(BigInteger.Parse("1000000000"))
	};
	private static readonly CurrencyAndValue ONE_TRILLION_COINS = new () {
		currencyType = CurrencyType.Coins,
		value = new BigDecimal(BigInteger.Parse("1000000000000"))
	};
	private static readonly CurrencyAndValue ONE_QUADRILLION_COINS = new () {
		currencyType = CurrencyType.Coins,
		value = new BigDecimal(BigInteger.Parse("1000000000000000"))
	};
	private static readonly CurrencyAndValue ONE_QUINTILLION_COINS = new () {
		currencyType = CurrencyType.Coins,
		value = new BigDecimal(BigInteger.Parse("1000000000000000000"))
	};

	private static readonly List<SteamAchievement> achievements = new () {
		new SteamAchievement {
			achievement = new Achievement("earn_one_million"),
			isUnlocked = () => {
				// Unlocks once total coins earned reach at least the threshold.
				return CurrencyManager.Get().HasTotalEarnedGte(ONE_MILLION_COINS);
			}
		},
		new SteamAchievement {
			achievement = new Achievement("earn_one_billion"),
			isUnlocked = () => {
				return CurrencyManager.Get().HasTotalEarnedGte(ONE_BILLION_COINS);
			}
		},
		new SteamAchievement {
			achievement = new Achievement("earn_one_trillion"),
			isUnlocked = () => {
				return CurrencyManager.Get().HasTotalEarnedGte(ONE_TRILLION_COINS);
			}
		},
		new SteamAchievement {
			achievement = new Achievement("earn_one_quadrillion"),
			isUnlocked = () => {
				return CurrencyManager.Get().HasTotalEarnedGte(ONE_QUADRILLION_COINS);
			}
		},
		new SteamAchievement {
			achievement = new Achievement("earn_one_quintillion"),
			isUnlocked = () => {
				return CurrencyManager.Get().HasTotalEarnedGte(ONE_QUINTILLION_COINS);
			}
		},
		new SteamAchievement {
			achievement = new Achievement("big_hand"),
			isUnlocked = () => {
				// Unlocks if any stored best hand scored 50,000,000 or more.
				foreach (var hand in GlobalDataStore.ds.bestHands) {
					if (hand.score >= 50000000) {
						return true;
					}
				}
				return false;
			}
		},
		new SteamAchievement {
			achievement = new Achievement("beat_game"),
			isUnlocked = () => {
				// Story achievements unlock once a given dialog has been seen.
				return GlobalDataStore.ds.seenDialogs.Contains(CharacterDialogKey.JesterGameOver);
			}
		},
		new SteamAchievement {
			achievement = new Achievement("start_phase2"),
			isUnlocked = () => {
				return GlobalDataStore.ds.seenDialogs.Contains(CharacterDialogKey.FirstGoal);
			}
		},
		new SteamAchievement {
			achievement = new Achievement("start_phase3"),
			isUnlocked = () => {
				return GlobalDataStore.ds.seenDialogs.Contains(CharacterDialogKey.Phase3Start);
			}
		},
		new SteamAchievement {
			achievement = new Achievement("all_main_upgrades"),
			isUnlocked = () => {
				var upgrades = Upgrades.GetUpgrades(UpgradeType.Global);
				foreach (var upgrade in upgrades) {
					// Global upgrades that depend on an ascension upgrade container are skipped,
					// so only the rest must be owned. An empty list counts as complete.
					var anyAscensionDependency = upgrade.dependencies.Any((x) => x.type == UpgradeDependencyType.AscensionUpgradeContainer);
					if (anyAscensionDependency) {
						continue;
					}
					if (!GlobalDataStore.ds.globalUpgrades.HasUpgrade(upgrade.upgradeKey)) {
						return false;
					}
				}
				return true;
			}
		},
		new SteamAchievement {
			achievement = new Achievement("all_upgrades"),
			isUnlocked = () => {
				var upgrades = Upgrades.GetUpgrades(UpgradeType.Ascension);
				foreach (var upgrade in upgrades) {
					// Requires every ascension upgrade to be owned.
					if (!GlobalDataStore.ds.ascensionUpgrades.HasUpgrade(upgrade.upgradeKey)) {
						return false;
					}
				}
				return true;
			}
		},
		new SteamAchievement {
			achievement = new Achievement("damage_dealer"),
			isUnlocked = () => {
				// Unlocks once the largest recorded damage reaches 1,000,000.
				return JokerCharacterManager.biggestDamageDealt >= 1000000;
			}
		},
	};

	private static Steam instance;
	private bool isSteamInitialized = false;
	
	void Awake() {
		// Set before the try so instance stays assigned after a failed init;
		// CheckAchievementProgress then sees the false flag and returns.
		instance = this;
		try {
			SteamClient.Init(appId, true);
			isSteamInitialized = true;
		} catch (Exception e) {
			Debug.LogWarning($"Steam not initialized: {e}");
			Destroy(this);
		}
	}

	void OnDestroy() {
		if (!isSteamInitialized) return;
		SteamClient.Shutdown();
	}
		
	void Update() {
		if (!isSteamInitialized) return;
		// Pumps pending Steam callbacks once per frame.
		SteamClient.RunCallbacks();
	}

	public static void CheckAchievementProgress() {
		if (!instance.isSteamInitialized) return;
		Debug.Log("Checking ach progress");
		foreach (var ach in achievements) {
			// The predicate runs here for the log, and again below when the achievement is still
			// locked.
			Debug.Log($"Checking ach {ach.achievement.Identifier} => cur: {ach.achievement.State}... new: {ach.isUnlocked()}");
			// Unlocked achievements are skipped, so Trigger is called at most once per check for
			// each.
			if (!ach.achievement.State && ach.isUnlocked()) {
				ach.achievement.Trigger();
			}
		}
	}
}
