/*
 * Converts EvaluationResult to a six-element array in this order: score as a BigDecimal, handType,
 * earnedGameTime as a double, involvedCards as a HashSet of Card, multiplier as a single-precision
 * float, and joker as a DataStoreJoker. The score, hand type, card set and joker are delegated to
 * resolver formatters, so the joker nests its own array, which in turn nests its stored data. Each
 * nested Deserialize that steps the reader depth counts toward the security depth limit in
 * options. Null objects become nil and read back as null.
 */
using MessagePack;
using MessagePack.Formatters;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class EvaluationResultFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::EvaluationResult>
    {
        public void Serialize(ref MessagePackWriter writer, global::EvaluationResult value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            writer.WriteArrayHeader(6);
            formatterResolver.GetFormatterWithVerify<BigDecimal>().Serialize(ref writer, value.score, options);
            formatterResolver.GetFormatterWithVerify<global::HandType>().Serialize(ref writer, value.handType, options);
            writer.Write(value.earnedGameTime);
            // The set is written as one element. Its own formatter decides how the individual
            // cards are laid out inside it.
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.HashSet<global::Card>>().Serialize(ref writer, value.involvedCards, options);
            // multiplier is written as a 32-bit float and read back with ReadSingle at index 4, so
            // changing its type means changing both sides together.
            writer.Write(value.multiplier);
            // When the resolver returns DataStoreJokerFormatter, a null joker is written as nil
            // here and comes back as null.
            formatterResolver.GetFormatterWithVerify<global::DataStoreJoker>().Serialize(ref writer, value.joker, options);
        }

        public global::EvaluationResult Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var ____result = new global::EvaluationResult();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.score = formatterResolver.GetFormatterWithVerify<BigDecimal>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.handType = formatterResolver.GetFormatterWithVerify<global::HandType>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        ____result.earnedGameTime = reader.ReadDouble();
                        break;
                    case 3:
                        ____result.involvedCards = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.HashSet<global::Card>>().Deserialize(ref reader, options);
                        break;
                    case 4:
                        // Index 4 matches the fifth write in Serialize, so the float lands in
                        // multiplier and not in the neighbouring card set or joker.
                        ____result.multiplier = reader.ReadSingle();
                        break;
                    case 5:
                        ____result.joker = formatterResolver.GetFormatterWithVerify<global::DataStoreJoker>().Deserialize(ref reader, options);
                        break;
                    default:
                        // Skipping extra elements keeps the reader aligned when the incoming array
                        // holds more than six values.
                        reader.Skip();
                        break;
                }
            }

            reader.Depth--;
            return ____result;
        }
    }
}
