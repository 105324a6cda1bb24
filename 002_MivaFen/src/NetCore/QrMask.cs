namespace MivaFen.NetCore
{
    /// <summary>
    /// Scoring helpers for candidate symbols: run, block, pattern and balance penalties, plus the
    /// mask condition for one module. Each scorer reads ShowFile() as [row][column], with
    /// AttachToolbar() rows and CloseNode() columns.
    /// </summary>
    internal sealed class QrMask
    {
        #region Constructors

        private QrMask() { }

        #endregion

        /// <summary>
        /// Run penalty along rows (true) plus run penalty along columns (false).
        /// </summary>
        internal static int RunPenalty(ByteMatrix matrix)
        {
            return RunPenalty(matrix, true) + RunPenalty(matrix, false);
        }

        /// <summary>
        /// Each 2x2 block of equal modules adds 3. Overlapping blocks count separately, so a 3x3
        /// area of one value holds 4 blocks and scores 12.
        /// </summary>
        internal static int BlockPenalty(ByteMatrix matrix)
        {
            var penalty = 0;
            var array = matrix.GetArray();
            var width = matrix.GetWidth();
            var height = matrix.GetHeight();

            // Both loops stop one short of the last row and column so the +1 indexes stay in
            // range.
            for (var y = 0; y < height - 1; y++)
            {
                for (var x = 0; x < width - 1; x++)
                {
                    var value = array[y][x];

                    if (value == array[y][x + 1] &&
                        value == array[y + 1][x] &&
                        value == array[y + 1][x + 1])
                    {
                        penalty += 3;
                    }
                }
            }

            return penalty;
        }

        /// <summary>
        /// Adds 40 for each 1,0,1,1,1,0,1 run in a row or column that has four 0s directly after or
        /// before it. A run with four 0s on both sides still scores 40 only once.
        /// </summary>
        internal static int PatternPenalty(ByteMatrix matrix)
        {
            var penalty = 0;
            var array = matrix.GetArray();
            var width = matrix.GetWidth();
            var height = matrix.GetHeight();

            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    // Each bound check comes first, so && stops before any index leaves the array.
                    if (x + 6 < width &&
                        array[y][x] == 1 &&
                        array[y][x + 1] == 0 &&
                        array[y][x + 2] == 1 &&
                        array[y][x + 3] == 1 &&
                        array[y][x + 4] == 1 &&
                        array[y][x + 5] == 0 &&
                        array[y][x + 6] == 1)
                    {
                        if ((x + 10 < width &&
                             array[y][x + 7] == 0 &&
                             array[y][x + 8] == 0 &&
                             array[y][x + 9] == 0 &&
                             array[y][x + 10] == 0) ||
                            (x - 4 >= 0 &&
                             array[y][x - 1] == 0 &&
                             array[y][x - 2] == 0 &&
                             array[y][x - 3] == 0 &&
                             array[y][x - 4] == 0))
                        {
                            penalty += 40;
                        }
                    }

                    if (y + 6 < height &&
                        array[y][x] == 1 &&
                        array[y + 1][x] == 0 &&
                        array[y + 2][x] == 1 &&
                        array[y + 3][x] == 1 &&
                        array[y + 4][x] == 1 &&
                        array[y + 5][x] == 0 &&
                        array[y + 6][x] == 1)
                    {
                        if ((y + 10 < height &&
                             array[y + 7][x] == 0 &&
                             array[y + 8][x] == 0 &&
                             array[y + 9][x] == 0 &&
                             array[y + 10][x] == 0) ||
                            (y - 4 >= 0 &&
                             array[y - 1][x] == 0 &&
                             array[y - 2][x] == 0 &&
                             array[y - 3][x] == 0 &&
                             array[y - 4][x] == 0))
                        {
                            penalty += 40;
                        }
                    }
                }
            }

            return penalty;
        }

        /// <summary>
        /// Balance penalty from the share of modules equal to 1.
        /// </summary>
        internal static int BalancePenalty(ByteMatrix matrix)
        {
            var setCount = 0;
            var array = matrix.GetArray();
            var width = matrix.GetWidth();
            var height = matrix.GetHeight();

            for (var rowIndex = 0; rowIndex < height; rowIndex++)
            {
                int x;
                for (x = 0; x < width; x++)
                {
                    if (array[rowIndex][x] == 1)
                    {
                        setCount++;
                    }
                }
            }

            int total = matrix.GetHeight() * matrix.GetWidth();
            // With 270 of 441 modules set, the share is 61.22%, minus 50 gives 11.22, and the cast
            // truncates that to 11; /5 gives 2 and *10 gives 20. The cast truncates toward zero
            // before Abs, so 38.78% also scores 20.
            int roundedPercent = (System.Math.Abs((int) ((double) setCount / (double) total * 100d - 50d))) / 5 * 10;

            return roundedPercent;
        }

        /// <summary>
        /// True when the mask flips the module. The case numbers follow the standard
        /// mask patterns 0 to 7, with row as i and column as j in those
        /// formulas.
        /// </summary>
        internal static bool IsMasked(int mask, int column, int row)
        {
            // Any mask that QrCodeConstants.IsValidMaskPattern rejects flips no module.
            if (!QrCodeConstants.IsValidMaskPattern(mask))
            {
                return false;
            }

            int intermediate;
            int product;

            switch (mask)
            {
                case 0:
                    intermediate = (row + column) & 1;
                    break;
                case 1:
                    intermediate = row & 1;
                    break;
                case 2:
                    intermediate = column % 3;
                    break;
                case 3:
                    intermediate = (row + column) % 3;
                    break;
                case 4:
                    intermediate = ((row >> 1) + (column / 3)) & 1;
                    break;
                case 5:
                    product = row * column;
                    // This is zero only when the product is divisible by both 2 and 3, that is, by
                    // 6.
                    intermediate = (product & 1) + (product % 3);
                    break;
                case 6:
                    product = row * column;
                    intermediate = ((product & 1) + (product % 3)) & 1;
                    break;
                case 7:
                    product = row * column;
                    intermediate = (((product % 3) + ((row + column) & 1)) & 1); 
                    break;
                default:
                    // Any other mask value leaves intermediate at 1, so the module is not flipped.
                    intermediate = 1;
                    break;
            }

            return intermediate == 0;
        }
        
        /// <summary>
        /// Run penalty for one direction: true walks rows, false walks columns. A run of five equal
        /// modules adds 3 and each further module adds 1, so a run of 7 scores 5.
        /// </summary>
        private static int RunPenalty(ByteMatrix matrix, bool isHorizontal)
        {
            var penalty = 0;
            var runLength = 0;
            // -1 matches no module, so the first module starts a run of 1.
            var previous = -1;
            var lineCount = isHorizontal == true ? matrix.GetHeight() : matrix.GetWidth();
            var lineLength = isHorizontal == true ? matrix.GetWidth() : matrix.GetHeight();
            var array = matrix.GetArray();

            for (var i = 0; i < lineCount; i++)
            {
                for (var j = 0; j < lineLength; j++)
                {
                    var value = (isHorizontal == true) ? (array[i][j]) : (array[j][i]);

                    if (value == previous)
                    {
                        runLength++;

                        if (runLength == 5)
                        {
                            penalty += 3;
                        }
                        else if (runLength > 5)
                        {
                            penalty++;
                        }
                    }
                    else
                    {
                        runLength = 1;
                        previous = value;
                    }
                }

                // Resetting the count at each line end keeps runs from joining across lines.
                // previous carries over, but a match on it only sets the count to 1 again.
                runLength = 0;
            }

            return penalty;
        }
    }
}
