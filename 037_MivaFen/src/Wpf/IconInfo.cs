/*
 * Computes where each codeword bit sits in a rowCount by columnCount grid of data modules,
 * following the Data Matrix diagonal placement pattern. SelectAssistant is the only non-private
 * member: it stores the grid size in the fields, allocates placement, then walks the grid in
 * alternating diagonal sweeps. Those sweeps drop an eight-module shape for each codeword and a
 * special corner shape at set points. PlaceUtah and the corner methods all write through
 * PlaceModule, which wraps off-grid positions back inside. Each filled cell holds 10 * codeword
 * number + bit number (1 to 8), and 0 means still empty.
 */
namespace MivaFen.Wpf
{
    class IconInfo
    {
        private int rowCount;

        private int columnCount;

        private int[] placement;

        internal IconInfo()
        {
        }

        /// <summary>
        /// A negative row wraps to the bottom and shifts the column by 4 - (rowCount + 4) % 8; with
        /// rowCount 10, (-1, 3) becomes (9, 1). A negative column wraps the same way, shifting the
        /// row.
        /// </summary>
        private void PlaceModule(int row, int column, int character, int bit)
        {
            if (row < 0)
            {
                row += this.rowCount;
                column = column + 4 - (this.rowCount + 4) % 8;
            }
            if (column < 0)
            {
                column += this.columnCount;
                row = row + 4 - (this.columnCount + 4) % 8;
            }
            this.placement[row * this.columnCount + column] = 10 * character + bit;
        }

        /// <summary>
        /// Places one codeword as an eight-module block whose bit 8 lands on (row, column) and
        /// whose bit 1 sits two rows up and two columns left; modules that fall off the grid are
        /// wrapped by PlaceModule.
        /// </summary>
        private void PlaceUtah(int row, int column, int character)
        {
            PlaceModule(row - 2, column - 2, character, 1);
            PlaceModule(row - 2, column - 1, character, 2);
            PlaceModule(row - 1, column - 2, character, 3);
            PlaceModule(row - 1, column - 1, character, 4);
            PlaceModule(row - 1, column, character, 5);
            PlaceModule(row, column - 2, character, 6);
            PlaceModule(row, column - 1, character, 7);
            PlaceModule(row, column, character, 8);
        }

        private void PlaceCorner1(int character)
        {
            PlaceModule(this.rowCount - 1, 0, character, 1);
            PlaceModule(this.rowCount - 1, 1, character, 2);
            PlaceModule(this.rowCount - 1, 2, character, 3);
            PlaceModule(0, columnCount - 2, character, 4);
            PlaceModule(0, columnCount - 1, character, 5);
            PlaceModule(1, columnCount - 1, character, 6);
            PlaceModule(2, columnCount - 1, character, 7);
            PlaceModule(3, columnCount - 1, character, 8);
        }

        private void PlaceCorner2(int character)
        {
            PlaceModule(this.rowCount - 3, 0, character, 1);
            PlaceModule(this.rowCount - 2, 0, character, 2);
            PlaceModule(this.rowCount - 1, 0, character, 3);
            PlaceModule(0, columnCount - 4, character, 4);
            PlaceModule(0, columnCount - 3, character, 5);
            PlaceModule(0, columnCount - 2, character, 6);
            PlaceModule(0, columnCount - 1, character, 7);
            PlaceModule(1, columnCount - 1, character, 8);
        }

        private void PlaceCorner3(int character)
        {
            PlaceModule(this.rowCount - 3, 0, character, 1);
            PlaceModule(this.rowCount - 2, 0, character, 2);
            PlaceModule(this.rowCount - 1, 0, character, 3);
            PlaceModule(0, columnCount - 2, character, 4);
            PlaceModule(0, columnCount - 1, character, 5);
            PlaceModule(1, columnCount - 1, character, 6);
            PlaceModule(2, columnCount - 1, character, 7);
            PlaceModule(3, columnCount - 1, character, 8);
        }

        private void PlaceCorner4(int character)
        {
            PlaceModule(this.rowCount - 1, 0, character, 1);
            PlaceModule(this.rowCount - 1, columnCount - 1, character, 2);
            PlaceModule(0, columnCount - 3, character, 3);
            PlaceModule(0, columnCount - 2, character, 4);
            PlaceModule(0, columnCount - 1, character, 5);
            PlaceModule(1, columnCount - 3, character, 6);
            PlaceModule(1, columnCount - 2, character, 7);
            PlaceModule(1, columnCount - 1, character, 8);
        }

        internal int[] SelectAssistant(int rowCount, int columnCount)
        {
            this.rowCount = rowCount;
            this.columnCount = columnCount;
            // A fresh array is 0 everywhere, which the sweeps read as an unfilled cell.
            placement = new int[rowCount * columnCount];
            int i = 0;
            int j;
            for (; i < rowCount; i++)
            {
                j = 0;
                for (; j < columnCount; j++)
                {
                    placement[i * columnCount + j] = 0;
                }
                continue;
            }
            int num = 1;
            i = 4;
            j = 0;
            // The first pass starts at row 4, column 0; a corner shape is placed only when a pass
            // starts exactly at that corner's row and column and the column count meets its test.
            do
            {
                if (i == rowCount && j == 0)
                {
                    PlaceCorner1(num++);
                }
                if (i == rowCount - 2 && j == 0 && columnCount % 4 != 0)
                {
                    PlaceCorner2(num++);
                }
                if (i == rowCount - 2 && j == 0 && columnCount % 8 == 4)
                {
                    PlaceCorner3(num++);
                }
                if (i == rowCount + 4 && j == 2 && columnCount % 8 == 0)
                {
                    PlaceCorner4(num++);
                }
                // Up-right sweep: steps two rows up and two columns right, placing a codeword only
                // where the anchor cell is inside the grid and still 0, so cells already taken by
                // corners or wrapped modules are skipped.
                do
                {
                    if (i < rowCount && j >= 0 && placement[i * columnCount + j] == 0)
                    {
                        PlaceUtah(i, j, num++);
                    }
                    i -= 2;
                    j += 2;
                }
                while (i >= 0 && j < columnCount);
                i++;
                j += 3;
                // Down-left sweep, the mirror of the one above, begun after shifting one row down
                // and three columns right.
                do
                {
                    if (i >= 0 && j < columnCount && placement[i * columnCount + j] == 0)
                    {
                        PlaceUtah(i, j, num++);
                    }
                    i += 2;
                    j -= 2;
                }
                while (i < rowCount && j >= 0);
                i += 3;
                j++;
            }
            while (i < rowCount || j < columnCount);
            // If the sweeps leave the bottom-right cell empty, it and the cell one row up and two
            // columns left are set to 1. No codeword bit yields that value, since numbering starts
            // at 1 and bit values are at least 11.
            if (placement[rowCount * columnCount - 1] == 0)
            {
                placement[rowCount * columnCount - 1] = 1;
                placement[rowCount * columnCount - columnCount - 2] = 1;
            }
            return placement;
        }
    }
}
