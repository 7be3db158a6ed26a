/*
 * Writes JokerShopStatus as its Int32 value and casts the integer back on reading, without
 * checking it against the named members. Changing a member's number changes what existing stored
 * data decodes to.
 */
using MessagePack;
using MessagePack.Formatters;
using System;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class JokerShopStatusFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::JokerShopStatus>
    {
        public void Serialize(ref MessagePackWriter writer, global::JokerShopStatus value, MessagePackSerializerOptions options)
        {
            writer.Write((Int32)value);
        }

        public global::JokerShopStatus Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            return (global::JokerShopStatus)reader.ReadInt32();
        }
    }
}
