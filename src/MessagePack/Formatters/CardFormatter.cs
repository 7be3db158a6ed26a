/*
 * Writes a Card as a five-element array in a fixed order: suits, values, rarity, power type and
 * power. Each member goes to the formatter that the options' resolver returns for its type, and
 * Deserialize rebuilds a Card from that array by index. A null Card travels as nil and comes back
 * as null.
 */
using MessagePack;
using MessagePack.Formatters;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class CardFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Card>
    {
        public void Serialize(ref MessagePackWriter writer, global::Card value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // The header count must equal the number of members written below, since a reader uses
            // it to know how many elements belong to this Card.
            writer.WriteArrayHeader(5);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::Suit>>().Serialize(ref writer, value.Suit, options);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::Value>>().Serialize(ref writer, value.Value, options);
            formatterResolver.GetFormatterWithVerify<global::CardRarity>().Serialize(ref writer, value.Rarity, options);
            formatterResolver.GetFormatterWithVerify<global::CardPowerType>().Serialize(ref writer, value.CardPowerType, options);
            formatterResolver.GetFormatterWithVerify<BigDecimal>().Serialize(ref writer, value.CardPower, options);
        }

        public global::Card Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            // The object is built with its parameterless constructor and filled in place, so
            // members missing from a shorter array keep whatever that constructor gives them.
            var ____result = new global::Card();

            // The index decides the member: with an array of 3 only Suit, Value and Rarity are
            // set, and with 7 elements the last two are skipped unread.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.Suit = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::Suit>>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.Value = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::Value>>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        ____result.Rarity = formatterResolver.GetFormatterWithVerify<global::CardRarity>().Deserialize(ref reader, options);
                        break;
                    case 3:
                        ____result.CardPowerType = formatterResolver.GetFormatterWithVerify<global::CardPowerType>().Deserialize(ref reader, options);
                        break;
                    case 4:
                        ____result.CardPower = formatterResolver.GetFormatterWithVerify<BigDecimal>().Deserialize(ref reader, options);
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Undoes the DepthStep taken above, so sibling objects are measured from the same
            // depth.
            reader.Depth--;
            return ____result;
        }
    }
}
