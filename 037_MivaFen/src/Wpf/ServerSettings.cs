/*
 * Parses a subtable in the same shape as NodeEditor: two PathList offsets, a column count, an
 * offset to a TeltanexSettings array, and an offset to a row-by-column grid of TreeNodeContext
 * offsets. Header fields are read first, then each part by seeking from the start position. Empty
 * grid cells stay null, and UnregisterAspect looks cells up by row and column.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class ServerSettings : ActivatorScope
    {
        protected ushort outputHeader;
        private PathList messageSet;
        private PathList variablePosition;
        private TeltanexSettings[] lineToken;
        private TreeNodeContext[][] firstUserData;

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

        internal PathList CheckRegistry
        {
            get
            {
                return messageSet;
            }
        }

        internal PathList DeploySymbol
        {
            get
            {
                return variablePosition;
            }
        }

        internal TeltanexSettings[] ClearCondition
        {
            get
            {
                return lineToken;
            }
        }

        internal TreeNodeContext[][] GenerateBookmark
        {
            get
            {
                return firstUserData;
            }
        }

        internal static ServerSettings EnableFunction(Stream valuesEnabled)
        {
            long position = valuesEnabled.Position;

            ServerSettings table = new ServerSettings();

            // Header order: format, first PathList offset, second PathList offset, column count,
            // TeltanexSettings offset, grid offset. The column count is kept in a local and not
            // stored on the table.
            table.outputHeader = ExtractLine(valuesEnabled, ref table.isValid);
            ushort searchHandler = ExtractLine(valuesEnabled, ref table.isValid);
            ushort validDevice = ExtractLine(valuesEnabled, ref table.isValid);
            ushort lastContainer = ExtractLine(valuesEnabled, ref table.isValid);
            ushort scrollAdd = ExtractLine(valuesEnabled, ref table.isValid);

            ushort loadContext = ExtractLine(valuesEnabled, ref table.isValid);

            if (searchHandler > 0)
            {
                valuesEnabled.Seek(position + searchHandler, SeekOrigin.Begin);
                table.messageSet = PathList.EnableFunction(valuesEnabled);
            }

            if (validDevice > 0)
            {
                valuesEnabled.Seek(position + validDevice, SeekOrigin.Begin);
                table.variablePosition = PathList.EnableFunction(valuesEnabled);
            }

            if (scrollAdd > 0)
            {
                valuesEnabled.Seek(position + scrollAdd, SeekOrigin.Begin);
                table.lineToken = DialogDictionary.EnableFunction(valuesEnabled);
            }

            if (loadContext > 0)
            {
                valuesEnabled.Seek(position + loadContext, SeekOrigin.Begin);
                ushort setAdd = ExtractLine(valuesEnabled, ref table.isValid);

                // Each cell offset is two bytes, so rows × columns × 2 must fit in the remaining
                // stream. The product is computed in long so it cannot wrap, and once the check
                // passes, setAdd * lastContainer is small enough for the array size. On failure
                // the method returns at once with the grid null.
                if ((long)setAdd * lastContainer * 2 > valuesEnabled.Length - valuesEnabled.Position)
                {
                    table.isValid = false;
                    return table;
                }

                // Row-major layout: cell (r, c) sits at r * lastContainer + c. With 4 columns, row
                // 2, column 1 is entry 9.
                ushort[] item = new ushort[setAdd * lastContainer];
                GenerateComponent(valuesEnabled, item, ref table.isValid);

                table.firstUserData = new TreeNodeContext[setAdd][];

                for (int showSymbol = 0; showSymbol < setAdd; ++showSymbol)
                {
                    table.firstUserData[showSymbol] = new TreeNodeContext[lastContainer];

                    for (int copyValue = 0; copyValue < lastContainer; ++copyValue)
                    {
                        if (item[showSymbol * lastContainer + copyValue] != 0)
                        {
                            // Cell offsets count from the grid start, not from the subtable start.
                            valuesEnabled.Seek(position + loadContext +
                                               item[showSymbol * lastContainer + copyValue], SeekOrigin.Begin);

                            table.firstUserData[showSymbol][copyValue] = TreeNodeContext.EnableFunction(valuesEnabled);
                        }
                    }
                }
            }

            return table;
        }

        /// <summary>
        /// Returns null when the grid was never read, when the row is past the end or missing, when
        /// the column is past the end, or when the cell's offset was zero.
        /// </summary>
        internal TreeNodeContext UnregisterAspect(int valuesEnabled, int optionsCollection)
        {
            TreeNodeContext regionReset = null;

            if (firstUserData != null && valuesEnabled < firstUserData.Length)
            {
                if (firstUserData[valuesEnabled] != null)
                {
                    if (optionsCollection < firstUserData[valuesEnabled].Length)
                    {
                        regionReset = firstUserData[valuesEnabled][optionsCollection];
                    }
                }
            }

            return regionReset;
        }

        /// <summary>
        /// Membership test on the first PathList, which is read only when its offset was nonzero.
        /// </summary>
        internal override bool CleanNetwork(int valuesEnabled)
        {
            return messageSet.CleanNetwork(valuesEnabled);
        }

        public override string ToString()
        {
            return AssemblyDesigner.ViewDomain(131217);
        }
    }
}
