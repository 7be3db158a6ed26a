/*
 * Spawns attack and coin particles with sound and applies their payload when particles die: damage
 * to the joker character by damage type, or coins to the currency. Awake publishes the static
 * instance, and Start registers the death callbacks, so damage and coins arrive when particles
 * die, not at spawn. Spawn methods spread a total across their particles, and slash and magic
 * spawns may roll for an extra rune whirlwind or fireball.
 */
using System;
using UnityEngine;

public class VfxManager : MonoBehaviour
{
  /// <summary>
  /// Set in Awake; if more than one instance exists, the last to wake is kept.
  /// </summary>
  public static VfxManager instance;
  public JokerCharacterManager jokerCharacterManager;
  public ParticleSystemEventManager coinParticles;
  public ParticleSystemEventManager slashParticles;
  public ParticleSystemEventManager whirlwindParticles;
  public ParticleSystemEventManager magicParticles;
  public ParticleSystemEventManager fireballParticles;
  public ParticleSystemEventManager rangedParticles;
  public AudioConfig slashSpawnAudio;
  public AudioConfig magicSpawnAudio;
  public AudioConfig rangedSpawnAudio;
  public AudioConfig fireballSpawnAudio;
  public AudioConfig slashImpactAudio;
  public AudioConfig magicImpactAudio;
  public AudioConfig rangedImpactAudio;
  public AudioConfig fireballImpactAudio;
  public Transform jar;

  void Awake()
  {
    instance = this;
  }

  void Start()
  {
    slashParticles.SetDeathEvent((BigDecimal value) =>
    {
      jokerCharacterManager.TakeDamage(value, DamageType.Melee);
      AudioManager.PlaySound(slashImpactAudio, jokerCharacterManager.transform);
    }, doBatchCallbacks: true);
    magicParticles.SetDeathEvent((BigDecimal value) =>
    {
      jokerCharacterManager.TakeDamage(value, DamageType.Magic);
      AudioManager.PlaySound(magicImpactAudio, jokerCharacterManager.transform);
    }, doBatchCallbacks: true);
    fireballParticles.SetDeathEvent((BigDecimal value) =>
    {
      jokerCharacterManager.TakeDamage(value, DamageType.Magic);
      AudioManager.PlaySound(fireballImpactAudio, jokerCharacterManager.transform);
    }, doBatchCallbacks: true);
    rangedParticles.SetDeathEvent((BigDecimal value) =>
    {
      jokerCharacterManager.TakeDamage(value, DamageType.Ranged);
      AudioManager.PlaySound(rangedImpactAudio, jokerCharacterManager.transform);
    }, doBatchCallbacks: true);
    // Coin impacts play at the jar, quietly at volume .1, and are the one channel registered with
    // doBatchCallbacks false.
    coinParticles.SetDeathEvent(
      (BigDecimal value) =>
      {
        CurrencyManager.Get().AddCurrency(value, CurrencyType.Coins);
        AudioManager.PlaySound(new AudioConfig()
        {
          audioClip = AudioManager.instance.audioClips.coinImpactSound,
          volume = .1f,
        }, jar);
      },
      doBatchCallbacks: false
    );
  }

  public async void SpawnSlashVfxWithDamage(Vector3 spawnPos, BigDecimal dmg)
  {
    slashParticles.Emit(1, spawnPos, dmg);
    AudioManager.PlaySound(slashSpawnAudio, spawnPos);
    // Every slash rolls for a whirlwind.
    MaybeSpawnMeleeWhirlwind(dmg);
  }

  public async void SpawnWhirlwindVfxWithDamage(Vector3 spawnPos, BigDecimal dmg)
  {
    whirlwindParticles.Emit(1, spawnPos, dmg);
    AudioManager.PlaySound(slashSpawnAudio, spawnPos);
    var tickDuration = JokerCharacterManager.RUNE_MELEE_WHIRLWIND_TICK_INTERVAL_SECONDS;
    // Damage is split evenly over the ticks; for example, a 3 second duration at 0.5 second ticks
    // gives 6 ticks, so 60 damage becomes 10 per tick.
    var tickCount = JokerCharacterManager.RUNE_MELEE_WHIRLWIND_DURATION_SECONDS / tickDuration;
    var dmgPerTick = dmg / tickCount;
    // The object returned by AddLambda is destroyed once the whirlwind duration has passed, which
    // ends the repeating ticks.
    Destroy(RunLambdaOnUpdate.AddLambda(this.gameObject, () =>
    {
      AudioManager.PlaySound(slashImpactAudio, spawnPos);
      jokerCharacterManager.TakeDamage(dmgPerTick, DamageType.Melee);
      jokerCharacterManager.OnWhirlwindDamageTick();
    }, tickDuration, true), JokerCharacterManager.RUNE_MELEE_WHIRLWIND_DURATION_SECONDS);
  }

  public async void SpawnMagicVfxWithDamage(Vector3 spawnPos, BigDecimal dmg)
  {
    magicParticles.Emit(1, spawnPos, dmg);
    AudioManager.PlaySound(magicSpawnAudio, spawnPos);
    MaybeSpawnMagicFireball(spawnPos, dmg);
  }

  public async void SpawnRangedVfxWithDamage(Vector3 spawnPos, BigDecimal dmg)
  {
    AudioManager.PlaySound(rangedSpawnAudio, spawnPos);
    var count = JokerCharacterManager.GetCurrentRuneRangedMultishotArrowCount();
    var multiplier =
      JokerCharacterManager.GetCurrentRuneRangedMultishotTotalMultiplier();
    // The total is split across the arrows; dmg 100, multiplier 1.5 and 3 arrows give 150 in
    // total, 50 per arrow.
    var dmgTotal = dmg * multiplier;
    var dmgPerCount = dmgTotal / (BigDecimal)count;
    rangedParticles.Emit(count, spawnPos, dmgPerCount);
  }

  public async void SpawnCoinBlastVfxWithPayout(Vector3 spawnPos, BigDecimal amount, bool includeFloatingText = true)
  {
    // Don't spawn too many coin particles
    var particleCount = amount > 40 ? 40 : Mathf.Max(1, (int)BigDecimal.Floor(amount));
    var amountPerCoin = amount / particleCount;
    coinParticles.Emit(particleCount, spawnPos, amountPerCoin);
    if (includeFloatingText)
    {
      var normalized = new Vector3(spawnPos.normalized.x, spawnPos.normalized.y);
      // Drops z from the unit direction and moves the text one unit's worth of xy toward the
      // origin.
      var adjustedPos = spawnPos - normalized;
      FloatingTextController.Create(
        LocalizationHelper.Exclamationize("+" + CurrencyManager.FormatCurrencyWithSprite(amount, CurrencyType.Coins)),
        adjustedPos,
        Color.white,
        42,
        Vector2.zero
      );
    }
    AudioManager.PlaySound(new AudioConfig()
    {
      audioClip = AudioManager.instance.audioClips.earnCoinsSound,
      volume = .2f,
    }, spawnPos);
  }

  async void MaybeSpawnMagicFireball(Vector3 spawnPos, BigDecimal baseDamage)
  {
    var runeMagicFireballUpgradeLevel =
      GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.RuneMagicFireball);
    if (runeMagicFireballUpgradeLevel <= 0)
    {
      return;
    }
    var runeChance = JokerCharacterManager.GetRuneMagicFireballChanceForUpgradeLevel(runeMagicFireballUpgradeLevel);
    // Random.Range with floats can return both 0 and 1, so a chance of 1 always hits.
    var diceRoll = UnityEngine.Random.Range(0f, 1f);
    var hit = diceRoll <= runeChance;
    if (!hit)
    {
      return;
    }

    var damageMultiplier = 10;
    var damageTotal = baseDamage * damageMultiplier;
    var additionalRangedArrowCount = JokerCharacterManager.GetRuneMagicFireballAdditionalSpawnCount();
    var count = 1 + additionalRangedArrowCount;
    // Unlike ranged arrows, each fireball particle carries the full 10x damage instead of a share.
    fireballParticles.Emit(count, spawnPos, damageTotal);
    AudioManager.PlaySound(fireballSpawnAudio, spawnPos);
  }

  void MaybeSpawnMeleeWhirlwind(BigDecimal baseDamage)
  {
    var level =
      GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.RuneMeleeWhirlwind);
    if (level <= 0)
    {
      return;
    }

    // The chance stays at 1% at every level; the level only scales the damage.
    var chance = .01f;
    var diceRoll = UnityEngine.Random.Range(0f, 1f);
    var hit = diceRoll <= chance;
    if (!hit)
    {
      return;
    }

    var damageMultiplier = JokerCharacterManager.GetRuneMeleeWhirlwindDamageMultiplierForUpgradeLevel(level);
    var damage = baseDamage * damageMultiplier;
    // The whirlwind appears at a random spot near the hands, not where the slash was spawned.
    var randomPos = jokerCharacterManager.GetRandomPosNearHands();
    SpawnWhirlwindVfxWithDamage(randomPos, damage);
  }
}
