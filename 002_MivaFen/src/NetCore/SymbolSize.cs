/*
 * Holds the fixed dimensions and codeword counts of one Data Matrix symbol size, and derives the
 * region and mapping-matrix sizes from them. All values are set once in the constructor and only
 * read afterwards.
 */
namespace MivaFen.NetCore
{
    internal class SymbolSize
    {
        private int rows;

        private int columns;

        /// <summary>
        /// Regions across the width; paired with columns in RegionColumns.
        /// </summary>
        private int horizontalRegions;

        /// <summary>
        /// Regions down the height; paired with rows in RegionRows.
        /// </summary>
        private int verticalRegions;
 
        /// <summary>
        /// The codeword and block counts are stored as given and returned unchanged.
        /// </summary>
        private int dataCodewords;

        private int errorCodewords;

        private int blockCount;

        private int blockDataCodewords;

        internal SymbolSize(int rows, int columns, int horizontalRegions, int verticalRegions, int dataCodewords, int errorCodewords, int blockCount, int blockDataCodewords)
        {
            this.rows = rows;

            this.columns = columns;

            this.horizontalRegions = horizontalRegions;

            this.verticalRegions = verticalRegions;

            this.dataCodewords = dataCodewords;

            this.errorCodewords = errorCodewords;

            this.blockCount = blockCount;

            this.blockDataCodewords = blockDataCodewords;
        }

        internal int Rows
        {
            get
            {
                return this.rows;
            }
        }

        internal int Columns
        {
            get
            {
                return this.columns;
            }
        }

        /// <summary>
        /// Two modules per region are taken off the height: 32 rows in 2 regions give (32 - 4) / 2
        /// = 14 rows per region.
        /// </summary>
        internal int RegionRows
        {
            get
            {
                return (this.rows - 2 * this.verticalRegions) / this.verticalRegions;
            }
        }

        /// <summary>
        /// The same rule across the width, using horizontalRegions.
        /// </summary>
        internal int RegionColumns
        {
            get
            {
                return (this.columns - 2 * this.horizontalRegions) / this.horizontalRegions;
            }
        }

        internal int HorizontalRegions
        {
            get
            {
                return this.horizontalRegions;
            }
        }

        internal int VerticalRegions
        {
            get
            {
                return this.verticalRegions;
            }
        }

        /// <summary>
        /// Rows of all regions stacked without the removed modules: 14 * 2 = 28 in the example
        /// above.
        /// </summary>
        internal int MappingRows
        {
            get
            {
                return this.RegionRows * this.verticalRegions;
            }
        }

        /// <summary>
        /// Columns of all regions side by side, derived the same way.
        /// </summary>
        internal int MappingColumns
        {
            get
            {
                return this.RegionColumns * this.horizontalRegions;
            }
        }

        internal int DataCodewords
        {
            get
            {
                return this.dataCodewords;
            }
        }

        internal int ErrorCodewords
        {
            get
            {
                return this.errorCodewords;
            }
        }

        internal int BlockCount
        {
            get
            {
                return this.blockCount;
            }
        }

        internal int BlockDataCodewords
        {
            get
            {
                return this.blockDataCodewords;
            }
        }
    }
}
