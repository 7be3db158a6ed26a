/*
 * JokerNoData has no fields, so an instance is written as an empty array and null as nil. On
 * reading, every element of the array is skipped and a fresh instance is returned, so arrays with
 * extra elements still load.
 */
using MessagePack;
using MessagePack.Formatters;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class JokerNoDataFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::JokerNoData>
    {
        public void Serialize(ref MessagePackWriter writer, global::JokerNoData value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            // An empty array rather than nil is what lets a present instance read back as an
            // object instead of null.
            writer.WriteArrayHeader(0);
        }

        public global::JokerNoData Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var length = reader.ReadArrayHeader();
            var ____result = new global::JokerNoData();

            for (int i = 0; i < length; i++)
            {
                reader.Skip();
            }

            reader.Depth--;
            return ____result;
        }
    }
}
