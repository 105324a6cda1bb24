/*
 * Reads a wrapper record at the stream position: a first 16-bit value that is skipped, a 16-bit
 * lookup type returned through lookupType, and a 32-bit offset measured from the record start. It
 * then seeks to that offset and passes the stream to the parser for types 1 to 6, while type 7 and
 * any other type return null.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf;
    internal class ResourceSettings: ToolboxResolver {
        public ResourceSettings() {}
        internal static ToolboxResolver HideMenuItem (Stream stream, AddinManager owner, out ushort lookupType) {
            long start = stream.Position;
            bool valid = true;
            OtfTable.JoinEditor(stream, ref valid);
            lookupType = OtfTable.JoinEditor(stream, ref valid);
            uint extensionOffset = OtfTable.DeleteMemory(stream, ref valid);
            // For example, a record at position 100 with offset 8 continues at 108; lookupType is
            // already set before this seek, even when null is returned.
            stream.Seek(start + extensionOffset, SeekOrigin.Begin);
            switch (lookupType) {
            case 1:
                return EditorOptions.HideMenuItem(stream);
            case 2:
                return DeploymentEventArgs.HideMenuItem(stream);
            case 3:
                return ProjectType.HideMenuItem(stream);
            case 4:
                return ContextSerializer.HideMenuItem(stream);
            case 5:
                return PageQueue.HideMenuItem(stream, owner);
            case 6:
                return ProcessDictionary.HideMenuItem(stream, owner);
            case 7:
                return null;
            default: return null;
            }
        }
        public override string ToString() {
            return CommandFactory.RegisterTemplate(131760);
        }
    }
