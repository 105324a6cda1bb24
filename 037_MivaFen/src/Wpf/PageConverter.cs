/*
 * Maps each module of a rowCount by columnCount grid to the codeword bit it carries, using the
 * diagonal Utah and corner placement of Data Matrix ECC 200. DisableDevice sets the size fields
 * and a fresh placement array. It then runs alternating up-right and down-left diagonal sweeps,
 * calling PlaceUtah for each free start cell or a corner method at fixed positions, and all of
 * these end in PlaceModule. The helpers read the fields, so they work only after DisableDevice has
 * set them.
 */
namespace MivaFen.Wpf
{
    internal class PageConverter
    {
        private int rowCount;
        private int columnCount;
        /// <summary>
        /// Row-major, indexed row * columnCount + column; each entry is 10 * codeword + bit, or 0
        /// while unassigned.
        /// </summary>
        private int[] placement;

        internal PageConverter()
        {
        
        }

        /// <summary>
        /// Folds a negative row or column back into the grid with an extra shift on the other axis.
        /// The row is handled first because its fold can push the column negative. With 10 columns,
        /// (2, -2) becomes (2 + 4 - 14 % 8, 8) = (0, 8).
        /// </summary>
        private void PlaceModule(int row, int column, int codeword, int bit)
        {
            if (row < 0)
            {
                row += this.rowCount;
                column += 4 - ((this.rowCount + 4) % 8);
            }

            if (column < 0)
            {
                column += this.columnCount;
                row += 4 - ((this.columnCount + 4) % 8);
            }

            // Codeword 3, bit 5 is stored as 35, so any assigned entry is at least 11.
            this.placement[(row * this.columnCount) + column] = (10 * codeword) + bit;
        }

        /// <summary>
        /// Bits 1–2 go two rows up, 3–5 one row up and 6–8 on the given row, ending with bit 8 at
        /// (row, column).
        /// </summary>
        private void PlaceUtah(int row, int column, int codeword)
        {
            PlaceModule(row - 2, column - 2, codeword, 1);
            PlaceModule(row - 2, column - 1, codeword, 2);
            PlaceModule(row - 1, column - 2, codeword, 3);
            PlaceModule(row - 1, column - 1, codeword, 4);
            PlaceModule(row - 1, column, codeword, 5);
            PlaceModule(row, column - 2, codeword, 6);
            PlaceModule(row, column - 1, codeword, 7);
            PlaceModule(row, column, codeword, 8);
        }

        private void PlaceCorner1(int codeword)
        {
            PlaceModule(this.rowCount - 1, 0, codeword, 1);
            PlaceModule(this.rowCount - 1, 1, codeword, 2);
            PlaceModule(this.rowCount - 1, 2, codeword, 3);
            PlaceModule(0, this.columnCount - 2, codeword, 4);
            PlaceModule(0, this.columnCount - 1, codeword, 5);
            PlaceModule(1, this.columnCount - 1, codeword, 6);
            PlaceModule(2, this.columnCount - 1, codeword, 7);
            PlaceModule(3, this.columnCount - 1, codeword, 8);
        }

        private void PlaceCorner2(int codeword)
        {
            PlaceModule(this.rowCount - 3, 0, codeword, 1);
            PlaceModule(this.rowCount - 2, 0, codeword, 2);
            PlaceModule(this.rowCount - 1, 0, codeword, 3);
            PlaceModule(0, this.columnCount - 4, codeword, 4);
            PlaceModule(0, this.columnCount - 3, codeword, 5);
            PlaceModule(0, this.columnCount - 2, codeword, 6);
            PlaceModule(0, this.columnCount - 1, codeword, 7);
            PlaceModule(1, this.columnCount - 1, codeword, 8);
        }

        private void PlaceCorner3(int codeword)
        {
            PlaceModule(this.rowCount - 3, 0, codeword, 1);
            PlaceModule(this.rowCount - 2, 0, codeword, 2);
            PlaceModule(this.rowCount - 1, 0, codeword, 3);
            PlaceModule(0, this.columnCount - 2, codeword, 4);
            PlaceModule(0, this.columnCount - 1, codeword, 5);
            PlaceModule(1, this.columnCount - 1, codeword, 6);
            PlaceModule(2, this.columnCount - 1, codeword, 7);
            PlaceModule(3, this.columnCount - 1, codeword, 8);
        }

        private void PlaceCorner4(int codeword)
        {
            PlaceModule(this.rowCount - 1, 0, codeword, 1);
            PlaceModule(this.rowCount - 1, this.columnCount - 1, codeword, 2);
            PlaceModule(0, this.columnCount - 3, codeword, 3);
            PlaceModule(0, this.columnCount - 2, codeword, 4);
            PlaceModule(0, this.columnCount - 1, codeword, 5);
            PlaceModule(1, this.columnCount - 3, codeword, 6);
            PlaceModule(1, this.columnCount - 2, codeword, 7);
            PlaceModule(1, this.columnCount - 1, codeword, 8);
        }

        internal int[] DisableDevice(int rowCount, int columnCount)
        {
            this.rowCount = rowCount;
            this.columnCount = columnCount;
            this.placement = new int[rowCount * columnCount];

            int row = 0;

            for (; row < rowCount; ++row)
            {
                for (int column = 0; column < columnCount; ++column)
                {
                    // Zero marks a free cell; the sweeps test for it to skip cells an earlier
                    // shape already filled.
                    this.placement[(row * columnCount) + column] = 0;
                }
            }

            int codeword = 1;

            row = 4;
            int column2 = 0;

            do
            {
                // corner cases
                if (row == rowCount && column2 == 0)
                {
                    PlaceCorner1(codeword++);
                }

                // columnCount % 4 != 0 and columnCount % 8 == 4 exclude each other, so at most one
                // of PlaceCorner2 and PlaceCorner3 runs.
                if (row == rowCount - 2 && column2 == 0 && columnCount % 4 != 0)
                {
                    PlaceCorner2(codeword++);
                }

                if (row == rowCount - 2 && column2 == 0 && (columnCount % 8) == 4)
                {
                    PlaceCorner3(codeword++);
                }

                if (row == rowCount + 4 && column2 == 2 && (columnCount % 8) == 0)
                {
                    PlaceCorner4(codeword++);
                }

                // directional movement
                do
                {
                    if (row < rowCount && 0 <= column2 && this.placement[(row * columnCount) + column2] == 0)
                    {
                        PlaceUtah(row, column2, codeword++);
                    }

                    row -= 2;
                    column2 += 2;

                } while (0 <= row && column2 < columnCount);

                // For a 10×10 grid the first sweep visits (4,0), (2,2) and (0,4) and stops at
                // (-2,6), so the down-left sweep starts at (-1,9).
                ++row;
                column2 += 3;

                // directional movement (reverse)
                do
                {
                    if (0 <= row && column2 < columnCount && this.placement[(row * columnCount) + column2] == 0)
                    {
                        PlaceUtah(row, column2, codeword++);
                    }

                    row += 2;
                    column2 -= 2;

                } while (row < rowCount && 0 <= column2);

                // The outer loop ends only once both the row and the column have passed the grid's
                // edge.
                row += 3;
                ++column2;

            } while (row < rowCount || column2 < columnCount);

            // A bottom-right module left unset gets value 1 together with (rowCount - 2,
            // columnCount - 2); 1 never encodes a codeword bit.
            if (this.placement[(rowCount * columnCount) - 1] == 0)
            {
                this.placement[(rowCount * columnCount) - 1] = 1;
                this.placement[(rowCount * columnCount) - columnCount - 2] = 1;
            }

            return this.placement;
        }
    }
}
