/*
 * Stores an expedition as a three-element array of start game time, the list of result cards and
 * the expedition type, and reads them back by index. The card list goes through the resolver's
 * List<Card> formatter, which hands each element to the Card formatter and its own nil handling. A
 * null expedition is written as nil and read back as null.
 */
using MessagePack;
using MessagePack.Formatters;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class DataStoreExpeditionFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::DataStoreExpedition>
    {
        public void Serialize(ref MessagePackWriter writer, global::DataStoreExpedition value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            writer.WriteArrayHeader(3);
            // This value is read back at index 0 with ReadDouble, so the field's type and that
            // call must stay in step.
            writer.Write(value.expeditionStartGameTime);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::Card>>().Serialize(ref writer, value.expeditionResults, options);
            formatterResolver.GetFormatterWithVerify<global::ExpeditionType>().Serialize(ref writer, value.type, options);
        }

        public global::DataStoreExpedition Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var ____result = new global::DataStoreExpedition();

            // A two-element array leaves type at its constructor value, and a fourth element
            // onward is skipped.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.expeditionStartGameTime = reader.ReadDouble();
                        break;
                    case 1:
                        ____result.expeditionResults = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::Card>>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        ____result.type = formatterResolver.GetFormatterWithVerify<global::ExpeditionType>().Deserialize(ref reader, options);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Restores the depth raised by DepthStep before returning.
            reader.Depth--;
            return ____result;
        }
    }
}
