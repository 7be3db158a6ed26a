/*
 * Serializes a DataStore as one MessagePack array of twenty members whose index positions fix each
 * member: currency amounts, hands, upgrades, play times, dialogs, quests, achievements, hand
 * statistics, joker shop, runes and ascension data. Scalars are written directly by the writer.
 * Every other member is delegated to the formatter that the options' resolver supplies for its
 * exact type, so nested objects bring their own nil and depth handling. Deserialize walks the
 * array by index, which lets arrays shorter or longer than twenty still load.
 */
using MessagePack;
using MessagePack.Formatters;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class DataStoreFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::DataStore>
    {
        public void Serialize(ref MessagePackWriter writer, global::DataStore value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // The 20 here must match the count of writes below; a mismatch leaves the stream out
            // of step for everything read after this object.
            writer.WriteArrayHeader(20);
            // The order of these calls is the format: each write lands at the index that the
            // matching case in Deserialize reads. A new member therefore goes at the end as index
            // 20 with the header raised to 21, while reordering or removing one shifts every later
            // member.
            formatterResolver.GetFormatterWithVerify<BigDecimal>().Serialize(ref writer, value.primaryCurrencyAmount, options);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::DataStoreHand>>().Serialize(ref writer, value.hands, options);
            formatterResolver.GetFormatterWithVerify<global::DataStoreGlobalUpgrades>().Serialize(ref writer, value.globalUpgrades, options);
            // Written as a scalar with the overload picked by the field's type; case 3 reads it
            // back with ReadDouble.
            writer.Write(value.elapsedGameTime);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.HashSet<global::CharacterDialogKey>>().Serialize(ref writer, value.seenDialogs, options);
            formatterResolver.GetFormatterWithVerify<BigDecimal>().Serialize(ref writer, value.totalEarnings, options);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.HashSet<global::EvaluationResult>>().Serialize(ref writer, value.bestHands, options);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::DataStoreQuestSlot>>().Serialize(ref writer, value.quests, options);
            // currencies and totalCurrencyEarnings share one dictionary type and so go through the
            // same formatter; only their positions, 8 and 9, tell them apart.
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<global::CurrencyType, BigDecimal>>().Serialize(ref writer, value.currencies, options);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<global::CurrencyType, BigDecimal>>().Serialize(ref writer, value.totalCurrencyEarnings, options);
            formatterResolver.GetFormatterWithVerify<global::DataStoreAscensionUpgrades>().Serialize(ref writer, value.ascensionUpgrades, options);
            writer.Write(value.totalElapsedGameTime);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<global::QuestObjectiveType, global::DataStoreAchievementProgress>>().Serialize(ref writer, value.achievementsByObjective, options);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<global::HandType, global::DataStoreHandTypeStats>>().Serialize(ref writer, value.handTypeStats, options);
            formatterResolver.GetFormatterWithVerify<global::DataStoreJokerShop>().Serialize(ref writer, value.jokerShop, options);
            formatterResolver.GetFormatterWithVerify<BigDecimal>().Serialize(ref writer, value.jokerDamageTaken, options);
            formatterResolver.GetFormatterWithVerify<global::DataStoreRunes>().Serialize(ref writer, value.runes, options);
            formatterResolver.GetFormatterWithVerify<global::DataStoreRuneUpgrades>().Serialize(ref writer, value.runeUpgrades, options);
            // Index 18 is read back with ReadBoolean, so this field and that call must agree.
            writer.Write(value.isAscending);
            formatterResolver.GetFormatterWithVerify<BigDecimal>().Serialize(ref writer, value.chipsEarnedFromAscension, options);
        }

        public global::DataStore Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // A nil in place of the whole record yields null rather than an exception, matching
            // the nil written for a null DataStore.
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            // The record starts from its parameterless constructor, so members absent from a short
            // array keep what that constructor sets rather than being cleared.
            var ____result = new global::DataStore();

            // Example: data holding 18 elements fills indexes 0 to 17 and leaves isAscending and
            // chipsEarnedFromAscension untouched. Data holding 22 elements fills all twenty
            // members and skips the last two.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // This BigDecimal member, like those at indexes 5, 15 and 19, goes through
                        // the resolver's BigDecimal formatter; the BigDecimalFormatter shown
                        // throws if its slot holds nil.
                        ____result.primaryCurrencyAmount = formatterResolver.GetFormatterWithVerify<BigDecimal>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.hands = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::DataStoreHand>>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        ____result.globalUpgrades = formatterResolver.GetFormatterWithVerify<global::DataStoreGlobalUpgrades>().Deserialize(ref reader, options);
                        break;
                    case 3:
                        ____result.elapsedGameTime = reader.ReadDouble();
                        break;
                    case 4:
                        ____result.seenDialogs = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.HashSet<global::CharacterDialogKey>>().Deserialize(ref reader, options);
                        break;
                    case 5:
                        ____result.totalEarnings = formatterResolver.GetFormatterWithVerify<BigDecimal>().Deserialize(ref reader, options);
                        break;
                    case 6:
                        ____result.bestHands = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.HashSet<global::EvaluationResult>>().Deserialize(ref reader, options);
                        break;
                    case 7:
                        ____result.quests = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::DataStoreQuestSlot>>().Deserialize(ref reader, options);
                        break;
                    case 8:
                        ____result.currencies = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<global::CurrencyType, BigDecimal>>().Deserialize(ref reader, options);
                        break;
                    case 9:
                        ____result.totalCurrencyEarnings = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<global::CurrencyType, BigDecimal>>().Deserialize(ref reader, options);
                        break;
                    case 10:
                        ____result.ascensionUpgrades = formatterResolver.GetFormatterWithVerify<global::DataStoreAscensionUpgrades>().Deserialize(ref reader, options);
                        break;
                    case 11:
                        // totalElapsedGameTime at 11 is separate from elapsedGameTime at 3. Both
                        // are read as doubles, so swapping their positions on one side would load
                        // without error but with the values exchanged.
                        ____result.totalElapsedGameTime = reader.ReadDouble();
                        break;
                    case 12:
                        ____result.achievementsByObjective = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<global::QuestObjectiveType, global::DataStoreAchievementProgress>>().Deserialize(ref reader, options);
                        break;
                    case 13:
                        ____result.handTypeStats = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<global::HandType, global::DataStoreHandTypeStats>>().Deserialize(ref reader, options);
                        break;
                    case 14:
                        ____result.jokerShop = formatterResolver.GetFormatterWithVerify<global::DataStoreJokerShop>().Deserialize(ref reader, options);
                        break;
                    case 15:
                        ____result.jokerDamageTaken = formatterResolver.GetFormatterWithVerify<BigDecimal>().Deserialize(ref reader, options);
                        break;
                    case 16:
                        ____result.runes = formatterResolver.GetFormatterWithVerify<global::DataStoreRunes>().Deserialize(ref reader, options);
                        break;
                    case 17:
                        ____result.runeUpgrades = formatterResolver.GetFormatterWithVerify<global::DataStoreRuneUpgrades>().Deserialize(ref reader, options);
                        break;
                    case 18:
                        ____result.isAscending = reader.ReadBoolean();
                        break;
                    case 19:
                        ____result.chipsEarnedFromAscension = formatterResolver.GetFormatterWithVerify<BigDecimal>().Deserialize(ref reader, options);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Balances the DepthStep at the start, so the next sibling in the enclosing structure
            // is checked from the right depth.
            reader.Depth--;
            return ____result;
        }
    }
}
