/*
 * Reads one introducer byte and uses it to choose which block parser reads the rest of the stream.
 */
namespace MivaFen.View.Wpf
{
    using System.Collections.Generic;
    using System.IO;

    internal abstract class PluginQueue
    {
        internal abstract ConditionType AttachNode
        {
            get;
        }

        internal static PluginQueue CloneNetwork(
            Stream stream, IEnumerable<EmulatorType> extensions,
            bool metadataOnly)
        {
            // ReadByte returns -1 at end of stream, which is turned into the exception from
            // ViewIcon.
            int introducer = stream.ReadByte();

            if (introducer < 0)
            {
                throw ToolboxDictionary.ViewIcon();
            }

            // Three byte values are accepted, each passed to a different factory along with the
            // stream; any other value throws, with the value included.
            switch (introducer)
            {
                case 0x21:
                    return EmulatorType.ExitReference(stream, extensions,
                        metadataOnly);

                case 0x2C:
                    return PaneQueue.CheckFile(stream, extensions, metadataOnly);

                case 0x3B:
                    return ProjectSettings.RemoveStore();

                default:
                    throw ToolboxDictionary.TestCondition(introducer);
            }
        }
    }
}
