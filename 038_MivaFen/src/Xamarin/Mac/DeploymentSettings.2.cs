/*
 * Decodes CCITT fax-compressed image data (one-dimensional Modified Huffman, Group 3 and Group 4)
 * into packed rows of bits. ClearDisk walks the rows; when a new strip begins it loads that
 * strip's bytes, sizes the run arrays with Setup and resets the bit reader with TestAssistant,
 * then ResolveControl picks a row decoder by compression kind. The row decoders read codes from an
 * LSB-first bit accumulator that is fed one byte at a time through a translation table. They build
 * a list of alternating run lengths in firstLine, and FillRuns turns that list into bits. For
 * two-dimensional decoding, firstLine has two halves, the row being built at nodeCache and the
 * previous row at childTimer, and the two swap after each row.
 */
#pragma warning disable CS0169, CS1591
namespace MivaFen.Xamarin.Mac
{
    internal partial class DeploymentSettings
    {
        #region Constants

        /// <summary>
        /// Mode-code table read by ReadModeCode, laid out as consecutive triples of kind, bit
        /// length and value and indexed by the next 7 unread bits.
        /// </summary>
        private static readonly int[] valuesHeader;
        /// <summary>
        /// Run-code table used by ReadRunCode when black is false, indexed by the next 12 bits,
        /// with the same triple layout as valuesHeader.
        /// </summary>
        private static readonly int[] nameToken;
        /// <summary>
        /// Run-code table used by ReadRunCode when black is true, indexed by the next 13 bits.
        /// </summary>
        private static readonly int[] messageCache;
        /// <summary>
        /// Byte masks indexed by run length, used by FillRuns when a run fits inside the current
        /// byte.
        /// </summary>
        private static readonly byte[] logCache;
        /// <summary>
        /// Byte maps: TestAssistant sets logHandle to timerCount when lockHeader is 1 and to
        /// currentSession otherwise, and every input byte is looked up in logHandle before it
        /// enters the bit accumulator.
        /// </summary>
        private static readonly byte[] timerCount;
        private static readonly byte[] currentSession;

        #endregion Constants

        #region Members

        /// <summary>
        /// Decodes all rows into a block stream.
        /// </summary>
        internal Core.PdfBlockStream ClearDisk()
        {
            // Each of the queryHeader rows is decoded into the same buffer of parentManager bytes
            // and appended to the block stream before the next row is decoded into it.
            var blockStream = new Core.PdfBlockStream();
            var buffer = new byte[parentManager];
            // Starts at -1, so the first row always counts as a strip change and loads strip 0.
            int prevStrip = -1;

            for (int i = 0; i < queryHeader; i++)
            {
                // Rows are grouped into strips of currentCategory rows; for example, with 16 rows
                // per strip, row 35 falls in strip 2. A value of 0 puts every row in strip 0.
                int strip = currentCategory != 0 ? i / currentCategory : 0;

                if (strip != prevStrip)
                {
                    // On a new strip the byte source becomes urlHandle[strip], read from its first
                    // byte. The run arrays are rebuilt and the bit reader and reference row are
                    // reset, so no bits and no reference row carry over from the previous strip.
                    wrapperCache = urlHandle[strip];
                    firstWrapper = 0;
                    previousOptions = wrapperCache.Length;
                    this.Setup();
                    this.TestAssistant(0);
                    prevStrip = strip;
                }

                // The count is exactly one row's bytes, so the chosen decoder's row loop runs once
                // per call.
                this.ResolveControl(buffer, 0, parentManager, 0);

                blockStream.Write(buffer, 0, parentManager);
            }

            return blockStream;
        }

        internal bool DeleteXmlFile()
        {
            // Only rebuilds the run arrays through Setup; the bit reader and reference row are
            // left as they are.
            return this.Setup();
        }

        /// <summary>
        /// Resets the bit accumulator idPosition, its held-bit count currentPropStore, the EOL flag
        /// currentQuery and the row counter messagePosition, and chooses the input byte map. When
        /// childTimer is 0 or more (two-dimensional decoding), it seeds the reference half with one
        /// run of the full width followed by a zero run, so the first row is coded against a
        /// single-colour line. It must run after Setup, which sets childTimer and allocates
        /// firstLine.
        /// </summary>
        internal bool TestAssistant(short reserved)
        {
            currentPropStore = 0;
            this.idPosition = 0;
            currentQuery = 0;
            this.logHandle = lockHeader == 1 ? DeploymentSettings.timerCount : DeploymentSettings.currentSession;
            if (this.childTimer >= 0)
            {
                firstLine[this.childTimer] = this.addressInstance;
                firstLine[this.childTimer + 1] = 0;
            }
            messagePosition = 0;
            return true;
        }

        internal bool ResolveControl(byte[] buffer, int offset, int count, short plane)
        {
            // Any other compression returns false without touching buffer. The one-dimensional
            // case also sets activeUrl, which makes DecodeModifiedHuffman drop bits to a byte
            // boundary after each row.
            switch (this.firstLog)
            {
                case Imaging.Tiff.TiffCompression.CCITT1D:
                    this.activeUrl = true;
                    return this.DecodeModifiedHuffman(buffer, offset, count);

                case Imaging.Tiff.TiffCompression.Group3Fax:
                    return this.DecodeGroup3(buffer, offset, count);

                case Imaging.Tiff.TiffCompression.Group4Fax:
                    return this.DecodeGroup4(buffer, offset, count);

                default:
                    {
                        return false;
                    }
            }
        }

        internal bool FormatConfig(byte[] buffer, int offset, int count, short plane)
        {
            // Forwards unchanged to ResolveControl, as LoadToolbox also does.
            return this.ResolveControl(buffer, offset, count, plane);
        }

        internal bool LoadToolbox(byte[] buffer, int offset, int count, short plane)
        {
            return this.ResolveControl(buffer, offset, count, plane);
        }

        /// <summary>
        /// Moves b1, the next change position on the reference row, forward by two reference runs
        /// at a time until it lies past the current position versionDisposed or reaches the width.
        /// Stepping in pairs keeps b1 on the same colour. Example: with reference runs 10, 5, 20,
        /// 65, b1 at 10 and the position at 12, b1 becomes 10+5+20 = 35 and rootCategory advances
        /// by 2. While the current row has no stored runs yet, b1 is left as is.
        /// </summary>
        private void AdvanceReference(ref int b1)
        {
            if (logInitialized == lineSet)
            {
                return;
            }

            while (b1 <= versionDisposed && b1 < this.addressInstance)
            {
                this.EnsureRunIndex(rootCategory + 1);
                b1 = b1 + (firstLine[rootCategory] + firstLine[rootCategory + 1]);
                rootCategory += 2;
            }
        }

        /// <summary>
        /// Throws TiffDecodeException when index lies outside firstLine. Callers pass the highest
        /// index they are about to touch (AddRun passes one past the slot it writes), so corrupt
        /// run data ends in this exception rather than IndexOutOfRangeException.
        /// </summary>
        private void EnsureRunIndex(int index)
        {
            if (index < 0 || index >= this.firstLine.Length)
            {
                throw new Imaging.Tiff.TiffDecodeException("Invalid run length data in the fax-encoded image.");
            }
        }

        private static void Swap(ref int first, ref int second)
        {
            int temp = first;
            first = second;
            second = temp;
        }

        private static bool IsMultipleOfFour(int value)
        {
            return (value & 3) == 0;
        }

        private static bool IsEven(int value)
        {
            return (value & 1) == 0;
        }

        /// <summary>
        /// Writes value into count bytes from offset and advances offset past them. Counts outside
        /// 1 to 7 write nothing; FillRuns only ever passes remainders of 0 to 7 bytes.
        /// </summary>
        private static void FillBytes(int count, byte[] data, ref int offset, byte value)
        {
            if (count > 7)
            {
                return;
            }

            if (count <= 0)
            {
                return;
            }

            for (int i = count; i > 0; i--)
            {
                data[offset + i - 1] = value;
            }

            offset = offset + count;
        }

        /// <summary>
        /// Paints one row. runs[start..end) alternate between runs that clear bits (even distance
        /// from start) and runs that set bits (odd distance), laid out from position 0 with the
        /// most significant bit of each byte first. If the count is odd, a zero run is written into
        /// runs[end], so the array needs a free slot there.
        /// </summary>
        private static void FillRuns(byte[] data, int offset, int[] runs, int start, int end, int width)
        {
            if (((end - start) & 1) != 0)
            {
                runs[end] = 0;
                end++;
            }

            int currentPosition = 0;

            for (; start < end; start += 2)
            {
                int count = runs[start];

                // Clips the run so the position never passes width, and writes the clipped value
                // back into runs; the unsigned compare also catches negative runs. Example: width
                // 100, position 90 and run 25 give a stored run of 10.
                if (((currentPosition + count) > width) || ((uint)count > (uint)width))
                {
                    runs[start] = width - currentPosition;
                    count = runs[start];
                }

                if (count != 0)
                {
                    // Byte index and bit within it; for example, position 13 gives byte offset+1,
                    // bit 5.
                    int rowOffset = offset + (currentPosition >> 3);
                    int bitOffset = currentPosition & 7;

                    // The run crosses a byte boundary: finish the partial first byte, fill whole
                    // bytes, then clear the leading bits of the last byte. Example: position 3,
                    // count 10 clears 5 bits of the first byte and the top 5 bits of the next.
                    if (count > 8 - bitOffset)
                    {
                        if (bitOffset != 0)
                        {
                            // Keeps the first bitOffset bits and clears the rest; for example,
                            // bitOffset 3 gives mask 0xE0.
                            data[rowOffset] &= (byte)(255 << (8 - bitOffset));
                            rowOffset++;
                            count -= 8 - bitOffset;
                        }

                        int byteCount = count >> 3;

                        if (byteCount != 0)
                        {
                            // With 8 or more whole bytes, single bytes are written until rowOffset
                            // is a multiple of 4, then a block whose length is a multiple of 4,
                            // leaving fewer than 4 bytes for FillBytes. Example: rowOffset 5 and
                            // 13 bytes gives 3 single bytes to reach 8, a block of 8, and 2 left
                            // over.
                            if ((byteCount / 4) > 1)
                            {
                                while ((byteCount != 0) && !IsMultipleOfFour(rowOffset))
                                {
                                    data[rowOffset++] = (byte)0;
                                    byteCount--;
                                }

                                int alignedCount = byteCount - (byteCount % 4);
                                byteCount -= alignedCount;

                                for (int stop = alignedCount + rowOffset; rowOffset < stop; rowOffset++)
                                {
                                    data[rowOffset] = (byte)0;
                                }

                            }

                            FillBytes(byteCount, data, ref rowOffset, (byte)0);

                            count &= 7;
                        }

                        if (count != 0)
                        {
                            // Clears the top count bits of the final byte; for example, count 5
                            // gives mask 0x07.
                            data[rowOffset] &= (byte)(255 >> count);
                        }
                    }
                    else
                    {
                        // The run lies inside one byte, so the logCache entry for count, shifted
                        // right by bitOffset, is the mask of bits cleared.
                        data[rowOffset] &= (byte)(~(logCache[count] >> bitOffset));
                    }

                    currentPosition += runs[start];
                }

                // The odd-position run of the pair mirrors the even one but sets bits instead of
                // clearing them.
                count = runs[start + 1];

                if (((currentPosition + count) > width) || ((uint)count > (uint)width))
                {
                    runs[start + 1] = width - currentPosition;
                    count = runs[start + 1];
                }

                if (count != 0)
                {
                    int rowOffset = offset + (currentPosition >> 3);
                    int bitOffset = currentPosition & 7;

                    if (count > 8 - bitOffset)
                    {
                        if (bitOffset != 0)
                        {
                            // Sets every bit from bitOffset to the end of the byte; for example,
                            // bitOffset 3 gives 0x1F.
                            data[rowOffset] |= (byte)(255 >> bitOffset);
                            rowOffset++;
                            count -= 8 - bitOffset;
                        }

                        int byteCount = count >> 3;

                        if (byteCount != 0)
                        {
                            if ((byteCount / 4) > 1)
                            {
                                while ((byteCount != 0) && !IsMultipleOfFour(rowOffset))
                                {
                                    data[rowOffset++] = 255;
                                    byteCount--;
                                }

                                int alignedCount = byteCount - (byteCount % 4);
                                byteCount -= alignedCount;

                                for (int stop = alignedCount + rowOffset; rowOffset < stop; rowOffset++)
                                {
                                    data[rowOffset] = 255;
                                }

                            }

                            FillBytes(byteCount, data, ref rowOffset, 255);

                            count &= 7;
                        }

                        if (count != 0)
                        {
                            // 0xFF00 >> count puts count set bits at the top of the low byte; for
                            // example, count 3 gives 0x1FE0, which truncates to 0xE0.
                            data[rowOffset] |= (byte)(65280 >> count);
                        }
                    }
                    else
                    {
                        data[rowOffset] |= (byte)(logCache[count] >> bitOffset);
                    }

                    currentPosition += runs[start + 1];
                }
            }
        }

        private bool IsEndOfData()
        {
            return firstWrapper >= previousOptions;
        }

        /// <summary>
        /// The accumulator is consumed from its low bits: PeekBits returns the next count bits with
        /// the earliest bit in bit 0, and SkipBits drops them and lowers the held count.
        /// </summary>
        private int PeekBits(int count)
        {
            return this.idPosition & ((1 << count) - 1);
        }

        private void SkipBits(int count)
        {
            currentPropStore -= count;
            this.idPosition >>= count;
        }

        /// <summary>
        /// Adds at most one byte, so it only guarantees count bits when count is no more than 8
        /// plus the bits already held. At end of data with some bits still held, it reports count
        /// bits as available, and the bits above those held read as zero. It returns false only
        /// when data is exhausted and nothing is held.
        /// </summary>
        private bool EnsureBits8(int count)
        {
            if (currentPropStore < count)
            {
                if (this.IsEndOfData())
                {
                    if (currentPropStore == 0)
                    {
                        return false;
                    }

                    currentPropStore = count;
                }
                else
                {
                    // Each new byte is translated through logHandle and placed above the bits
                    // already held; for example, with 3 bits held the byte occupies bits 3 to 10.
                    this.idPosition |= ((int)logHandle[(int)wrapperCache[firstWrapper]]) << currentPropStore;
                    firstWrapper++;
                    currentPropStore += 8;
                }
            }

            return true;
        }

        /// <summary>
        /// Works like EnsureBits8 but may add two bytes, enough for the 12- and 13-bit run-code
        /// peeks. Example: 3 bits held and 13 needed; the first byte gives 11 bits and the second
        /// gives 19.
        /// </summary>
        private bool EnsureBits16(int count)
        {
            if (currentPropStore < count)
            {
                if (this.IsEndOfData())
                {
                    if (currentPropStore == 0)
                    {
                        return false;
                    }

                    currentPropStore = count;
                }
                else
                {
                    this.idPosition |= ((int)logHandle[(int)wrapperCache[firstWrapper]]) << currentPropStore;
                    firstWrapper++;
                    currentPropStore += 8;

                    if (currentPropStore < count)
                    {

                        if (this.IsEndOfData())
                        {
                            currentPropStore = count;
                        }
                        else
                        {
                            this.idPosition |= ((int)logHandle[(int)wrapperCache[firstWrapper]]) << currentPropStore;
                            firstWrapper++;
                            currentPropStore += 8;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Peeks bitCount bits, looks them up in valuesHeader and consumes only the code's own
        /// BitCount, so a shorter code leaves its trailing bits for the next read.
        /// </summary>
        private bool ReadModeCode(out FaxCode code, int bitCount)
        {
            if (!this.EnsureBits8(bitCount))
            {
                code = default(FaxCode);
                return false;
            }

            code = FaxCode.FromTable(DeploymentSettings.valuesHeader, this.PeekBits(bitCount));
            this.SkipBits(code.BitCount);

            return true;
        }

        private bool ReadRunCode(out FaxCode code, int bitCount, bool black)
        {
            if (!this.EnsureBits16(bitCount))
            {
                code = default(FaxCode);
                return false;
            }

            // Callers peek 13 bits for the messageCache table and 12 for nameToken, matching each
            // table's index width.
            if (black)
            {
                code = FaxCode.FromTable(DeploymentSettings.messageCache, this.PeekBits(bitCount));
            }
            else
            {
                code = FaxCode.FromTable(DeploymentSettings.nameToken, this.PeekBits(bitCount));
            }

            this.SkipBits(code.BitCount);

            return true;
        }

        /// <summary>
        /// Finds and consumes an end-of-line marker and any fill before it. Unless currentQuery
        /// shows that Expand1D or Expand2D has already taken an EOL code, it first drops single
        /// bits until the next 11 bits are all zero. It then drops whole zero bytes, and finally
        /// zero bits up to and including the first set bit; that last loop ends because the byte
        /// check has just found a set bit among the next 8. It returns false when data runs out.
        /// </summary>
        private bool SkipToEol()
        {
            if (currentQuery == 0)
            {
                while (true)
                {
                    if (!this.EnsureBits16(11))
                    {
                        return false;
                    }

                    if (this.PeekBits(11) == 0)
                    {
                        break;
                    }
                    this.SkipBits(1);
                }
            }

            while (true)
            {
                if (!this.EnsureBits8(8))
                {
                    return false;
                }

                if (this.PeekBits(8) != 0)
                {
                    break;
                }
                this.SkipBits(8);
            }

            while (this.PeekBits(1) == 0)
            {
                this.SkipBits(1);
            }
            this.SkipBits(1);

            currentQuery = 0;
            return true;
        }

        /// <summary>
        /// Sizes firstLine for the row width addressInstance: the width is rounded up to a multiple
        /// of 32 and doubled for Group 3 or 4, giving a current half and a reference half. Example:
        /// width 100 becomes 128, doubled to 256, so firstLine gets 512 entries, the current row
        /// starts at 0 and the reference row at 256. It returns false, leaving firstLine null, for
        /// width 0 or for sizes past the int range.
        /// </summary>
        private bool Setup()
        {
            bool twoDimensional = firstLog == Imaging.Tiff.TiffCompression.Group3Fax || firstLog == Imaging.Tiff.TiffCompression.Group4Fax;

            this.firstLine = null;
            int runCount = (addressInstance + 31) / 32 * 32;
            if (twoDimensional)
            {
                long doubled = ((long)runCount) * 2;

                if (doubled > 2147483647L)
                {
                    return false;
                }

                runCount = (int)doubled;
            }

            if ((runCount == 0) || (((long)runCount) * 2 > 2147483647L))
            {
                return false;
            }

            this.firstLine = new int[2 * runCount];
            this.nodeCache = 0;

            if (twoDimensional)
            {
                // childTimer marks the start of the reference half; -1 tells TestAssistant there
                // is no reference row to seed.
                this.childTimer = runCount;
            }
            else
            {
                this.childTimer = -1;
            }

            if (twoDimensional)
            {
                this.nextLine = new byte[parentManager + 1];
            }
            else
            {
                this.nextLine = null;
            }

            return true;
        }

        /// <summary>
        /// Decodes rows with no EOL search. Each row restarts its run list at nodeCache, is
        /// expanded by Expand1D and is painted by FillRuns. If expansion fails, the partly decoded
        /// row is still painted before false is returned.
        /// </summary>
        private bool DecodeModifiedHuffman(byte[] buffer, int offset, int count)
        {
            var startPosition = nodeCache;
            while (count > 0)
            {
                this.versionDisposed = 0;
                this.rootFont = 0;
                this.logInitialized = startPosition;

                if (this.Expand1D(FileCollection.DetachQueue(27290)))
                {
                    FillRuns(buffer, offset, this.firstLine, startPosition, this.logInitialized, this.addressInstance);

                    if (this.activeUrl)
                    {
                        // currentPropStore & -8 rounds the held-bit count down to a multiple of 8,
                        // so the skip drops the unread rest of the last loaded byte and the next
                        // row starts on a byte boundary. Example: 13 bits held gives a skip of 5,
                        // leaving 8.
                        int padding = this.currentPropStore - (this.currentPropStore & -8);
                        this.SkipBits(padding);
                    }

                    offset += parentManager;
                    count -= parentManager;
                    // Counts rows decoded since TestAssistant reset it.
                    this.messagePosition++;
                }
                else
                {
                    FillRuns(buffer, offset, this.firstLine, startPosition, this.logInitialized, this.addressInstance);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Works like DecodeModifiedHuffman, but each row must follow an EOL found by SkipToEol; if
        /// none is found, the pending runs are closed by CleanupRuns and painted. lineSet marks
        /// where the row's runs begin.
        /// </summary>
        private bool DecodeRows1D(byte[] buffer, int offset, int count)
        {
            this.lineSet = nodeCache;
            while (count > 0)
            {
                this.versionDisposed = 0;
                this.rootFont = 0;
                this.logInitialized = this.lineSet;

                if (!this.SkipToEol())
                {
                    this.CleanupRuns(FileCollection.DetachQueue(27317));
                    FillRuns(buffer, offset, this.firstLine, this.lineSet, this.logInitialized, this.addressInstance);

                    return false;
                }

                if (!Expand1D(FileCollection.DetachQueue(27317)))
                {
                    FillRuns(buffer, offset, this.firstLine, this.lineSet, this.logInitialized, this.addressInstance);
                    return false;
                }

                FillRuns(buffer, offset, this.firstLine, this.lineSet, this.logInitialized, this.addressInstance);
                offset += parentManager;
                count -= parentManager;
                this.messagePosition++;
            }

            return true;
        }

        /// <summary>
        /// Each row follows an EOL and one tag bit: a set bit means the row is coded on its own
        /// with Expand1D, and a clear bit means it is coded against the reference row with
        /// Expand2D.
        /// </summary>
        private bool DecodeGroup3(byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                this.versionDisposed = 0;
                this.rootFont = 0;
                this.logInitialized = nodeCache;
                this.lineSet = nodeCache;

                if (!this.SkipToEol() || !this.EnsureBits8(1))
                {
                    this.CleanupRuns(FileCollection.DetachQueue(27342));
                    FillRuns(buffer, offset, this.firstLine, this.lineSet, this.logInitialized, this.addressInstance);
                    return false;
                }

                var oneDimensional = this.PeekBits(1);
                this.SkipBits(1);
                // b1 starts at the reference row's first run length, which is its first change
                // position, and rootCategory points to the run after it.
                this.rootCategory = this.childTimer;
                int b1 = this.firstLine[this.rootCategory];
                this.rootCategory++;

                bool decoded = false;

                if (oneDimensional != 0)
                {
                    decoded = this.Expand1D(FileCollection.DetachQueue(27342));
                }
                else
                {
                    decoded = this.Expand2D(FileCollection.DetachQueue(27342), b1);
                }

                if (!decoded)
                {
                    FillRuns(buffer, offset, this.firstLine, this.lineSet, this.logInitialized, this.addressInstance);
                    return false;
                }
                else
                {
                    FillRuns(buffer, offset, this.firstLine, this.lineSet, this.logInitialized, this.addressInstance);
                    // Closes the painted row's run list with a zero entry. The Swap then makes
                    // this row the reference for the next one, and the old reference half is
                    // overwritten by the next row.
                    this.AddRun(0);
                    Swap(ref this.nodeCache, ref this.childTimer);
                    offset += this.parentManager;
                    count -= this.parentManager;
                    this.messagePosition++;
                }
            }
            return true;
        }

        /// <summary>
        /// Stores the pending makeup total rootFont plus length as one run and advances the write
        /// index. Only length is added to versionDisposed, because makeup codes add their share as
        /// they are read. Example: a makeup of 64 and then a terminating 5 store a single run of
        /// 69.
        /// </summary>
        private void AddRun(int length)
        {
            this.EnsureRunIndex(this.logInitialized + 1);
            this.firstLine[this.logInitialized] = this.rootFont + length;
            this.logInitialized++;
            this.versionDisposed += length;
            this.rootFont = 0;
        }

        /// <summary>
        /// Closes the row's run list so it covers exactly addressInstance pixels. Any pending
        /// makeup is stored first. If the runs overshoot, trailing runs are removed until they fit.
        /// If they fall short, a zero run is inserted when the count is odd, so the padding lands
        /// at an even position, and then one run fills the gap. Example: width 100 with runs 30,
        /// 20, 10 gets 0 and then 40 appended. If the runs still overshoot when the list is empty,
        /// a full-width run and a zero run are written.
        /// </summary>
        private void CleanupRuns(string module)
        {
            if (this.rootFont != 0)
            {
                this.AddRun(0);
            }

            if (this.versionDisposed != this.addressInstance)
            {
                while (this.versionDisposed > this.addressInstance && this.logInitialized > lineSet)
                {
                    this.logInitialized--;
                    versionDisposed -= this.firstLine[this.logInitialized];
                }

                if (this.versionDisposed < this.addressInstance)
                {
                    if (this.versionDisposed < 0)
                    {
                        this.versionDisposed = 0;
                    }

                    if (((this.logInitialized - this.lineSet) & 1) != 0)
                    {
                        this.AddRun(0);
                    }

                    this.AddRun(this.addressInstance - this.versionDisposed);
                }
                else
                {
                    if (this.versionDisposed > this.addressInstance)
                    {
                        this.AddRun(this.addressInstance);
                        this.AddRun(0);
                    }
                }
            }
        }

        private void FinishRuns(string module)
        {
            this.CleanupRuns(module);
        }

        /// <summary>
        /// Reads one row as pairs: a run from the nameToken table, then one from messageCache,
        /// until the covered width reaches addressInstance. Kinds 7 and 8 end a run through AddRun,
        /// while kinds 9, 10 and 11 only add to the pending run, and reading continues for the same
        /// table. Kind 12 sets currentQuery so the next SkipToEol skips its search. Kind 12 and any
        /// unknown kind close the list with CleanupRuns and return true; false means data ran out.
        /// </summary>
        private bool Expand1D(string module)
        {
            FaxCode code;
            while (true)
            {
                if (!this.ReadRunCode(out code, 12, false))
                {
                    this.CleanupRuns(module);

                    return false;
                }

                bool whiteDone = false;

                switch (code.Kind)
                {
                    case 12:
                        {
                            this.currentQuery = 1;
                            this.CleanupRuns(module);

                            return true;
                        }

                    case 7:
                        {
                            this.AddRun(code.Value);
                            whiteDone = true;

                            break;
                        }

                    case 9:
                    case 11:
                        {
                            this.versionDisposed += code.Value;
                            this.rootFont += code.Value;

                            break;
                        }

                    default:
                        {
                            this.CleanupRuns(module);
                            return true;
                        }
                }
                if (whiteDone)
                {
                    if (this.versionDisposed >= this.addressInstance)
                    {
                        this.CleanupRuns(module);

                        return true;
                    }

                    bool blackDone = false;
                    do
                    {
                        if (!this.ReadRunCode(out code, 13, true))
                        {
                            this.CleanupRuns(module);

                            return false;
                        }

                        blackDone = false;

                        switch (code.Kind)
                        {
                            case 12:
                                {
                                    this.currentQuery = 1;
                                    this.CleanupRuns(module);

                                    return true;
                                }

                            case 8:
                                {
                                    this.AddRun(code.Value);

                                    blackDone = true;

                                    break;
                                }

                            case 0xA:
                            case 11:
                                {
                                    versionDisposed += code.Value;
                                    rootFont += code.Value;

                                    break;
                                }

                            default:
                                {
                                    this.CleanupRuns(module);
                                    return true;
                                }
                        }
                    }
                    while (!blackDone);

                    if (this.versionDisposed >= this.addressInstance)
                    {
                        this.CleanupRuns(module);

                        return true;
                    }

                    // A pair of zero-length runs adds no pixels, so both entries are removed.
                    if (this.firstLine[this.logInitialized - 1] == 0)
                    {
                        if (this.firstLine[this.logInitialized - 2] == 0)
                        {
                            this.logInitialized -= 2;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Decodes a row against the reference row in the other half of firstLine. versionDisposed
        /// is the current position, b1 is the next change on the reference row and rootCategory is
        /// the next reference run to read; each mode code moves them forward until the width is
        /// reached or a code sets stop. It returns false only when data runs out, and every other
        /// ending goes through CleanupRuns and returns true.
        /// </summary>
        private bool Expand2D(string module, int b1)
        {
            FaxCode code;
            bool stop = false;
            while (!stop && this.versionDisposed < this.addressInstance)
            {
                if (!this.ReadModeCode(out code, 7))
                {
                    this.FinishRuns(module);
                    return false;
                }

                byte mode = code.Kind;

                switch (mode)
                {
                    // Kind 1 stores no run. The position jumps to the reference change after b1
                    // (b1 plus the next reference run), the skipped span joins the pending run,
                    // and b1 moves one run further. Example: position 5, b1 10 and next runs 4 and
                    // 6 give position 14, pending +9, and b1 20.
                    case 1:
                        {
                            this.AdvanceReference(ref b1);
                            this.EnsureRunIndex(this.rootCategory + 1);
                            b1 += this.firstLine[this.rootCategory];
                            this.rootCategory++;
                            this.rootFont += b1 - this.versionDisposed;
                            this.versionDisposed = b1;
                            b1 += this.firstLine[this.rootCategory];
                            this.rootCategory++;

                            break;
                        }

                    // Kind 2 reads two run codes directly. With an odd number of runs stored, the
                    // next run comes from the messageCache table, so it is read first and the
                    // nameToken run second; with an even number the order is reversed. Makeup
                    // kinds before each terminating code add to the pending length, and an unknown
                    // kind sets stop.
                    case 2:
                        {
                            if (((this.logInitialized - this.lineSet) & 1) != 0)
                            {
                                while (true)
                                {
                                    if (!this.ReadRunCode(out code, 13, true))
                                    {
                                        this.FinishRuns(module);

                                        return false;
                                    }

                                    bool runEnded = false;

                                    switch (code.Kind)
                                    {

                                        case 8:
                                            {
                                                this.AddRun(code.Value);
                                                runEnded = true;

                                                break;
                                            }

                                        case 10:
                                        case 11:
                                            {
                                                this.versionDisposed += code.Value;
                                                this.rootFont += code.Value;

                                                break;
                                            }

                                        default:
                                            {
                                                stop = true;
                                                break;
                                            }
                                    }

                                    if (runEnded || stop)
                                    {
                                        break;
                                    }
                                }

                                if (stop)
                                {
                                    break;
                                }

                                while (true)
                                {
                                    if (!this.ReadRunCode(out code, 12, false))
                                    {
                                        this.FinishRuns(module);

                                        return false;
                                    }

                                    bool runEnded = false;

                                    switch (code.Kind)
                                    {

                                        case 7:
                                            {
                                                this.AddRun(code.Value);
                                                runEnded = true;

                                                break;
                                            }

                                        case 9:
                                        case 11:
                                            {
                                                this.versionDisposed += code.Value;
                                                this.rootFont += code.Value;

                                                break;
                                            }

                                        default:
                                            {
                                                stop = true;
                                                break;
                                            }
                                    }

                                    if (runEnded || stop)
                                    {
                                        break;
                                    }
                                }

                                // Moves b1 past the new position again, so it marks a reference
                                // change ahead of the row.
                                if (!stop)
                                {
                                    this.AdvanceReference(ref b1);
                                }
                            }
                            else
                            {
                                while (true)
                                {
                                    if (!this.ReadRunCode(out code, 12, false))
                                    {
                                        this.FinishRuns(module);

                                        return false;
                                    }

                                    bool runEnded = false;

                                    switch (code.Kind)
                                    {

                                        case 7:
                                            {
                                                this.AddRun(code.Value);
                                                runEnded = true;

                                                break;
                                            }

                                        case 9:
                                        case 11:
                                            {
                                                this.versionDisposed += code.Value;
                                                this.rootFont += code.Value;

                                                break;
                                            }

                                        default:
                                            {
                                                stop = true;
                                                break;
                                            }
                                    }

                                    if (runEnded || stop)
                                    {
                                        break;
                                    }
                                }

                                if (stop)
                                {
                                    break;
                                }

                                while (true)
                                {
                                    if (!this.ReadRunCode(out code, 13, true))
                                    {
                                        this.FinishRuns(module);

                                        return false;
                                    }

                                    bool runEnded = false;

                                    switch (code.Kind)
                                    {

                                        case 8:
                                            {
                                                this.AddRun(code.Value);
                                                runEnded = true;

                                                break;
                                            }

                                        case 10:
                                        case 11:
                                            {
                                                this.versionDisposed += code.Value;
                                                this.rootFont += code.Value;

                                                break;
                                            }

                                        default:
                                            {
                                                stop = true;
                                                break;
                                            }
                                    }

                                    if (runEnded || stop)
                                    {
                                        break;
                                    }
                                }

                                if (!stop)
                                {
                                    this.AdvanceReference(ref b1);
                                }
                            }

                            break;
                        }

                    // Kind 3 ends the current run exactly at b1, then steps b1 one reference run
                    // ahead.
                    case 3:
                        {
                            this.AdvanceReference(ref b1);
                            AddRun(b1 - this.versionDisposed);
                            this.EnsureRunIndex(this.rootCategory);
                            b1 += this.firstLine[this.rootCategory];
                            this.rootCategory++;

                            break;
                        }

                    // Kind 4 ends the run Value pixels after b1; for example, position 0, b1 10
                    // and Value 2 give a run of 12.
                    case 4:
                        {
                            this.AdvanceReference(ref b1);
                            AddRun(((b1 - this.versionDisposed) + code.Value));
                            this.EnsureRunIndex(this.rootCategory);
                            b1 += this.firstLine[this.rootCategory];
                            this.rootCategory++;

                            break;
                        }

                    // Kind 5 ends the run Value pixels before b1, then steps rootCategory back and
                    // subtracts that reference run from b1, moving b1 back one change.
                    case 5:
                        {
                            this.AdvanceReference(ref b1);
                            AddRun(((b1 - versionDisposed) - code.Value));
                            this.rootCategory--;
                            this.EnsureRunIndex(this.rootCategory);
                            b1 -= this.firstLine[this.rootCategory];

                            break;
                        }

                    // Kind 6 writes the remaining width as one run directly, without AddRun, so
                    // versionDisposed is not advanced, and then stops.
                    case 6:
                        {
                            this.EnsureRunIndex(this.logInitialized + 1);
                            this.firstLine[this.logInitialized] = this.addressInstance - versionDisposed;
                            this.logInitialized++;
                            stop = true;

                            break;
                        }

                    // Kind 12 closes the row the same way, drops 4 more bits and sets
                    // currentQuery. The next SkipToEol therefore does not search again, and
                    // DecodeGroup4 treats the flag as a failed row.
                    case 12:
                        {
                            this.EnsureRunIndex(this.logInitialized + 1);
                            this.firstLine[this.logInitialized] = this.addressInstance - this.versionDisposed;
                            this.logInitialized++;

                            if (!this.EnsureBits8(4))
                            {
                                this.FinishRuns(module);

                                return false;
                            }

                            this.SkipBits(4);
                            this.currentQuery = 1;
                            stop = true;

                            break;
                        }
                    default:
                        {
                            stop = true;

                            break;
                        }
                }

            }

            // The width was reached with a run still pending. If the pending run plus the position
            // falls short of the width, one bit is peeked: a clear bit leaves the run unstored,
            // and a set bit is consumed. In every other case the pending run is stored with
            // AddRun(0).
            if (!stop)
            {
                if (this.rootFont != 0)
                {
                    if (this.rootFont + this.versionDisposed < this.addressInstance)
                    {
                        if (!this.EnsureBits8(1))
                        {
                            this.FinishRuns(module);

                            return false;
                        }

                        if (this.PeekBits(1) == 0)
                        {
                            stop = true;
                        }

                        if (!stop)
                        {
                            this.SkipBits(1);
                        }
                    }

                    if (!stop)
                    {
                        this.AddRun(0);
                    }
                }
            }

            this.CleanupRuns(module);

            return true;
        }

        /// <summary>
        /// Every row is coded against the previous one, with no EOL or tag bit; the first reference
        /// row is the single full-width run set by TestAssistant. A good row is painted, closed
        /// with a zero run and swapped in as the next reference.
        /// </summary>
        private bool DecodeGroup4(byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                this.versionDisposed = 0;
                this.rootFont = 0;
                this.lineSet = nodeCache;
                this.logInitialized = nodeCache;
                this.rootCategory = this.childTimer;
                int b1 = firstLine[this.rootCategory];
                this.rootCategory++;

                bool decoded = Expand2D(FileCollection.DetachQueue(27367), b1);

                // Reaching an EOL code inside Group 4 data counts as a failed row.
                if (decoded && currentQuery != 0)
                {
                    decoded = false;
                }

                if (decoded)
                {
                    FillRuns(buffer, offset, this.firstLine, this.lineSet, this.logInitialized, this.addressInstance);
                    this.AddRun(0);
                    Swap(ref this.nodeCache, ref this.childTimer);
                    offset += this.parentManager;
                    count -= this.parentManager;
                    this.messagePosition++;
                }
                else
                {
                    // On failure, 13 bits are dropped and the partial row is painted before false
                    // is returned.
                    this.EnsureBits16(13);
                    this.SkipBits(13);
                    FillRuns(buffer, offset, this.firstLine, this.lineSet, this.logInitialized, this.addressInstance);

                    return false;
                }
            }

            return true;
        }

        #endregion Members

        #region Types

        /// <summary>
        /// One table entry. Kind chooses the decoder's action, BitCount is the number of bits the
        /// code occupies, and Value is a run length or mode offset. FromTable reads entry index as
        /// three ints starting at index*3; for example, index 5 reads table[15], table[16] and
        /// table[17].
        /// </summary>
        private struct FaxCode
        {
            #region Members

            internal byte Kind;
            internal byte BitCount;
            internal int Value;

            #endregion Members

            #region Constructors

            internal FaxCode(byte kind, byte bitCount, int value)
            {
                this.Kind = kind;
                this.BitCount = bitCount;
                this.Value = value;
            }

            #endregion Constructors

            #region Methods

            internal static FaxCode FromTable(int[] table, int index)
            {
                int position = index * 3;

                return new FaxCode((byte)table[position], (byte)table[position + 1], table[position + 2]);
            }

            #endregion Methods
        }

        private enum LineState
        {
            Start = 0,
            White = 1,
            Black = 2,
            End = 3
        }
        #endregion Types
    }
}
#pragma warning restore CS0169, CS1591
