/*
 * Parses a subtable holding a format, a PathList offset and an entry count, followed by two record
 * offsets per entry. Each nonzero offset is then read as a TreeNodeContext. All offsets are
 * measured from the subtable start.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class SelectionQueue : ActivatorScope
    {
        protected ushort outputHeader;
        protected PathList handlerCache;
        /// <summary>
        /// Two slots per entry: entry k uses indexes 2k and 2k+1. A slot whose offset is zero stays
        /// null.
        /// </summary>
        protected TreeNodeContext[] fontEnabled;

        internal ushort ViewProject
        {
            get
            {
                return outputHeader;
            }

            set
            {
                outputHeader = value;
            }
        }

        internal PathList DetachMenu
        {
            get
            {
                return handlerCache;
            }
        }

        internal TreeNodeContext[] CopyXmlFile
        {
            get
            {
                return fontEnabled;
            }
        }

        internal static SelectionQueue EnableFunction(Stream valuesEnabled)
        {
            long position = valuesEnabled.Position;
            SelectionQueue table = new SelectionQueue();

            table.outputHeader = ExtractLine(valuesEnabled, ref table.isValid);
            ushort searchHandler = ExtractLine(valuesEnabled, ref table.isValid);
            ushort validDevice = ExtractLine(valuesEnabled, ref table.isValid);
            // No size check precedes this. With a count of 4, the array and the offset list both
            // hold 8 items.
            table.fontEnabled = new TreeNodeContext[validDevice * 2];

            ushort[] maxLength = new ushort[validDevice * 2];
            GenerateComponent(valuesEnabled, maxLength, ref table.isValid);
            // The PathList is read between loading the offsets and following them. Each later read
            // seeks to an absolute position, so this order does not shift them.
            if (searchHandler > 0)
            {
                valuesEnabled.Seek(position + searchHandler, SeekOrigin.Begin);
                table.handlerCache = PathList.EnableFunction(valuesEnabled);
            }

            for (int copyFolder = 0; copyFolder < maxLength.Length; copyFolder++)
            {
                if (maxLength[copyFolder] != 0)
                {
                    valuesEnabled.Seek(position + maxLength[copyFolder], SeekOrigin.Begin);
                    table.fontEnabled[copyFolder] = TreeNodeContext.EnableFunction(valuesEnabled);
                }
            }

            return table;
        }

        internal override bool CleanNetwork(int valuesEnabled)
        {
            return handlerCache.CleanNetwork(valuesEnabled);
        }

        public override string ToString()
        {
            return AssemblyDesigner.ViewDomain(130874);
        }
    }
}
