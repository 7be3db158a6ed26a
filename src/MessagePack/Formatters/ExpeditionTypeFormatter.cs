/*
 * Encodes ExpeditionType as its Int32 value and casts the read integer straight back with no range
 * check. An integer that matches no named member still becomes an ExpeditionType, and renumbering
 * members changes how stored values decode.
 */
using MessagePack;
using MessagePack.Formatters;
using System;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class ExpeditionTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::ExpeditionType>
    {
        public void Serialize(ref MessagePackWriter writer, global::ExpeditionType value, MessagePackSerializerOptions options)
        {
            writer.Write((Int32)value);
        }

        public global::ExpeditionType Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            return (global::ExpeditionType)reader.ReadInt32();
        }
    }
}
