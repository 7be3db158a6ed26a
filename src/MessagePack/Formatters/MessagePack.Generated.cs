/*
 * Converts quest data and several enums to and from MessagePack. Enums travel as their plain
 * integer value. Quest, QuestDefinition, QuestObjective and QuestObjectiveDefinition are written
 * as arrays with a fixed field order, with nil standing for null, and the options' resolver picks
 * the formatter for each nested member. Each object reader reads fields by array position, skips
 * positions beyond those it knows, leaves missing ones at their defaults, and brackets its work
 * with a depth step and a matching decrement.
 */
using MessagePack;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


#pragma warning disable 162 // 宣言の途中で C# が到達できないコードを検出しました
namespace MessagePack.Formatters
{
    /// <summary>
    /// Writes a JokerType as its underlying integer, so renumbering JokerType members changes what
    /// already stored numbers decode to.
    /// </summary>
    public sealed class JokerTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::JokerType>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::JokerType value, global::MessagePack.MessagePackSerializerOptions options)
        {
            writer.Write((int)value);
        }

        public global::JokerType Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            // The cast does not check that the number names a declared member, so an unknown
            // number comes back as an undefined JokerType value instead of failing.
            return (global::JokerType)reader.ReadInt32();
        }
    }


    // QuestDefinition
    public sealed class QuestDefinitionFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::QuestDefinition>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::QuestDefinition value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Position 0 holds objectives and position 1 holds reward; Deserialize reads them by
            // these same positions, so the two orders must stay in step.
            writer.WriteArrayHeader(2);
            // The resolver supplies the list formatter, which in turn uses whatever formatter the
            // resolver has for each QuestObjectiveDefinition element.
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::QuestObjectiveDefinition>>().Serialize(ref writer, value.objectives, options);
            formatterResolver.GetFormatterWithVerify<global::CurrencyAndValue>().Serialize(ref writer, value.reward, options);
        }

        public global::QuestDefinition Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            // A nil written by Serialize for a null definition reads back as null.
            if (reader.TryReadNil())
            {
                return null;
            }

            // DepthStep raises the reader's nesting depth and checks it against the configured
            // security limit; the Depth decrement before returning undoes it, so the two must stay
            // paired on every successful path.
            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            // The length comes from the data, not from the two fields written, so shorter or
            // longer arrays are both accepted.
            var length = reader.ReadArrayHeader();
            var __objectives__ = default(global::System.Collections.Generic.List<global::QuestObjectiveDefinition>);
            var __reward__ = default(global::CurrencyAndValue);

            // Positions absent from a short array leave their field at its default: a null list,
            // or a default CurrencyAndValue.
            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __objectives__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::QuestObjectiveDefinition>>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        __reward__ = formatterResolver.GetFormatterWithVerify<global::CurrencyAndValue>().Deserialize(ref reader, options);
                        break;
                    default:
                        // Extra positions are skipped so that data with more fields than this
                        // reader knows still loads.
                        reader.Skip();
                        break;
                }
            }

            // Fields are assigned after construction, so QuestDefinition needs a parameterless
            // constructor and assignable objectives and reward fields.
            var ____result = new global::QuestDefinition();
            ____result.objectives = __objectives__;
            ____result.reward = __reward__;
            reader.Depth--;
            return ____result;
        }
    }


    // Quest
    public sealed class QuestFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Quest>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Quest value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Three positions: definition, objectives, then isRewardClaimed; position 2 is a raw
            // boolean, not a nested formatter.
            writer.WriteArrayHeader(3);
            formatterResolver.GetFormatterWithVerify<global::QuestDefinition>().Serialize(ref writer, value.definition, options);
            formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::QuestObjective>>().Serialize(ref writer, value.objectives, options);
            writer.Write(value.isRewardClaimed);
        }

        public global::Quest Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var __definition__ = default(global::QuestDefinition);
            var __objectives__ = default(global::System.Collections.Generic.List<global::QuestObjective>);
            // Like the other locals, this default is used only if the array has that position; the
            // assignments below check length before copying.
            var __isRewardClaimed__ = default(bool);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __definition__ = formatterResolver.GetFormatterWithVerify<global::QuestDefinition>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        __objectives__ = formatterResolver.GetFormatterWithVerify<global::System.Collections.Generic.List<global::QuestObjective>>().Deserialize(ref reader, options);
                        break;
                    case 2:
                        __isRewardClaimed__ = reader.ReadBoolean();
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            // The definition goes through the constructor, while the other two fields overwrite
            // whatever the constructor left only when the array actually held them.
            var ____result = new global::Quest(__definition__);
            // For example, length 1 keeps the constructor's objectives and isRewardClaimed; length
            // 2 replaces objectives only; length 3 replaces both. A stored nil objectives list
            // with length 2 or more sets objectives to null.
            if(length > 1) {
                ____result.objectives = __objectives__;
                
                if(length > 2) {
                    ____result.isRewardClaimed = __isRewardClaimed__;
                }
            }
            reader.Depth--;
            return ____result;
        }
    }


    // QuestObjectiveDefinition
    public sealed class QuestObjectiveDefinitionFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::QuestObjectiveDefinition>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::QuestObjectiveDefinition value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Two positions: the objective type through the resolver's QuestObjectiveType
            // formatter, then amountRequired as a float.
            writer.WriteArrayHeader(2);
            formatterResolver.GetFormatterWithVerify<global::QuestObjectiveType>().Serialize(ref writer, value.questObjectiveType, options);
            // amountRequired is written as a single-precision float, and Deserialize reads it back
            // with ReadSingle.
            writer.Write(value.amountRequired);
        }

        public global::QuestObjectiveDefinition Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var __questObjectiveType__ = default(global::QuestObjectiveType);
            // Stays 0 when the array has only the type position.
            var __amountRequired__ = default(float);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        __questObjectiveType__ = formatterResolver.GetFormatterWithVerify<global::QuestObjectiveType>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        __amountRequired__ = reader.ReadSingle();
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Built with a parameterless constructor and assignable fields, like QuestDefinition.
            var ____result = new global::QuestObjectiveDefinition();
            ____result.questObjectiveType = __questObjectiveType__;
            ____result.amountRequired = __amountRequired__;
            reader.Depth--;
            return ____result;
        }
    }


    // QuestObjective
    public sealed class QuestObjectiveFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::QuestObjective>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::QuestObjective value, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (value == null)
            {
                writer.WriteNil();
                return;
            }

            var formatterResolver = options.Resolver;
            // Two positions: the nested objective definition, then the progress value.
            writer.WriteArrayHeader(2);
            formatterResolver.GetFormatterWithVerify<global::QuestObjectiveDefinition>().Serialize(ref writer, value.definition, options);
            // Progress is written as a float, and the stored number is restored as is, not
            // recomputed from the definition.
            writer.Write(value.progress);
        }

        public global::QuestObjective Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            if (reader.TryReadNil())
            {
                return null;
            }

            options.Security.DepthStep(ref reader);
            var formatterResolver = options.Resolver;
            var length = reader.ReadArrayHeader();
            var __definition__ = default(global::QuestObjectiveDefinition);
            var __progress__ = default(float);

            for (int i = 0; i < length; i++)
            {
                switch (i)
                {
                    case 0:
                        // A nil here yields a QuestObjective whose definition is null.
                        __definition__ = formatterResolver.GetFormatterWithVerify<global::QuestObjectiveDefinition>().Deserialize(ref reader, options);
                        break;
                    case 1:
                        __progress__ = reader.ReadSingle();
                        break;
                    default:
                        reader.Skip();
                        break;
                }
            }

            // Progress defaults to 0 when the array has only the definition position.
            var ____result = new global::QuestObjective();
            ____result.definition = __definition__;
            ____result.progress = __progress__;
            reader.Depth--;
            return ____result;
        }
    }


    /// <summary>
    /// QuestObjectiveType as a plain integer; an unknown number reads back as an undefined member
    /// without failing.
    /// </summary>
    public sealed class QuestObjectiveTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::QuestObjectiveType>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::QuestObjectiveType value, global::MessagePack.MessagePackSerializerOptions options)
        {
            writer.Write((int)value);
        }

        public global::QuestObjectiveType Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            return (global::QuestObjectiveType)reader.ReadInt32();
        }
    }


    /// <summary>
    /// For example, Filled is written as 0, Filling as 1 and Claimed as 2, so reordering
    /// QuestSlotStatus members changes how saved slots read back.
    /// </summary>
    public sealed class QuestSlotStatusFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::QuestSlotStatus>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::QuestSlotStatus value, global::MessagePack.MessagePackSerializerOptions options)
        {
            writer.Write((int)value);
        }

        public global::QuestSlotStatus Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            return (global::QuestSlotStatus)reader.ReadInt32();
        }
    }

    /// <summary>
    /// Quest is written as 0 and Achievement as 1.
    /// </summary>
    public sealed class QuestTypeFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::QuestType>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::QuestType value, global::MessagePack.MessagePackSerializerOptions options)
        {
            writer.Write((int)value);
        }

        public global::QuestType Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            return (global::QuestType)reader.ReadInt32();
        }
    }

    /// <summary>
    /// Written by declared position, so Club is 0, Spade is 3 and Sword is 7.
    /// </summary>
    public sealed class SuitFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Suit>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Suit value, global::MessagePack.MessagePackSerializerOptions options)
        {
            writer.Write((int)value);
        }

        public global::Suit Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            return (global::Suit)reader.ReadInt32();
        }
    }


    /// <summary>
    /// UpgradeKey as its integer value; renumbering its members changes what stored keys decode to.
    /// </summary>
    public sealed class UpgradeKeyFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::UpgradeKey>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::UpgradeKey value, global::MessagePack.MessagePackSerializerOptions options)
        {
            writer.Write((int)value);
        }

        public global::UpgradeKey Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            return (global::UpgradeKey)reader.ReadInt32();
        }
    }


    /// <summary>
    /// Value as its integer value, with the same integer round trip as the other enum formatters.
    /// </summary>
    public sealed class ValueFormatter : global::MessagePack.Formatters.IMessagePackFormatter<global::Value>
    {

        public void Serialize(ref global::MessagePack.MessagePackWriter writer, global::Value value, global::MessagePack.MessagePackSerializerOptions options)
        {
            writer.Write((int)value);
        }

        public global::Value Deserialize(ref global::MessagePack.MessagePackReader reader, global::MessagePack.MessagePackSerializerOptions options)
        {
            return (global::Value)reader.ReadInt32();
        }
    }

}

#pragma warning restore 162
