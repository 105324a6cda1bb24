/*
 * Computes which bit of which codeword goes into each cell of a rows-by-columns module grid,
 * following the Data Matrix ECC200 diagonal placement with its Utah shape and four corner
 * patterns. PrintCondition stores the grid size and a fresh array in the shared fields. It then
 * sweeps diagonals up-right and down-left, calling PlaceUtah at each free anchor and a corner
 * routine when the sweep reaches one of the special positions. All of these write through
 * PlaceModule, which wraps coordinates that fall above or left of the grid, and each call replaces
 * the previous grid.
 */
namespace MivaFen.Xamarin.iOS
{
    internal class ActivatorStream
    {
        /// <summary>
        /// Grid size and output array for the current PrintCondition call; PlaceModule reads them,
        /// so they must be set before any placement.
        /// </summary>
        private int rowCount;
        private int columnCount;
        private int[] modules;

        internal ActivatorStream()
        {
        }

        /// <summary>
        /// Stores 10 * codeword + bit at a cell, so codeword 3 bit 5 is stored as 35 and any placed
        /// value is at least 11. Negative coordinates wrap to the opposite edge with a diagonal
        /// shift: with rowCount 10, row -1 column 3 becomes row 9 and column 3 + 4 - 14 % 8 = 1.
        /// Coordinates at or past the far edges are not wrapped.
        /// </summary>
        private void PlaceModule(int row, int column, int codeword, int bit)
        {
            if (row < 0)
            {
                row += rowCount;
                column = column + 4 - (rowCount + 4) % 8;
            }
            if (column < 0)
            {
                column += columnCount;
                row = row + 4 - (columnCount + 4) % 8;
            }
            modules[row * columnCount + column] = 10 * codeword + bit;
        }

        /// <summary>
        /// Places one codeword's eight bits in the Utah shape whose bottom-right cell is (row,
        /// column): two cells on the row two above, three on the row above and three on the anchor
        /// row, with bit 8 at the anchor. Parts that fall above or left of the grid wrap through
        /// PlaceModule.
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

        /// <summary>
        /// Puts one codeword's eight bits in fixed cells: three along the bottom row from the left,
        /// then five down the top of the last two columns. PrintCondition runs it when the sweep
        /// starts at row rows, column 0.
        /// </summary>
        private void PlaceCornerA(int codeword)
        {
            PlaceModule(rowCount - 1, 0, codeword, 1);
            PlaceModule(rowCount - 1, 1, codeword, 2);
            PlaceModule(rowCount - 1, 2, codeword, 3);
            PlaceModule(0, columnCount - 2, codeword, 4);
            PlaceModule(0, columnCount - 1, codeword, 5);
            PlaceModule(1, columnCount - 1, codeword, 6);
            PlaceModule(2, columnCount - 1, codeword, 7);
            PlaceModule(3, columnCount - 1, codeword, 8);
        }

        /// <summary>
        /// Three cells up the left column and five along the top row at the right, used when
        /// columns is not a multiple of 4.
        /// </summary>
        private void PlaceCornerB(int codeword)
        {
            PlaceModule(rowCount - 3, 0, codeword, 1);
            PlaceModule(rowCount - 2, 0, codeword, 2);
            PlaceModule(rowCount - 1, 0, codeword, 3);
            PlaceModule(0, columnCount - 4, codeword, 4);
            PlaceModule(0, columnCount - 3, codeword, 5);
            PlaceModule(0, columnCount - 2, codeword, 6);
            PlaceModule(0, columnCount - 1, codeword, 7);
            PlaceModule(1, columnCount - 1, codeword, 8);
        }

        /// <summary>
        /// Same left cells as PlaceCornerB, but the right-side cells run down the last column; used
        /// when columns % 8 is 4, which never coincides with the PlaceCornerB case.
        /// </summary>
        private void PlaceCornerC(int codeword)
        {
            PlaceModule(rowCount - 3, 0, codeword, 1);
            PlaceModule(rowCount - 2, 0, codeword, 2);
            PlaceModule(rowCount - 1, 0, codeword, 3);
            PlaceModule(0, columnCount - 2, codeword, 4);
            PlaceModule(0, columnCount - 1, codeword, 5);
            PlaceModule(1, columnCount - 1, codeword, 6);
            PlaceModule(2, columnCount - 1, codeword, 7);
            PlaceModule(3, columnCount - 1, codeword, 8);
        }

        /// <summary>
        /// Uses both bottom corners and a 2-by-3 block at the top right; called only when columns
        /// is a multiple of 8.
        /// </summary>
        private void PlaceCornerD(int codeword)
        {
            PlaceModule(rowCount - 1, 0, codeword, 1);
            PlaceModule(rowCount - 1, columnCount - 1, codeword, 2);
            PlaceModule(0, columnCount - 3, codeword, 3);
            PlaceModule(0, columnCount - 2, codeword, 4);
            PlaceModule(0, columnCount - 1, codeword, 5);
            PlaceModule(1, columnCount - 3, codeword, 6);
            PlaceModule(1, columnCount - 2, codeword, 7);
            PlaceModule(1, columnCount - 1, codeword, 8);
        }

        /// <summary>
        /// Returns a rows * columns array in row-major order whose entries hold 10 * codeword +
        /// bit, with codewords numbered from 1 in placement order. The sweep starts at row 4,
        /// column 0.
        /// </summary>
        internal int[] PrintCondition(int rows, int columns)
        {
            rowCount = rows;
            columnCount = columns;
            modules = new int[rows * columns];
            int row = 0;
            int column;
            for(; row < rows; row++)
            {
                column = 0;
                for(; column < columns; column++)
                {
                    modules[row * columns + column] = 0;
                }
            }
            int codeword = 1;
            row = 4;
            column = 0;
            // Each pass first tests the corner cases at the sweep's current start, then runs one
            // up-right diagonal and one down-left diagonal; the outer loop ends once both row and
            // column have passed the grid.
            do
            {
                if(row == rows && column == 0)
                {
                    PlaceCornerA(codeword++);
                }
                if(row == rows - 2 && column == 0 && columns % 4 != 0)
                {
                    PlaceCornerB(codeword++);
                }
                if(row == rows - 2 && column == 0 && columns % 8 == 4)
                {
                    PlaceCornerC(codeword++);
                }
                if(row == rows + 4 && column == 2 && columns % 8 == 0)
                {
                    PlaceCornerD(codeword++);
                }
                do
                {
                    // A Utah shape is placed only at an anchor inside the grid that no earlier
                    // shape or corner has claimed; anchors outside still advance the walk.
                    if(row < rows && column >= 0 && modules[row * columns + column] == 0)
                    {
                        PlaceUtah(row, column, codeword++);
                    }
                    row -= 2;
                    column += 2;
                }
                while(row >= 0 && column < columns);
                // Steps from where the up-right run exited to the start of the down-left run: one
                // row down and three columns right.
                row++;
                column += 3;
                do
                {
                    if(row >= 0 && column < columns && modules[row * columns + column] == 0)
                    {
                        PlaceUtah(row, column, codeword++);
                    }
                    row += 2;
                    column -= 2;
                }
                while(row < rows && column >= 0);
                // Moves to the start of the next up-right diagonal.
                row += 3;
                column++;
            }while(row < rows || column < columns);
            // If the bottom-right cell is still free after the sweep, it and the cell at row
            // rows-2, column columns-2 are set to 1, a value no codeword placement produces.
            if(modules[rows * columns - 1] == 0)
            {
                modules[rows * columns - 1] = 1;
                modules[rows * columns - columns - 2] = 1;
            }
            return modules;
        }
    }
}
