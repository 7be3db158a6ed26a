/*
 * Maps DataStoreJoker to a two-element array with jokerType at position 0 and jokerData at
 * position 1. Both are written and read through formatters that the options' resolver returns.
 * jokerData is declared as the IDataStoreJokerStoredData interface, so the resolver must supply a
 * formatter for that interface type rather than for a concrete class. Null objects become nil and
 * read back as null. When reading, missing trailing positions keep their defaults and extra
 * positions are skipped.
 */
using MessagePack;
using MessagePack.Formatters;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class DataStoreJokerFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::DataStoreJoker>
    {
        public void Serialize(ref MessagePackWriter writer, global::DataStoreJoker value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            writer.WriteArrayHeader(2);
            formatterResolver.GetFormatterWithVerify<global::JokerType>().Serialize(ref writer, value.jokerType, options);
            // The lookup is made for the interface type, not for value.jokerData's runtime class,
            // so one formatter handles every kind of stored joker data.
            formatterResolver.GetFormatterWithVerify<global::IDataStoreJokerStoredData>().Serialize(ref writer, value.jokerData, options);
        }

        public global::DataStoreJoker Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var ____result = new global::DataStoreJoker();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.jokerType = formatterResolver.GetFormatterWithVerify<global::JokerType>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        // This case is reached only when the incoming array has at least two
                        // elements; an array of length 1 leaves jokerData as the DataStoreJoker
                        // constructor sets it.
                        ____result.jokerData = formatterResolver.GetFormatterWithVerify<global::IDataStoreJokerStoredData>().Deserialize(ref reader, options);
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
