/*
 * Computes the module placement map for a Data Matrix area of n rows and m columns. Place sweeps
 * diagonals across the grid, dropping an eight-module pattern for each codeword, plus special
 * corner patterns where the sweep meets the edges. Each cell ends up as 10*codeword + bit, with
 * codewords counted from 1 and bits 1 to 8, so a value splits back with /10 and %10; 0 means not
 * yet placed. The fields n, m and grid are shared by all helpers and hold valid values only after
 * Place sets them.
 */
namespace MivaFen.Wpf
{
    internal class DataMatrixPlacement
    {
        private int n, m;

        int[] grid;

        internal DataMatrixPlacement()
        {
        }

        /// <summary>
        /// Coordinates that fall off the top or left edge wrap to the opposite edge with a shift:
        /// with n=12, (-1,3) becomes (11, 3+4-0) = (11,7).
        /// </summary>
        private void SetModule(int i, int j, int idx, int prev)
        {
            if (i < 0)
            {
                i = (int)(i + n);
                j = j + 4 - (this.n + 4) % 8;
            }
            if (j < 0)
            {
                j = (int)(j + m);
                i = i + 4 - (m + 4) % 8;
            }
            grid[i * m + j] = 10 * idx + prev;
        }

        /// <summary>
        /// Places one codeword's eight bits in a fixed shape around (i,j): bit 8 lands on (i,j)
        /// itself, and bit 1 two rows up and two columns left.
        /// </summary>
        private void PlaceUtah(int i, int j, int idx)
        {
            SetModule(i - 2, j - 2, idx, 1);
            SetModule(i - 2, j - 1, idx, 2);
            SetModule(i - 1, j - 2, idx, 3);
            SetModule(i - 1, j - 1, idx, 4);
            SetModule(i - 1, j, idx, 5);
            SetModule(i, j - 2, idx, 6);
            SetModule(i, j - 1, idx, 7);
            SetModule(i, j, idx, 8);
        }

        /// <summary>
        /// Place calls each corner method at a sweep position chosen by n and m. Corner2 needs m%4
        /// != 0 and Corner3 needs m%8 == 4, so those two never both run.
        /// </summary>
        private void PlaceCorner1(int idx)
        {
            SetModule(this.n - 1, 0, idx, 1);
            SetModule(this.n - 1, 1, idx, 2);
            SetModule(this.n - 1, 2, idx, 3);
            SetModule(0, m - 2, idx, 4);
            SetModule(0, m - 1, idx, 5);
            SetModule(1, m - 1, idx, 6);
            SetModule(2, m - 1, idx, 7);
            SetModule(3, m - 1, idx, 8);
        }

        private void PlaceCorner2(int idx)
        {
            SetModule(this.n - 3, 0, idx, 1);
            SetModule(this.n - 2, 0, idx, 2);
            SetModule(this.n - 1, 0, idx, 3);
            SetModule(0, m - 4, idx, 4);
            SetModule(0, m - 3, idx, 5);
            SetModule(0, m - 2, idx, 6);
            SetModule(0, m - 1, idx, 7);
            SetModule(1, m - 1, idx, 8);
        }

        private void PlaceCorner3(int idx)
        {
            SetModule(this.n - 3, 0, idx, 1);
            SetModule(this.n - 2, 0, idx, 2);
            SetModule(this.n - 1, 0, idx, 3);
            SetModule(0, m - 2, idx, 4);
            SetModule(0, m - 1, idx, 5);
            SetModule(1, m - 1, idx, 6);
            SetModule(2, m - 1, idx, 7);
            SetModule(3, m - 1, idx, 8);
        }

        private void PlaceCorner4(int idx)
        {
            SetModule(this.n - 1, 0, idx, 1);
            SetModule(this.n - 1, m - 1, idx, 2);
            SetModule(0, m - 3, idx, 3);
            SetModule(0, m - 2, idx, 4);
            SetModule(0, m - 1, idx, 5);
            SetModule(1, m - 3, idx, 6);
            SetModule(1, m - 2, idx, 7);
            SetModule(1, m - 1, idx, 8);
        }

        /// <summary>
        /// Returns a fresh row-major array of n*m entries. The sweep starts at row 4, column 0, and
        /// alternates an up-right pass with a down-left pass, each moving two rows and two columns
        /// per step and skipping cells already filled.
        /// </summary>
        internal int[] Place(int n, int m)
        {
            this.n = n;
            this.m = m;
            grid = new int[n * m];

            int i, j;
            for (i = 0; i < n; i++)
            {
                for (j = 0; j < m; j++)
                {
                    grid[i * m + j] = 0;
                }
            }

            int idx = 1;

            i = 4;
            j = 0;

            do
            {
                if (i == n && j == 0)
                {
                    PlaceCorner1(idx++);
                }

                if (i == n - 2 && j == 0 && m % 4 != 0)
                {
                    PlaceCorner2(idx++);
                }

                if (i == n - 2 && j == 0 && m % 8 == 4)
                {
                    PlaceCorner3(idx++);
                }

                if (i == n + 4 && j == 2 && m % 8 == 0)
                {
                    PlaceCorner4(idx++);
                }

                do
                {
                    // The bounds and zero checks skip positions outside the grid or already taken
                    // by a corner pattern.
                    if (i < n && j >= 0 && grid[i * m + j] == 0)
                    {
                        PlaceUtah(i, j, idx++);
                    }

                    i -= 2;
                    j += 2;
                } while (i >= 0 && j < m);

                // Moves from the end of the up-right pass to the start of the next down-left pass.
                ++i;
                j += 3;

                do
                {
                    if (i >= 0 && j < m && grid[i * m + j] == 0)
                    {
                        PlaceUtah(i, j, idx++);
                    }

                    i += 2;
                    j -= 2;
                } while (i < n && j >= 0);
                i += 3;
                ++j;
            } while (i < n || j < m);
            // If the sweep leaves the bottom-right cell empty, it and the cell at (n-2, m-2) are
            // set to 1. No codeword entry can have that value, since those are at least 11.
            if (grid[n * m - 1] == 0)
            {
                grid[n * m - 1] = 1;
                grid[n * m - m - 2] = 1;
            }

            return grid;
        }
    }
}
