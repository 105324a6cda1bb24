/*
 * Decodes CCITT fax-compressed bilevel data into rows of packed bits, using 1D, Group 3 or Group 4
 * coding as chosen by messagePosition. InsertConnection walks the rows, switching input buffer per
 * strip and resetting state through UncheckSolution and CleanTreeNode; FormatMethod sends each row
 * to a 1D or 2D decoder. The decoders pull codes from a bit accumulator fed one translated byte at
 * a time, look them up in flattened code tables, and record the row as alternating run lengths in
 * userDataCache. ListPartition paints those runs into output bytes, and 2D decoders swap the
 * current and reference run areas after each row.
 */
namespace MivaFen.Win
{
    #region ToolboxOptions (type)

    internal partial class ToolboxOptions
    {
        #region PaneOptions (type)

        /// <summary>
        /// One decoded table entry. reasonSet is the kind of code tested by the decoders' switches,
        /// wrapperSet is the number of bits the code occupies, and queryID is its value: a run
        /// length, or the amount added or subtracted in LoadConnection's codes 4 and 5.
        /// </summary>
        private struct PaneOptions
        {
            internal PaneOptions(byte reasonSet, byte wrapperSet, int queryID)
            {
                this.reasonSet = reasonSet;
                this.wrapperSet = wrapperSet;
                this.queryID = queryID;
            }

            /// <summary>
            /// Tables are flat int arrays with three values per entry, so entry k starts at index
            /// 3k; entry 5, for example, reads indices 15, 16 and 17. The first two values are
            /// narrowed to byte.
            /// </summary>
            internal static ToolboxOptions.PaneOptions CloneStore(int[] reasonSet, int wrapperSet)
            {
                var tableIndex = wrapperSet * 3;
                return new ToolboxOptions.PaneOptions((byte)reasonSet[tableIndex], (byte)reasonSet[tableIndex + 1], reasonSet[tableIndex + 2]);
            }

            internal byte reasonSet;

            internal byte wrapperSet;

            internal int queryID;
        }

        #endregion

        #region AssemblyType (type)

        private enum AssemblyType
        {
            reasonSet,
            wrapperSet,
            queryID,
            containerHeader
        }

        #endregion

        #region InsertConnection (method)

        /// <summary>
        /// Decodes every row into one PdfBlockStream. Each iteration decodes dataPosition bytes,
        /// one row, into a reused buffer and appends it. The row number divided by queryID picks
        /// the input buffer from containerHeader; with queryID 8, rows 0 to 7 use buffer 0 and row
        /// 8 moves to buffer 1. A queryID of 0 keeps every row on buffer 0.
        /// </summary>
        internal MivaFen.Core.PdfBlockStream InsertConnection()
        {
            var result = new MivaFen.Core.PdfBlockStream();

            var decodedTile = new byte[this.dataPosition];
            var lastIndex = -1;
            for (var tile = 0; tile < this.wrapperSet; tile++)
            {
                // When the buffer changes, the read position, input length, run buffers and bit
                // state are all reset, so the decoder never carries bits from one strip into the
                // next.
                var index = this.queryID != 0 ? tile / this.queryID : 0;
                if (index != lastIndex)
                {
                    this.optionsHandle = this.containerHeader[index];
                    this.sessionInstance = 0;
                    this.windowHeader = this.optionsHandle.Length;
                    this.UncheckSolution();
                    var clear = this.CleanTreeNode(0);
                    lastIndex = index;
                }

                this.FormatMethod(decodedTile, 0, this.dataPosition, 0);

                result.Write(decodedTile, 0, this.dataPosition);
            }

            return result;
        }

        #endregion

        #region BatchBuildMemory (method)

        /// <summary>
        /// Rebuilds the run buffers for the current width and compression. Returns false when the
        /// width is zero or the buffer would exceed int range.
        /// </summary>
        internal bool BatchBuildMemory()
        {
            return this.UncheckSolution();
        }

        #endregion

        #region CleanTreeNode (method)

        /// <summary>
        /// Resets the per-strip state. It empties the bit accumulator, clears handlerHeader (which
        /// records that a 0x0c code was already read, so DeletePane skips its search), picks the
        /// byte translation table and zeroes the row counter nextReason. For 2D modes the reference
        /// line becomes one run spanning the full width followed by a zero run, so the first coded
        /// row is decoded against a line with no colour changes.
        /// </summary>
        internal bool CleanTreeNode(short reasonSet)
        {
            this.managerSet = 0;
            this.lastFont = 0;

            this.handlerHeader = 0;
            // reasonID is used when valuesSet is 1 and lockPosition otherwise; every input byte
            // later passes through the chosen table.
            this.messageMap = this.valuesSet == 1 ? reasonID : lockPosition;
            if (this.lastNode >= 0)
            {
                this.userDataCache[this.lastNode] = this.reasonSet;
                this.userDataCache[this.lastNode + 1] = 0;
            }
            this.nextReason = 0;

            return true;
        }

        #endregion

        #region FormatMethod (method)

        /// <summary>
        /// Dispatches on messagePosition. CCITT1D goes to OpenTextFile with byte alignment after
        /// each row (colorToken), Group3Fax goes to UpdateMenu and Group4Fax goes to FreeTemplate.
        /// Any other compression returns false and writes nothing.
        /// </summary>
        internal bool FormatMethod(byte[] reasonSet, int wrapperSet, int queryID, short containerHeader)
        {
            switch (this.messagePosition)
            {
                case MivaFen.Imaging.Tiff.TiffCompression.CCITT1D:
                    this.colorToken = true;
                    return this.OpenTextFile(reasonSet, wrapperSet, queryID);

                case MivaFen.Imaging.Tiff.TiffCompression.Group3Fax:
                    return this.UpdateMenu(reasonSet, wrapperSet, queryID);

                case MivaFen.Imaging.Tiff.TiffCompression.Group4Fax:
                    return this.FreeTemplate(reasonSet, wrapperSet, queryID);

                default:
                    return false;
            }
        }

        #endregion

        #region DeployReference (method)

        /// <summary>
        /// Forwards to FormatMethod unchanged.
        /// </summary>
        internal bool DeployReference(byte[] reasonSet, int wrapperSet, int queryID, short containerHeader)
        {
            return this.FormatMethod(reasonSet, wrapperSet, queryID, containerHeader);
        }

        #endregion

        #region DeleteAddin (method)

        /// <summary>
        /// Forwards to FormatMethod unchanged.
        /// </summary>
        internal bool DeleteAddin(byte[] reasonSet, int wrapperSet, int queryID, short containerHeader)
        {
            return this.FormatMethod(reasonSet, wrapperSet, queryID, containerHeader);
        }

        #endregion

        #region ShowProject (method)

        /// <summary>
        /// Moves the reference position (the argument) forward along the reference line two runs at
        /// a time, which keeps its colour parity, until it is past the current column reasonCount
        /// or reaches the row width. It does not move while the current row has no runs yet, that
        /// is, while valuesMap still equals previousGenerator. Example: position 10, column 30,
        /// next reference runs 15 and 20 give one step to 45, which stops the loop.
        /// </summary>
        private void ShowProject(ref int reasonSet)
        {
            if (this.valuesMap != this.previousGenerator)
            {
                while (reasonSet <= this.reasonCount && reasonSet < this.reasonSet)
                {
                    reasonSet = reasonSet + (this.userDataCache[this.activeQuery] + this.userDataCache[this.activeQuery + 1]);
                    this.activeQuery += 2;
                }
            }
        }

        #endregion

        #region PublishEditor (method)

        /// <summary>
        /// Swaps two ints; the 2D decoders use it to exchange the current and reference run areas
        /// after each row.
        /// </summary>
        private static void PublishEditor(ref int reasonSet, ref int wrapperSet)
        {
            var tempRunEnd = reasonSet;
            reasonSet = wrapperSet;
            wrapperSet = tempRunEnd;
        }

        #endregion

        #region InsertBuilder (method)

        /// <summary>
        /// True when an index is a multiple of 4; ListPartition uses it to align its bulk byte
        /// fills.
        /// </summary>
        private static bool InsertBuilder(int reasonSet)
        {
            return (reasonSet % 4) == 0;
        }

        #endregion

        #region EditBitmap (method)

        private static bool EditBitmap(int reasonSet)
        {
            return (reasonSet % 2) == 0;
        }

        #endregion

        #region TestNetwork (method)

        /// <summary>
        /// Writes the value into count bytes starting at index and advances index by count. Counts
        /// outside 1 to 7 write nothing and leave index unchanged, so longer spans must be split by
        /// the caller, as ListPartition does.
        /// </summary>
        private static void TestNetwork(int reasonSet, byte[] wrapperSet, ref int queryID, byte containerHeader)
        {
            if (0 < reasonSet && reasonSet <= 7)
            {
                for (var i = reasonSet; i > 0; i--)
                {
                    wrapperSet[queryID + i - 1] = containerHeader;
                }
                queryID += reasonSet;
            }
        }

        #endregion

        #region ListPartition (method)

        /// <summary>
        /// Paints runs into bytes starting at byte wrapperSet. Runs from index containerHeader up
        /// to valuesSet alternate: the first of each pair clears bits and the second sets them,
        /// filling each byte from its most significant bit. An odd count gets a zero run written
        /// into the array, so runs always come in pairs. Each run is clamped to end at or before
        /// dataPosition bits; the unsigned compares also catch negative lengths, e.g. -1 becomes
        /// 4294967295 and is clamped to dataPosition - bitOffset.
        /// </summary>
        private static void ListPartition(byte[] reasonSet, int wrapperSet, int[] queryID, int containerHeader, int valuesSet, int dataPosition)
        {
            if (((valuesSet - containerHeader) & 0x01) != 0)
            {
                queryID[valuesSet] = 0;
                valuesSet++;
            }

            var bitOffset = 0;
            for (; containerHeader < valuesSet; containerHeader += 2)
            {
                var bitLength = queryID[containerHeader];
                if (((uint)(bitOffset + bitLength) > (uint)dataPosition) || ((uint)bitLength > (uint)dataPosition))
                {
                    queryID[containerHeader] = dataPosition - bitOffset;
                    bitLength = queryID[containerHeader];
                }

                if (bitLength != 0)
                {
                    // A run that fits in the current byte takes one mask below. A longer run
                    // clears the rest of the current byte, then whole bytes, then the leading bits
                    // of the last byte. Example: bitOffset 5, length 10: 0xF8 keeps the first five
                    // bits, 7 bits remain, there is no whole byte, and 0xFF >> 7 = 0x01 clears the
                    // top seven bits of the next byte.
                    var index = wrapperSet + (bitOffset >> 3);
                    var hasherState = bitOffset & 0x07;
                    if (bitLength > (8 - hasherState))
                    {
                        if (hasherState != 0)
                        {
                            reasonSet[index] &= (byte)(0xff << (8 - hasherState));
                            index++;
                            bitLength -= 8 - hasherState;
                        }

                        var byteLength = bitLength >> 3;
                        if (byteLength != 0)
                        {
                            // Spans of 8 or more whole bytes are advanced byte by byte to a
                            // 4-aligned index and then filled in groups of four. The remainder,
                            // under 4 bytes, and any span under 8 go to TestNetwork, which handles
                            // at most 7.
                            if ((byteLength / 4) > 1)
                            {
                                while (byteLength != 0 && !InsertBuilder(index))
                                {
                                    reasonSet[index] = 0x00;
                                    index++;
                                    byteLength--;
                                }

                                var bodyLength = byteLength - (byteLength % 4);
                                byteLength -= bodyLength;
                                var end = bodyLength + index;
                                while (index < end)
                                {
                                    reasonSet[index] = 0x00;
                                    index++;
                                }
                            }

                            TestNetwork(byteLength, reasonSet, ref index, 0x00);

                            bitLength &= 0x07;
                        }

                        if (bitLength != 0)
                        {
                            reasonSet[index] &= (byte)(0xff >> bitLength);
                        }
                    }
                    else
                    {
                        // For a run inside one byte, the filterPosition mask for bitLength bits is
                        // shifted right by the bit position and inverted, so only those bits are
                        // cleared.
                        reasonSet[index] &= unchecked((byte)~(filterPosition[bitLength] >> hasherState));
                    }

                    // The position advances by the stored, possibly clamped, length, not by the
                    // local count that was reduced while painting.
                    bitOffset += queryID[containerHeader];
                }

                // Second run of the pair: the same steps, but bits are set to 1.
                bitLength = queryID[containerHeader + 1];
                if (((uint)(bitOffset + bitLength) > (uint)dataPosition) || ((uint)bitLength > (uint)dataPosition))
                {
                    queryID[containerHeader + 1] = dataPosition - bitOffset;
                    bitLength = queryID[containerHeader + 1];
                }

                if (bitLength != 0)
                {
                    var index = wrapperSet + (bitOffset >> 3);
                    var hasherState = bitOffset & 0x07;
                    if (bitLength > (8 - hasherState))
                    {
                        if (hasherState != 0)
                        {
                            reasonSet[index] |= (byte)(0xff >> hasherState);
                            index++;
                            bitLength -= 8 - hasherState;
                        }

                        var byteLength = bitLength >> 3;
                        if (byteLength != 0)
                        {
                            if ((byteLength / 4) > 1)
                            {
                                while (byteLength != 0 && !InsertBuilder(index))
                                {
                                    reasonSet[index] = 0xff;
                                    index++;
                                    byteLength--;
                                }

                                var bodyLength = byteLength - (byteLength % 4);
                                byteLength -= bodyLength;
                                var end = bodyLength + index;
                                while (index < end)
                                {
                                    reasonSet[index] = 0xff;
                                    index++;
                                }
                            }

                            TestNetwork(byteLength, reasonSet, ref index, unchecked((byte)0xff));

                            bitLength &= 0x07;
                        }

                        if (bitLength != 0)
                        {
                            // Narrowed to a byte, 0xFF00 >> bitLength keeps the top bitLength
                            // bits; e.g. 3 gives 0x1FE0, byte 0xE0, which sets the three leading
                            // bits.
                            reasonSet[index] |= (byte)(0xff00 >> bitLength);
                        }
                    }
                    else
                    {
                        reasonSet[index] |= (byte)(filterPosition[bitLength] >> hasherState);
                    }

                    bitOffset += queryID[containerHeader + 1];
                }
            }
        }

        #endregion

        #region AddAction (method)

        /// <summary>
        /// True once every byte of the current input buffer has been read.
        /// </summary>
        private bool AddAction()
        {
            return this.sessionInstance >= this.windowHeader;
        }

        #endregion

        #region HideCommand (method)

        /// <summary>
        /// Peeks the low n bits of the accumulator without consuming them. Bits are consumed from
        /// the low end, so for n = 7 the result is 0 to 127.
        /// </summary>
        private int HideCommand(int reasonSet)
        {
            return this.lastFont & ((1 << reasonSet) - 1);
        }

        #endregion

        #region RebuildImage (method)

        /// <summary>
        /// Consumes n bits by lowering the count and shifting them out of the low end.
        /// </summary>
        private void RebuildImage(int reasonSet)
        {
            this.managerSet -= reasonSet;
            this.lastFont >>= reasonSet;
        }

        #endregion

        #region ConnectClient (method)

        /// <summary>
        /// Tries to make n bits available but adds at most one byte, so it only covers n of 8 or
        /// less. Each new byte is translated through messageMap and placed above the bits already
        /// held. When the input is exhausted it returns false only if no bits remain; otherwise it
        /// claims n bits and the missing high bits read as zeros.
        /// </summary>
        private bool ConnectClient(int reasonSet)
        {
            if (this.managerSet < reasonSet)
            {
                if (this.AddAction())
                {
                    if (this.managerSet == 0)
                    {
                        return false;
                    }

                    this.managerSet = reasonSet;
                }
                else
                {
                    this.lastFont |= (this.messageMap[this.optionsHandle[this.sessionInstance]] << this.managerSet);
                    this.sessionInstance++;
                    this.managerSet += 8;
                }
            }

            return true;
        }

        #endregion

        #region DisconnectTemplate (method)

        /// <summary>
        /// Same as ConnectClient, but it may add a second byte, so up to 16 bits can be guaranteed;
        /// callers ask for 11, 12 or 13. Example: with 3 bits held and 12 wanted, one byte gives
        /// 11, still short, so a second byte gives 19.
        /// </summary>
        private bool DisconnectTemplate(int reasonSet)
        {
            if (this.managerSet < reasonSet)
            {
                if (this.AddAction())
                {
                    if (this.managerSet == 0)
                    {
                        return false;
                    }

                    this.managerSet = reasonSet;
                }
                else
                {
                    this.lastFont |= (this.messageMap[this.optionsHandle[this.sessionInstance]] << this.managerSet);
                    this.sessionInstance++;
                    this.managerSet += 8;
                    if (this.managerSet < reasonSet)
                    {
                        if (this.AddAction())
                        {
                            this.managerSet = reasonSet;
                        }
                        else
                        {
                            this.lastFont |= (this.messageMap[this.optionsHandle[this.sessionInstance]] << this.managerSet);
                            this.sessionInstance++;
                            this.managerSet += 8;
                        }
                    }
                }
            }

            return true;
        }

        #endregion

        #region HidePartition (method)

        /// <summary>
        /// Reads one mode code. It peeks n bits, takes the keywordsLength entry at that index and
        /// consumes only that entry's own bit count, leaving the rest for the next code. The table
        /// therefore needs 2^n entries: 128 for the 7 bits LoadConnection uses, or 384 ints.
        /// Returns false with a default entry when no bits remain.
        /// </summary>
        private bool HidePartition(out PaneOptions reasonSet, int wrapperSet)
        {
            if (!this.ConnectClient(wrapperSet))
            {
                reasonSet = default(ToolboxOptions.PaneOptions);
                return false;
            }

            reasonSet = PaneOptions.CloneStore(keywordsLength, this.HideCommand(wrapperSet));
            this.RebuildImage(reasonSet.wrapperSet);

            return true;
        }

        #endregion

        #region HideStore (method)

        /// <summary>
        /// Reads one run-length code the same way. It uses previousMessage when queryID is true and
        /// filterHeader otherwise; callers pass 13 bits with previousMessage and 12 with
        /// filterHeader.
        /// </summary>
        private bool HideStore(out PaneOptions reasonSet, int wrapperSet, bool queryID)
        {
            if (!this.DisconnectTemplate(wrapperSet))
            {
                reasonSet = default(ToolboxOptions.PaneOptions);
                return false;
            }

            if (queryID)
            {
                reasonSet = PaneOptions.CloneStore(previousMessage, this.HideCommand(wrapperSet));
            }
            else
            {
                reasonSet = PaneOptions.CloneStore(filterHeader, this.HideCommand(wrapperSet));
            }

            this.RebuildImage(reasonSet.wrapperSet);

            return true;
        }

        #endregion

        #region DeletePane (method)

        /// <summary>
        /// Synchronises on a line-end pattern. Unless handlerHeader is set, it first slides one bit
        /// at a time until 11 zero bits are in view. In either case it then drops zero bytes whole,
        /// then zero bits one at a time, and finally the first 1 bit, and clears handlerHeader.
        /// Returns false if the input runs out first.
        /// </summary>
        private bool DeletePane()
        {
            if (this.handlerHeader == 0)
            {
                do
                {
                    if (!this.DisconnectTemplate(11))
                    {
                        return false;
                    }

                    if (this.HideCommand(11) == 0)
                    {
                        break;
                    }

                    this.RebuildImage(1);
                }
                while (true);
            }

            while (true)
            {
                if (!this.ConnectClient(8))
                {
                    return false;
                }

                if (this.HideCommand(8) != 0)
                {
                    break;
                }

                this.RebuildImage(8);
            }

            while (this.HideCommand(1) == 0)
            {
                this.RebuildImage(1);
            }

            this.RebuildImage(1);
            this.handlerHeader = 0;

            return true;
        }

        #endregion

        #region UncheckSolution (method)

        /// <summary>
        /// Allocates the run buffer for the row width. The width is rounded up to a multiple of 32,
        /// e.g. 100 gives 128 and 1728 stays 1728. For Group 3 and Group 4 it is doubled to hold a
        /// current line and a reference line, and the array is twice that size again. Returns
        /// false, leaving userDataCache null, when the size rounds to zero or would pass
        /// int.MaxValue.
        /// </summary>
        private bool UncheckSolution()
        {
            var isG3orG4 = (this.messagePosition == MivaFen.Imaging.Tiff.TiffCompression.Group3Fax) || (this.messagePosition == MivaFen.Imaging.Tiff.TiffCompression.Group4Fax);
            userDataCache = null;

            // ensure that allocated buffer size does not overflow 2^31 - 1
            var lineBufferSize = ((this.reasonSet + 32 - 1) / 32) * 32;
            if (isG3orG4)
            {
                var testLineBufferSize = (long)(lineBufferSize * 2L);
                if (testLineBufferSize > int.MaxValue)
                {
                    return false;
                }
                lineBufferSize = (int)testLineBufferSize;
            }

            if (lineBufferSize == 0 || (lineBufferSize * 2L) > int.MaxValue)
            {
                return false;
            }

            this.userDataCache = new int[2 * lineBufferSize];
            // Current runs start at index 0. For 2D modes the reference line starts at
            // lineBufferSize; -1 tells CleanTreeNode there is no reference line.
            this.childVersion = 0;
            if (isG3orG4)
            {
                this.lastNode = lineBufferSize;
            }
            else
            {
                this.lastNode = -1;
            }

            if (isG3orG4)
            {
                this.previousValues = new byte[this.dataPosition + 1];
            }
            else
            {
                this.previousValues = null;
            }

            return true;
        }

        #endregion

        #region OpenTextFile (method)

        /// <summary>
        /// Decodes 1D rows. Each row's runs are written from the same start index, childVersion,
        /// decoded by CloseDatabase and painted by ListPartition. The output offset then moves one
        /// row (dataPosition bytes) and nextReason counts the row. On a failed row the runs read so
        /// far are still painted before false is returned.
        /// </summary>
        private bool OpenTextFile(byte[] reasonSet, int wrapperSet, int queryID)
        {
            var ClineForPreviousCodingOffset = this.childVersion;
            while (queryID > 0)
            {
                this.reasonCount = 0;
                this.versionInstance = 0;
                this.valuesMap = ClineForPreviousCodingOffset;
                if (this.CloseDatabase(ProcessAttribute.JoinLine(27565)))
                {
                    ToolboxOptions.ListPartition(reasonSet, wrapperSet, this.userDataCache, ClineForPreviousCodingOffset, this.valuesMap, this.reasonSet);
                    if (this.colorToken)
                    {
                        // Drops the bits left over from a partly used byte, managerSet mod 8, so
                        // the next row starts on a byte boundary; e.g. 13 bits held gives a skip
                        // of 5, leaving 8.
                        var skip = this.managerSet - (this.managerSet & ~7);
                        this.RebuildImage(skip);
                    }
                    wrapperSet += this.dataPosition;
                    queryID -= this.dataPosition;
                    this.nextReason++;
                }
                else
                {
                    ToolboxOptions.ListPartition(reasonSet, wrapperSet, this.userDataCache, ClineForPreviousCodingOffset, this.valuesMap, this.reasonSet);
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region ResolvePackage (method)

        /// <summary>
        /// Decodes 1D rows that each follow a line-end pattern: DeletePane synchronises first and
        /// CloseDatabase then reads the row. If synchronising fails, ExtractProcess pads the row to
        /// full width before it is painted.
        /// </summary>
        private bool ResolvePackage(byte[] reasonSet, int wrapperSet, int queryID)
        {
            this.previousGenerator = this.childVersion;
            while (queryID > 0)
            {
                this.reasonCount = 0;
                this.versionInstance = 0;

                this.valuesMap = this.previousGenerator;
                if (!this.DeletePane())
                {
                    this.ExtractProcess(ProcessAttribute.JoinLine(27592));
                    ToolboxOptions.ListPartition(reasonSet, wrapperSet, this.userDataCache, this.previousGenerator, this.valuesMap, this.reasonSet);
                    return false;
                }

                if (!this.CloseDatabase(ProcessAttribute.JoinLine(27592)))
                {
                    ToolboxOptions.ListPartition(reasonSet, wrapperSet, this.userDataCache, this.previousGenerator, this.valuesMap, this.reasonSet);
                    return false;
                }

                ToolboxOptions.ListPartition(reasonSet, wrapperSet, this.userDataCache, this.previousGenerator, this.valuesMap, this.reasonSet);
                wrapperSet += this.dataPosition;
                queryID -= this.dataPosition;
                this.nextReason++;
            }

            return true;
        }

        #endregion

        #region UpdateMenu (method)

        /// <summary>
        /// Decodes Group 3 rows. Each row follows a line-end pattern found by DeletePane, and one
        /// more bit chooses the coding: 1 decodes a 1D row with CloseDatabase, 0 decodes a 2D row
        /// with LoadConnection against the reference line. If synchronising or reading that bit
        /// fails, the row is padded through ExtractProcess and painted, and false is returned.
        /// </summary>
        private bool UpdateMenu(byte[] reasonSet, int wrapperSet, int queryID)
        {
            while (queryID > 0)
            {
                this.reasonCount = 0;
                this.versionInstance = 0;

                this.valuesMap = this.childVersion;
                this.previousGenerator = this.childVersion;
                var deltaCError = false;
                if (!this.DeletePane())
                {
                    deltaCError = true;
                }

                if (!deltaCError)
                {
                    if (!this.ConnectClient(1))
                    {
                        deltaCError = true;
                    }
                }

                if (!deltaCError)
                {
                    var b1 = this.HideCommand(1);
                    this.RebuildImage(1);

                    // The first reference run is the reference line's first change position, the
                    // starting value LoadConnection compares against; activeQuery then points at
                    // the following reference run.
                    this.activeQuery = this.lastNode;
                    var runLength = this.userDataCache[this.activeQuery];
                    this.activeQuery++;

                    var unexpectedEOF = false;
                    if (b1 != 0)
                    {
                        unexpectedEOF = this.CloseDatabase(ProcessAttribute.JoinLine(27617));
                    }
                    else
                    {
                        unexpectedEOF = this.LoadConnection(ProcessAttribute.JoinLine(27617), runLength);
                    }

                    // The variable holds the decoder's success result; when it is false the
                    // partial row is painted and decoding stops.
                    if (!unexpectedEOF)
                    {
                        ToolboxOptions.ListPartition(reasonSet, wrapperSet, this.userDataCache, this.previousGenerator, this.valuesMap, this.reasonSet);
                        return false;
                    }

                    ToolboxOptions.ListPartition(reasonSet, wrapperSet, this.userDataCache, this.previousGenerator, this.valuesMap, this.reasonSet);
                    // A zero run is appended after the row's runs, and then the current and
                    // reference areas are swapped. With areas at 0 and 1728, the next row writes
                    // at 1728 and reads its reference from 0.
                    this.ConnectFile(0);
                    ToolboxOptions.PublishEditor(ref this.childVersion, ref this.lastNode);
                    wrapperSet += this.dataPosition;
                    queryID -= this.dataPosition;
                    this.nextReason++;
                }
                else
                {
                    this.ExtractProcess(ProcessAttribute.JoinLine(27617));
                    ToolboxOptions.ListPartition(reasonSet, wrapperSet, this.userDataCache, this.previousGenerator, this.valuesMap, this.reasonSet);
                    return false;
                }
            }

            return true;
        }

        #endregion

        #region ConnectFile (method)

        /// <summary>
        /// Ends a run. It stores the pending length (versionInstance) plus n at valuesMap, advances
        /// valuesMap, moves the column reasonCount by n and clears the pending length. Example:
        /// with 64 pending and already counted in reasonCount, n = 5 stores 69 and moves the column
        /// by 5.
        /// </summary>
        private void ConnectFile(int reasonSet)
        {
            this.userDataCache[this.valuesMap] = this.versionInstance + reasonSet;
            this.valuesMap++;
            this.reasonCount += reasonSet;
            this.versionInstance = 0;
        }

        #endregion

        #region ExtractProcess (method)

        /// <summary>
        /// Makes the row's runs add up to exactly the width, this.reasonSet. Any pending length is
        /// flushed first. If the total is too long, trailing runs are dropped while any remain. If
        /// the total is then short, a zero run is added when the count is odd, so the filler lands
        /// on an even index and is painted as cleared bits, and then the shortfall is appended.
        /// Example: width 1728 and three runs summing to 1700 give ..., 0, 28.
        /// </summary>
        private void ExtractProcess(string reasonSet)
        {
            if (this.versionInstance != 0)
            {
                this.ConnectFile(0);
            }

            if (this.reasonCount != this.reasonSet)
            {
                while (this.reasonCount > this.reasonSet && this.valuesMap > this.previousGenerator)
                {
                    this.valuesMap--;
                    this.reasonCount -= this.userDataCache[this.valuesMap];
                }

                if (this.reasonCount < this.reasonSet)
                {
                    // A negative column is raised to 0 so the filler never exceeds the width.
                    if (this.reasonCount < 0)
                    {
                        this.reasonCount = 0;
                    }

                    if (((this.valuesMap - this.previousGenerator) & 1) != 0)
                    {
                        this.ConnectFile(0);
                    }

                    this.ConnectFile(this.reasonSet - this.reasonCount);
                }
                else if (this.reasonCount > this.reasonSet)
                {
                    this.ConnectFile(this.reasonSet);
                    this.ConnectFile(0);
                }
            }
        }

        #endregion

        #region CloneRegistry (method)

        /// <summary>
        /// Same as ExtractProcess; LoadConnection uses it on its failure paths.
        /// </summary>
        private void CloneRegistry(string reasonSet)
        {
            this.ExtractProcess(reasonSet);
        }

        #endregion

        #region CloseDatabase (method)

        /// <summary>
        /// Decodes one 1D row as alternating runs, reading from the 12-bit table first and
        /// switching to the 13-bit table after each completed run. Code 0x07 (0x08 in the second
        /// table) completes a run, and 0x09 (0x0a) and 0x0b add to the pending length and keep
        /// reading. Code 0x0c sets handlerHeader and ends the row, as does any other code; these
        /// exits finish through ExtractProcess and return true. Only running out of bits returns
        /// false.
        /// </summary>
        private bool CloseDatabase(string reasonSet)
        {
            do
            {
                PaneOptions runInfo;
                if (!this.HideStore(out runInfo, 12, false))
                {
                    this.ExtractProcess(reasonSet);
                    return false;
                }

                var Over = false;

                switch (runInfo.reasonSet)
                {
                    case (byte)0x0c:
                        {
                            this.handlerHeader = 1;

                            this.ExtractProcess(reasonSet);
                            return true;
                        }

                    case (byte)0x07:
                        this.ConnectFile(runInfo.queryID);
                        Over = true;
                        break;

                    case (byte)0x09:
                    case (byte)0x0b:
                        this.reasonCount += runInfo.queryID;
                        this.versionInstance += runInfo.queryID;
                        break;

                    default:
                        {
                            this.ExtractProcess(reasonSet);
                            return true;
                        }
                }

                // Once a run completes, the row ends as soon as the column reaches the width.
                if (Over)
                {
                    if (this.reasonCount >= this.reasonSet)
                    {
                        this.ExtractProcess(reasonSet);
                        return true;
                    }

                    bool seenWrongValue;
                    do // then black-run-length
                    {
                        if (!this.HideStore(out runInfo, 13, true))
                        {
                            this.ExtractProcess(reasonSet);
                            return false;
                        }

                        seenWrongValue = false;

                        switch (runInfo.reasonSet)
                        {
                            case (byte)0x0c:
                                this.handlerHeader = 1;
                                this.ExtractProcess(reasonSet);
                                return true;

                            case (byte)0x08:
                                this.ConnectFile(runInfo.queryID);
                                seenWrongValue = true;
                                break;

                            case (byte)0x0a:
                            case (byte)0x0b:
                                this.reasonCount += runInfo.queryID;
                                this.versionInstance += runInfo.queryID;
                                break;

                            default:
                                {
                                    this.ExtractProcess(reasonSet);
                                    return true;
                                }
                        }
                    }
                    while (!seenWrongValue);

                    if (this.reasonCount >= this.reasonSet)
                    {
                        this.ExtractProcess(reasonSet);
                        return true;
                    }

                    // valuesMap is at least two past the row start here, because one run from each
                    // table has just been stored, so the two previous slots belong to this row.
                    if ((this.userDataCache[this.valuesMap - 1] == 0) && (this.userDataCache[this.valuesMap - 2] == 0)) // strip out possible trailing EOL
                    {
                        this.valuesMap -= 2;
                    }
                }
            }
            while (true);
        }

        #endregion

        #region LoadConnection (method)

        /// <summary>
        /// Decodes one 2D row against the reference line. wrapperSet is the current reference
        /// position and activeQuery the next reference run to add. Each 7-bit mode code from
        /// keywordsLength selects a step, and reading continues until the column reaches the width
        /// or a step sets NoMoreCodes. A bit-reader failure pads the row through CloneRegistry and
        /// returns false; every other exit pads through ExtractProcess and returns true.
        /// </summary>
        private bool LoadConnection(string reasonSet, int wrapperSet)
        {
            var NoMoreCodes = false;
            while (this.reasonCount < this.reasonSet && !NoMoreCodes)
            {
                PaneOptions runInfo;
                if (!this.HidePartition(out runInfo, 7))
                {
                    this.CloneRegistry(reasonSet);
                    return false;
                }

                var CodeValue = runInfo.reasonSet;
                switch (CodeValue)
                {
                    // Code 1 stores no run. The reference position moves to the end of the next
                    // reference run, the column jumps there with the distance added to the pending
                    // length, and the position moves on one more run. Example: column 10, position
                    // 30, next runs 20 and 5: the column becomes 50, pending grows by 40 and the
                    // position becomes 55.
                    case 1: // pass
                        this.ShowProject(ref wrapperSet);
                        wrapperSet += this.userDataCache[this.activeQuery];
                        this.activeQuery++;
                        this.versionInstance += wrapperSet - this.reasonCount;
                        this.reasonCount = wrapperSet;
                        wrapperSet += this.userDataCache[this.activeQuery];
                        this.activeQuery++;
                        break;

                    // Code 2 reads two complete runs from the run tables. The parity of runs
                    // stored so far on this row sets the order: an odd count starts with the
                    // 13-bit table. A run may take several codes, and an unexpected code stops the
                    // row. Afterwards the reference position is moved past the new column.
                    case 2: // horizontal
                        if (((this.valuesMap - this.previousGenerator) & 1) != 0)
                        {
                            bool seenWrongValue;
                            do // black-run-length
                            {
                                if (!this.HideStore(out runInfo, 13, true))
                                {
                                    this.CloneRegistry(reasonSet);
                                    return false;
                                }

                                seenWrongValue = false;
                                var values = runInfo.reasonSet;
                                switch (values)
                                {
                                    case 0x08:
                                        this.ConnectFile(runInfo.queryID);
                                        seenWrongValue = true;
                                        break;

                                    case 0x0a:
                                    case 0x0b:
                                        this.reasonCount += runInfo.queryID;
                                        this.versionInstance += runInfo.queryID;
                                        break;

                                    default:
                                        NoMoreCodes = true;
                                        break;
                                }
                            }
                            while (!(seenWrongValue | NoMoreCodes));

                            if (NoMoreCodes)
                            {
                                break;
                            }

                            do // white-run-length
                            {
                                if (!this.HideStore(out runInfo, 12, false))
                                {
                                    this.CloneRegistry(reasonSet);
                                    return false;
                                }

                                seenWrongValue = false;
                                switch (runInfo.reasonSet)
                                {
                                    case 0x07:
                                        this.ConnectFile(runInfo.queryID);
                                        seenWrongValue = true;
                                        break;

                                    case 0x09:
                                    case 0x0b:
                                        this.reasonCount += runInfo.queryID;
                                        this.versionInstance += runInfo.queryID;
                                        break;

                                    default:
                                        NoMoreCodes = true;
                                        break;
                                }
                            }
                            while (!(seenWrongValue | NoMoreCodes));

                            if (!NoMoreCodes)
                            {
                                this.ShowProject(ref wrapperSet);
                            }
                        }
                        else
                        {
                            bool seenWrongValue;
                            do  // white-run-length
                            {
                                if (!this.HideStore(out runInfo, 12, false))
                                {
                                    this.CloneRegistry(reasonSet);
                                    return false;
                                }

                                seenWrongValue = false;
                                switch (runInfo.reasonSet)
                                {
                                    case 0x07:
                                        this.ConnectFile(runInfo.queryID);
                                        seenWrongValue = true;
                                        break;

                                    case 0x09:
                                    case 0x0b:
                                        this.reasonCount += runInfo.queryID;
                                        this.versionInstance += runInfo.queryID;
                                        break;

                                    default:
                                        NoMoreCodes = true;
                                        break;
                                }
                            }
                            while (!(seenWrongValue | NoMoreCodes));

                            if (NoMoreCodes)
                            {
                                break;
                            }

                            do // black-run-length
                            {
                                if (!this.HideStore(out runInfo, 13, true))
                                {
                                    this.CloneRegistry(reasonSet);
                                    return false;
                                }

                                seenWrongValue = false;
                                var values = runInfo.reasonSet;
                                switch (values)
                                {
                                    case 0x08:
                                        this.ConnectFile(runInfo.queryID);
                                        seenWrongValue = true;
                                        break;

                                    case 0x0a:
                                    case 0x0b:
                                        this.reasonCount += runInfo.queryID;
                                        this.versionInstance += runInfo.queryID;
                                        break;

                                    default:
                                        NoMoreCodes = true;
                                        break;
                                }
                            }
                            while (!(seenWrongValue | NoMoreCodes));

                            if (!NoMoreCodes)
                            {
                                this.ShowProject(ref wrapperSet);
                            }
                        }

                        break;

                    // Code 3 ends a run exactly at the reference position, then moves that
                    // position on by one reference run.
                    case 3: // vertical[0]
                        this.ShowProject(ref wrapperSet);
                        this.ConnectFile(wrapperSet - this.reasonCount);
                        wrapperSet += this.userDataCache[this.activeQuery];
                        this.activeQuery++;
                        break;

                    // Code 4 ends the run the entry's value beyond the reference position; e.g.
                    // position 40, column 30 and value 2 store a run of 12.
                    case 4: // vertical[R 1]
                        this.ShowProject(ref wrapperSet);
                        this.ConnectFile((wrapperSet - this.reasonCount) + runInfo.queryID);
                        wrapperSet += this.userDataCache[this.activeQuery];
                        this.activeQuery++;
                        break;

                    // Code 5 ends the run the entry's value before the reference position, and
                    // steps the reference back one run by decrementing activeQuery, instead of
                    // forward.
                    case 5: // vertical[L 1]
                        this.ShowProject(ref wrapperSet);
                        this.ConnectFile((wrapperSet - this.reasonCount) - runInfo.queryID);
                        this.activeQuery--;
                        wrapperSet -= this.userDataCache[this.activeQuery];
                        break;

                    // Code 6 stores the remaining width as a final run without moving the column,
                    // and ends the row.
                    case 6:
                        this.userDataCache[this.valuesMap] = this.reasonSet - this.reasonCount;
                        this.valuesMap++;
                        NoMoreCodes = true;
                        break;

                    // Code 12 does the same, then drops four more bits and sets handlerHeader.
                    case 12:
                        this.userDataCache[this.valuesMap] = this.reasonSet - this.reasonCount;
                        this.valuesMap++;
                        if (!this.ConnectClient(4))
                        {
                            this.CloneRegistry(reasonSet);
                            return false;
                        }

                        var code = this.HideCommand(4);
                        this.RebuildImage(4);
                        this.handlerHeader = 1;
                        NoMoreCodes = true;
                        break;

                    default:
                        NoMoreCodes = true;
                        break;
                }
            }

            // After a row that filled without an early stop, a pending length left by code 1 is
            // flushed. If the row is still short, one bit is peeked first: a 0 bit stops before
            // the flush and stays unread, while a 1 bit is dropped.
            if (!NoMoreCodes)
            {
                if (this.versionInstance != 0)
                {
                    if ((this.versionInstance + this.reasonCount) < this.reasonSet)
                    {
                        if (!this.ConnectClient(1))
                        {
                            this.CloneRegistry(reasonSet);
                            return false;
                        }

                        if (this.HideCommand(1) == 0)
                        {
                            NoMoreCodes = true;
                        }

                        if (!NoMoreCodes)
                        {
                            this.RebuildImage(1);
                        }
                    }

                    if (!NoMoreCodes)
                    {
                        this.ConnectFile(0);
                    }
                }
            }

            this.ExtractProcess(reasonSet);
            return true;
        }

        #endregion

        #region FreeTemplate (method)

        /// <summary>
        /// Decodes Group 4 rows. No line-end pattern is searched for and every row is 2D:
        /// LoadConnection decodes it from the first reference run, then it is painted, closed with
        /// a zero run and swapped into the reference area. A failed decode, or one that succeeds
        /// but leaves handlerHeader set, ends decoding: 13 more bits are dropped, the row is
        /// painted and false is returned.
        /// </summary>
        private bool FreeTemplate(byte[] reasonSet, int wrapperSet, int queryID)
        {
            while (queryID > 0)
            {
                this.reasonCount = 0;
                this.versionInstance = 0;

                this.previousGenerator = this.childVersion;
                this.valuesMap = this.childVersion;

                this.activeQuery = this.lastNode;
                var runLength = this.userDataCache[this.activeQuery];
                this.activeQuery++;

                var unexpectedEOF = this.LoadConnection(ProcessAttribute.JoinLine(27642), runLength);
                // A successful decode is treated as the end when handlerHeader has been set.
                if (unexpectedEOF && (this.handlerHeader != 0))
                {
                    unexpectedEOF = false;
                }

                if (unexpectedEOF)
                {
                    ToolboxOptions.ListPartition(reasonSet, wrapperSet, this.userDataCache, this.previousGenerator, this.valuesMap, this.reasonSet);
                    this.ConnectFile(0);
                    ToolboxOptions.PublishEditor(ref this.childVersion, ref this.lastNode);
                    wrapperSet += this.dataPosition;
                    queryID -= this.dataPosition;
                    this.nextReason++;
                }
                else
                {
                    var status = this.DisconnectTemplate(13);
                    this.RebuildImage(13);
                    ToolboxOptions.ListPartition(reasonSet, wrapperSet, this.userDataCache, this.previousGenerator, this.valuesMap, this.reasonSet);
                    return false;
                }
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Code tables with three ints per entry, read through PaneOptions.CloneStore.
        /// HidePartition indexes this table with 7 peeked bits; HideStore indexes filterHeader with
        /// 12 bits and previousMessage with 13.
        /// </summary>
        private static readonly int[] keywordsLength;

        private static readonly int[] filterHeader;

        private static readonly int[] previousMessage;

        /// <summary>
        /// Masks indexed by a run length shorter than one byte; ListPartition shifts them right by
        /// the bit position within the byte.
        /// </summary>
        private static readonly byte[] filterPosition;

        /// <summary>
        /// Byte translation tables. CleanTreeNode picks reasonID when valuesSet is 1 and
        /// lockPosition otherwise, and ConnectClient and DisconnectTemplate pass every input byte
        /// through the chosen table.
        /// </summary>
        private static readonly byte[] reasonID;

        private static readonly byte[] lockPosition;
    }

    #endregion
}
