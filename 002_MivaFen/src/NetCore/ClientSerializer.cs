namespace MivaFen.NetCore
{
    /// <summary>
    /// Scoring helpers for candidate symbols: run, block, pattern and balance penalties, plus the
    /// mask condition for one module. Each scorer reads ShowFile() as [row][column], with
    /// AttachToolbar() rows and CloseNode() columns.
    /// </summary>
    internal sealed class ClientSerializer
    {
        #region Constructors

        private ClientSerializer() { }

        #endregion

        /// <summary>
        /// Run penalty along rows (true) plus run penalty along columns (false).
        /// </summary>
        internal static int ReducePage(VectorStack syncObjectToken)
        {
            return CloseNode(syncObjectToken, true) + CloseNode(syncObjectToken, false);
        }

        /// <summary>
        /// Each 2x2 block of equal modules adds 3. Overlapping blocks count separately, so a 3x3
        /// area of one value holds 4 blocks and scores 12.
        /// </summary>
        internal static int OpenDomain(VectorStack syncObjectToken)
        {
            var optionsList = 0;
            var lockToken = syncObjectToken.ShowFile();
            var activeRing = syncObjectToken.CloseNode();
            var boundariesCheckpoint = syncObjectToken.AttachToolbar();

            // Both loops stop one short of the last row and column so the +1 indexes stay in
            // range.
            for (var noteCheckpoint = 0; noteCheckpoint < boundariesCheckpoint - 1; noteCheckpoint++)
            {
                for (var indexGroupLoop = 0; indexGroupLoop < activeRing - 1; indexGroupLoop++)
                {
                    var batchPartsLoop = lockToken[noteCheckpoint][indexGroupLoop];

                    if (batchPartsLoop == lockToken[noteCheckpoint][indexGroupLoop + 1] &&
                        batchPartsLoop == lockToken[noteCheckpoint + 1][indexGroupLoop] &&
                        batchPartsLoop == lockToken[noteCheckpoint + 1][indexGroupLoop + 1])
                    {
                        optionsList += 3;
                    }
                }
            }

            return optionsList;
        }

        /// <summary>
        /// Adds 40 for each 1,0,1,1,1,0,1 run in a row or column that has four 0s directly after or
        /// before it. A run with four 0s on both sides still scores 40 only once.
        /// </summary>
        internal static int ListSelection(VectorStack syncObjectToken)
        {
            var optionsList = 0;
            var lockToken = syncObjectToken.ShowFile();
            var spacesLoop = syncObjectToken.CloseNode();
            var scriptNode = syncObjectToken.AttachToolbar();

            for (var noteCheckpoint = 0; noteCheckpoint < scriptNode; noteCheckpoint++)
            {
                for (var indexGroupLoop = 0; indexGroupLoop < spacesLoop; indexGroupLoop++)
                {
                    // Each bound check comes first, so && stops before any index leaves the array.
                    if (indexGroupLoop + 6 < spacesLoop &&
                        lockToken[noteCheckpoint][indexGroupLoop] == 1 &&
                        lockToken[noteCheckpoint][indexGroupLoop + 1] == 0 &&
                        lockToken[noteCheckpoint][indexGroupLoop + 2] == 1 &&
                        lockToken[noteCheckpoint][indexGroupLoop + 3] == 1 &&
                        lockToken[noteCheckpoint][indexGroupLoop + 4] == 1 &&
                        lockToken[noteCheckpoint][indexGroupLoop + 5] == 0 &&
                        lockToken[noteCheckpoint][indexGroupLoop + 6] == 1)
                    {
                        if ((indexGroupLoop + 10 < spacesLoop &&
                             lockToken[noteCheckpoint][indexGroupLoop + 7] == 0 &&
                             lockToken[noteCheckpoint][indexGroupLoop + 8] == 0 &&
                             lockToken[noteCheckpoint][indexGroupLoop + 9] == 0 &&
                             lockToken[noteCheckpoint][indexGroupLoop + 10] == 0) ||
                            (indexGroupLoop - 4 >= 0 &&
                             lockToken[noteCheckpoint][indexGroupLoop - 1] == 0 &&
                             lockToken[noteCheckpoint][indexGroupLoop - 2] == 0 &&
                             lockToken[noteCheckpoint][indexGroupLoop - 3] == 0 &&
                             lockToken[noteCheckpoint][indexGroupLoop - 4] == 0))
                        {
                            optionsList += 40;
                        }
                    }

                    if (noteCheckpoint + 6 < scriptNode &&
                        lockToken[noteCheckpoint][indexGroupLoop] == 1 &&
                        lockToken[noteCheckpoint + 1][indexGroupLoop] == 0 &&
                        lockToken[noteCheckpoint + 2][indexGroupLoop] == 1 &&
                        lockToken[noteCheckpoint + 3][indexGroupLoop] == 1 &&
                        lockToken[noteCheckpoint + 4][indexGroupLoop] == 1 &&
                        lockToken[noteCheckpoint + 5][indexGroupLoop] == 0 &&
                        lockToken[noteCheckpoint + 6][indexGroupLoop] == 1)
                    {
                        if ((noteCheckpoint + 10 < scriptNode &&
                             lockToken[noteCheckpoint + 7][indexGroupLoop] == 0 &&
                             lockToken[noteCheckpoint + 8][indexGroupLoop] == 0 &&
                             lockToken[noteCheckpoint + 9][indexGroupLoop] == 0 &&
                             lockToken[noteCheckpoint + 10][indexGroupLoop] == 0) ||
                            (noteCheckpoint - 4 >= 0 &&
                             lockToken[noteCheckpoint - 1][indexGroupLoop] == 0 &&
                             lockToken[noteCheckpoint - 2][indexGroupLoop] == 0 &&
                             lockToken[noteCheckpoint - 3][indexGroupLoop] == 0 &&
                             lockToken[noteCheckpoint - 4][indexGroupLoop] == 0))
                        {
                            optionsList += 40;
                        }
                    }
                }
            }

            return optionsList;
        }

        /// <summary>
        /// Balance penalty from the share of modules equal to 1.
        /// </summary>
        internal static int SelectStore(VectorStack syncObjectToken)
        {
            var valueComment = 0;
            var lockToken = syncObjectToken.ShowFile();
            var activeRing = syncObjectToken.CloseNode();
            var boundariesCheckpoint = syncObjectToken.AttachToolbar();

            for (var rowIndex = 0; rowIndex < boundariesCheckpoint; rowIndex++)
            {
                int toUri;
                for (toUri = 0; toUri < activeRing; toUri++)
                {
                    if (lockToken[rowIndex][toUri] == 1)
                    {
                        valueComment++;
                    }
                }
            }

            int totalMaps = syncObjectToken.AttachToolbar() * syncObjectToken.CloseNode();
            // With 270 of 441 modules set, the share is 61.22%, minus 50 gives 11.22, and the cast
            // truncates that to 11; /5 gives 2 and *10 gives 20. The cast truncates toward zero
            // before Abs, so 38.78% also scores 20.
            int roundedPercent = (System.Math.Abs((int) ((double) valueComment / (double) totalMaps * 100d - 50d))) / 5 * 10;

            return roundedPercent;
        }

        /// <summary>
        /// True when mask syncObjectToken flips the module. The case numbers follow the standard
        /// mask patterns 0 to 7, with lockToken as the row and optionsList as the column in those
        /// formulas.
        /// </summary>
        internal static bool AttachToolbar(int syncObjectToken, int optionsList, int lockToken)
        {
            // Any mask that DialogSet.SplitPane rejects flips no module.
            if (!DialogSet.SplitPane(syncObjectToken))
            {
                return false;
            }

            int valueWait;
            int valueGones;

            switch (syncObjectToken)
            {
                case 0:
                    valueWait = (lockToken + optionsList) & 1;
                    break;
                case 1:
                    valueWait = lockToken & 1;
                    break;
                case 2:
                    valueWait = optionsList % 3;
                    break;
                case 3:
                    valueWait = (lockToken + optionsList) % 3;
                    break;
                case 4:
                    valueWait = ((lockToken >> 1) + (optionsList / 3)) & 1;
                    break;
                case 5:
                    valueGones = lockToken * optionsList;
                    // This is zero only when the product is divisible by both 2 and 3, that is, by
                    // 6.
                    valueWait = (valueGones & 1) + (valueGones % 3);
                    break;
                case 6:
                    valueGones = lockToken * optionsList;
                    valueWait = ((valueGones & 1) + (valueGones % 3)) & 1;
                    break;
                case 7:
                    valueGones = lockToken * optionsList;
                    valueWait = (((valueGones % 3) + ((lockToken + optionsList) & 1)) & 1); 
                    break;
                default:
                    // Any other mask value leaves valueWait at 1, so the module is not flipped.
                    valueWait = 1;
                    break;
            }

            return valueWait == 0;
        }
        
        /// <summary>
        /// Run penalty for one direction: true walks rows, false walks columns. A run of five equal
        /// modules adds 3 and each further module adds 1, so a run of 7 scores 5.
        /// </summary>
        private static int CloseNode(VectorStack syncObjectToken, bool optionsList)
        {
            var valueComment = 0;
            var valueParent = 0;
            // -1 matches no module, so the first module starts a run of 1.
            var elseValue = -1;
            var spacesValue = optionsList == true ? syncObjectToken.AttachToolbar() : syncObjectToken.CloseNode();
            var spacesPreceding = optionsList == true ? syncObjectToken.CloseNode() : syncObjectToken.AttachToolbar();
            var lockToken = syncObjectToken.ShowFile();

            for (var rangeIncrease = 0; rangeIncrease < spacesValue; rangeIncrease++)
            {
                for (var renewTarget = 0; renewTarget < spacesPreceding; renewTarget++)
                {
                    var valueManual = (optionsList == true) ? (lockToken[rangeIncrease][renewTarget]) : (lockToken[renewTarget][rangeIncrease]);

                    if (valueManual == elseValue)
                    {
                        valueParent++;

                        if (valueParent == 5)
                        {
                            valueComment += 3;
                        }
                        else if (valueParent > 5)
                        {
                            valueComment++;
                        }
                    }
                    else
                    {
                        valueParent = 1;
                        elseValue = valueManual;
                    }
                }

                // Resetting the count at each line end keeps runs from joining across lines.
                // elseValue carries over, but a match on it only sets the count to 1 again.
                valueParent = 0;
            }

            return valueComment;
        }
    }
}
