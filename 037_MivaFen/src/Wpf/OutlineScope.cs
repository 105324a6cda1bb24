/*
 * Parses a subtable shaped like NodeEditor's but with one more level. The last header offset leads
 * to a list of block offsets, and each block holds a counted list of rows with a fixed number of
 * cell offsets per row. Cell offsets are relative to their block, block offsets are relative to
 * the list start, and the list is relative to the subtable start. Cells with offset zero stay
 * null. NavigateSolution fetches a cell by block, row and column.
 */
using System.IO;

using MivaFen.Graphics.Fonts.Otf;

namespace MivaFen.Wpf
{
    internal class OutlineScope : ActivatorScope
    {
        protected ushort outputHeader;
        /// <summary>
        /// Column count shared by every row of every block.
        /// </summary>
        protected int manager;
        private PathList valuesSet;
        private PathList previousUserData;
        private TeltanexSettings[] nodeToken;
        /// <summary>
        /// Indexed as [block][row][column]. A block left null means parsing returned before
        /// reaching it.
        /// </summary>
        private TreeNodeContext[][][] rootWindow;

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

        internal int LoadPath
        {
            get
            {
                return manager;
            }

            set
            {
                manager = value;
            }
        }

        internal PathList SaveMenuItem
        {
            get
            {
                return valuesSet;
            }
        }

        internal PathList BatchBuildCondition
        {
            get
            {
                return previousUserData;
            }
        }

        internal TeltanexSettings[] PrintDrive
        {
            get
            {
                return nodeToken;
            }
        }

        internal TreeNodeContext[][][] RegisterPath
        {
            get
            {
                return rootWindow;
            }
        }

        internal static OutlineScope EnableFunction(Stream valuesEnabled)
        {
            // Base for the header offsets; the list, block and cell seeks all add onto it.
            long position = valuesEnabled.Position;

            OutlineScope table = new OutlineScope();

            // Header order matches NodeEditor: format, two PathList offsets, column count,
            // TeltanexSettings offset, block-list offset.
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
                table.previousUserData = PathList.EnableFunction(valuesEnabled);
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

                // All block offsets follow the count and are read in one pass before any block is
                // visited.
                ushort[] item = new ushort[setAdd];
                GenerateComponent(valuesEnabled, item, ref table.isValid);

                table.rootWindow = new TreeNodeContext[setAdd][][];
                for (int createSymbol = 0; createSymbol < setAdd; createSymbol++)
                {
                    // Block start = subtable start + list offset + this block's offset. For
                    // example, 200 + 40 + 12 = 252.
                    valuesEnabled.Seek(position + previousPath + item[createSymbol], SeekOrigin.Begin);

                    ushort openSymbol = ExtractLine(valuesEnabled, ref table.isValid);

                    // Same guard as NodeEditor: two bytes per cell must remain. On failure the
                    // method returns with isValid false, leaving this block and later ones null.
                    if ((long)openSymbol * table.manager * 2 > valuesEnabled.Length - valuesEnabled.Position)
                    {
                        table.isValid = false;
                        return table;
                    }

                    table.rootWindow[createSymbol] = new TreeNodeContext[openSymbol][];

                    // Row r, column c lives at index r * manager + c within this block's offset
                    // array.
                    ushort[] element = new ushort[openSymbol*table.manager];
                    GenerateComponent(valuesEnabled, element, ref table.isValid);

                    for (int showSymbol = 0; showSymbol < openSymbol; showSymbol++)
                    {
                        table.rootWindow[createSymbol][showSymbol] = new TreeNodeContext[table.manager];
                        for (int copyValue = 0; copyValue < table.manager; copyValue++)
                        {
                            if (element[showSymbol*table.manager + copyValue] != 0)
                            {
                                // Cell offsets add onto the block start, so three relative offsets
                                // stack up to reach each record.
                                valuesEnabled.Seek(
                                    position + previousPath + item[createSymbol] + 
                                    element[showSymbol*table.manager + copyValue],
                                    SeekOrigin.Begin);

                                table.rootWindow[createSymbol][showSymbol][copyValue] =
                                    TreeNodeContext.EnableFunction(valuesEnabled);
                            }
                        }
                    }
                }
            }

            return table;
        }

        /// <summary>
        /// Returns null for any index past the end, for a missing row, and for cells whose offset
        /// was zero.
        /// </summary>
        internal TreeNodeContext NavigateSolution(int valuesEnabled, int optionsCollection, int currentMessage)
        {
            TreeNodeContext reasonValid = null;

            if (valuesEnabled < rootWindow.Length)
            {
                if (optionsCollection < rootWindow[valuesEnabled].Length)
                {
                    if (rootWindow[valuesEnabled][optionsCollection] != null)
                    {
                        if (currentMessage < rootWindow[valuesEnabled][optionsCollection].Length)
                        {
                            reasonValid = rootWindow[valuesEnabled][optionsCollection][currentMessage];
                        }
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
            return AssemblyDesigner.ViewDomain(131126);
        }
    }
}
