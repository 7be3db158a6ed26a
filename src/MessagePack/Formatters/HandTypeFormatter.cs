using MessagePack;
using MessagePack.Formatters;
using System;
using System.Buffers;

namespace MessagePack.Formatters
{
    /// <summary>
    /// Writes HandType as its underlying Int32 and casts the integer back when reading. Values
    /// outside the named members pass through unchecked, and renumbering members changes how
    /// existing data decodes.
    /// </summary>
    public sealed class HandTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::HandType>
    {
        public void Serialize(ref MessagePackWriter writer, global::HandType value, MessagePackSerializerOptions options)
        {
            writer.Write((Int32)value);
        }

        public global::HandType Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            return (global::HandType)reader.ReadInt32();
        }
    }
}
