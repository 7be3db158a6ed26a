/*
 * Saves and loads DataStoreHand as a nine-element MessagePack array with fixed positions:
 * upgrades, deck, latestResults, expeditions, the discover, destroy and merge expedition counts,
 * joker, then the upgrade expedition count. Serialize writes them in that order and Deserialize
 * reads them back by position, so moving a field would shift every value in saves written before.
 * Null is written as nil and read back as null.
 */
using MessagePack;
using MessagePack.Formatters;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class DataStoreHandFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::DataStoreHand>
    {
        public void Serialize(ref MessagePackWriter writer, global::DataStoreHand value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // The header count must match the number of values written below, or a reader would
            // misread everything after this hand.
            writer.WriteArrayHeader(9);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<global::UpgradeKey, int>>().Serialize(ref writer, value.upgrades, options);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::Card>>().Serialize(ref writer, value.deck, options);
            formatterResolver.GetFormatterWithVerify<global::DataStoreHandLatestResults>().Serialize(ref writer, value.latestResults, options);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::DataStoreExpedition>>().Serialize(ref writer, value.expeditions, options);
            // The counts are written as plain integers and read back with ReadInt32 at indices 4
            // to 6 and 8.
            writer.Write(value.numDiscoverExpeditions);
            writer.Write(value.numDestroyExpeditions);
            writer.Write(value.numMergeExpeditions);
            formatterResolver.GetFormatterWithVerify<global::DataStoreJoker>().Serialize(ref writer, value.joker, options);
            // The upgrade count sits last, after joker, rather than beside the other counts;
            // keeping it at index 8 keeps older saves readable.
            writer.Write(value.numUpgradeExpeditions);
        }

        public global::DataStoreHand Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // A shorter array, such as one of 8 elements, leaves the missing trailing field (here
            // numUpgradeExpeditions) at the constructor's value; a longer one has its extras
            // skipped by the default case.
            var length = reader.ReadArrayHeader();
            var ____result = new global::DataStoreHand();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.upgrades = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<global::UpgradeKey, int>>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.deck = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::Card>>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        ____result.latestResults = formatterResolver.GetFormatterWithVerify<global::DataStoreHandLatestResults>().Deserialize(ref reader, options);
                        break;
                    case 3:
                        ____result.expeditions = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::DataStoreExpedition>>().Deserialize(ref reader, options);
                        break;
                    case 4:
                        ____result.numDiscoverExpeditions = reader.ReadInt32();
                        break;
                    case 5:
                        ____result.numDestroyExpeditions = reader.ReadInt32();
                        break;
                    case 6:
                        ____result.numMergeExpeditions = reader.ReadInt32();
                        break;
                    case 7:
                        ____result.joker = formatterResolver.GetFormatterWithVerify<global::DataStoreJoker>().Deserialize(ref reader, options);
                        break;
                    case 8:
                        ____result.numUpgradeExpeditions = reader.ReadInt32();
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Undoes the DepthStep taken before reading this hand.
            reader.Depth--;
            return ____result;
        }
    }
}
