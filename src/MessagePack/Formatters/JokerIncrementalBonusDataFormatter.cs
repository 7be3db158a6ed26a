/*
 * Converts JokerIncrementalBonusData to a one-element array holding incrementCount as an int. Nil
 * maps to null. The reader loops over the length found in the data, so an empty array leaves the
 * count at its default and any extra elements are skipped.
 */
using MessagePack;
using MessagePack.Formatters;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class JokerIncrementalBonusDataFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::JokerIncrementalBonusData>
    {
        public void Serialize(ref MessagePackWriter writer, global::JokerIncrementalBonusData value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            writer.WriteArrayHeader(1);
            writer.Write(value.incrementCount);
        }

        public global::JokerIncrementalBonusData Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var length = reader.ReadArrayHeader();
            var ____result = new global::JokerIncrementalBonusData();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // For example, the array [5] sets incrementCount to 5. An array [5, x]
                        // also gives 5, and x is skipped by the default case.
                        ____result.incrementCount = reader.ReadInt32();
                        break;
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
