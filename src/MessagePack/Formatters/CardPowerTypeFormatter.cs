/*
 * Stores a CardPowerType as its Int32 value and reads it back with a plain cast. Any integer in
 * the stream, even one with no named member, therefore becomes a CardPowerType as it stands.
 */
using MessagePack;
using MessagePack.Formatters;
using System;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class CardPowerTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CardPowerType>
    {
        public void Serialize(ref MessagePackWriter writer, global::CardPowerType value, MessagePackSerializerOptions options)
        {
            writer.Write((Int32)value);
        }

        public global::CardPowerType Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            return (global::CardPowerType)reader.ReadInt32();
        }
    }
}
