/*
 * A fixed-size grid of signed bytes, held as a jagged array of rows so every cell is addressed as
 * [y][x]. Callers read the dimensions, read or write single cells, fill the whole grid, or take
 * the live array itself. ToString renders one string per cell, with separate strings for 0 and 1
 * and a shared one for any other value, and ends each row with a newline.
 */
namespace MivaFen.Mono
{
    #region (class)BookmarkDictionary

    internal sealed class BookmarkDictionary
    {
        private sbyte[][] cells;
        private int width;
        private int height;

        #region (.ctor)BookmarkDictionary(width, height)

        internal BookmarkDictionary(int width, int height)
        {
            // One array per row, each of length width; new sbyte arrays start at 0, so a fresh
            // grid renders as all-zero cells.
            this.cells = new sbyte[height][];
            for (int i = 0; i < height; i++)
            {
                this.cells[i] = new sbyte[width];
            }

            this.width = width;
            this.height = height;
        }

        #endregion

        #region (func)UncheckDevice()

        /// <summary>
        /// Returns the row count, the bound for the y index.
        /// </summary>
        internal int UncheckDevice()
        {
            return this.height;
        }

        #endregion

        #region (func)JoinServer()

        /// <summary>
        /// Returns the row length, the bound for the x index.
        /// </summary>
        internal int JoinServer()
        {
            return this.width;
        }

        #endregion

        #region (func)OrderDeployment(x, y)

        /// <summary>
        /// x selects the column and y the row; either index out of range throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal sbyte OrderDeployment(int x, int y)
        {
            return this.cells[y][x];
        }

        #endregion

        #region (func)QuoteFunction()

        /// <summary>
        /// Returns the backing array itself, so writes through it change this grid.
        /// </summary>
        internal sbyte[][] QuoteFunction()
        {
            return this.cells;
        }

        #endregion

        #region (action)GenerateGroup(x, y, value)

        internal void GenerateGroup(int x, int y, sbyte value)
        {
            this.cells[y][x] = value;
        }

        #endregion

        #region (action)GenerateGroup(x, y, value)

        /// <summary>
        /// The cast keeps only the low 8 bits in the default unchecked context: 255 becomes -1,
        /// which ToString renders with the default case.
        /// </summary>
        internal void GenerateGroup(int x, int y, int value)
        {
            this.cells[y][x] = (sbyte)value;
        }

        #endregion

        #region (action)ExitAssembly(value)

        internal void ExitAssembly(sbyte value)
        {
            for (int i = 0; i < this.height; i++)
            {
                for (int j = 0; j < this.width; j++)
                {
                    this.cells[i][j] = value;
                }
            }
        }

        #endregion

        #region (func)ToString()

        public override string ToString()
        {
            // The capacity is only an initial size: a 3 by 2 grid reserves 14 characters.
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(2 * this.width * this.height + 2);
            for (int i = 0; i < this.height; i++)
            {
                for (int j = 0; j < this.width; j++)
                {
                    switch (this.cells[i][j])
                    {
                        case 0: stringBuilder.Append(SolutionList.UncheckAction(79603)); break;
                        case 1: stringBuilder.Append(SolutionList.UncheckAction(79608)); break;
                        default: stringBuilder.Append(SolutionList.UncheckAction(79465)); break;
                    }
                }
                stringBuilder.Append('\n');
            }

            return stringBuilder.ToString();
        }

        #endregion
    }

    #endregion
}
