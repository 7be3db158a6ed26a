/*
 * Saves and loads DataStoreGlobalUpgrades with MessagePack as a one-element array holding the
 * upgrades dictionary. A null object is written as nil and read back as null. Reading goes by
 * position: index 0 fills upgrades, any later element is skipped, and an empty array leaves
 * upgrades at whatever the constructor set.
 */
using MessagePack;
using MessagePack.Formatters;
using System.Buffers;

namespace MessagePack.Formatters
{
    public sealed class DataStoreGlobalUpgradesFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::DataStoreGlobalUpgrades>
    {
        public void Serialize(ref MessagePackWriter writer, global::DataStoreGlobalUpgrades value, MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            writer.WriteArrayHeader(1);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<global::UpgradeKey, int>>().Serialize(ref writer, value.upgrades, options);
        }

        public global::DataStoreGlobalUpgrades Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep counts this nesting level against the options' maximum depth; the
            // decrement before returning undoes it so the next object is read at the same depth.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var ____result = new global::DataStoreGlobalUpgrades();

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        ____result.upgrades = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.Dictionary<global::UpgradeKey, int>>().Deserialize(ref reader, options);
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
