/*
 * Supplies formatters for the application's serialized types and for the closed List, HashSet and
 * Dictionary types they use. GetFormatter<T> reads a per-type static cache. The first access for a
 * given T runs that cache's static constructor, which asks the helper to look T up in a table of
 * 56 types and build the matching formatter, or leaves the cache null for an unknown type. After
 * that, the same formatter instance is returned for that T for the life of the process.
 */
using MessagePack;
using MessagePack.Formatters;
using System;

namespace MessagePack.Resolvers
{
    /// <summary>
    /// The private constructor below keeps Instance the only object of this class, so code
    /// elsewhere must go through it.
    /// </summary>
    public class GeneratedResolver : global::MessagePack.IFormatterResolver
    {
        /// <summary>
        /// The instance holds no state of its own; all caching lives in the static
        /// FormatterCache&lt;T&gt; classes, so every use of Instance sees the same formatters.
        /// </summary>
        public static readonly global::MessagePack.IFormatterResolver Instance = new GeneratedResolver();

        GeneratedResolver()
        {

        }

        /// <summary>
        /// Returns null for any T outside the lookup table, which tells the caller this resolver
        /// has no formatter for it. GetFormatterWithVerify, as used by the formatters, turns such a
        /// null into an exception.
        /// </summary>
        public global::MessagePack.Formatters.IMessagePackFormatter<T> GetFormatter<T>()
        {
            return FormatterCache<T>.Formatter;
        }

        /// <summary>
        /// Each closed type FormatterCache&lt;T&gt; has its own static field, and the runtime runs
        /// its static constructor at most once per T. The table lookup and the allocation therefore
        /// happen only on first use, with no lock needed.
        /// </summary>
        static class FormatterCache<T>
        {
            internal static readonly global::MessagePack.Formatters.IMessagePackFormatter<T> Formatter;

            static FormatterCache()
            {
                var f = GeneratedResolverGetFormatterHelper.GetFormatter(typeof(T));
                if (f != null)
                {
                    // The cast succeeds only if the table maps T to a formatter for that same T. A
                    // mismatched entry throws here, inside the static constructor, and leaves that
                    // T's cache unusable for the rest of the process as a
                    // TypeInitializationException.
                    Formatter = (global::MessagePack.Formatters.IMessagePackFormatter<T>)f;
                }
            }
        }
    }

    /// <summary>
    /// Maps a runtime Type to a new formatter in two steps: the dictionary turns the Type into an
    /// integer key, and a switch on that key constructs the formatter.
    /// </summary>
    internal static class GeneratedResolverGetFormatterHelper
    {
        /// <summary>
        /// Filled once in the static constructor and only read afterwards.
        /// </summary>
        static readonly global::System.Collections.Generic.Dictionary<Type, int> lookup;

        static GeneratedResolverGetFormatterHelper()
        {
            // Capacity 56 matches the entries, keys 0 to 55, so the dictionary never grows while
            // being filled. Keys 0 to 15 cover closed List, HashSet and Dictionary types, and the
            // rest map to per-type formatters. A duplicate Type would make the initializer throw
            // during type initialization, and every key needs a case in GetFormatter that builds a
            // formatter for exactly that type; adding a type means adding both with key 56.
            lookup = new global::System.Collections.Generic.Dictionary<Type, int>(56)
            {
                {typeof(global::System.Collections.Generic.Dictionary<global::CurrencyType, BigDecimal>), 0 },
                {typeof(global::System.Collections.Generic.Dictionary<global::HandType, global::DataStoreHandTypeStats>), 1 },
                {typeof(global::System.Collections.Generic.Dictionary<global::QuestObjectiveType, global::DataStoreAchievementProgress>), 2 },
                {typeof(global::System.Collections.Generic.Dictionary<global::UpgradeKey, int>), 3 },
                {typeof(global::System.Collections.Generic.HashSet<global::Card>), 4 },
                {typeof(global::System.Collections.Generic.HashSet<global::CharacterDialogKey>), 5 },
                {typeof(global::System.Collections.Generic.HashSet<global::EvaluationResult>), 6 },
                {typeof(global::System.Collections.Generic.List<global::Card>), 7 },
                {typeof(global::System.Collections.Generic.List<global::DataStoreExpedition>), 8 },
                {typeof(global::System.Collections.Generic.List<global::DataStoreHand>), 9 },
                {typeof(global::System.Collections.Generic.List<global::DataStoreQuestSlot>), 10 },
                {typeof(global::System.Collections.Generic.List<global::JokerType>), 11 },
                {typeof(global::System.Collections.Generic.List<global::QuestObjective>), 12 },
                {typeof(global::System.Collections.Generic.List<global::QuestObjectiveDefinition>), 13 },
                {typeof(global::System.Collections.Generic.List<global::Suit>), 14 },
                {typeof(global::System.Collections.Generic.List<global::Value>), 15 },
                {typeof(global::CardPowerType), 16 },
                {typeof(global::CardRarity), 17 },
                {typeof(global::CharacterDialogKey), 18 },
                {typeof(global::CurrencyType), 19 },
                {typeof(global::ExpeditionType), 20 },
                {typeof(global::HandType), 21 },
                {typeof(global::JokerShopStatus), 22 },
                {typeof(global::JokerType), 23 },
                {typeof(global::QuestObjectiveType), 24 },
                {typeof(global::QuestSlotStatus), 25 },
                {typeof(global::QuestType), 26 },
                {typeof(global::Suit), 27 },
                {typeof(global::UpgradeKey), 28 },
                {typeof(global::Value), 29 },
                {typeof(global::IDataStoreJokerStoredData), 30 },
                {typeof(BigDecimal), 31 },
                {typeof(global::Card), 32 },
                {typeof(global::CurrencyAndValue), 33 },
                {typeof(global::DataStore), 34 },
                {typeof(global::DataStoreAchievementProgress), 35 },
                {typeof(global::DataStoreAscensionUpgrades), 36 },
                {typeof(global::DataStoreExpedition), 37 },
                {typeof(global::DataStoreGlobalUpgrades), 38 },
                {typeof(global::DataStoreHand), 39 },
                {typeof(global::DataStoreHandLatestResults), 40 },
                {typeof(global::DataStoreHandTypeStats), 41 },
                {typeof(global::DataStoreJoker), 42 },
                {typeof(global::DataStoreJokerShop), 43 },
                {typeof(global::DataStoreQuestSlot), 44 },
                {typeof(global::DataStoreRunes), 45 },
                {typeof(global::DataStoreRuneUpgrades), 46 },
                {typeof(global::EvaluationResult), 47 },
                {typeof(global::JokerCopyHighestCardData), 48 },
                {typeof(global::JokerIncrementalBonusData), 49 },
                {typeof(global::JokerNoData), 50 },
                {typeof(global::JokerStreakData), 51 },
                {typeof(global::Quest), 52 },
                {typeof(global::QuestDefinition), 53 },
                {typeof(global::QuestObjective), 54 },
                {typeof(global::QuestObjectiveDefinition), 55 },
            };
        }

        /// <summary>
        /// Returns null when the type is absent and otherwise a fresh formatter on every call; the
        /// caching in FormatterCache&lt;T&gt; is what makes each type's formatter a single
        /// instance. Example: typeof(Card) finds key 32 and yields a new CardFormatter.
        /// </summary>
        internal static object GetFormatter(Type t)
        {
            int key;
            // Type lookup is exact, so a subclass or a different closed generic such as List<int>
            // is not found and gets null.
            if (!lookup.TryGetValue(t, out key)) return null;

            switch (key)
            {
                // The Dictionary, HashSet and List formatters come from the library and find the
                // formatters for their element, key and value types through the resolver passed in
                // the options at run time.
                case 0: return new global::MessagePack.Formatters.DictionaryFormatter<global::CurrencyType, BigDecimal>();
                case 1: return new global::MessagePack.Formatters.DictionaryFormatter<global::HandType, global::DataStoreHandTypeStats>();
                case 2: return new global::MessagePack.Formatters.DictionaryFormatter<global::QuestObjectiveType, global::DataStoreAchievementProgress>();
                case 3: return new global::MessagePack.Formatters.DictionaryFormatter<global::UpgradeKey, int>();
                case 4: return new global::MessagePack.Formatters.HashSetFormatter<global::Card>();
                case 5: return new global::MessagePack.Formatters.HashSetFormatter<global::CharacterDialogKey>();
                case 6: return new global::MessagePack.Formatters.HashSetFormatter<global::EvaluationResult>();
                case 7: return new global::MessagePack.Formatters.ListFormatter<global::Card>();
                case 8: return new global::MessagePack.Formatters.ListFormatter<global::DataStoreExpedition>();
                case 9: return new global::MessagePack.Formatters.ListFormatter<global::DataStoreHand>();
                case 10: return new global::MessagePack.Formatters.ListFormatter<global::DataStoreQuestSlot>();
                case 11: return new global::MessagePack.Formatters.ListFormatter<global::JokerType>();
                case 12: return new global::MessagePack.Formatters.ListFormatter<global::QuestObjective>();
                case 13: return new global::MessagePack.Formatters.ListFormatter<global::QuestObjectiveDefinition>();
                case 14: return new global::MessagePack.Formatters.ListFormatter<global::Suit>();
                case 15: return new global::MessagePack.Formatters.ListFormatter<global::Value>();
                case 16: return new global::MessagePack.Formatters.CardPowerTypeFormatter();
                case 17: return new global::MessagePack.Formatters.CardRarityFormatter();
                case 18: return new global::MessagePack.Formatters.CharacterDialogKeyFormatter();
                case 19: return new global::MessagePack.Formatters.CurrencyTypeFormatter();
                case 20: return new global::MessagePack.Formatters.ExpeditionTypeFormatter();
                case 21: return new global::MessagePack.Formatters.HandTypeFormatter();
                case 22: return new global::MessagePack.Formatters.JokerShopStatusFormatter();
                case 23: return new global::MessagePack.Formatters.JokerTypeFormatter();
                case 24: return new global::MessagePack.Formatters.QuestObjectiveTypeFormatter();
                case 25: return new global::MessagePack.Formatters.QuestSlotStatusFormatter();
                case 26: return new global::MessagePack.Formatters.QuestTypeFormatter();
                case 27: return new global::MessagePack.Formatters.SuitFormatter();
                case 28: return new global::MessagePack.Formatters.UpgradeKeyFormatter();
                case 29: return new global::MessagePack.Formatters.ValueFormatter();
                // Lookup goes by the requested type, so asking for IDataStoreJokerStoredData gets
                // this formatter, not one for some object's concrete type.
                case 30: return new global::MessagePack.Formatters.IDataStoreJokerStoredDataFormatter();
                case 31: return new global::MessagePack.Formatters.BigDecimalFormatter();
                case 32: return new global::MessagePack.Formatters.CardFormatter();
                case 33: return new global::MessagePack.Formatters.CurrencyAndValueFormatter();
                case 34: return new global::MessagePack.Formatters.DataStoreFormatter();
                case 35: return new global::MessagePack.Formatters.DataStoreAchievementProgressFormatter();
                case 36: return new global::MessagePack.Formatters.DataStoreAscensionUpgradesFormatter();
                case 37: return new global::MessagePack.Formatters.DataStoreExpeditionFormatter();
                case 38: return new global::MessagePack.Formatters.DataStoreGlobalUpgradesFormatter();
                case 39: return new global::MessagePack.Formatters.DataStoreHandFormatter();
                case 40: return new global::MessagePack.Formatters.DataStoreHandLatestResultsFormatter();
                case 41: return new global::MessagePack.Formatters.DataStoreHandTypeStatsFormatter();
                case 42: return new global::MessagePack.Formatters.DataStoreJokerFormatter();
                case 43: return new global::MessagePack.Formatters.DataStoreJokerShopFormatter();
                case 44: return new global::MessagePack.Formatters.DataStoreQuestSlotFormatter();
                case 45: return new global::MessagePack.Formatters.DataStoreRunesFormatter();
                case 46: return new global::MessagePack.Formatters.DataStoreRuneUpgradesFormatter();
                case 47: return new global::MessagePack.Formatters.EvaluationResultFormatter();
                case 48: return new global::MessagePack.Formatters.JokerCopyHighestCardDataFormatter();
                case 49: return new global::MessagePack.Formatters.JokerIncrementalBonusDataFormatter();
                case 50: return new global::MessagePack.Formatters.JokerNoDataFormatter();
                case 51: return new global::MessagePack.Formatters.JokerStreakDataFormatter();
                case 52: return new global::MessagePack.Formatters.QuestFormatter();
                case 53: return new global::MessagePack.Formatters.QuestDefinitionFormatter();
                case 54: return new global::MessagePack.Formatters.QuestObjectiveFormatter();
                case 55: return new global::MessagePack.Formatters.QuestObjectiveDefinitionFormatter();
                // Every key from 0 to 55 has a case above, so this is reached only for a key
                // outside the table; the method's result then stays null.
                default: return null;
            }
        }
    }
}
