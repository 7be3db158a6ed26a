/*
 * Stores a CurrencyType as its Int32 value and reads it back with a plain cast. Any integer in the
 * stream, even one with no named member, becomes a CurrencyType unchanged.
 */
using MessagePack;
using MessagePack.Formatters;
using System;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class CurrencyTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CurrencyType>
    {
        public void Serialize(ref MessagePackWriter writer, global::CurrencyType value, MessagePackSerializerOptions options)
        {
            writer.Write((Int32)value);
        }

        public global::CurrencyType Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            return (global::CurrencyType)reader.ReadInt32();
        }
    }
}
