/*
 * Reads an extension substitution subtable: a format value, the wrapped lookup type (also returned
 * through the out parameter) and a 32-bit offset from the header start. It then parses the wrapped
 * subtable at that offset with the parser for that type.
 */
using System;
using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Uwp
{
    internal class OutlineInfo : ConfigToken
    {
        public OutlineInfo() { }
        internal new static ConfigToken OrderDirectory(System.IO.Stream versionID, DeploymentOptions lastData, out ushort colorInitialized)
        {
            long reasonHeader = versionID.Position;
            bool currentData = true;
            ushort pathInstance = OtfTable.QuoteFile(versionID, ref currentData);
            colorInitialized = OtfTable.QuoteFile(versionID, ref currentData);
            uint firstOptions = OtfTable.BuildReference(versionID, ref currentData);
            long userDataAvailable = versionID.Seek(reasonHeader + firstOptions, System.IO.SeekOrigin.Begin);
            // Types 1 to 6 are parsed, and the lookup argument is passed on only to types 5 and 6.
            // Type 7 and unknown types return null, and type 8 throws NotSupportedException.
            switch (colorInitialized)
            {
                case 1:
                    return ComponentTree.OrderDirectory(versionID);
                case 2:
                    return TeltanexConverter.OrderDirectory(versionID);
                case 3:
                    return TreeNodeSettings.OrderDirectory(versionID);
                case 4:
                    return ResourceStack.OrderDirectory(versionID);
                case 5:
                    return ToolboxResolver.OrderDirectory(versionID, lastData);
                case 6:
                    return XmlFileSettings.OrderDirectory(versionID, lastData);
                case 7:
                    return null;
                case 8:
                    throw new NotSupportedException();
                default:
                    return null;
            }
        }

        public override string ToString()
        {
            return "Extension substitution lookup";
        }
    }
}
