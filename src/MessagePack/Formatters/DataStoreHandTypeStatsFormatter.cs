/*
 * Converts DataStoreHandTypeStats to and from a two-element MessagePack array. Position 0 holds
 * totalScore, written by the resolver's BigDecimal formatter, and position 1 holds handsPlayed as
 * an integer. A null object is written as nil and read back as null. Otherwise Deserialize fills a
 * new instance by array position, so a shorter array leaves later fields at their constructor
 * values and extra elements are skipped.
 */
using MessagePack;
using MessagePack.Formatters;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class DataStoreHandTypeStatsFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::DataStoreHandTypeStats>
    {
        public void Serialize(ref MessagePackWriter writer, global::DataStoreHandTypeStats value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // The count must equal the number of values written after it, or a reader would take
            // the next object's data as part of this one.
            writer.WriteArrayHeader(2);
            formatterResolver.GetFormatterWithVerify<BigDecimal>().Serialize(ref writer, value.totalScore, options);
            writer.Write(value.handsPlayed);
        }

        public global::DataStoreHandTypeStats Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep raises the reader's nesting depth and throws once the security limit in
            // options is passed, which bounds deeply nested input.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var ____result = new global::DataStoreHandTypeStats();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.totalScore = formatterResolver.GetFormatterWithVerify<BigDecimal>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.handsPlayed = reader.ReadInt32();
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Undoes the DepthStep increment so the depth count is balanced when control returns
            // to the caller's formatter.
            reader.Depth--;
            return ____result;
        }
    }
}
