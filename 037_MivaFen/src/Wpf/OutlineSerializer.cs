/*
 * Reads a wrapper record (a leading ushort, a type number and a 32-bit offset), then seeks to the
 * wrapped subtable. It hands the stream to the parser for that type, 1 through 8.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class OutlineSerializer : ActivatorScope
    {
        internal static ActivatorScope EnableFunction(Stream valuesEnabled, TreeNodeConverter optionsCollection, out ushort currentMessage)
        {
            long position = valuesEnabled.Position;
            bool validNode = true;
            ushort advance = ExtractLine(valuesEnabled, ref validNode);
            // The type is returned through currentMessage even when no parser matches, so callers
            // can tell which kind was read.
            currentMessage = ExtractLine(valuesEnabled, ref validNode);
            // This 32-bit offset runs from the wrapper start to the wrapped subtable. The seek
            // that follows places every parser below exactly at its own start.
            uint baseline = AttachTemplate(valuesEnabled, ref validNode);

            // ReSharper disable UnusedVariable
            long relativePosition = valuesEnabled.Seek(position + baseline, SeekOrigin.Begin);
            // ReSharper restore UnusedVariable

            switch (currentMessage)
            {
                case 1:
                    return BuilderService.EnableFunction(valuesEnabled);

                case 2:
                    return OutlineEventArgs.EnableFunction(valuesEnabled);

                case 3:
                    return SelectionQueue.EnableFunction(valuesEnabled);

                case 4:
                    return NodeEditor.EnableFunction(valuesEnabled);

                case 5:
                    return OutlineScope.EnableFunction(valuesEnabled);

                case 6:
                    return ServerSettings.EnableFunction(valuesEnabled);

                case 7:
                    return DriveFactory.EnableFunction(valuesEnabled, null);

                case 8:
                    return ImageProvider.EnableFunction(valuesEnabled, null);

                // Unknown types give null and leave the stream positioned at the wrapped subtable.
                default:
                    return null;
            }
        }

        public override string ToString()
        {
            return AssemblyDesigner.ViewDomain(130947);
        }
    }
}
