/*
 * Reads an extension positioning subtable and returns the subtable it points to, not an instance
 * of this class. The header gives a format value, the wrapped lookup type and a 32-bit offset from
 * the header start. The wrapped type is also handed back through the out parameter. The stream is
 * moved to that offset, and the type picks the parser.
 */
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class FormCollection : ConfigToken
    {
        public FormCollection() { }
        internal new static ConfigToken OrderDirectory(System.IO.Stream versionID, DeploymentTree lastData, out ushort colorInitialized)
        {
            long reasonHeader = versionID.Position;

            bool currentData = true;
            ushort pathInstance = OtfTable.QuoteFile(versionID, ref currentData);
            colorInitialized = OtfTable.QuoteFile(versionID, ref currentData);
            uint firstOptions = OtfTable.BuildReference(versionID, ref currentData);
            long userDataAvailable = versionID.Seek(reasonHeader + firstOptions, System.IO.SeekOrigin.Begin);

            // Types 1 to 8 use the same parsers that MemorySite uses. Any other type, including
            // the extension type 9 itself, returns null.
            switch (colorInitialized)
            {
                case 0x1:
                    return NodeTree.OrderDirectory(versionID);
                case 0x2:
                    return ToolboxManager.OrderDirectory(versionID);
                case 0x3:
                    return BuilderTable.OrderDirectory(versionID);
                case 0x4:
                    return EditorToken.OrderDirectory(versionID);
                case 0x5:
                    return BuilderInvoker.OrderDirectory(versionID);
                case 0x6:
                    return TeltanexScope.OrderDirectory(versionID);
                case 0x7:
                    return ToolboxResolver.OrderDirectory(versionID, null);
                case 0x8:
                    return XmlFileSettings.OrderDirectory(versionID, null);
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
