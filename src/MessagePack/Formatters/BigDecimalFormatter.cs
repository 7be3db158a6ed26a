/*
 * Converts BigDecimal values to and from a two-element MessagePack array. The first element is the
 * mantissa, written by the resolver's BigInteger formatter, and the second is the exponent as a
 * plain int. Deserialize reads by position, so the order of the two elements is the wire contract.
 */
using MessagePack;
using MessagePack.Formatters;
using System;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class BigDecimalFormatter : global::MessagePack.Formatters.IMessagePackFormatter<BigDecimal>
    {
        public void Serialize(ref MessagePackWriter writer, BigDecimal value, MessagePackSerializerOptions options)
        {
            var formatterResolver = options.Resolver;
            writer.WriteArrayHeader(2);
            formatterResolver.GetFormatterWithVerify<global::System.Numerics.BigInteger>().Serialize(ref writer, value.Mantissa, options);
            writer.Write(value.Exponent);
        }

        public BigDecimal Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // BigDecimal is handled as a value type, so a nil in the stream cannot become a result
            // and is rejected instead of being mapped to a default.
            if (reader.TryReadNil())
            {
                throw new InvalidOperationException("typecode is null, struct not supported");
            }

            // DepthStep raises the reader's nesting depth and throws once the limit in the
            // security options is passed; the matching decrement comes just before the return.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var __Mantissa__ = default(global::System.Numerics.BigInteger);
            var __Exponent__ = default(int);

            // Elements are matched by index: an array of length 1 leaves the exponent at 0, and
            // any element past index 1 is skipped unread.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __Mantissa__ = formatterResolver.GetFormatterWithVerify<global::System.Numerics.BigInteger>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        __Exponent__ = reader.ReadInt32();
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }
            var ____result = new BigDecimal(__Mantissa__, __Exponent__);
            reader.Depth--;
            return ____result;
        }
    }
}
