/*
 * Computes where each bit of each codeword goes in a Data Matrix mapping matrix of the given rows
 * and columns. Place walks the matrix in diagonal sweeps, alternating up-right and down-left, and
 * at each free position stamps an eight-module shape for the next codeword. Four corner shapes
 * take over at fixed sweep positions that depend on the matrix size. Each placed module holds 10 *
 * codeword + bit, with codewords counted from 1 and bits 1 to 8, so 0 marks a module no shape has
 * filled. The size and module array live in fields, so an instance serves one Place call at a
 * time.
 */
namespace MivaFen.NetCore
{
    // Data Matrix ECC 200 symbol character placement

    internal class DataMatrixPlacement
    {
        /// <summary>
        /// Size of the current Place call; PlaceModule needs both to wrap coordinates.
        /// </summary>
        private int numRows;

        private int numCols;

        /// <summary>
        /// Row-major modules, index row * numCols + col.
        /// </summary>
        private int[] modules;
 
        internal DataMatrixPlacement()
        {
        }
 
        /// <summary>
        /// Coordinates above or left of the matrix wrap to the opposite edge with a shift: with 10
        /// rows, row -1 becomes row 9 and the column moves by 4 - (14 % 8) = -2.
        /// </summary>
        private void PlaceModule(int row, int col, int chr, int bit)
        {
            if (row < 0)
            {
                row = row + this.numRows;
                col = col + 4 - (this.numRows + 4) % 8;
            }

            if (col < 0)
            {
                col = col + this.numCols;
                row = row + 4 - (this.numCols + 4) % 8;
            }

            // Bit 3 of codeword 12 is stored as 123.
            this.modules[row * this.numCols + col] = 10 * chr + bit;
        }

        /// <summary>
        /// Bit 8 sits at (row, col): bits 1 and 2 go two rows up, bits 3 to 5 one row up, bits 6 to
        /// 8 on the row itself, each row ending at col.
        /// </summary>
        private void PlaceUtah(int row, int col, int chr)
        {
            this.PlaceModule(row - 2, col - 2, chr, 1);

            this.PlaceModule(row - 2, col - 1, chr, 2);

            this.PlaceModule(row - 1, col - 2, chr, 3);

            this.PlaceModule(row - 1, col - 1, chr, 4);

            this.PlaceModule(row - 1, col, chr, 5);

            this.PlaceModule(row, col - 2, chr, 6);

            this.PlaceModule(row, col - 1, chr, 7);

            this.PlaceModule(row, col, chr, 8);
        }

        /// <summary>
        /// Corner shapes split one codeword between the bottom-left and the top-right of the
        /// matrix; Place picks among them by the matrix size.
        /// </summary>
        private void PlaceCorner1(int chr)
        {
            this.PlaceModule(this.numRows - 1, 0, chr, 1);

            this.PlaceModule(this.numRows - 1, 1, chr, 2);

            this.PlaceModule(this.numRows - 1, 2, chr, 3);

            this.PlaceModule(0, numCols - 2, chr, 4);

            this.PlaceModule(0, numCols - 1, chr, 5);

            this.PlaceModule(1, numCols - 1, chr, 6);

            this.PlaceModule(2, numCols - 1, chr, 7);

            this.PlaceModule(3, numCols - 1, chr, 8);
        }

        private void PlaceCorner2(int chr)
        {
            this.PlaceModule(this.numRows - 3, 0, chr, 1);

            this.PlaceModule(this.numRows - 2, 0, chr, 2);

            this.PlaceModule(this.numRows - 1, 0, chr, 3);

            this.PlaceModule(0, numCols - 4, chr, 4);

            this.PlaceModule(0, numCols - 3, chr, 5);

            this.PlaceModule(0, numCols - 2, chr, 6);

            this.PlaceModule(0, numCols - 1, chr, 7);

            this.PlaceModule(1, numCols - 1, chr, 8);
        }

        private void PlaceCorner3(int chr)
        {
            this.PlaceModule(this.numRows - 3, 0, chr, 1);

            this.PlaceModule(this.numRows - 2, 0, chr, 2);

            this.PlaceModule(this.numRows - 1, 0, chr, 3);
            
            this.PlaceModule(0, numCols - 2, chr, 4);

            this.PlaceModule(0, numCols - 1, chr, 5);

            this.PlaceModule(1, numCols - 1, chr, 6);

            this.PlaceModule(2, numCols - 1, chr, 7);

            this.PlaceModule(3, numCols - 1, chr, 8);
        }

        private void PlaceCorner4(int chr)
        {
            this.PlaceModule(this.numRows - 1, 0, chr, 1);

            this.PlaceModule(this.numRows - 1, numCols - 1, chr, 2);

            this.PlaceModule(0, numCols - 3, chr, 3);

            this.PlaceModule(0, numCols - 2, chr, 4);

            this.PlaceModule(0, numCols - 1, chr, 5);

            this.PlaceModule(1, numCols - 3, chr, 6);

            this.PlaceModule(1, numCols - 2, chr, 7);

            this.PlaceModule(1, numCols - 1, chr, 8);
        }

        internal int[] Place(int rows, int cols)
        {
            this.numRows = rows;

            this.numCols = cols;

            this.modules = new int[rows * cols];

            for (int i = 0; i < rows; i++)
            {
                for (int j = 0; j < cols; j++)
                {
                    this.modules[i * cols + j] = 0;
                }
            }
             
            // index counts codewords from 1; x is the row and y the column, starting at row 4,
            // column 0.
            int index = 1;

            int x = 4;

            int y = 0;

            do
            { 
                // Corner shapes go in before a sweep at these start points: the first at row rows,
                // column 0; the second and third at row rows - 2, column 0, depending on cols
                // modulo 4 and 8; the fourth at row rows + 4, column 2 when cols is a multiple of
                // 8.
                if ((x == rows) && (y == 0))
                {
                    this.PlaceCorner1(index ++);
                }

                if ((x == rows - 2) && (y == 0) && (cols % 4 != 0))
                {
                    this.PlaceCorner2(index ++);
                }

                if ((x == rows - 2) && (y == 0) && (cols % 8 == 4))
                {
                    this.PlaceCorner3(index ++);
                }
 
                if ((x == rows + 4) && (y == 2) && (cols % 8 == 0))
                {
                    this.PlaceCorner4(index ++);
                }
 
                // Up-right sweep: a shape goes only where the position is inside the matrix and no
                // earlier shape or corner has taken it.
                do  
                {
                    if ((x < rows) && (y >= 0))
                    {
                        if (this.modules[x * cols + y] == 0)
                        {
                            this.PlaceUtah(x, y, index ++);
                        }
                    }

                    x -= 2;

                    y += 2;

                } while ((x >= 0) && (y < cols));
                
                // Steps to the start of the down-left sweep.
                x += 1;

                y += 3;

                do //Move along the diagonal below
                {
                    if ((x >= 0) && (y < cols))
                    {
                        if (this.modules[x * cols + y] == 0)
                        {
                            this.PlaceUtah(x, y, index ++);
                        }
                    }

                    x += 2;

                    y -= 2;
                 } while ((x < rows) && (y >= 0));
                
                // Steps to the next up-right sweep; the outer loop ends once both row and column
                // are past the matrix.
                x += 3;

                y += 1;
            } while ((x < rows) || (y < cols));

            // Bottom right corner condition
            if (this.modules[rows * cols - 1] == 0)
            {
                this.modules[rows * cols - 1] = 1;

                this.modules[rows * cols - cols - 2] = 1;
            }
            return this.modules;
        }
    }
}
