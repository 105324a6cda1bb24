/*
 * Holds the fixed size parameters of one symbol layout: its module rows and columns, how many
 * regions split it each way, and its data and error codeword counts with their block sizes. It
 * also derives the per-region and total data area from them. All values are set once in the
 * constructor and only read afterwards.
 */
namespace MivaFen.Wpf
{
    class FileTree
    {
        private int rows;

        private int columns;

        private int horizontalRegions;

        private int verticalRegions;

        private int dataCodewords;

        private int errorCodewords;

        private int dataBlockSize;

        private int errorBlockSize;

        internal FileTree(int rows, int columns, int horizontalRegions, int verticalRegions, int dataCodewords, int errorCodewords, int dataBlockSize, int errorBlockSize)
        {
            this.rows = rows;
            this.columns = columns;
            this.horizontalRegions = horizontalRegions;
            this.verticalRegions = verticalRegions;
            this.dataCodewords = dataCodewords;
            this.errorCodewords = errorCodewords;
            this.dataBlockSize = dataBlockSize;
            this.errorBlockSize = errorBlockSize;
        }

        internal int CloseConnection
        {
            get
            {
                return rows;
            }
        }

        internal int SelectAssistant
        {
            get
            {
                return columns;
            }
        }

        /// <summary>
        /// Rows per region left after each vertical region gives up two border rows; for 24 rows
        /// and 2 regions, (24 - 4) / 2 = 10.
        /// </summary>
        internal int ReplaceFile
        {
            get
            {
                return (rows - 2 * verticalRegions) / verticalRegions;
            }
        }

        /// <summary>
        /// Same as ReplaceFile but for columns, divided by horizontalRegions, so horizontal regions
        /// split the column count.
        /// </summary>
        internal int ShowDockingPane
        {
            get
            {
                return (columns - 2 * horizontalRegions) / horizontalRegions;
            }
        }

        internal int GenerateMenuItem
        {
            get
            {
                return horizontalRegions;
            }
        }

        internal int EditToolbar
        {
            get
            {
                return verticalRegions;
            }
        }

        /// <summary>
        /// Total data rows over all regions; with the example above, 10 * 2 = 20, which is the row
        /// count minus its border rows.
        /// </summary>
        internal int DeletePath
        {
            get
            {
                return ReplaceFile * verticalRegions;
            }
        }

        internal int OpenDevice
        {
            get
            {
                return ShowDockingPane * horizontalRegions;
            }
        }

        internal int OpenToolbar
        {
            get
            {
                return dataCodewords;
            }
        }

        internal int SaveQueue
        {
            get
            {
                return errorCodewords;
            }
        }

        internal int ToggleAspect
        {
            get
            {
                return dataBlockSize;
            }
        }

        internal int HideDialog
        {
            get
            {
                return errorBlockSize;
            }
        }
    }
}
