/*
 * Computes where each bit of each codeword lies in a rows-by-columns grid. Place walks diagonal
 * sweeps across the grid, and each free position receives an eight-module pattern from
 * PlaceStandard. Four corner patterns are placed at fixed points, depending on the grid size.
 * PlaceModule stores every placement in the shared modules array, folding positions that fall off
 * the top or left edge back onto the grid.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class DataMatrixPlacement
    {
        private int rows;

        private int columns;

        /// <summary>
        /// Row-major grid; 0 means unassigned, and an assigned cell holds 10 * codeword + bit, so
        /// codeword 3 bit 5 is stored as 35. Codewords start at 1, so placed values are at least
        /// 11.
        /// </summary>
        private int[] modules;

        internal DataMatrixPlacement()
        {
        }

        private void PlaceModule(int row, int column, int codeword, int bit)
        {
            // A negative row wraps to the bottom, and the column shifts by 4 - (rows + 4) % 8. For
            // example, rows 10 gives a shift of 4 - 6 = -2.
            if (row < 0)
            {
                row = row + rows;
                column = column + 4 - (rows + 4) % 8;
            }

            // A negative column wraps to the right edge, with the row shifted by the same formula
            // using columns.
            if (column < 0)
            {
                column = column + columns;
                row = row + 4 - (columns + 4) % 8;
            }

            modules[row * columns + column] = 10 * codeword + bit;
        }

        /// <summary>
        /// (row, column) is the bottom-right module of the pattern: bits 1–2 fill the top two
        /// cells, bits 3–5 fill the middle three, and bits 6–8 fill the bottom three, ending at
        /// (row, column).
        /// </summary>
        private void PlaceStandard(int row, int column, int codeword)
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

        /// <summary>
        /// Splits one codeword between the bottom-left row and the top two cells and right-edge
        /// column of the top-right corner.
        /// </summary>
        private void PlaceCorner1(int codeword)
        {
            PlaceModule(rows - 1, 0, codeword, 1);
            PlaceModule(rows - 1, 1, codeword, 2);
            PlaceModule(rows - 1, 2, codeword, 3);
            PlaceModule(0, columns - 2, codeword, 4);
            PlaceModule(0, columns - 1, codeword, 5);
            PlaceModule(1, columns - 1, codeword, 6);
            PlaceModule(2, columns - 1, codeword, 7);
            PlaceModule(3, columns - 1, codeword, 8);
        }

        /// <summary>
        /// Like PlaceCorner1, but uses three cells down the left edge and four cells along the top
        /// row.
        /// </summary>
        private void PlaceCorner2(int codeword)
        {
            PlaceModule(rows - 3, 0, codeword, 1);
            PlaceModule(rows - 2, 0, codeword, 2);
            PlaceModule(rows - 1, 0, codeword, 3);
            PlaceModule(0, columns - 4, codeword, 4);
            PlaceModule(0, columns - 3, codeword, 5);
            PlaceModule(0, columns - 2, codeword, 6);
            PlaceModule(0, columns - 1, codeword, 7);
            PlaceModule(1, columns - 1, codeword, 8);
        }

        /// <summary>
        /// Differs from PlaceCorner2 only in bits 4–8, which use two top-row cells and three
        /// right-edge cells.
        /// </summary>
        private void PlaceCorner3(int codeword)
        {
            PlaceModule(rows - 3, 0, codeword, 1);
            PlaceModule(rows - 2, 0, codeword, 2);
            PlaceModule(rows - 1, 0, codeword, 3);
            PlaceModule(0, columns - 2, codeword, 4);
            PlaceModule(0, columns - 1, codeword, 5);
            PlaceModule(1, columns - 1, codeword, 6);
            PlaceModule(2, columns - 1, codeword, 7);
            PlaceModule(3, columns - 1, codeword, 8);
        }

        /// <summary>
        /// Bits 1 and 2 use the two bottom corners; bits 3–8 fill a two-by-three block at the
        /// top-right.
        /// </summary>
        private void PlaceCorner4(int codeword)
        {
            PlaceModule(rows - 1, 0, codeword, 1);
            PlaceModule(rows - 1, columns - 1, codeword, 2);
            PlaceModule(0, columns - 3, codeword, 3);
            PlaceModule(0, columns - 2, codeword, 4);
            PlaceModule(0, columns - 1, codeword, 5);
            PlaceModule(1, columns - 3, codeword, 6);
            PlaceModule(1, columns - 2, codeword, 7);
            PlaceModule(1, columns - 1, codeword, 8);
        }

        /// <summary>
        /// Resets the instance state, so one instance can be reused for several grid sizes. The
        /// returned array is the modules field itself.
        /// </summary>
        internal int[] Place(int rows, int columns)
        {
            this.rows = rows;
            this.columns = columns;
            modules = new int[rows * columns];
            int row = 0;
            int column;
            for (; row < rows; row++)
            {
                column = 0;
                for (; column < columns; column++)
                {
                    modules[row * columns + column] = 0;
                }
            }

            int codeword = 1;
            row = 4;
            column = 0;
            do
            {
                // Each corner check runs only at the start of a sweep pair, and each depends on
                // rows and on columns modulo 4 or 8. Row values past the grid, such as rows + 4,
                // are reached only while the sweeps step outside it.
                if (row == rows && column == 0)
                {
                    PlaceCorner1(codeword++);
                }

                if (row == rows - 2 && column == 0 && columns % 4 != 0)
                {
                    PlaceCorner2(codeword++);
                }

                if (row == rows - 2 && column == 0 && columns % 8 == 4)
                {
                    PlaceCorner3(codeword++);
                }

                if (row == rows + 4 && column == 2 && columns % 8 == 0)
                {
                    PlaceCorner4(codeword++);
                }

                do
                {
                    // Skips cells outside the grid and cells already filled by earlier patterns,
                    // so every module is assigned at most once.
                    if (row < rows && column >= 0 && modules[row * columns + column] == 0)
                    {
                        PlaceStandard(row, column, codeword++);
                    }

                    // Upward sweep: two rows up and two columns right per step.
                    row -= 2;
                    column += 2;
                }
                while (row >= 0 && column < columns);
                // Moves to the next diagonal before the downward-left sweep.
                row++;
                column += 3;
                do
                {
                    if (row >= 0 && column < columns && modules[row * columns + column] == 0)
                    {
                        PlaceStandard(row, column, codeword++);
                    }

                    row += 2;
                    column -= 2;
                }
                while (row < rows && column >= 0);
                row += 3;
                column++;
            }
            while (row < rows || column < columns);
            // If the bottom-right cell is still free, that cell and the cell at row rows - 2,
            // column columns - 2 are set to 1. The value 1 can never come from a codeword
            // placement.
            if (modules[rows * columns - 1] == 0)
            {
                modules[rows * columns - 1] = 1;
                modules[rows * columns - columns - 2] = 1;
            }

            return modules;
        }
    }
}
