/*
 * Converts DataStoreQuestSlot to a four-element array: status, quest, fillStartGameTime as a
 * double, then questType. The status, the quest and the quest type are encoded by the formatters
 * the resolver returns, so their form on the wire depends on those formatters. The time is written
 * directly. Null objects become nil and read back as null. Reading goes by position, with missing
 * trailing fields left at their defaults and extra elements skipped.
 */
using MessagePack;
using MessagePack.Formatters;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class DataStoreQuestSlotFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::DataStoreQuestSlot>
    {
        public void Serialize(ref MessagePackWriter writer, global::DataStoreQuestSlot value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            writer.WriteArrayHeader(4);
            formatterResolver.GetFormatterWithVerify<global::QuestSlotStatus>().Serialize(ref writer, value.status, options);
            // The nested Quest takes up exactly one element of this array, however many values its
            // own formatter writes inside it.
            formatterResolver.GetFormatterWithVerify<global::Quest>().Serialize(ref writer, value.quest, options);
            writer.Write(value.fillStartGameTime);
            formatterResolver.GetFormatterWithVerify<global::QuestType>().Serialize(ref writer, value.questType, options);
        }

        public global::DataStoreQuestSlot Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var ____result = new global::DataStoreQuestSlot();

            // The bound comes from the incoming header, not from 4. Data with three elements loads
            // status, quest and fillStartGameTime and leaves questType untouched.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.status = formatterResolver.GetFormatterWithVerify<global::QuestSlotStatus>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        ____result.quest = formatterResolver.GetFormatterWithVerify<global::Quest>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        ____result.fillStartGameTime = reader.ReadDouble();
                        break;
                    case 3:
                        ____result.questType = formatterResolver.GetFormatterWithVerify<global::QuestType>().Deserialize(ref reader, options);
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
