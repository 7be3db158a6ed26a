/*
 * Converts DataStoreJokerShop to a five-element array in a fixed order: currentShop list,
 * refreshStartTime as a double, refreshCount, status and numJokersBought. The list and the status
 * go through resolver formatters, and the numbers are written directly. Deserialize assigns by
 * position, so the write order in Serialize and the case numbers must stay in step. A shorter
 * array leaves trailing fields at their defaults and a longer one has its extra elements skipped.
 */
using MessagePack;
using MessagePack.Formatters;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class DataStoreJokerShopFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::DataStoreJokerShop>
    {
        public void Serialize(ref MessagePackWriter writer, global::DataStoreJokerShop value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Adding a field means raising this count and adding a matching case at the next index
            // in Deserialize. Otherwise the header and the data disagree.
            writer.WriteArrayHeader(5);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::JokerType>>().Serialize(ref writer, value.currentShop, options);
            writer.Write(value.refreshStartTime);
            writer.Write(value.refreshCount);
            formatterResolver.GetFormatterWithVerify<global::JokerShopStatus>().Serialize(ref writer, value.status, options);
            writer.Write(value.numJokersBought);
        }

        public global::DataStoreJokerShop Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var ____result = new global::DataStoreJokerShop();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.currentShop = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::JokerType>>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        // Index 1 corresponds to the second write in Serialize. Reordering either
                        // side would put the double into the wrong field or fail on a type
                        // mismatch.
                        ____result.refreshStartTime = reader.ReadDouble();
                        break;
                    case 2:
                        ____result.refreshCount = reader.ReadInt32();
                        break;
                    case 3:
                        ____result.status = formatterResolver.GetFormatterWithVerify<global::JokerShopStatus>().Deserialize(ref reader, options);
                        break;
                    case 4:
                        ____result.numJokersBought = reader.ReadInt32();
                        break;
                    // Unknown positions, for example from an array with more than five elements,
                    // are skipped whole so the reader stays aligned for the value that follows.
                    default:
                        reader.Skip();
                        break;
                }
            }

            reader.Depth--;
            return ____result;
        }
    }
}
