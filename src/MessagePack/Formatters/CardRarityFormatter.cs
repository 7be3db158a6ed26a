/*
 * Stores a CardRarity as its Int32 value and reads it back with a plain cast. Any integer in the
 * stream, named member or not, becomes a CardRarity unchanged.
 */
using MessagePack;
using MessagePack.Formatters;
using System;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class CardRarityFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CardRarity>
    {
        public void Serialize(ref MessagePackWriter writer, global::CardRarity value, MessagePackSerializerOptions options)
        {
            writer.Write((Int32)value);
        }

        public global::CardRarity Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            return (global::CardRarity)reader.ReadInt32();
        }
    }
}
