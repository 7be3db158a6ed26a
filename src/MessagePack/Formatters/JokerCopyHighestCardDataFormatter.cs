/*
 * Converts JokerCopyHighestCardData to a two-element array of copiedCard and
 * currentlyActingAsCard, both encoded by the resolver's Card formatter. Because the two fields
 * share a type, the positions alone tell them apart when reading. A shorter array leaves the
 * second card at its default and extra elements are skipped. Nil and null map to each other.
 */
using MessagePack;
using MessagePack.Formatters;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class JokerCopyHighestCardDataFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::JokerCopyHighestCardData>
    {
        public void Serialize(ref MessagePackWriter writer, global::JokerCopyHighestCardData value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            writer.WriteArrayHeader(2);
            formatterResolver.GetFormatterWithVerify<global::Card>().Serialize(ref writer, value.copiedCard, options);
            // Swapping this write with the one above would still read back without error, but the
            // two cards would quietly change places.
            formatterResolver.GetFormatterWithVerify<global::Card>().Serialize(ref writer, value.currentlyActingAsCard, options);
        }

        public global::JokerCopyHighestCardData Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var ____result = new global::JokerCopyHighestCardData();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.copiedCard = formatterResolver.GetFormatterWithVerify<global::Card>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.currentlyActingAsCard = formatterResolver.GetFormatterWithVerify<global::Card>().Deserialize(ref reader, options);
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
