/*
 * Fills a row-major grid with codeword and bit labels by walking it in diagonal zigzag sweeps,
 * placing each codeword as an eight-module block and handling four special corner shapes.
 * UncheckNode sets the grid size that every helper reads, then drives the walk. PlaceCodeword and
 * the PlaceCorner methods each place eight modules through PlaceModule, which wraps positions that
 * fall off the top or left edge. A module value of zero means unplaced, and the sweeps rely on
 * this to skip modules already taken by a corner shape.
 */
namespace MivaFen.Mono
{
    // Places the codeword bits in the module grid of a matrix symbol.
    internal class ConnectionLayout
    {
        /// <summary>
        /// Grid dimensions set by UncheckNode; PlaceModule and the corner helpers read them, so
        /// they are only valid during or after that call.
        /// </summary>
        private int rowCount;
        private int columnCount;
        /// <summary>
        /// Row-major grid, index row * columnCount + column; holds 0 (unplaced), 1 (fixed filler)
        /// or codeword * 10 + bit.
        /// </summary>
        private int[] modules;

        internal ConnectionLayout() : base()
        {
        }

        /// <summary>
        /// Writes one label; a negative row or column is first wrapped to the opposite edge, with
        /// the other coordinate shifted to stay on the same diagonal path.
        /// </summary>
        private void PlaceModule(int row, int column, int codeword, int bit)
        {
            if (row < 0)
            {
                // Example with rowCount 10: (10 + 4) % 8 is 6, so row -1 becomes 9 and the column
                // moves by 4 - 6 = -2.
                row += this.rowCount;
                column = column + 4 - ((this.rowCount + 4) % 8);
            }

            // Runs after the row wrap, so a position negative in both coordinates is wrapped
            // twice.
            if (column < 0)
            {
                column += this.columnCount;
                row = row + 4 - ((this.columnCount + 4) % 8);
            }

            // Codeword 3, bit 5 is stored as 35; codewords start at 1, so labels are never 0 or 1.
            this.modules[row * this.columnCount + column] = (codeword * 10) + bit;
        }

        /// <summary>
        /// (row, column) is the module that takes bit 8; the other seven sit in the two rows above
        /// and the two columns to its left, in the shape used by the sweeps.
        /// </summary>
        private void PlaceCodeword(int row, int column, int codeword)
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
        /// The four corner helpers split one codeword between the bottom-left and top-right
        /// corners, where the regular eight-module shape does not fit.
        /// </summary>
        private void PlaceCornerA(int codeword)
        {
            PlaceModule(this.rowCount - 1, 0, codeword, 1);
            PlaceModule(this.rowCount - 1, 1, codeword, 2);
            PlaceModule(this.rowCount - 1, 2, codeword, 3);
            PlaceModule(0, columnCount - 2, codeword, 4);
            PlaceModule(0, columnCount - 1, codeword, 5);
            PlaceModule(1, columnCount - 1, codeword, 6);
            PlaceModule(2, columnCount - 1, codeword, 7);
            PlaceModule(3, columnCount - 1, codeword, 8);
        }

        private void PlaceCornerB(int codeword)
        {
            PlaceModule(this.rowCount - 3, 0, codeword, 1);
            PlaceModule(this.rowCount - 2, 0, codeword, 2);
            PlaceModule(this.rowCount - 1, 0, codeword, 3);
            PlaceModule(0, columnCount - 4, codeword, 4);
            PlaceModule(0, columnCount - 3, codeword, 5);
            PlaceModule(0, columnCount - 2, codeword, 6);
            PlaceModule(0, columnCount - 1, codeword, 7);
            PlaceModule(1, columnCount - 1, codeword, 8);
        }

        private void PlaceCornerC(int codeword)
        {
            PlaceModule(this.rowCount - 3, 0, codeword, 1);
            PlaceModule(this.rowCount - 2, 0, codeword, 2);
            PlaceModule(this.rowCount - 1, 0, codeword, 3);
            PlaceModule(0, columnCount - 2, codeword, 4);
            PlaceModule(0, columnCount - 1, codeword, 5);
            PlaceModule(1, columnCount - 1, codeword, 6);
            PlaceModule(2, columnCount - 1, codeword, 7);
            PlaceModule(3, columnCount - 1, codeword, 8);
        }

        private void PlaceCornerD(int codeword)
        {
            PlaceModule(this.rowCount - 1, 0, codeword, 1);
            PlaceModule(this.rowCount - 1, columnCount - 1, codeword, 2);
            PlaceModule(0, columnCount - 3, codeword, 3);
            PlaceModule(0, columnCount - 2, codeword, 4);
            PlaceModule(0, columnCount - 1, codeword, 5);
            PlaceModule(1, columnCount - 3, codeword, 6);
            PlaceModule(1, columnCount - 2, codeword, 7);
            PlaceModule(1, columnCount - 1, codeword, 8);
        }

        /// <summary>
        /// Returns the filled grid for the given size; each codeword gets the next number from 1
        /// upward in the order the walk reaches it.
        /// </summary>
        internal int[] UncheckNode(int rowCount, int columnCount)
        {
            this.rowCount = rowCount;
            this.columnCount = columnCount;

            this.modules = new int[rowCount * columnCount];

            // Zero marks an unplaced module; the sweep checks and the final corner test both rely
            // on it.
            for (int i = 0; i < rowCount; i++)
            {
                for (int j = 0; j < columnCount; j++)
                    this.modules[i * columnCount + j] = 0;
            }

            int currentOutline = 1;

            // The walk starts at row 4, column 0 and alternates an up-right sweep with a down-left
            // sweep.
            int row = 4;
            int col = 0;

            do
            {
                if (row == rowCount && col == 0)
                    PlaceCornerA(currentOutline++);

                // These two conditions never both hold, because columnCount % 8 == 4 implies
                // columnCount % 4 == 0.
                if (row == rowCount - 2 && col == 0 && (columnCount % 4) != 0)
                    PlaceCornerB(currentOutline++);

                if (row == rowCount - 2 && col == 0 && columnCount % 8 == 4)
                    PlaceCornerC(currentOutline++);

                if (row == rowCount + 4 && col == 2 && columnCount % 8 == 0)
                    PlaceCornerD(currentOutline++);

                // Up-right sweep in steps of two; positions below the grid or left of it are
                // skipped, as are modules a corner shape already took.
                do
                {
                    if (row < rowCount && col >= 0 && this.modules[row * columnCount + col] == 0)
                        PlaceCodeword(row, col, currentOutline++);

                    row -= 2;
                    col += 2;

                }
                while (row >= 0 && col < columnCount);


                //go to next pixel
                row += 1;
                col += 3;

                // Down-left sweep mirrors the one above, with bounds checked against the opposite
                // edges.
                do
                {
                    if (row >= 0 && col < columnCount && this.modules[row * columnCount + col] == 0)
                        PlaceCodeword(row, col, currentOutline++);

                    row += 2;
                    col -= 2;
                }
                while (row < rowCount && col >= 0);

                //go to next pixel
                row += 3;
                col += 1;
            }
            while (row < rowCount || col < columnCount);

            // If the walk left the bottom-right module empty, it and the module at (rowCount - 2,
            // columnCount - 2) are marked 1 so no module stays 0.
            if (this.modules[rowCount * columnCount - 1] == 0)
            {
                this.modules[rowCount * columnCount - 1] = 1;
                this.modules[rowCount * columnCount - columnCount - 2] = 1;
            }

            return this.modules;
        }
    }
}
