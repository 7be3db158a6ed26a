/*
 * Maps a CurrencyAndValue to a two-element array of its currency type and its BigDecimal amount,
 * delegating both to the resolver's formatters, and rebuilds it by index on read. Like BigDecimal,
 * it is treated as a value type: Serialize has no nil path and always writes two elements.
 */
using MessagePack;
using MessagePack.Formatters;
using System;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class CurrencyAndValueFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CurrencyAndValue>
    {
        public void Serialize(ref MessagePackWriter writer, global::CurrencyAndValue value, MessagePackSerializerOptions options)
        {
            var formatterResolver = options.Resolver;
            writer.WriteArrayHeader(2);
            formatterResolver.GetFormatterWithVerify<global::CurrencyType>().Serialize(ref writer, value.currencyType, options);
            formatterResolver.GetFormatterWithVerify<BigDecimal>().Serialize(ref writer, value.value, options);
        }

        public global::CurrencyAndValue Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // A nil cannot be turned into this value type, so reading one throws rather than
            // returning a default.
            if (reader.TryReadNil())
            {
                throw new InvalidOperationException("typecode is null, struct not supported");
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var ____result = new global::CurrencyAndValue();

            // With length 1 only currencyType is read, and value keeps what the parameterless
            // constructor gives it; elements from index 2 on are skipped.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.currencyType = formatterResolver.GetFormatterWithVerify<global::CurrencyType>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.value = formatterResolver.GetFormatterWithVerify<BigDecimal>().Deserialize(ref reader, options);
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
