/*
 * Converts JokerStreakData to a two-element array of streakSize as an int and lastHandType, the
 * latter encoded by the resolver's HandType formatter. Reading goes by position, with a missing
 * second element leaving lastHandType at its default and extra elements skipped. Nil and null map
 * to each other.
 */
using MessagePack;
using MessagePack.Formatters;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class JokerStreakDataFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::JokerStreakData>
    {
        public void Serialize(ref MessagePackWriter writer, global::JokerStreakData value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            writer.WriteArrayHeader(2);
            writer.Write(value.streakSize);
            // The hand type goes through the resolver rather than a direct integer write, so its
            // encoding follows whichever HandType formatter the resolver supplies.
            formatterResolver.GetFormatterWithVerify<global::HandType>().Serialize(ref writer, value.lastHandType, options);
        }

        public global::JokerStreakData Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var ____result = new global::JokerStreakData();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // Index 0 must stay the int, because Serialize writes streakSize before
                        // lastHandType.
                        ____result.streakSize = reader.ReadInt32();
                        break;
                    case 1:
                        ____result.lastHandType = formatterResolver.GetFormatterWithVerify<global::HandType>().Deserialize(ref reader, options);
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
