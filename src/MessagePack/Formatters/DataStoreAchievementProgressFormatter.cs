/*
 * Packs achievement progress into a two-element array of total progress and claimed tiers and
 * reads it back by index. A null object is carried as nil in both directions.
 */
using MessagePack;
using MessagePack.Formatters;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class DataStoreAchievementProgressFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::DataStoreAchievementProgress>
    {
        public void Serialize(ref MessagePackWriter writer, global::DataStoreAchievementProgress value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            writer.WriteArrayHeader(2);
            // The writer overload follows each field's declared type, while Deserialize reads
            // index 0 with ReadSingle and index 1 with ReadInt32. Changing either field's type
            // therefore means changing both sides.
            writer.Write(value.totalProgress);
            writer.Write(value.claimedTiers);
        }

        public global::DataStoreAchievementProgress Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var length = reader.ReadArrayHeader();
            var ____result = new global::DataStoreAchievementProgress();

            // An array of 1 sets only totalProgress, so claimedTiers keeps the constructor's
            // value; extra elements are skipped.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.totalProgress = reader.ReadSingle();
                        break;
                    case 1:
                        ____result.claimedTiers = reader.ReadInt32();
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
