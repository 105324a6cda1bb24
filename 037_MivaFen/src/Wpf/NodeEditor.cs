/*
 * Parses a subtable with two PathList offsets, a column count, an offset to a TeltanexSettings
 * array, and an offset to a row-by-column grid of TreeNodeContext offsets. The header is read in
 * full first. Each part is then reached by seeking from the start position, so the parts may lie
 * in any order in the stream. Grid cells with offset zero stay null, and CheckTeltanex looks cells
 * up by row and column.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class NodeEditor : ActivatorScope
    {
        protected ushort outputHeader;
        private PathList valuesSet;
        private PathList urlInstance;
        /// <summary>
        /// The grid's column count; every row holds exactly this many cells.
        /// </summary>
        private int manager;
        private TeltanexSettings[] nodeToken;
        /// <summary>
        /// Records indexed as [row][column]. This is null when the grid offset is zero or the size
        /// check fails.
        /// </summary>
        private TreeNodeContext[][] reasonSet;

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

        internal PathList SaveMenuItem
        {
            get
            {
                return valuesSet;
            }
        }

        internal PathList OrderRegistry
        {
            get
            {
                return urlInstance;
            }
        }

        internal int LoadPath
        {
            get
            {
                return manager;
            }
        }

        internal TeltanexSettings[] PrintDrive
        {
            get
            {
                return nodeToken;
            }
        }

        internal TreeNodeContext[][] SearchPartition
        {
            get
            {
                return reasonSet;
            }
        }

        internal static NodeEditor EnableFunction(Stream valuesEnabled)
        {
            long position = valuesEnabled.Position;

            NodeEditor table = new NodeEditor();

            // Header order: format, first PathList offset, second PathList offset, column count,
            // TeltanexSettings offset, grid offset.
            table.outputHeader = ExtractLine(valuesEnabled, ref table.isValid);
            ushort searchHandler = ExtractLine(valuesEnabled, ref table.isValid);
            ushort validDevice = ExtractLine(valuesEnabled, ref table.isValid);
            table.manager = ExtractLine(valuesEnabled, ref table.isValid);
            ushort loadContext = ExtractLine(valuesEnabled, ref table.isValid);
            ushort previousPath = ExtractLine(valuesEnabled, ref table.isValid);

            if (searchHandler > 0)
            {
                valuesEnabled.Seek(position + searchHandler, SeekOrigin.Begin);
                table.valuesSet = PathList.EnableFunction(valuesEnabled);
            }

            if (validDevice > 0)
            {
                valuesEnabled.Seek(position + validDevice, SeekOrigin.Begin);
                table.urlInstance = PathList.EnableFunction(valuesEnabled);
            }

            if (loadContext > 0)
            {
                valuesEnabled.Seek(position + loadContext, SeekOrigin.Begin);
                table.nodeToken = DialogDictionary.EnableFunction(valuesEnabled);
            }

            if (previousPath > 0)
            {
                valuesEnabled.Seek(position + previousPath, SeekOrigin.Begin);

                ushort setAdd = ExtractLine(valuesEnabled, ref table.isValid);

                // Each cell offset takes two bytes, so rows × columns × 2 must fit in what remains
                // of the stream. The product is taken in long, and once the check passes, setAdd *
                // manager is small enough for the int array size below. On failure the method
                // returns at once with reasonSet null.
                if ((long)setAdd * table.manager * 2 > valuesEnabled.Length - valuesEnabled.Position)
                {
                    table.isValid = false;
                    return table;
                }

                // Offsets are stored row after row, so cell (r, c) is at index r * manager + c.
                // With 3 columns, row 1, column 2 is entry 5.
                ushort[] item = new ushort[setAdd * table.manager];
                GenerateComponent(valuesEnabled, item, ref table.isValid);

                table.reasonSet = new TreeNodeContext[setAdd][];

                for (int createSymbol = 0; createSymbol < setAdd; createSymbol++)
                {
                    table.reasonSet[createSymbol] = new TreeNodeContext[table.manager];

                    for (int closeSymbol = 0; closeSymbol < table.manager; closeSymbol++)
                    {
                        if (item[createSymbol * table.manager + closeSymbol] != 0)
                        {
                            // Cell offsets are measured from the grid start (position +
                            // previousPath), not from the subtable start.
                            valuesEnabled.Seek(position + previousPath +
                                               item[createSymbol * table.manager + closeSymbol], SeekOrigin.Begin);
                            table.reasonSet[createSymbol][closeSymbol] = TreeNodeContext.EnableFunction(valuesEnabled);
                        }
                    }
                }
            }

            return table;
        }

        /// <summary>
        /// Returns null when the row is past the end, the row is missing, or the column is past the
        /// end. It also returns null for cells left empty by a zero offset.
        /// </summary>
        internal TreeNodeContext CheckTeltanex(int valuesEnabled, int optionsCollection)
        {
            TreeNodeContext reasonValid = null;

            if (valuesEnabled < reasonSet.Length)
            {
                if (reasonSet[valuesEnabled] != null)
                {
                    if (optionsCollection < reasonSet[valuesEnabled].Length)
                    {
                        reasonValid = reasonSet[valuesEnabled][optionsCollection];
                    }
                }
            }

            return reasonValid;
        }

        /// <summary>
        /// Membership test on the first PathList, which is read only when its offset was nonzero.
        /// </summary>
        internal override bool CleanNetwork(int valuesEnabled)
        {
            return valuesSet.CleanNetwork(valuesEnabled);
        }

        public override string ToString()
        {
            return AssemblyDesigner.ViewDomain(131043);
        }
    }
}
