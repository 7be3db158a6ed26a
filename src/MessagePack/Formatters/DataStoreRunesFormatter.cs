/*
 * Converts DataStoreRunes to a two-element array of runeCollectors as an int and
 * currentMissionStartGameTime as a double. Both are primitives written straight to the writer, so
 * unlike most formatters here neither method looks up the resolver. Nil and null map to each
 * other. When reading, missing trailing values keep their defaults and extra elements are skipped.
 */
using MessagePack;
using MessagePack.Formatters;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class DataStoreRunesFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::DataStoreRunes>
    {
        public void Serialize(ref MessagePackWriter writer, global::DataStoreRunes value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            writer.WriteArrayHeader(2);
            writer.Write(value.runeCollectors);
            writer.Write(value.currentMissionStartGameTime);
        }

        public global::DataStoreRunes Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            // The length is taken from the data. An array of length 1 sets only runeCollectors,
            // and the mission start time stays at its default.
            var length = reader.ReadArrayHeader();
            var ____result = new global::DataStoreRunes();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.runeCollectors = reader.ReadInt32();
                        break;
                    case 1:
                        ____result.currentMissionStartGameTime = reader.ReadDouble();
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
