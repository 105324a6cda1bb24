/*
 * Reads an extension positioning subtable and returns the real subtable it points to. FreeBookmark
 * skips the format field, then reads the wrapped lookup type and a 32-bit offset measured from the
 * extension's start. It seeks to that offset and dispatches on the type to the matching reader.
 * The type also goes back through the out parameter, so the caller knows which kind it received.
 * Unknown types yield null.
 */
using System.IO;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class StubLayout : TreeNodeToken
    {
        /// <summary>
        ///     Initializes a new instance of MivaFen.Uwp.StubLayout class
        /// </summary>
        public StubLayout() { }

        internal static TreeNodeToken FreeBookmark(Stream stream, ProjectStack positioningTable, out ushort lookupType)
        {
            long startPosition = stream.Position;
            bool valid = true;
            OtfTable.CloseDomain(stream, ref valid);
            lookupType = OtfTable.CloseDomain(stream, ref valid);
            // The offset is 32-bit, so the wrapped subtable can lie further away than a 16-bit
            // offset reaches. startPosition plus this uint is computed as a long.
            uint extensionOffset = OtfTable.FormatDomain(stream, ref valid);
            stream.Seek(startPosition + extensionOffset, SeekOrigin.Begin);
            switch (lookupType)
            {
                case EditorInvoker.keywordsToken:
                    return BuilderContext.FreeBookmark(stream);
                case EditorInvoker.idInitialized:
                    return NetworkTable.FreeBookmark(stream);
                case EditorInvoker.pathAvailable:
                    return AddinEventArgs.FreeBookmark(stream);
                case EditorInvoker.handler:
                    return CommandSet.FreeBookmark(stream);
                case EditorInvoker.nodeMap:
                    return TeltanexProvider.FreeBookmark(stream);
                case EditorInvoker.wrapperAvailable:
                    return DeviceSettings.FreeBookmark(stream);
                case EditorInvoker.childGenerator:
                    // The context readers for types 7 and 8 receive no table argument, and the
                    // positioningTable parameter is not used anywhere in this method.
                    return ProjectSettings.FreeBookmark(stream, null);
                case EditorInvoker.filterCollection:
                    return ProjectStream.FreeBookmark(stream, null);
                default:
                    return null;
            }
        }

        public override string ToString()
        {
            return "Extension positioning lookup";
        }
    }
}
