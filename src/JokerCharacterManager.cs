/*
 * Runs the joker target that cards damage. Each hit is scaled by rune upgrades, the current rune
 * stock and active buff stacks, then shown as a flash, an animation and a floating number. Active
 * hits can also add rune debuff stacks and a ranged burn. Buffs live in per-type linked lists with
 * the newest stack at the front. Each frame, Update ticks burn stacks, drops expired stacks from
 * the back and hands the lists to the buff row. Static helpers turn rune upgrade levels into
 * percentages, caps, durations and counts, and the buff classes read them live, so upgrades change
 * stacks already applied.
 */
using System.Collections.Generic;
using MessagePack;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class JokerCharacterManager : MonoBehaviour
{
    /// <summary>
    /// Used through CalculateRuneUpgradeValue, so effective level 3 gives a 15% bonus per debuff
    /// stack.
    /// </summary>
    private const int RUNE_DEBUFF_POWER_STEP = 5;
    /// <summary>
    /// Each effective debuff level raises the stack cap by this much, so upgrade level 0 allows 5
    /// stacks and level 2 allows 15.
    /// </summary>
    private const int RUNE_DEBUFF_STACK_STEP = 5;
    /// <summary>
    /// Seconds per effective debuff level, so upgrade level 0 lasts 2 seconds and level 2 lasts 6.
    /// </summary>
    private const int RUNE_DEBUFF_DURATION_STEP = 2;
    /// <summary>
    /// Arrow count at multishot upgrade level 1; each further level adds one arrow.
    /// </summary>
    private const int RUNE_RANGED_MULTISHOT_INITIAL_ARROW_COUNT = 2;
    private const float RUNE_RANGED_MULTISHOT_TOTAL_MULTIPLIER_STEP = 0.1f;
    private const float RUNE_MAGIC_FIREBALL_EXPECTED_BONUS_PER_LEVEL = 1.0f;
    private const int RUNE_MAGIC_FIREBALL_EXTRA_FIREBALL_STEP = 2;
    public const float RUNE_MAGIC_FIREBALL_DAMAGE_MULTIPLIER = 10f;
    /// <summary>
    /// Burn ticks come this many seconds apart, and the first one lands one interval after the hit,
    /// so five ticks fall at 3, 6, 9, 12 and 15 seconds.
    /// </summary>
    public const float RANGED_DOT_TICK_INTERVAL_SECONDS = 3f;
    public const float RANGED_DOT_DURATION_SECONDS = 15f;
    /// <summary>
    /// The burn's percentage of the hit is split evenly over this many ticks.
    /// </summary>
    public const int RANGED_DOT_TICK_COUNT = 5;
    private const float RUNE_MELEE_WHIRLWIND_DAMAGE_MULTIPLIER_PER_LEVEL = 100f;
    public const float RUNE_MELEE_WHIRLWIND_DURATION_SECONDS = 5f;
    public const float RUNE_MELEE_WHIRLWIND_TICK_INTERVAL_SECONDS = 0.2f;
    public const float RUNE_MELEE_WHIRLWIND_STACKING_BUFF_DURATION = 5f;
    /// <summary>
    /// When a FracturingGale list reaches this many stacks, it cracks into a CycloneEmpowerment
    /// stack. This value is also the stack cap passed when whirlwind ticks add gale stacks.
    /// </summary>
    public const int RUNE_MELEE_WHIRLWIND_CRACK_STACK_THRESHOLD = 25;
    /// <summary>
    /// Turned into a 9900% bonus by GetRuneMeleeWhirlwindEmpowermentBonusPercent, so one stack
    /// multiplies melee damage by 100 through GetBuffBonusMultiplier.
    /// </summary>
    public const float RUNE_MELEE_WHIRLWIND_EMPOWER_DAMAGE_MULTIPLIER = 100f;
    public const float RUNE_MELEE_WHIRLWIND_EMPOWERMENT_DURATION_SECONDS = 10f;

    public Material material;
    [ColorUsage(true, true)] public Color flashColor;

    public float flashDuration = 0.5f;
    public List<BoxCollider> spawnTextBounds = new List<BoxCollider>();
    public CardData cardData;
    public BuffRowController buffRowController;
    public JokerPlushieManager jokerPlushieManager;

    /// <summary>
    /// Maps each buff type to its stacks. AddBuffStack inserts at the front and trims from the
    /// back, so the oldest stack is always last. Expiry cleanup and the stack cap both work on that
    /// end.
    /// </summary>
    private readonly Dictionary<BuffType, LinkedList<IBuff>> activeBuffs
        = new Dictionary<BuffType, LinkedList<IBuff>>();

    /// <summary>
    /// Setting this true makes the next Update apply a single 5-point melee hit and clear the flag.
    /// </summary>
    public bool triggerDmg = false;

    Animator animator;

    /// <summary>
    /// Static, so the record of the largest post-multiplier hit is shared by every instance and
    /// kept across scenes.
    /// </summary>
    public static BigDecimal biggestDamageDealt = 0;
    /// <summary>
    /// One material instance shared by every child renderer slot, so a single flash animation on it
    /// lights the whole model.
    /// </summary>
    Material toFlash;

    /// <summary>
    /// Must run before any TakeDamage call, because both animator and toFlash are set here.
    /// </summary>
    void Start()
    {
        animator = GetComponent<Animator>();
        // Copies the assigned material so the flash changes this instance and not the shared
        // asset.
        toFlash = new Material(material);
        // Includes inactive children, so renderers enabled later also use the flash material.
        foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
        {
            // Keeps the renderer's slot count and fills every slot with the same flash material.
            int numMats = r.materials.Length;
            List<Material> toSet = new List<Material>();
            for (int i = 0; i < numMats; ++i)
            {
                toSet.Add(toFlash);
            }

            r.SetMaterials(toSet);
        }
    }

    /// <summary>
    /// Full hit pipeline: multiply the damage, record it, play feedback, track the record, and for
    /// active damage maybe add debuffs and a burn. Burn ticks pass isActiveDamage false, so their
    /// damage never starts more debuffs or burns.
    /// </summary>
    public void TakeDamage(BigDecimal amount, DamageType damageType, bool isActiveDamage = true)
    {
        // Multipliers are read at hit time, so buff stacks added by this same hit only affect
        // later hits.
        BigDecimal finalDamage = ApplyDamageMultipliers(amount, damageType);
        GlobalDataStore.ds.jokerDamageTaken += finalDamage;
        animator.SetTrigger("Take Dmg");
        FlashManager.PlayFlashAnimation(toFlash, "_EmissiveOverride", flashColor, flashDuration);
        // The card color for the matching power type tints the number; GetColor returns a
        // nullable, and white is used when it has none.
        Color c = cardData.GetColor(GetCardPowerTypeForDamageType(damageType)) ?? Color.white;
        FloatingTextController.Create(
            NumberFormatter.FormatBigInteger(finalDamage), 
            GetRandomPosNearHands(), 
            c,
            42, 
            Vector2.zero, 
            1200
        );

        // The plushie animation only plays when that component is active and enabled in the
        // hierarchy.
        if (jokerPlushieManager.isActiveAndEnabled)
        {
            jokerPlushieManager.PlayDamageAnim();
        }
        
        if (finalDamage > biggestDamageDealt)
        {
            biggestDamageDealt = finalDamage;
            Debug.Log("New biggest dmg dealt: " + NumberFormatter.FormatBigInteger(biggestDamageDealt));
        }

        if (isActiveDamage)
        {
            MaybeApplyRuneBuff(damageType);
            // Passes the raw amount, not finalDamage, so the burn size comes from the
            // pre-multiplier hit. Each tick is multiplied again when it lands.
            MaybeApplyRangedDamageOverTime(damageType, amount);
        }
    }

    /// <summary>
    /// Maps the three damage types to the matching card power type; any other value maps to None.
    /// </summary>
    public CardPowerType GetCardPowerTypeForDamageType(DamageType damageType)
    {
        switch (damageType)
        {
            case DamageType.Melee:
            {
                return CardPowerType.Melee;
            }

            case DamageType.Ranged:
            {
                return CardPowerType.Ranged;
            }

            case DamageType.Magic:
            {
                return CardPowerType.Magic;
            }

            default:
                return CardPowerType.None;
        }
    }

    /// <summary>
    /// Picks one of the bounds boxes at random, because the int overload of Random.Range excludes
    /// its upper bound. spawnTextBounds must hold at least one box, or the indexing throws.
    /// </summary>
    public Vector3 GetRandomPosNearHands()
    {
        return RandomPointInBox(spawnTextBounds[Random.Range(0, spawnTextBounds.Count)]);
    }
    
    /// <summary>
    /// Samples uniformly inside the box in its local space, shifts by the box center, then
    /// transforms to world space. The box's position, rotation and scale therefore all apply.
    /// </summary>
    static Vector3 RandomPointInBox(BoxCollider box)
    {
        Vector3 p = new Vector3(
            Random.Range(-box.size.x * 0.5f, box.size.x * 0.5f),
            Random.Range(-box.size.y * 0.5f, box.size.y * 0.5f),
            Random.Range(-box.size.z * 0.5f, box.size.z * 0.5f));

        p += box.center;
        return box.transform.TransformPoint(p);
    }

    void Update()
    {
        // Burns tick before cleanup, so a burn stack still in the list gets the ticks due this
        // frame before it can be dropped.
        ProcessDamageOverTimeBuffs();
        CleanupExpiredBuffs();
        // Rebinds the live dictionary every frame, after cleanup, so the buff row never shows
        // expired stacks.
        buffRowController.Bind(activeBuffs);
        
        if (triggerDmg)
        {
            triggerDmg = false;
            TakeDamage(5, DamageType.Melee);
        }
    }

    /// <summary>
    /// Only IncendiaryBurn stacks deal damage over time. Each burn in the list gets a chance to
    /// apply its due ticks.
    /// </summary>
    void ProcessDamageOverTimeBuffs()
    {
        if (!activeBuffs.TryGetValue(BuffType.IncendiaryBurn, out LinkedList<IBuff> incendiaryStacks)
            || incendiaryStacks == null
            || incendiaryStacks.Count == 0)
        {
            return;
        }

        // Walks from the oldest stack to the newest. TakeDamage with isActiveDamage false adds no
        // buffs, so the list is not changed while this walk runs.
        var node = incendiaryStacks.Last;
        while (node != null)
        {
            if (node.Value is IDoTBuff dotBuff)
            {
                dotBuff.TryApplyTick(this);
            }

            node = node.Previous;
        }
    }

    /// <summary>
    /// Removes expired stacks only from the back of each list and stops at the first unexpired one
    /// from that end. It relies on the oldest-last order kept by AddBuffStack.
    /// </summary>
    void CleanupExpiredBuffs()
    {
        foreach (var pair in activeBuffs)
        {
            var stacks = pair.Value;
            // Entries are removed, never keys, so enumerating the dictionary here stays valid.
            while (stacks.Count > 0 && stacks.Last.Value.IsExpired())
            {
                stacks.RemoveLast();
            }
        }
    }

    /// <summary>
    /// Three independent factors multiply together. For example, all-damage level 2 gives 1.2,
    /// stock gives 1.5, and buffs give 1.3, so 100 damage becomes 234.
    /// </summary>
    BigDecimal ApplyDamageMultipliers(BigDecimal amount, DamageType damageType)
    {
        return amount * GetAllDamageMultiplier() * GetRuneStockDamageMultiplier()
               * (BigDecimal)GetBuffBonusMultiplier(damageType);
    }

    /// <summary>
    /// Each level adds 10%, so level 3 gives 1.3. Level 0 or below returns exactly 1.
    /// </summary>
    static BigDecimal GetAllDamageMultiplier()
    {
        int upgradeLevel = GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.RuneAllDamageBoost);
        if (upgradeLevel <= 0)
        {
            return 1;
        }

        float bonusPercent = upgradeLevel * 10f;
        return 1f + bonusPercent / 100f;
    }

    /// <summary>
    /// Scales damage by the player's current rune count. At upgrade level 2 each rune adds 2%, so
    /// 50 runes add 100% and give 2.0. A level, percent or rune count that is zero or below gives
    /// 1.
    /// </summary>
    static BigDecimal GetRuneStockDamageMultiplier()
    {
        int upgradeLevel = GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.RuneCurrentStockDamage);
        if (upgradeLevel <= 0)
        {
            return 1;
        }

        float bonusPercentPerRune = GetRuneCurrentStockDamagePercentPerRune(upgradeLevel);
        if (bonusPercentPerRune <= 0f)
        {
            return 1;
        }

        BigDecimal runeCount = CurrencyManager.Get().GetValue(CurrencyType.Runes);
        if (runeCount.CompareTo(0) <= 0)
        {
            return 1;
        }

        // Done in BigDecimal because the rune count can be larger than a float holds.
        BigDecimal totalBonusPercent = runeCount * bonusPercentPerRune;
        return 1 + totalBonusPercent / 100;
    }

    /// <summary>
    /// Adds the bonus percent of every stack of every buff type for this damage type, then turns
    /// the sum into a multiplier. For example, three CrushingWound stacks at 10% each give 1.3 for
    /// a ranged hit. Types that add nothing return 0 and leave the result at 1.
    /// </summary>
    float GetBuffBonusMultiplier(DamageType damageType)
    {
        float totalBonusPercent = 0f;
        foreach (var pair in activeBuffs)
        {
            foreach (IBuff buff in pair.Value)
            {
                totalBonusPercent += buff.GetBonusPercent(damageType);
            }
        }

        return 1f + totalBonusPercent / 100f;
    }

    /// <summary>
    /// Each damage type adds its own debuff, but only if that debuff rune is owned. The stack cap
    /// comes from the separate stacks upgrade. Other damage types add nothing.
    /// </summary>
    void MaybeApplyRuneBuff(DamageType damageType)
    {
        switch (damageType)
        {
            case DamageType.Melee:
            {
                if (!GlobalDataStore.ds.runeUpgrades.HasUpgrade(UpgradeKey.RuneMeleeDebuff))
                {
                    return;
                }

                AddBuffStack(BuffType.CrushingWound, GetCurrentRuneMeleeDebuffStackCap());
                return;
            }

            case DamageType.Ranged:
            {
                if (!GlobalDataStore.ds.runeUpgrades.HasUpgrade(UpgradeKey.RuneRangedDebuff))
                {
                    return;
                }

                AddBuffStack(BuffType.BallisticMark, GetCurrentRuneRangedDebuffStackCap());
                return;
            }

            case DamageType.Magic:
            {
                if (!GlobalDataStore.ds.runeUpgrades.HasUpgrade(UpgradeKey.RuneMagicDebuff))
                {
                    return;
                }

                AddBuffStack(BuffType.ArcaneHex, GetCurrentRuneMagicDebuffStackCap());
                return;
            }
        }
    }

    /// <summary>
    /// Ranged hits with the burn rune add one burn stack that holds the whole burn. At level 1 the
    /// burn is 100%, so a 200-damage hit gives 200 * 100 / 100 / 5 = 40 per tick, over five ticks.
    /// </summary>
    void MaybeApplyRangedDamageOverTime(DamageType damageType, BigDecimal appliedDamage)
    {
        if (damageType != DamageType.Ranged
            || !GlobalDataStore.ds.runeUpgrades.HasUpgrade(UpgradeKey.RuneRangedDamageOverTime))
        {
            return;
        }

        int dotPercent = GetRuneRangedDamageOverTimePercentForUpgradeLevel(
            GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.RuneRangedDamageOverTime));

        BigDecimal dotDamagePerTick = appliedDamage * dotPercent / 100 / RANGED_DOT_TICK_COUNT;

        double startTime = GlobalDataStore.ds.elapsedGameTime;
        // A cap of int.MaxValue means burn stacks are never trimmed for count, only removed when
        // they expire.
        AddBuffStack(
            BuffType.IncendiaryBurn,
            int.MaxValue,
            new IncendiaryBurnBuff(startTime, dotDamagePerTick, RANGED_DOT_TICK_COUNT)
        );
    }

    /// <summary>
    /// Called per whirlwind damage tick. With the resonance rune it adds a FracturingGale stack,
    /// and the 25th stack cracks into empowerment.
    /// </summary>
    public void OnWhirlwindDamageTick()
    {
        if (!GlobalDataStore.ds.runeUpgrades.HasUpgrade(UpgradeKey.RuneMeleeWhirlwindResonance))
        {
            return;
        }

        AddBuffStack(
            BuffType.FracturingGale,
            RUNE_MELEE_WHIRLWIND_CRACK_STACK_THRESHOLD);
    }

    /// <summary>
    /// Adds a stack to the front of its type's list and creates the list on first use. A full list
    /// first drops its oldest stack. When no buff is passed, a default one is built for the type; a
    /// type with no default adds nothing. A cap of zero or below ignores the call.
    /// </summary>
    public void AddBuffStack(BuffType buffType, int stackCap, IBuff buff = null)
    {
        if (stackCap <= 0)
        {
            return;
        }

        if (!activeBuffs.TryGetValue(buffType, out LinkedList<IBuff> stacks))
        {
            stacks = new LinkedList<IBuff>();
            activeBuffs[buffType] = stacks;
        }

        // Only one stack is removed per call, so one new stack replaces the oldest each time the
        // list is full.
        if (stacks.Count >= stackCap)
        {
            stacks.RemoveLast();
        }

        if (buff == null)
        {
            buff = CreateBuffInstance(buffType);
        }

        if (buff == null)
        {
            return;
        }

        stacks.AddFirst(buff);
        // Checked after every insert, so a gale list at cap 25 reaches the threshold and cracks in
        // the same call.
        TryHandleBuffCrack(stacks);
    }

    /// <summary>
    /// The newest stack decides the threshold. A threshold of zero or below means the list does not
    /// crack. Otherwise, reaching it hands the whole list to that buff's OnCrack.
    /// </summary>
    void TryHandleBuffCrack(LinkedList<IBuff> stacks)
    {
        if (stacks == null || stacks.Count == 0)
        {
            return;
        }

        IBuff keyBuff = stacks.First?.Value;
        if (keyBuff == null)
        {
            return;
        }

        int threshold = keyBuff.GetCrackStackThreshold();
        if (threshold <= 0 || stacks.Count < threshold)
        {
            return;
        }

        keyBuff.OnCrack(this, stacks);
    }

    /// <summary>
    /// Effective level 3 gives 15%.
    /// </summary>
    public static int GetRuneMagicDebuffPowerPercent(int level)
    {
        return CalculateRuneUpgradeValue(level, RUNE_DEBUFF_POWER_STEP);
    }

    public static int GetRuneMagicDebuffPowerPercentForUpgradeLevel(int upgradeLevel)
    {
        // Converts the stored upgrade level with the +1 offset, so an unbought upgrade (level 0)
        // still gives the base 5%.
        return GetRuneMagicDebuffPowerPercent(GetEffectiveRuneLevelFromUpgradeLevel(upgradeLevel));
    }

    public static float GetRuneMagicDebuffDurationSeconds(int level)
    {
        return CalculateRuneUpgradeValue(level, RUNE_DEBUFF_DURATION_STEP);
    }

    public static float GetRuneMagicDebuffDurationSecondsForUpgradeLevel(int upgradeLevel)
    {
        return GetRuneMagicDebuffDurationSeconds(GetEffectiveRuneLevelFromUpgradeLevel(upgradeLevel));
    }

    /// <summary>
    /// Effective level 2 allows 10 stacks.
    /// </summary>
    public static int GetRuneMagicDebuffStackCap(int level)
    {
        return CalculateRuneUpgradeValue(level, RUNE_DEBUFF_STACK_STEP);
    }

    public static int GetRuneMagicDebuffStackCapForUpgradeLevel(int upgradeLevel)
    {
        return GetRuneMagicDebuffStackCap(GetEffectiveRuneLevelFromUpgradeLevel(upgradeLevel));
    }

    public static int GetRuneRangedDebuffPowerPercent(int level)
    {
        return CalculateRuneUpgradeValue(level, RUNE_DEBUFF_POWER_STEP);
    }

    public static int GetRuneRangedDebuffPowerPercentForUpgradeLevel(int upgradeLevel)
    {
        return GetRuneRangedDebuffPowerPercent(GetEffectiveRuneLevelFromUpgradeLevel(upgradeLevel));
    }

    public static float GetRuneRangedDebuffDurationSeconds(int level)
    {
        return CalculateRuneUpgradeValue(level, RUNE_DEBUFF_DURATION_STEP);
    }

    public static float GetRuneRangedDebuffDurationSecondsForUpgradeLevel(int upgradeLevel)
    {
        return GetRuneRangedDebuffDurationSeconds(GetEffectiveRuneLevelFromUpgradeLevel(upgradeLevel));
    }

    public static int GetRuneRangedDebuffStackCap(int level)
    {
        return CalculateRuneUpgradeValue(level, RUNE_DEBUFF_STACK_STEP);
    }

    public static int GetRuneRangedDebuffStackCapForUpgradeLevel(int upgradeLevel)
    {
        return GetRuneRangedDebuffStackCap(GetEffectiveRuneLevelFromUpgradeLevel(upgradeLevel));
    }

    public static int GetRuneMeleeDebuffPowerPercent(int level)
    {
        return CalculateRuneUpgradeValue(level, RUNE_DEBUFF_POWER_STEP);
    }

    public static int GetRuneMeleeDebuffPowerPercentForUpgradeLevel(int upgradeLevel)
    {
        return GetRuneMeleeDebuffPowerPercent(GetEffectiveRuneLevelFromUpgradeLevel(upgradeLevel));
    }

    public static float GetRuneMeleeDebuffDurationSeconds(int level)
    {
        return CalculateRuneUpgradeValue(level, RUNE_DEBUFF_DURATION_STEP);
    }

    public static float GetRuneMeleeDebuffDurationSecondsForUpgradeLevel(int upgradeLevel)
    {
        return GetRuneMeleeDebuffDurationSeconds(GetEffectiveRuneLevelFromUpgradeLevel(upgradeLevel));
    }

    public static int GetRuneMeleeDebuffStackCap(int level)
    {
        return CalculateRuneUpgradeValue(level, RUNE_DEBUFF_STACK_STEP);
    }

    public static int GetRuneMeleeDebuffStackCapForUpgradeLevel(int upgradeLevel)
    {
        return GetRuneMeleeDebuffStackCap(GetEffectiveRuneLevelFromUpgradeLevel(upgradeLevel));
    }

    /// <summary>
    /// For example, level 3 with 40 runes gives a 120% bonus in GetRuneStockDamageMultiplier.
    /// </summary>
    public static float GetRuneCurrentStockDamagePercentPerRune(int level)
    {
        // Each level adds 1% per rune.
        return level;
    }

    /// <summary>
    /// Level 1 burns for 100% of the hit, and level 2 for 200%, spread over the ticks.
    /// </summary>
    public static int GetRuneRangedDamageOverTimePercentForUpgradeLevel(int upgradeLevel)
    {
        return upgradeLevel * 100;
    }

    public static int GetCurrentRuneRangedDamageOverTimePercent()
    {
        return GetRuneRangedDamageOverTimePercentForUpgradeLevel(
            GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.RuneRangedDamageOverTime));
    }

    /// <summary>
    /// 10% per level of the hand score rune.
    /// </summary>
    public static int GetRuneDamageBonusPercentForHands(int upgradeLevel)
    {
        return upgradeLevel * 10;
    }

    public static int GetRuneDamageBonusPercentForHands()
    {
        return GetRuneDamageBonusPercentForHands(
            GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.RuneHandScoreBonus));
    }

    /// <summary>
    /// Level 1 gives 2 arrows and level 3 gives 4. Level 0 would give 1.
    /// </summary>
    public static int GetRuneRangedMultishotArrowCountForUpgradeLevel(int upgradeLevel)
    {
        return RUNE_RANGED_MULTISHOT_INITIAL_ARROW_COUNT + upgradeLevel - 1;
    }

    /// <summary>
    /// Level 1 gives 1.1 and level 3 gives 1.3 times the total damage.
    /// </summary>
    public static float GetRuneRangedMultishotTotalMultiplierForUpgradeLevel(int upgradeLevel)
    {
        return 1f + upgradeLevel * RUNE_RANGED_MULTISHOT_TOTAL_MULTIPLIER_STEP;
    }

    public static float GetRuneRangedMultishotTotalPercentForUpgradeLevel(int upgradeLevel)
    {
        return GetRuneRangedMultishotTotalMultiplierForUpgradeLevel(upgradeLevel) * 100f;
    }

    /// <summary>
    /// Splits the total over the arrows. Level 1 gives 110 / 2 = 55% per arrow, and level 3 gives
    /// 130 / 4 = 32.5%.
    /// </summary>
    public static float GetRuneRangedMultishotPerArrowPercentForUpgradeLevel(int upgradeLevel)
    {
        return GetRuneRangedMultishotTotalPercentForUpgradeLevel(upgradeLevel)
               / GetRuneRangedMultishotArrowCountForUpgradeLevel(upgradeLevel);
    }

    /// <summary>
    /// Each level adds 10% chance, clamped to 0..1, so level 4 gives 0.4 and level 10 or more gives
    /// 1.
    /// </summary>
    public static float GetRuneMagicFireballChanceForUpgradeLevel(int upgradeLevel)
    {
        return Mathf.Clamp01(upgradeLevel * RUNE_MAGIC_FIREBALL_EXPECTED_BONUS_PER_LEVEL / 10f);
    }

    public static float GetRuneMagicFireballChancePercentForUpgradeLevel(int upgradeLevel)
    {
        return GetRuneMagicFireballChanceForUpgradeLevel(upgradeLevel) * 100f;
    }

    public static int GetRuneMagicFireballMaxAdditionalFireballsForUpgradeLevel(int upgradeLevel)
    {
        return upgradeLevel * RUNE_MAGIC_FIREBALL_EXTRA_FIREBALL_STEP;
    }

    /// <summary>
    /// Extra fireballs are limited both by the upgrade (two per level) and by the number of
    /// distinct magic cards with power. At level 2 with 3 such cards, this gives min(4, 3) = 3.
    /// </summary>
    public static int GetRuneMagicFireballAdditionalSpawnCount()
    {
        int upgradeLevel = GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.RuneMagicFireballResonance);
        int maxAdditional = GetRuneMagicFireballMaxAdditionalFireballsForUpgradeLevel(upgradeLevel);
        int magicCardCount = GetUniqueMagicCardCount();
        return Mathf.Min(maxAdditional, magicCardCount);
    }

    /// <summary>
    /// Level 2 gives a 200 multiplier; level 0 gives 0.
    /// </summary>
    public static float GetRuneMeleeWhirlwindDamageMultiplierForUpgradeLevel(int upgradeLevel)
    {
        return upgradeLevel * RUNE_MELEE_WHIRLWIND_DAMAGE_MULTIPLIER_PER_LEVEL;
    }

    /// <summary>
    /// One empowerment stack per resonance level; level 0 returns 0, so OnCrack adds none.
    /// </summary>
    public static int GetRuneMeleeWhirlwindEmpowermentStackCapForUpgradeLevel(int upgradeLevel)
    {
        return upgradeLevel;
    }

    public static int GetCurrentRuneMeleeWhirlwindEmpowermentStackCap()
    {
        return GetRuneMeleeWhirlwindEmpowermentStackCapForUpgradeLevel(
            GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.RuneMeleeWhirlwindResonance));
    }

    public static float GetCurrentRuneMeleeWhirlwindDamageMultiplier()
    {
        return GetRuneMeleeWhirlwindDamageMultiplierForUpgradeLevel(
            GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.RuneMeleeWhirlwind));
    }

    /// <summary>
    /// (100 - 1) * 100 = 9900. GetBuffBonusMultiplier turns this into 1 + 99 = 100 for one stack
    /// and 199 for two.
    /// </summary>
    public static float GetRuneMeleeWhirlwindEmpowermentBonusPercent()
    {
        return (RUNE_MELEE_WHIRLWIND_EMPOWER_DAMAGE_MULTIPLIER - 1f) * 100f;
    }

    /// <summary>
    /// Gathers cards from every hand's deck into a HashSet. A card that equals one already seen, by
    /// Card's own equality, is counted only once.
    /// </summary>
    static int GetUniqueMagicCardCount()
    {
        HashSet<Card> uniqueCards = new HashSet<Card>();
        foreach (DataStoreHand hand in GlobalDataStore.ds.hands)
        {
            foreach (Card card in hand.deck)
            {
                if (card.CardPowerType == CardPowerType.Magic && card.CardPower > 0)
                {
                    uniqueCards.Add(card);
                }
            }
        }

        return uniqueCards.Count;
    }

    public static int GetCurrentRuneRangedMultishotArrowCount()
    {
        return GetRuneRangedMultishotArrowCountForUpgradeLevel(
            GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.RuneRangedMultishot));
    }

    public static float GetCurrentRuneRangedMultishotTotalMultiplier()
    {
        return GetRuneRangedMultishotTotalMultiplierForUpgradeLevel(
            GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.RuneRangedMultishot));
    }

    public static int GetCurrentRuneMagicDebuffPowerPercent()
    {
        return GetRuneMagicDebuffPowerPercentForUpgradeLevel(
            GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.RuneMagicDebuffPower));
    }

    public static float GetCurrentRuneMagicFireballChance()
    {
        return GetRuneMagicFireballChanceForUpgradeLevel(
            GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.RuneMagicFireball));
    }

    public static float GetCurrentRuneMagicFireballChancePercent()
    {
        return GetRuneMagicFireballChancePercentForUpgradeLevel(
            GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.RuneMagicFireball));
    }

    public static float GetCurrentRuneMagicDebuffDurationSeconds()
    {
        return GetRuneMagicDebuffDurationSecondsForUpgradeLevel(
            GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.RuneMagicDebuffDuration));
    }

    public static int GetCurrentRuneMagicDebuffStackCap()
    {
        return GetRuneMagicDebuffStackCapForUpgradeLevel(
            GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.RuneMagicDebuffStacks));
    }

    public static int GetCurrentRuneRangedDebuffPowerPercent()
    {
        return GetRuneRangedDebuffPowerPercentForUpgradeLevel(
            GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.RuneRangedDebuffPower));
    }

    public static float GetCurrentRuneRangedDebuffDurationSeconds()
    {
        return GetRuneRangedDebuffDurationSecondsForUpgradeLevel(
            GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.RuneRangedDebuffDuration));
    }

    public static int GetCurrentRuneRangedDebuffStackCap()
    {
        return GetRuneRangedDebuffStackCapForUpgradeLevel(
            GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.RuneRangedDebuffStacks));
    }

    public static int GetCurrentRuneMeleeDebuffPowerPercent()
    {
        return GetRuneMeleeDebuffPowerPercentForUpgradeLevel(
            GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.RuneMeleeDebuffPower));
    }

    public static float GetCurrentRuneMeleeDebuffDurationSeconds()
    {
        return GetRuneMeleeDebuffDurationSecondsForUpgradeLevel(
            GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.RuneMeleeDebuffDuration));
    }

    public static int GetCurrentRuneMeleeDebuffStackCap()
    {
        return GetRuneMeleeDebuffStackCapForUpgradeLevel(
            GlobalDataStore.ds.runeUpgrades.GetUpgradeLevel(UpgradeKey.RuneMeleeDebuffStacks));
    }

    /// <summary>
    /// Builds the default buff for types that need no extra data. IncendiaryBurn needs a per-tick
    /// amount, so it returns null here and must be passed in to AddBuffStack.
    /// </summary>
    IBuff CreateBuffInstance(BuffType buffType)
    {
        double startTime = GlobalDataStore.ds.elapsedGameTime;
        switch (buffType)
        {
            case BuffType.ArcaneHex:
                return new ArcaneHexBuff(startTime);

            case BuffType.BallisticMark:
                return new BallisticMarkBuff(startTime);

            case BuffType.CrushingWound:
                return new CrushingWoundBuff(startTime);

            case BuffType.FracturingGale:
                return new FracturingGaleBuff(startTime);

            case BuffType.CycloneEmpowerment:
                return new CycloneEmpowermentBuff(startTime);

            default:
                return null;
        }
    }

    /// <summary>
    /// Clamps the level to at least 1 before scaling, so level 0 or a negative level acts like
    /// level 1.
    /// </summary>
    static int CalculateRuneUpgradeValue(int level, int step)
    {
        level = Mathf.Max(1, level);
        return level * step;
    }

    /// <summary>
    /// Negative levels count as 0, then 1 is added, so upgrade level 0 maps to effective level 1.
    /// </summary>
    static int GetEffectiveRuneLevelFromUpgradeLevel(int upgradeLevel)
    {
        return Mathf.Max(0, upgradeLevel) + 1;
    }
}

/// <summary>
/// Debuff left by magic hits. Each stack raises melee and ranged damage by the current magic debuff
/// power.
/// </summary>
public class ArcaneHexBuff : BaseRuneBuff
{
    public ArcaneHexBuff(double startTime) : base(BuffType.ArcaneHex, startTime)
    {
    }

    public override float GetBonusPercent(DamageType damageType)
    {
        if (damageType != DamageType.Melee && damageType != DamageType.Ranged)
        {
            return 0f;
        }

        return JokerCharacterManager.GetCurrentRuneMagicDebuffPowerPercent();
    }

    public override string GetTooltipDescription(string localizationKey, int numStacks)
    {
        // Shows the combined bonus, e.g. 4 stacks at 10% show 40.
        return LocalizationHelper.GetLocalizedString(
            localizationKey,
            JokerCharacterManager.GetCurrentRuneMagicDebuffPowerPercent() * numStacks);
    }

    /// <summary>
    /// Read from the current upgrade on each call, so buying duration also lengthens existing
    /// stacks.
    /// </summary>
    public override float GetDuration()
    {
        return JokerCharacterManager.GetCurrentRuneMagicDebuffDurationSeconds();
    }
}

/// <summary>
/// Debuff left by ranged hits. Each stack raises melee and magic damage by the current ranged
/// debuff power.
/// </summary>
public class BallisticMarkBuff : BaseRuneBuff
{
    public BallisticMarkBuff(double startTime) : base(BuffType.BallisticMark, startTime)
    {
    }

    public override float GetDuration()
    {
        return JokerCharacterManager.GetCurrentRuneRangedDebuffDurationSeconds();
    }

    public override float GetBonusPercent(DamageType damageType)
    {
        switch (damageType)
        {
            case DamageType.Melee:
            case DamageType.Magic:
                return JokerCharacterManager.GetCurrentRuneRangedDebuffPowerPercent();
        }

        return 0f;
    }

    public override string GetTooltipDescription(string localizationKey, int numStacks)
    {
        return LocalizationHelper.GetLocalizedString(
        localizationKey,
        JokerCharacterManager.GetCurrentRuneRangedDebuffPowerPercent() * numStacks);
    }
}

/// <summary>
/// Debuff left by melee hits. Each stack raises ranged and magic damage by the current melee debuff
/// power.
/// </summary>
public class CrushingWoundBuff : BaseRuneBuff
{
    public CrushingWoundBuff(double startTime) : base(BuffType.CrushingWound, startTime)
    {
    }

    public override float GetDuration()
    {
        return JokerCharacterManager.GetCurrentRuneMeleeDebuffDurationSeconds();
    }

    public override float GetBonusPercent(DamageType damageType)
    {
        if (damageType != DamageType.Ranged && damageType != DamageType.Magic)
        {
            return 0f;
        }

        return JokerCharacterManager.GetCurrentRuneMeleeDebuffPowerPercent();
    }

    public override string GetTooltipDescription(string localizationKey, int numStacks)
    {
        return LocalizationHelper.GetLocalizedString(
            localizationKey, 
            JokerCharacterManager.GetCurrentRuneMeleeDebuffPowerPercent() * numStacks);
    }
}

/// <summary>
/// One burn stack holding a fixed per-tick damage and tick count. It is driven by
/// ProcessDamageOverTimeBuffs through TryApplyTick.
/// </summary>
public class IncendiaryBurnBuff : BaseRuneBuff, IDoTBuff
{
    private readonly BigDecimal damagePerTick;
    private readonly int totalTickCount;
    /// <summary>
    /// Counts ticks dealt so far; once it reaches totalTickCount, the stack deals no more damage,
    /// even before it expires.
    /// </summary>
    private int ticksApplied;
    private double nextTickTime;

    public IncendiaryBurnBuff(double startTime, BigDecimal damagePerTick, int totalTickCount)
        : base(BuffType.IncendiaryBurn, startTime)
    {
        this.damagePerTick = damagePerTick;
        this.totalTickCount = totalTickCount;
        // The first tick is due one interval after the hit, not at the hit itself.
        this.nextTickTime = startTime + JokerCharacterManager.RANGED_DOT_TICK_INTERVAL_SECONDS;
    }

    public override float GetDuration()
    {
        return JokerCharacterManager.RANGED_DOT_DURATION_SECONDS;
    }

    /// <summary>
    /// Burn stacks deal damage through ticks and add nothing to the hit multiplier.
    /// </summary>
    public override float GetBonusPercent(DamageType damageType)
    {
        return 0f;
    }

    /// <summary>
    /// The percent is multiplied by the stack count. The interval and duration are formatted with
    /// "#.#", so 3 shows as "3" and 15 as "15".
    /// </summary>
    public override string GetTooltipDescription(string localizationKey, int numStacks)
    {
        return LocalizationHelper.GetLocalizedString(
            localizationKey,
            JokerCharacterManager.GetCurrentRuneRangedDamageOverTimePercent() * numStacks,
            (JokerCharacterManager.RANGED_DOT_TICK_INTERVAL_SECONDS).ToString("#.#"),
            (JokerCharacterManager.RANGED_DOT_DURATION_SECONDS).ToString("#.#")
        );
    }

    /// <summary>
    /// Applies every tick whose time has passed. After a long frame, several ticks fire in one call
    /// to catch up. It returns whether any tick landed.
    /// </summary>
    public bool TryApplyTick(JokerCharacterManager target)
    {
        if (totalTickCount <= 0 || ticksApplied >= totalTickCount)
        {
            return false;
        }

        bool didApplyTick = false;
        double currentTime = GlobalDataStore.ds.elapsedGameTime;

        while (ticksApplied < totalTickCount && currentTime >= nextTickTime)
        {
            // Passes isActiveDamage false, so tick damage is multiplied and shown but cannot add
            // debuffs or a new burn.
            target.TakeDamage(damagePerTick, DamageType.Ranged, false);
            ticksApplied++;
            // Steps from the scheduled time, not the current time, so tick spacing stays fixed
            // even when ticks are applied late.
            nextTickTime += JokerCharacterManager.RANGED_DOT_TICK_INTERVAL_SECONDS;
            didApplyTick = true;
        }

        return didApplyTick;
    }
}

/// <summary>
/// Whirlwind resonance stack with no damage bonus of its own. Reaching the crack threshold turns
/// the whole list into one empowerment stack.
/// </summary>
public class FracturingGaleBuff : BaseRuneBuff
{
    public FracturingGaleBuff(double startTime)
        : base(BuffType.FracturingGale, startTime)
    {
    }

    public override float GetDuration()
    {
        return JokerCharacterManager.RUNE_MELEE_WHIRLWIND_STACKING_BUFF_DURATION;
    }

    public override float GetBonusPercent(DamageType damageType)
    {
        return 0f;
    }

    /// <summary>
    /// Shows progress as current stacks out of the threshold, e.g. 12 of 25.
    /// </summary>
    public override string GetTooltipDescription(string localizationKey, int numStacks)
    {
        return LocalizationHelper.GetLocalizedString(
            localizationKey,
            numStacks,
            JokerCharacterManager.RUNE_MELEE_WHIRLWIND_CRACK_STACK_THRESHOLD);
    }

    public override int GetCrackStackThreshold()
    {
        return JokerCharacterManager.RUNE_MELEE_WHIRLWIND_CRACK_STACK_THRESHOLD;
    }

    public override void OnCrack(JokerCharacterManager owner, LinkedList<IBuff> stacks)
    {
        // Clears all gale stacks first, so counting toward the next crack restarts at zero.
        stacks?.Clear();
        int cycloneCap = JokerCharacterManager.GetCurrentRuneMeleeWhirlwindEmpowermentStackCap();
        if (cycloneCap <= 0)
        {
            return;
        }

        // Uses the empowerment cap from the resonance level, so at level 2 up to two empowerment
        // stacks can stack from successive cracks.
        owner.AddBuffStack(
            BuffType.CycloneEmpowerment,
            cycloneCap,
            new CycloneEmpowermentBuff(GlobalDataStore.ds.elapsedGameTime));
    }
}

/// <summary>
/// Melee-only empowerment from a gale crack. It lasts 10 seconds, and each stack adds the 9900%
/// bonus.
/// </summary>
public class CycloneEmpowermentBuff : BaseRuneBuff
{
    public CycloneEmpowermentBuff(double startTime)
        : base(BuffType.CycloneEmpowerment, startTime)
    {
    }

    public override float GetDuration()
    {
        return JokerCharacterManager.RUNE_MELEE_WHIRLWIND_EMPOWERMENT_DURATION_SECONDS;
    }

    public override float GetBonusPercent(DamageType damageType)
    {
        if (damageType != DamageType.Melee)
        {
            return 0f;
        }

        return JokerCharacterManager.GetRuneMeleeWhirlwindEmpowermentBonusPercent();
    }

    public override string GetTooltipDescription(string localizationKey, int numStacks)
    {
        // Formats the multiplier with "#" and the duration with "#.#", giving "100" and "10".
        return LocalizationHelper.GetLocalizedString(
            localizationKey,
            JokerCharacterManager.RUNE_MELEE_WHIRLWIND_EMPOWER_DAMAGE_MULTIPLIER.ToString("#"),
            JokerCharacterManager.RUNE_MELEE_WHIRLWIND_EMPOWERMENT_DURATION_SECONDS.ToString("#.#"));
    }
}
