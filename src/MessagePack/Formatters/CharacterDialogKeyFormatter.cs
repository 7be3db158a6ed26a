/*
 * Stores a CharacterDialogKey as its Int32 value and reads it back with a plain cast. Any integer
 * in the stream, even one with no named member, becomes a CharacterDialogKey unchanged.
 */
using MessagePack;
using MessagePack.Formatters;
using System;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class CharacterDialogKeyFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::CharacterDialogKey>
    {
        public void Serialize(ref MessagePackWriter writer, global::CharacterDialogKey value, MessagePackSerializerOptions options)
        {
            writer.Write((Int32)value);
        }

        public global::CharacterDialogKey Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            return (global::CharacterDialogKey)reader.ReadInt32();
        }
    }
}
