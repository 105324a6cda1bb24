/*
 * Computes where each bit of each codeword sits in a rows-by-columns module grid, using the
 * diagonal zig-zag placement of 2-D matrix barcodes. RemoveStream clears the grid, then alternates
 * up-right and down-left diagonals. It calls PlaceCodeword for each eight-module block and a
 * corner helper at the special edge positions. Every cell ends up holding 10*codeword + bit, so 0
 * means still empty. PlaceModule wraps coordinates that fall off the top or left edge onto the
 * opposite side.
 */
namespace MivaFen.Xamarin.Android {
    internal class StreamSerializer {
        private int rowCount;
        private int columnCount;
        /// <summary>
        /// Row-major, one int per module, holding 10*codeword+bit (bit 1 to 8), or 1 for the filler
        /// cells.
        /// </summary>
        private int[] modules;

        internal StreamSerializer() {
        }

        /// <summary>
        /// Negative coordinates wrap. A negative row moves to the bottom, shifting the column by 4
        /// - ((rows+4) mod 8). A negative column moves to the right edge, with the matching row
        /// shift. For example, with 10 rows, row -1 becomes 9 and the column gains 4 - 6 = -2.
        /// </summary>
        private void PlaceModule(int row, int column, int codeword, int bit) {
            if (row < 0) {
                row = row + rowCount;
                column = column + 4 - ((rowCount + 4) % 8);
            }

            if (column < 0) {
                column = column + columnCount;
                row = row + 4 - ((columnCount + 4) % 8);
            }

            modules[(row * columnCount) + column] = (10 * codeword) + bit;
        }

        /// <summary>
        /// Bits 1 to 8 fill a block whose bottom-right cell is (row, column): two cells in the top
        /// row, then three in each of the two rows below.
        /// </summary>
        private void PlaceCodeword(int row, int column, int codeword) {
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
        /// The corner helpers place codewords whose block would be split across the grid edges.
        /// Each spreads the eight bits over the bottom-left and top-right corners in a fixed
        /// pattern.
        /// </summary>
        private void PlaceCornerA(int codeword) {
            PlaceModule(rowCount - 1, 0, codeword, 1);
            PlaceModule(rowCount - 1, 1, codeword, 2);
            PlaceModule(rowCount - 1, 2, codeword, 3);
            PlaceModule(0, columnCount - 2, codeword, 4);
            PlaceModule(0, columnCount - 1, codeword, 5);
            PlaceModule(1, columnCount - 1, codeword, 6);
            PlaceModule(2, columnCount - 1, codeword, 7);
            PlaceModule(3, columnCount - 1, codeword, 8);
        }

        private void PlaceCornerB(int codeword) {
            PlaceModule(rowCount - 3, 0, codeword, 1);
            PlaceModule(rowCount - 2, 0, codeword, 2);
            PlaceModule(rowCount - 1, 0, codeword, 3);
            PlaceModule(0, columnCount - 4, codeword, 4);
            PlaceModule(0, columnCount - 3, codeword, 5);
            PlaceModule(0, columnCount - 2, codeword, 6);
            PlaceModule(0, columnCount - 1, codeword, 7);
            PlaceModule(1, columnCount - 1, codeword, 8);
        }

        private void PlaceCornerC(int codeword) {
            PlaceModule(rowCount - 3, 0, codeword, 1);
            PlaceModule(rowCount - 2, 0, codeword, 2);
            PlaceModule(rowCount - 1, 0, codeword, 3);
            PlaceModule(0, columnCount - 2, codeword, 4);
            PlaceModule(0, columnCount - 1, codeword, 5);
            PlaceModule(1, columnCount - 1, codeword, 6);
            PlaceModule(2, columnCount - 1, codeword, 7);
            PlaceModule(3, columnCount - 1, codeword, 8);
        }

        private void PlaceCornerD(int codeword) {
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
        /// The result is row-major and rows*columns long. It is the same array held in modules
        /// until the next call replaces it.
        /// </summary>
        internal int[] RemoveStream(int rows, int columns) {
            rowCount = rows;
            columnCount = columns;
            modules = new int[rows * columns];

            // Zero marks an unfilled module, which the placement loops test before writing.
            for (int i = 0; i < rows; i++) {
                for (int j = 0; j < columns; j++) {
                    modules[(i * columns) + j] = 0;
                }
            }

            // Placement starts at row 4, column 0 with codeword 1. Each outer pass runs the corner
            // checks, then one up-right diagonal and one down-left diagonal.
            int codeword = 1;
            int row = 4;
            int column = 0;

            do {
                // Each corner pattern fires only for its grid shape: B when columns is not a
                // multiple of 4, C when columns mod 8 is 4, and D when columns mod 8 is 0 and the
                // sweep reaches row rows+4.
                if ((row == rows) && (column == 0)) {
                    PlaceCornerA(codeword);
                    codeword++;
                };

                if ((row == (rows - 2)) && (column == 0) && ((columns % 4) != 0)) {
                    PlaceCornerB(codeword);
                    codeword++;
                };

                if ((row == (rows - 2)) && (column == 0) && ((columns % 8) == 4)) {
                    PlaceCornerC(codeword);
                    codeword++;
                };

                if ((row == (rows + 4)) && (column == 2) && ((columns % 8) == 0)) {
                    PlaceCornerD(codeword);
                    codeword++;
                };

                do {
                    // Skips anchors that are off the grid or already filled, so corner cells are
                    // not overwritten. Only the anchor cell is tested.
                    if ((row < rows) && (column >= 0) && (modules[(row * columns) + column] == 0)) {
                        PlaceCodeword(row, column, codeword);
                        codeword++;
                    }

                    row -= 2;
                    column += 2;
                } while (row >= 0 && column < columns);

                // Step from the end of the up-right diagonal to the start of the down-left one:
                // one row down, three columns right.
                row++;
                column += 3;

                do {
                    if ((row >= 0) && (column < columns) && (modules[(row * columns) + column] == 0)) {
                        PlaceCodeword(row, column, codeword);
                        codeword++;
                    }

                    row += 2;
                    column -= 2;
                } while (row < rows && column >= 0);

                // Then three rows down and one column right to start the next up-right diagonal.
                row += 3;
                column++;
            } while (row < rows || column < columns);

            // If the bottom-right module is still empty, it and the cell at row rows-2, column
            // columns-2 are set to 1.
            if (modules[(rows * columns) - 1] == 0) {
                modules[(rows * columns) - 1] = 1;
                modules[(rows * columns) - columns - 2] = 1;
            }

            return modules;
        }
    }
}
