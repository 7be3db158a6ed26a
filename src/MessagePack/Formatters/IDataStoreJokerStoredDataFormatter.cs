/*
 * Writes any IDataStoreJokerStoredData as a two-element array of an integer key followed by the
 * object, encoded by the formatter for its concrete class. The keys are 0 for JokerNoData, 1 for
 * JokerStreakData, 2 for JokerCopyHighestCardData and 3 for JokerIncrementalBonusData. Deserialize
 * reads the key first and picks the class formatter from it, so these numbers are part of the
 * stored format and cannot be reassigned without breaking existing data.
 */
using MessagePack;
using MessagePack.Formatters;
using System;
using System.Buffers;

namespace MessagePack.Formatters
{
    // Union of the joker data classes: [key, value], keys as in IDataStoreJokerStoredData's [Union] attributes.
    public sealed class IDataStoreJokerStoredDataFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::IDataStoreJokerStoredData>
    {
        public void Serialize(ref MessagePackWriter writer, global::IDataStoreJokerStoredData value, MessagePackSerializerOptions options)
        {
            var formatterResolver = options.Resolver;
            // Cases are tested in order against the runtime type. An object of a class derived
            // from a listed class matches that case and is written under its key.
            switch (value)
            {
                case global::JokerNoData jokerNoData:
                    writer.WriteArrayHeader(2);
                    // The key is written before the payload because Deserialize reads it with
                    // ReadInt32 before it knows which formatter to use.
                    writer.Write(0);
                    formatterResolver.GetFormatterWithVerify<global::JokerNoData>().Serialize(ref writer, jokerNoData, options);
                    break;
                case global::JokerStreakData jokerStreakData:
                    writer.WriteArrayHeader(2);
                    writer.Write(1);
                    formatterResolver.GetFormatterWithVerify<global::JokerStreakData>().Serialize(ref writer, jokerStreakData, options);
                    break;
                case global::JokerCopyHighestCardData jokerCopyHighestCardData:
                    writer.WriteArrayHeader(2);
                    writer.Write(2);
                    formatterResolver.GetFormatterWithVerify<global::JokerCopyHighestCardData>().Serialize(ref writer, jokerCopyHighestCardData, options);
                    break;
                case global::JokerIncrementalBonusData jokerIncrementalBonusData:
                    writer.WriteArrayHeader(2);
                    writer.Write(3);
                    formatterResolver.GetFormatterWithVerify<global::JokerIncrementalBonusData>().Serialize(ref writer, jokerIncrementalBonusData, options);
                    break;
                default:
                    // null, or a type that is not in the union
                    writer.WriteNil();
                    break;
            }
        }

        public global::IDataStoreJokerStoredData Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            // This mirrors the nil that Serialize writes for null and for classes outside the
            // union, so such a value reads back as null.
            if (reader.TryReadNil())
            {
                return null;
            }

            // Any other header, such as 3 or 0, throws before the depth is stepped, so this error
            // path has no depth to undo.
            if (reader.ReadArrayHeader() != 2)
            {
                throw new InvalidOperationException("Invalid Union data was detected. Type:global::IDataStoreJokerStoredData");
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var key = reader.ReadInt32();
            global::IDataStoreJokerStoredData ____result = null;

            switch (key)
            {
                case 0:
                    ____result = formatterResolver.GetFormatterWithVerify<global::JokerNoData>().Deserialize(ref reader, options);
                    break;
                case 1:
                    ____result = formatterResolver.GetFormatterWithVerify<global::JokerStreakData>().Deserialize(ref reader, options);
                    break;
                case 2:
                    ____result = formatterResolver.GetFormatterWithVerify<global::JokerCopyHighestCardData>().Deserialize(ref reader, options);
                    break;
                case 3:
                    ____result = formatterResolver.GetFormatterWithVerify<global::JokerIncrementalBonusData>().Deserialize(ref reader, options);
                    break;
                default:
                    // An unknown key, such as 4, skips the payload and leaves the result null,
                    // which keeps the reader positioned after the union.
                    reader.Skip();
                    break;
            }

            // Balances the DepthStep above on every path that got past the header check, including
            // the unknown-key path.
            reader.Depth--;
            return ____result;
        }
    }
}
