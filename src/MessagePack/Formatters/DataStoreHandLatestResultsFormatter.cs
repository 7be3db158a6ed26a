/*
 * Saves and loads DataStoreHandLatestResults as a two-element MessagePack array: the linked list
 * of evaluation results at index 0 and the total score at index 1. Null is written as nil and read
 * back as null. Reading goes by position, skipping any extra elements and leaving missing ones at
 * their constructor values.
 */
using MessagePack;
using MessagePack.Formatters;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class DataStoreHandLatestResultsFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::DataStoreHandLatestResults>
    {
        public void Serialize(ref MessagePackWriter writer, global::DataStoreHandLatestResults value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            writer.WriteArrayHeader(2);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.LinkedList<global::EvaluationResult>>().Serialize(ref writer, value.latestResults, options);
            // GetFormatterWithVerify throws when the resolver has no formatter for BigDecimal, so
            // the options used for saving and loading must include one.
            formatterResolver.GetFormatterWithVerify<BigDecimal>().Serialize(ref writer, value.totalScore, options);
        }

        public global::DataStoreHandLatestResults Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var ____result = new global::DataStoreHandLatestResults();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // The results come back in the order they were written.
                        ____result.latestResults = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.LinkedList<global::EvaluationResult>>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.totalScore = formatterResolver.GetFormatterWithVerify<BigDecimal>().Deserialize(ref reader, options);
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
