/*
 * Decodes bilevel image rows that are stored as run-length codes in a list of byte strips, and
 * writes each row out as packed bits. SelectIcon walks the rows. For each strip it loads the
 * bytes, then resets state through AllocateRuns and ExtractStub, and AttachCommand picks a
 * one-dimensional, mixed or two-dimensional line decoder from the encoding. Each line decoder
 * reads variable-length codes from a bit buffer that is consumed from its low end, collects run
 * lengths in the shared runs array, and hands them to DrawRuns to paint the row. In the
 * two-dimensional paths the runs array holds two line areas, the line being coded and its
 * reference line, and their roles swap after every decoded row.
 */
namespace MivaFen.Inspector {
    /// <summary>
    /// All decoder state lives in instance fields shared by every method: the bit reader, the run
    /// indices and the runs array. An instance therefore decodes one image in sequence and relies
    /// on SelectIcon's order of resets before each strip.
    /// </summary>
    internal class CommandInfo {
        private int width;
        private int height;
        /// <summary>
        /// SelectIcon divides the row number by this to find a row's strip. A value of 0 skips the
        /// division and uses a fixed strip index instead, which avoids a divide by zero.
        /// </summary>
        private int rowsPerStrip;
        private System.Collections.Generic.List<byte[]> strips;
        /// <summary>
        /// ExtractStub compares this against a set value to choose between the two bit order
        /// tables. Every input byte then passes through the chosen table before its bits enter
        /// bitBuffer.
        /// </summary>
        private int fillOrder;
        /// <summary>
        /// Byte stride of one output row, derived from width in the constructor. Each decoder moves
        /// offset forward and lowers count by this amount for every line it completes.
        /// </summary>
        private int bytesPerRow;
        private byte[] bitOrderTable;
        /// <summary>
        /// When set, DecodeOneDimensional drops buffered bits after each line. AttachCommand
        /// reassigns it on every one-dimensional call, so the constructor's value does not carry
        /// into that path.
        /// </summary>
        private bool byteAligned;
        private const int Unit = 1;
        private const byte CodeKind0 = 0;
        private const byte CodeKind1 = 1;
        private const byte CodeKind2 = 2;
        private const byte CodeKind3 = 3;
        private const byte CodeKind4 = 4;
        private const byte CodeKind5 = 5;
        private const byte CodeKind6 = 6;
        private const byte CodeKind7 = 7;
        private const byte CodeKind8 = 8;
        private const byte CodeKind9 = 9;
        private const byte CodeKind10 = 10;
        private const byte CodeKind11 = 11;
        private const byte CodeKind12 = 12;
        /// <summary>
        /// New bytes are ORed in above the bitCount bits already held, and SkipBits shifts consumed
        /// bits out of the low end. Codes are therefore peeked and removed from the low end, in the
        /// order the bytes arrived.
        /// </summary>
        private int bitBuffer;
        private int bitCount;
        /// <summary>
        /// Set by the line decoders when they consume an end-of-line style code, and reset by
        /// ExtractStub. FindEndOfLine tests it to decide whether to run its first scan loop, and
        /// DecodeTwoDimensional tests it after each line.
        /// </summary>
        private int eolState;
        /// <summary>
        /// Run lengths of decoded lines, which DrawRuns reads in pairs. AllocateRuns rebuilds it
        /// for each strip. In the two-dimensional encodings it holds two line areas, one starting
        /// at codingStart and one at referenceStart.
        /// </summary>
        private int[] runs;
        /// <summary>
        /// Start of the line area the two-dimensional decoder reads as the previous line. After
        /// each successful row it swaps with codingStart, so the line just written becomes the next
        /// reference without any copying.
        /// </summary>
        private int referenceStart;
        private int codingStart;
        /// <summary>
        /// Pixel column reached on the current line. Makeup lengths raise it at once, even though
        /// their length stays in pendingRun until a terminating code stores the run.
        /// </summary>
        private int position;
        /// <summary>
        /// Length gathered from codes that do not end a run. AddRun folds it into the next stored
        /// entry and clears it; for example, 64 pending plus a terminating length of 5 stores 69.
        /// </summary>
        private int pendingRun;
        /// <summary>
        /// First runs entry of the current line. DrawRuns, FinishLine and the entry-count checks
        /// measure the line from here.
        /// </summary>
        private int lineStart;
        /// <summary>
        /// Next runs entry to write; runIndex minus lineStart is the number of entries on the
        /// current line.
        /// </summary>
        private int runIndex;
        /// <summary>
        /// Next reference-line entry to read. It moves forward in AdvanceReference and the mode
        /// cases, and case 4 moves it back one entry.
        /// </summary>
        private int referenceIndex;
        private byte[] lineBuffer;
        /// <summary>
        /// Counts the rows each decoder completes; ExtractStub resets it when a strip is loaded.
        /// </summary>
        private int lineCount;
        private LineInfo encoding;
        /// <summary>
        /// Next byte that EnsureBits or EnsureBitsWide will take from data. SelectIcon resets it
        /// together with data and dataLength whenever it loads a strip.
        /// </summary>
        private int dataPosition;
        private int dataLength;
        private byte[] data;
        /// <summary>
        /// Code.FromTable indexes these lookup tables by peeked bit patterns. Each entry is a group
        /// of ints holding a code type, the code's true bit length and a run length. ReadRunCode
        /// picks between the two run tables with its flag.
        /// </summary>
        private static readonly int[] modeTable;
        private static readonly int[] blackRunTable;
        private static readonly int[] whiteRunTable;
        /// <summary>
        /// Indexed by run length when a run fits inside one byte; DrawRuns shifts the mask right by
        /// the bit offset to place it.
        /// </summary>
        private static readonly byte[] leftMasks;
        private static readonly byte[] defaultBitTable;
        private static readonly byte[] alternateBitTable;
        /// <summary>
        /// Only stores the geometry and the strips. The runs array and the bit reader are set up
        /// later, when SelectIcon loads a strip. Because bytesPerRow is computed here from width,
        /// width must not change after construction.
        /// </summary>
        internal CommandInfo(LineInfo encoding, int width, int height, int rowsPerStrip, System.Collections.Generic.List<byte[]> strips, int fillOrder) {
            this.encoding = encoding;
            this.width = width;
            this.height = height;
            this.rowsPerStrip = rowsPerStrip;
            this.strips = strips;
            this.fillOrder = fillOrder;
            byteAligned = PaneManagerContextEditor.SaveLine(1081038) != 0;
            bytesPerRow = (width + PaneManagerContextEditor.SaveLine(1081042)) / PaneManagerContextEditor.SaveLine(1081046);
        }
        /// <summary>
        /// Builds each static table once for the type. Its length comes from one SaveLine key and
        /// its contents from ToggleDatabase at the key just after it. The tables are shared by
        /// every instance and never written afterwards.
        /// </summary>
        static CommandInfo() {
            int[] modes = new int[PaneManagerContextEditor.SaveLine(1081050)];
            PaneManagerContextEditor.ToggleDatabase(modes, 1081054);
            modeTable = modes;
            int[] blackRuns = new int[PaneManagerContextEditor.SaveLine(1082592)];
            PaneManagerContextEditor.ToggleDatabase(blackRuns, 1082596);
            blackRunTable = blackRuns;
            int[] whiteRuns = new int[PaneManagerContextEditor.SaveLine(1131752)];
            PaneManagerContextEditor.ToggleDatabase(whiteRuns, 1131756);
            whiteRunTable = whiteRuns;
            byte[] masks = new byte[PaneManagerContextEditor.SaveLine(1230064)];
            PaneManagerContextEditor.ToggleDatabase(masks, 1230068);
            leftMasks = masks;
            byte[] defaultBits = new byte[PaneManagerContextEditor.SaveLine(1230078)];
            PaneManagerContextEditor.ToggleDatabase(defaultBits, 1230082);
            defaultBitTable = defaultBits;
            byte[] alternateBits = new byte[PaneManagerContextEditor.SaveLine(1230340)];
            PaneManagerContextEditor.ToggleDatabase(alternateBits, 1230344);
            alternateBitTable = alternateBits;
        }
        /// <summary>
        /// Decodes the whole image row by row into a new DirectoryContext. A single bytesPerRow
        /// buffer is reused for every row and handed to output.Write after each decode, so the
        /// output must take the bytes before the next row overwrites them.
        /// </summary>
        internal DirectoryContext SelectIcon() {
            DirectoryContext output = new DirectoryContext();
            byte[] row = new byte[bytesPerRow];
            int currentStrip = PaneManagerContextEditor.SaveLine(1079710);
            for (int y = PaneManagerContextEditor.SaveLine(1079714); y < height; y += PaneManagerContextEditor.SaveLine(1079746)) {
                // Maps the row to its strip by integer division. For example, with 16 rows per
                // strip, row 35 falls in strip 2.
                int stripIndex = rowsPerStrip != 0 ? y / rowsPerStrip : PaneManagerContextEditor.SaveLine(1079718);
                // The comparison with currentStrip decides whether this row's strip has to be
                // loaded. Loading resets the byte source, the runs array and the bit reader, so
                // decoding state never crosses a strip boundary.
                if ((stripIndex == currentStrip ? 1 : 0) == PaneManagerContextEditor.SaveLine(1079722)) {
                    data = strips[stripIndex];
                    dataPosition = PaneManagerContextEditor.SaveLine(1079726);
                    dataLength = data.Length;
                    // AllocateRuns must come before ExtractStub. ExtractStub seeds the reference
                    // area at referenceStart, and AllocateRuns is what sets referenceStart and
                    // creates the array for this strip.
                    AllocateRuns();
                    ExtractStub((short)PaneManagerContextEditor.SaveLine(1079730));
                    currentStrip = stripIndex;
                }
                // Passes exactly one row stride as count, so each call decodes into the single
                // reused row buffer.
                AttachCommand(row, PaneManagerContextEditor.SaveLine(1079734), bytesPerRow, (short)PaneManagerContextEditor.SaveLine(1079738));
                output.Write(row, PaneManagerContextEditor.SaveLine(1079742), bytesPerRow);
            }
            return output;
        }
        internal bool SaveDevice() {
            return AllocateRuns();
        }
        /// <summary>
        /// Resets the bit reader and end-of-line state for a freshly loaded strip and picks the bit
        /// order table from fillOrder. It also seeds the reference area with a run spanning the
        /// full width followed by one more entry, so the first two-dimensional line has a reference
        /// line to compare against.
        /// </summary>
        internal bool ExtractStub(short reserved) {
            bitCount = PaneManagerContextEditor.SaveLine(1079750);
            bitBuffer = PaneManagerContextEditor.SaveLine(1079754);
            eolState = PaneManagerContextEditor.SaveLine(1079758);
            byte[] table;
            if (fillOrder != PaneManagerContextEditor.SaveLine(1079762)) table = alternateBitTable; else table = defaultBitTable;
            bitOrderTable = table;
            // Guards the seeding on referenceStart, so nothing is written when the tested bound on
            // referenceStart is not met.
            if ((referenceStart < PaneManagerContextEditor.SaveLine(1079766) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1079770)) {
                runs[referenceStart] = width;
                runs[referenceStart + PaneManagerContextEditor.SaveLine(1079774)] = PaneManagerContextEditor.SaveLine(1079778);
            }
            lineCount = PaneManagerContextEditor.SaveLine(1079782);
            return PaneManagerContextEditor.SaveLine(1079786) != 0;
        }
        /// <summary>
        /// Dispatches on the encoding value minus a base. Offsets 0, 1 and 2 select the
        /// one-dimensional, mixed and two-dimensional decoders, and any other value returns a fixed
        /// result without reading input. The reserved argument is not used.
        /// </summary>
        internal bool AttachCommand(byte[] buffer, int offset, int count, short reserved) {
            switch ((int)encoding - PaneManagerContextEditor.SaveLine(1079790)) {
            case 0:
                // Overwrites byteAligned on every one-dimensional call, so whether bits are
                // dropped after each line depends on this value, not on the constructor's.
                byteAligned = PaneManagerContextEditor.SaveLine(1079794) != 0;
                return DecodeOneDimensional(buffer, offset, count);
            case 1:
                return DecodeMixed(buffer, offset, count);
            case 2:
                return DecodeTwoDimensional(buffer, offset, count);
            default:
                return PaneManagerContextEditor.SaveLine(1079798) != 0;
            }
        }
        internal bool FormatTeltanex(byte[] buffer, int offset, int count, short reserved) {
            return AttachCommand(buffer, offset, count, reserved);
        }
        internal bool LoadCommand(byte[] buffer, int offset, int count, short reserved) {
            return AttachCommand(buffer, offset, count, reserved);
        }
        /// <summary>
        /// Moves the reference changing element forward past position. It adds one pair of adjacent
        /// reference runs per step, so the element stays on the same color boundary. It also stops
        /// at width, so it never walks past the end of the reference line. The walk only happens
        /// when runIndex compared with lineStart passes the test.
        /// </summary>
        private void AdvanceReference(ref int changingElement) {
            if ((runIndex == lineStart ? 1 : 0) == PaneManagerContextEditor.SaveLine(1079802)) {
                while ((byte)(changingElement > position ? PaneManagerContextEditor.SaveLine(1079814) : changingElement < width ? 1 : 0) != 0) {
                    // Adding a pair of runs instead of one keeps referenceIndex aligned to the
                    // same color. Because the runs come from the reference line, the walk cannot
                    // pass that line's final entries, which sum to width.
                    changingElement = changingElement + (runs[referenceIndex] + runs[referenceIndex + PaneManagerContextEditor.SaveLine(1079806)]);
                    referenceIndex += PaneManagerContextEditor.SaveLine(1079810);
                }
            }
        }
        private static void Swap(ref int first, ref int second) {
            int temp = first;
            first = second;
            second = temp;
        }
        /// <summary>
        /// Tests the index against the block modulus DrawRuns uses. The first fill loop writes
        /// single bytes until this test passes, and then whole blocks are written.
        /// </summary>
        private static bool IsAligned(int value) {
            return value % PaneManagerContextEditor.SaveLine(1079818) == PaneManagerContextEditor.SaveLine(1079822);
        }
        private static bool IsAlignedSecondary(int value) {
            return value % PaneManagerContextEditor.SaveLine(1079826) == PaneManagerContextEditor.SaveLine(1079830);
        }
        /// <summary>
        /// Writes value into count bytes, counting down from the top, and moves offset forward by
        /// count so the caller keeps writing after them. Counts that fail the opening test leave
        /// both the buffer and offset untouched.
        /// </summary>
        private static void FillBytes(int count, byte[] buffer, ref int offset, byte value) {
            if ((byte)(count > PaneManagerContextEditor.SaveLine(1079834) ? PaneManagerContextEditor.SaveLine(1079842) : count > PaneManagerContextEditor.SaveLine(1079838) ? 1 : 0) != 0) {
                for (int i = count; i > PaneManagerContextEditor.SaveLine(1079854); i -= PaneManagerContextEditor.SaveLine(1079850)) buffer[offset + i - PaneManagerContextEditor.SaveLine(1079846)] = value;
                offset = offset + count;
            }
        }
        /// <summary>
        /// Paints one line's runs into buffer, starting at bit 0 of offset. It treats runLengths
        /// from start to end as pairs: the first run of a pair clears bits, and the second sets
        /// them. Runs are clipped to lineWidth, so a corrupt length cannot write past the row.
        /// </summary>
        private static void DrawRuns(byte[] buffer, int offset, int[] runLengths, int start, int end, int lineWidth) {
            // Depending on the masked entry count, it appends one extra entry and extends end.
            // This gives the pairwise loop below a written partner for the last run. The extra
            // entry changes runLengths itself, not a copy.
            if ((uint)(end - start & PaneManagerContextEditor.SaveLine(1079858)) > (uint)PaneManagerContextEditor.SaveLine(1079862)) {
                runLengths[end] = PaneManagerContextEditor.SaveLine(1079866);
                end += PaneManagerContextEditor.SaveLine(1079870);
            }
            int bitPosition = PaneManagerContextEditor.SaveLine(1079874);
            for (; start < end; start += PaneManagerContextEditor.SaveLine(1080122)) {
                int run = runLengths[start];
                // The casts to uint turn a negative run into a huge value, so negative runs and
                // runs that pass lineWidth both get clipped. For example, bitPosition 90,
                // lineWidth 100 and run 20 stores 10; a run of -1 becomes 4294967295 as uint and
                // is clipped the same way.
                if ((byte)((uint)(bitPosition + run) > (uint)lineWidth ? PaneManagerContextEditor.SaveLine(1079878) : (uint)run > (uint)lineWidth ? 1 : 0) != 0) {
                    runLengths[start] = lineWidth - bitPosition;
                    run = runLengths[start];
                }
                // A run that fails this length test paints nothing and does not move bitPosition.
                if ((uint)run > (uint)PaneManagerContextEditor.SaveLine(1079882)) {
                    // Splits bitPosition into a byte index, taken from the high bits, and a bit
                    // offset inside that byte, taken from the low bits.
                    int index = offset + (bitPosition >> PaneManagerContextEditor.SaveLine(1079886));
                    int bitOffset = bitPosition & PaneManagerContextEditor.SaveLine(1079890);
                    // Takes the multi-byte path when the run reaches past the end of the current
                    // byte. Otherwise the single masked AND in the else branch covers the run.
                    if (run > PaneManagerContextEditor.SaveLine(1079894) - bitOffset) {
                        // First clears the tail of a partially used leading byte, then steps to
                        // the next byte and removes those bits from run.
                        if ((uint)bitOffset > (uint)PaneManagerContextEditor.SaveLine(1079898)) {
                            buffer[index] &= (byte)(PaneManagerContextEditor.SaveLine(1079902) << (PaneManagerContextEditor.SaveLine(1079906) - bitOffset & PaneManagerContextEditor.SaveLine(1079910)));
                            index += PaneManagerContextEditor.SaveLine(1079914);
                            run -= PaneManagerContextEditor.SaveLine(1079918) - bitOffset;
                        }
                        // Whole bytes covered by the run are written directly instead of masked.
                        // When there are enough of them, single bytes are written until IsAligned
                        // holds, then full blocks, and FillBytes writes the remainder.
                        int byteCount = run >> PaneManagerContextEditor.SaveLine(1079922);
                        if ((uint)byteCount > (uint)PaneManagerContextEditor.SaveLine(1079926)) {
                            if (byteCount / PaneManagerContextEditor.SaveLine(1079930) > PaneManagerContextEditor.SaveLine(1079934)) {
                                for (; (byte)(byteCount == 0 ? PaneManagerContextEditor.SaveLine(1079954) : (IsAligned(index) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1079950) ? 1 : 0) != 0; byteCount -= PaneManagerContextEditor.SaveLine(1079946)) {
                                    buffer[index] = (byte)PaneManagerContextEditor.SaveLine(1079938);
                                    index += PaneManagerContextEditor.SaveLine(1079942);
                                }
                                int blockBytes = byteCount - byteCount % PaneManagerContextEditor.SaveLine(1079958);
                                byteCount -= blockBytes;
                                for (int blockEnd = blockBytes + index; index < blockEnd; index += PaneManagerContextEditor.SaveLine(1079966)) buffer[index] = (byte)PaneManagerContextEditor.SaveLine(1079962);
                            }
                            FillBytes(byteCount, buffer, ref index, (byte)PaneManagerContextEditor.SaveLine(1079970));
                            // Keeps only the bits left over after the whole bytes, for the masked
                            // trailing byte below.
                            run &= PaneManagerContextEditor.SaveLine(1079974);
                        }
                        // Clears the leading bits of the final partial byte, leaving the bits
                        // after the run as they were.
                        if ((uint)run > (uint)PaneManagerContextEditor.SaveLine(1079978)) buffer[index] &= (byte)(PaneManagerContextEditor.SaveLine(1079982) >> (run & PaneManagerContextEditor.SaveLine(1079986)));
                    } else buffer[index] &= (byte)~(leftMasks[run] >> (bitOffset & PaneManagerContextEditor.SaveLine(1079990)));
                    bitPosition += runLengths[start];
                }
                // Second run of the pair. It is clipped by the same rule but ORs bits on instead
                // of clearing them, so the two runs of a pair paint opposite pixel values.
                run = runLengths[start + PaneManagerContextEditor.SaveLine(1079994)];
                if ((byte)((uint)(bitPosition + run) > (uint)lineWidth ? PaneManagerContextEditor.SaveLine(1079998) : (uint)run > (uint)lineWidth ? 1 : 0) != 0) {
                    runLengths[start + PaneManagerContextEditor.SaveLine(1080002)] = lineWidth - bitPosition;
                    run = runLengths[start + PaneManagerContextEditor.SaveLine(1080006)];
                }
                if ((uint)run > (uint)PaneManagerContextEditor.SaveLine(1080010)) {
                    int index = offset + (bitPosition >> PaneManagerContextEditor.SaveLine(1080014));
                    int bitOffset = bitPosition & PaneManagerContextEditor.SaveLine(1080018);
                    if (run > PaneManagerContextEditor.SaveLine(1080022) - bitOffset) {
                        if ((uint)bitOffset > (uint)PaneManagerContextEditor.SaveLine(1080026)) {
                            // Sets the tail bits of a partially used leading byte before moving to
                            // whole bytes, mirroring the clearing branch above.
                            buffer[index] |= (byte)(PaneManagerContextEditor.SaveLine(1080030) >> (bitOffset & PaneManagerContextEditor.SaveLine(1080034)));
                            index += PaneManagerContextEditor.SaveLine(1080038);
                            run -= PaneManagerContextEditor.SaveLine(1080042) - bitOffset;
                        }
                        int byteCount = run >> PaneManagerContextEditor.SaveLine(1080046);
                        if ((uint)byteCount > (uint)PaneManagerContextEditor.SaveLine(1080050)) {
                            if (byteCount / PaneManagerContextEditor.SaveLine(1080054) > PaneManagerContextEditor.SaveLine(1080058)) {
                                for (; (byte)(byteCount == 0 ? PaneManagerContextEditor.SaveLine(1080078) : (IsAligned(index) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080074) ? 1 : 0) != 0; byteCount -= PaneManagerContextEditor.SaveLine(1080070)) {
                                    buffer[index] = (byte)PaneManagerContextEditor.SaveLine(1080062);
                                    index += PaneManagerContextEditor.SaveLine(1080066);
                                }
                                int blockBytes = byteCount - byteCount % PaneManagerContextEditor.SaveLine(1080082);
                                byteCount -= blockBytes;
                                for (int blockEnd = blockBytes + index; index < blockEnd; index += PaneManagerContextEditor.SaveLine(1080090)) buffer[index] = (byte)PaneManagerContextEditor.SaveLine(1080086);
                            }
                            FillBytes(byteCount, buffer, ref index, (byte)PaneManagerContextEditor.SaveLine(1080094));
                            run &= PaneManagerContextEditor.SaveLine(1080098);
                        }
                        if ((uint)run > (uint)PaneManagerContextEditor.SaveLine(1080102)) buffer[index] |= (byte)(PaneManagerContextEditor.SaveLine(1080106) >> (run & PaneManagerContextEditor.SaveLine(1080110)));
                    } else buffer[index] |= (byte)(leftMasks[run] >> (bitOffset & PaneManagerContextEditor.SaveLine(1080114)));
                    bitPosition += runLengths[start + PaneManagerContextEditor.SaveLine(1080118)];
                }
            }
        }
        /// <summary>
        /// True when no byte of the current strip is left to read; the bit readers use it to decide
        /// whether to pad instead of loading.
        /// </summary>
        private bool AtEndOfData() {
            return (dataPosition < dataLength ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080126);
        }
        /// <summary>
        /// Returns the next count bits from the low end of bitBuffer without consuming them.
        /// Callers ensure bits first, and SkipBits later removes exactly the length the code really
        /// used.
        /// </summary>
        private int PeekBits(int count) {
            return bitBuffer & (PaneManagerContextEditor.SaveLine(1080130) << (count & PaneManagerContextEditor.SaveLine(1080134))) - PaneManagerContextEditor.SaveLine(1080138);
        }
        /// <summary>
        /// Consumes count bits from the low end of the buffer. Callers are expected to have ensured
        /// those bits with EnsureBits or EnsureBitsWide.
        /// </summary>
        private void SkipBits(int count) {
            bitCount -= count;
            bitBuffer = bitBuffer >> (count & PaneManagerContextEditor.SaveLine(1080142));
        }
        /// <summary>
        /// Adds at most one input byte, mapped through bitOrderTable and placed above the existing
        /// bits. So it only tops up a buffer that is short by no more than one byte. Codes that may
        /// need more use EnsureBitsWide.
        /// </summary>
        private bool EnsureBits(int count) {
            if (bitCount < count) {
                if (AtEndOfData()) {
                    // When the data is used up, it fails only if bitCount equals the tested value.
                    // Otherwise it raises bitCount to count, so a final partial code can still be
                    // looked up from whatever bits the buffer holds above the real ones.
                    if (bitCount == PaneManagerContextEditor.SaveLine(1080146)) {
                        return PaneManagerContextEditor.SaveLine(1080150) != 0;
                    }
                    bitCount = count;
                } else {
                    bitBuffer |= bitOrderTable[(int)data[dataPosition]] << (bitCount & PaneManagerContextEditor.SaveLine(1080154));
                    dataPosition += PaneManagerContextEditor.SaveLine(1080158);
                    bitCount += PaneManagerContextEditor.SaveLine(1080162);
                }
            }
            return PaneManagerContextEditor.SaveLine(1080166) != 0;
        }
        /// <summary>
        /// Same contract as EnsureBits, but it can load up to two bytes, which the longer run and
        /// end-of-line codes need. If the data runs out after the first byte, bitCount is raised to
        /// count in the same way.
        /// </summary>
        private bool EnsureBitsWide(int count) {
            if (bitCount < count) {
                if (AtEndOfData()) {
                    if (bitCount == PaneManagerContextEditor.SaveLine(1080170)) {
                        return PaneManagerContextEditor.SaveLine(1080174) != 0;
                    }
                    bitCount = count;
                } else {
                    bitBuffer |= bitOrderTable[(int)data[dataPosition]] << (bitCount & PaneManagerContextEditor.SaveLine(1080178));
                    dataPosition += PaneManagerContextEditor.SaveLine(1080182);
                    bitCount += PaneManagerContextEditor.SaveLine(1080186);
                    if (bitCount < count) {
                        if (AtEndOfData()) {
                            bitCount = count;
                        } else {
                            bitBuffer |= bitOrderTable[(int)data[dataPosition]] << (bitCount & PaneManagerContextEditor.SaveLine(1080190));
                            dataPosition += PaneManagerContextEditor.SaveLine(1080194);
                            bitCount += PaneManagerContextEditor.SaveLine(1080198);
                        }
                    }
                }
            }
            return PaneManagerContextEditor.SaveLine(1080202) != 0;
        }
        /// <summary>
        /// Decodes one mode code by peeking a fixed bit width and looking it up in modeTable. It
        /// then skips only the bit length stored in the entry, so shorter codes leave their extra
        /// peeked bits for the next read.
        /// </summary>
        private bool ReadModeCode(out CommandInfo.Code code, int bits) {
            if ((EnsureBits(bits) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080206)) {
                code = default(CommandInfo.Code);
                return PaneManagerContextEditor.SaveLine(1080210) != 0;
            } else {
                code = CommandInfo.Code.FromTable(modeTable, PeekBits(bits));
                SkipBits(code.bitLength);
                return PaneManagerContextEditor.SaveLine(1080214) != 0;
            }
        }
        /// <summary>
        /// Like ReadModeCode, but it uses EnsureBitsWide and chooses the run table by the white
        /// flag. The returned code's type tells the caller whether the run ends, continues or is
        /// some other code.
        /// </summary>
        private bool ReadRunCode(out CommandInfo.Code code, int bits, bool white) {
            if ((EnsureBitsWide(bits) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080218)) {
                code = default(CommandInfo.Code);
                return PaneManagerContextEditor.SaveLine(1080222) != 0;
            } else {
                if (white) code = CommandInfo.Code.FromTable(whiteRunTable, PeekBits(bits)); else code = CommandInfo.Code.FromTable(blackRunTable, PeekBits(bits));
                SkipBits(code.bitLength);
                return PaneManagerContextEditor.SaveLine(1080226) != 0;
            }
        }
        /// <summary>
        /// Scans the bit stream for an end-of-line pattern before a line. If eolState matches the
        /// tested value, it first skips bits until a wide peek matches a fixed pattern. It then
        /// skips until a narrow peek exceeds a bound, skips any repeats of a further pattern,
        /// consumes a final fixed width and records the state in eolState.
        /// </summary>
        private bool FindEndOfLine() {
            if (eolState == PaneManagerContextEditor.SaveLine(1080230)) {
                for (; ; ) {
                    // Running out of data during either scan ends the search with the
                    // exhausted-data result instead of looping forever.
                    if ((EnsureBitsWide(PaneManagerContextEditor.SaveLine(1080234)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080238)) return PaneManagerContextEditor.SaveLine(1080242) != 0;
                    if (PeekBits(PaneManagerContextEditor.SaveLine(1080246)) == PaneManagerContextEditor.SaveLine(1080250)) {
                        break;
                    }
                    SkipBits(PaneManagerContextEditor.SaveLine(1080254));
                }
            }
            for (; ; ) {
                if ((EnsureBits(PaneManagerContextEditor.SaveLine(1080258)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080262)) return PaneManagerContextEditor.SaveLine(1080266) != 0;
                if ((uint)PeekBits(PaneManagerContextEditor.SaveLine(1080270)) > (uint)PaneManagerContextEditor.SaveLine(1080274)) {
                    break;
                }
                SkipBits(PaneManagerContextEditor.SaveLine(1080278));
            }
            while (PeekBits(PaneManagerContextEditor.SaveLine(1080286)) == PaneManagerContextEditor.SaveLine(1080290)) SkipBits(PaneManagerContextEditor.SaveLine(1080282));
            SkipBits(PaneManagerContextEditor.SaveLine(1080294));
            eolState = PaneManagerContextEditor.SaveLine(1080298);
            return PaneManagerContextEditor.SaveLine(1080302) != 0;
        }
        /// <summary>
        /// Allocates a fresh runs array sized from width for the current encoding and sets
        /// codingStart and referenceStart. The two-dimensional encodings double the line area and
        /// also get lineBuffer. It bails out early, with runs left null, when the size fails its
        /// checks.
        /// </summary>
        private bool AllocateRuns() {
            // Treats two of the encoding values as two-dimensional. These decide whether a second
            // line area, for the reference, is reserved.
            bool twoDimensional = ((int)encoding == PaneManagerContextEditor.SaveLine(1080306) ? PaneManagerContextEditor.SaveLine(1080314) : (int)encoding == PaneManagerContextEditor.SaveLine(1080310) ? 1 : 0) != 0;
            runs = null;
            // Sizes one line area from width, rounded through an add, a divide and a multiply.
            int size = (width + PaneManagerContextEditor.SaveLine(1080318)) / PaneManagerContextEditor.SaveLine(1080322) * PaneManagerContextEditor.SaveLine(1080326);
            if (twoDimensional) {
                // Doubles the area size in long arithmetic, so an area close to int.MaxValue
                // cannot wrap negative before it is compared with the limit.
                long doubled = (long)size * (long)PaneManagerContextEditor.SaveLine(1080330);
                if (doubled > PaneManagerContextEditor.SaveLine(1080334)) {
                    return PaneManagerContextEditor.SaveLine(1080338) != 0;
                }
                size = (int)doubled;
            }
            // Rejects a zero size, and rejects a size whose scaled long product passes the limit,
            // before any allocation happens.
            if ((byte)(size == 0 ? PaneManagerContextEditor.SaveLine(1080350) : (long)size * (long)PaneManagerContextEditor.SaveLine(1080342) > PaneManagerContextEditor.SaveLine(1080346) ? 1 : 0) != 0) {
                return PaneManagerContextEditor.SaveLine(1080354) != 0;
            } else {
                // In the two-dimensional case referenceStart is size, so the reference area starts
                // right after the coding area in the same array.
                runs = new int[PaneManagerContextEditor.SaveLine(1080358) * size];
                codingStart = PaneManagerContextEditor.SaveLine(1080362);
                if (twoDimensional) referenceStart = size; else referenceStart = PaneManagerContextEditor.SaveLine(1080366);
                if (twoDimensional) {
                    lineBuffer = new byte[bytesPerRow + PaneManagerContextEditor.SaveLine(1080374)];
                } else {
                    lineBuffer = null;
                }
                return PaneManagerContextEditor.SaveLine(1080378) != 0;
            }
        }
        /// <summary>
        /// Decodes lines with no end-of-line search until count row bytes are used up. Each line
        /// starts at codingStart with position and pendingRun reset. If a line fails to decode,
        /// whatever runs it collected are still drawn before the method returns, so the row holds a
        /// partial line instead of leftovers.
        /// </summary>
        private bool DecodeOneDimensional(byte[] buffer, int offset, int count) {
            int start = codingStart;
            while (count > PaneManagerContextEditor.SaveLine(1080402)) {
                position = PaneManagerContextEditor.SaveLine(1080382);
                pendingRun = PaneManagerContextEditor.SaveLine(1080386);
                runIndex = start;
                bool decoded = DecodeOneDimensionalLine(IconConverterContextEditor.NavigateXmlFile(50555));
                if (decoded) {
                    DrawRuns(buffer, offset, runs, start, runIndex, width);
                    // With byteAligned set, skips all buffered bits except the masked remainder of
                    // bitCount, so the next line starts at the byte boundary the masked count
                    // defines.
                    if (byteAligned) {
                        int padding = bitCount - (bitCount & PaneManagerContextEditor.SaveLine(1080390));
                        SkipBits(padding);
                    }
                    offset += bytesPerRow;
                    count -= bytesPerRow;
                    lineCount += PaneManagerContextEditor.SaveLine(1080394);
                } else {
                    DrawRuns(buffer, offset, runs, start, runIndex, width);
                    return PaneManagerContextEditor.SaveLine(1080398) != 0;
                }
            }
            return PaneManagerContextEditor.SaveLine(1080406) != 0;
        }
        private bool DecodeOneDimensionalWithEol(byte[] buffer, int offset, int count) {
            lineStart = codingStart;
            while (count > PaneManagerContextEditor.SaveLine(1080438)) {
                position = PaneManagerContextEditor.SaveLine(1080410);
                pendingRun = PaneManagerContextEditor.SaveLine(1080414);
                runIndex = lineStart;
                if ((FindEndOfLine() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080418)) {
                    FinishLine(IconConverterContextEditor.NavigateXmlFile(50582));
                    DrawRuns(buffer, offset, runs, lineStart, runIndex, width);
                    return PaneManagerContextEditor.SaveLine(1080422) != 0;
                }
                bool decoded = DecodeOneDimensionalLine(IconConverterContextEditor.NavigateXmlFile(50582));
                if ((decoded ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080426)) {
                    DrawRuns(buffer, offset, runs, lineStart, runIndex, width);
                    return PaneManagerContextEditor.SaveLine(1080430) != 0;
                }
                DrawRuns(buffer, offset, runs, lineStart, runIndex, width);
                offset += bytesPerRow;
                count -= bytesPerRow;
                lineCount += PaneManagerContextEditor.SaveLine(1080434);
            }
            return PaneManagerContextEditor.SaveLine(1080442) != 0;
        }
        /// <summary>
        /// Decodes lines that each begin with an end-of-line search and a tag bit read. The tag
        /// chooses between the one-dimensional decoder and the two-dimensional decoder, which
        /// refers to the previous line. Successful lines keep the coding and reference areas
        /// alternating. A failed search or tag read draws the closed-out partial line and stops.
        /// </summary>
        private bool DecodeMixed(byte[] buffer, int offset, int count) {
            while (count > PaneManagerContextEditor.SaveLine(1080518)) {
                position = PaneManagerContextEditor.SaveLine(1080446);
                pendingRun = PaneManagerContextEditor.SaveLine(1080450);
                runIndex = codingStart;
                lineStart = codingStart;
                bool failed = PaneManagerContextEditor.SaveLine(1080454) != 0;
                // A failed end-of-line search or a failed read of the tag bits both set failed.
                // Failure closes the line with FinishLine instead of decoding it.
                if ((FindEndOfLine() ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080458)) failed = PaneManagerContextEditor.SaveLine(1080462) != 0;
                if ((byte)(failed ? PaneManagerContextEditor.SaveLine(1080474) : (EnsureBits(PaneManagerContextEditor.SaveLine(1080466)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080470) ? 1 : 0) != 0) failed = PaneManagerContextEditor.SaveLine(1080478) != 0;
                if ((failed ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080482)) {
                    // Peeks the tag and then consumes a fixed width. A tag above the bound selects
                    // one-dimensional decoding for this line; any other value selects decoding
                    // against the reference.
                    int tag = PeekBits(PaneManagerContextEditor.SaveLine(1080486));
                    SkipBits(PaneManagerContextEditor.SaveLine(1080490));
                    // Primes the reference walk: the first reference entry becomes the initial
                    // changing element, and referenceIndex moves past it before the
                    // two-dimensional decoder uses it.
                    referenceIndex = referenceStart;
                    int changingElement = runs[referenceIndex];
                    referenceIndex += PaneManagerContextEditor.SaveLine(1080494);
                    bool decoded = PaneManagerContextEditor.SaveLine(1080498) != 0;
                    if ((uint)tag > (uint)PaneManagerContextEditor.SaveLine(1080502)) decoded = DecodeOneDimensionalLine(IconConverterContextEditor.NavigateXmlFile(50607)); else decoded = DecodeTwoDimensionalLine(IconConverterContextEditor.NavigateXmlFile(50607), changingElement);
                    if (decoded) {
                        DrawRuns(buffer, offset, runs, lineStart, runIndex, width);
                        // Appends one more entry to this line after it has been drawn, so it never
                        // reaches the output. It stays with the line only as the end of the
                        // reference the next line will walk.
                        AddRun(PaneManagerContextEditor.SaveLine(1080506));
                        // Swaps the two areas: the line just decoded becomes the reference, and
                        // the old reference area is overwritten by the next line.
                        Swap(ref codingStart, ref referenceStart);
                        offset += bytesPerRow;
                        count -= bytesPerRow;
                        lineCount += PaneManagerContextEditor.SaveLine(1080510);
                        continue;
                    }
                } else {
                    FinishLine(IconConverterContextEditor.NavigateXmlFile(50607));
                }
                DrawRuns(buffer, offset, runs, lineStart, runIndex, width);
                return PaneManagerContextEditor.SaveLine(1080514) != 0;
            }
            return PaneManagerContextEditor.SaveLine(1080522) != 0;
        }
        /// <summary>
        /// Stores a finished run as the pending length plus length, moves position forward by
        /// length only, and clears pendingRun. Makeup lengths already moved position when they were
        /// added, so they are not counted twice.
        /// </summary>
        private void AddRun(int length) {
            runs[runIndex] = pendingRun + length;
            runIndex += PaneManagerContextEditor.SaveLine(1080526);
            position += length;
            pendingRun = PaneManagerContextEditor.SaveLine(1080530);
        }
        /// <summary>
        /// Makes the current line's entries add up to exactly width before drawing. It flushes any
        /// pending length, removes runs from the end while position overshoots width, and pads a
        /// short line with a filler run up to width. The context argument is not used.
        /// </summary>
        private void FinishLine(string context) {
            if ((uint)pendingRun > (uint)PaneManagerContextEditor.SaveLine(1080534)) AddRun(PaneManagerContextEditor.SaveLine(1080538));
            // Does nothing more when position already equals width; the adjustments below run only
            // for a short or overlong line.
            if ((position == width ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080542)) {
                // Walks runIndex back, subtracting each removed run from position. It stops once
                // position is within width or the line has no entries left. For example, with
                // width 100 and a last run of 30 that took position to 120, removing that run
                // leaves 90, and the padding below adds 10.
                while ((byte)(position <= width ? PaneManagerContextEditor.SaveLine(1080550) : runIndex > lineStart ? 1 : 0) != 0) {
                    runIndex -= PaneManagerContextEditor.SaveLine(1080546);
                    position -= runs[runIndex];
                }
                // A position below 0 is raised to 0 first. Then the masked entry count decides
                // whether a filler entry is inserted before the last run, so the final run lands
                // in its expected slot of a pair.
                if (position < width) {
                    if (position < PaneManagerContextEditor.SaveLine(1080554)) position = PaneManagerContextEditor.SaveLine(1080558);
                    if ((uint)(runIndex - lineStart & PaneManagerContextEditor.SaveLine(1080562)) > (uint)PaneManagerContextEditor.SaveLine(1080566)) AddRun(PaneManagerContextEditor.SaveLine(1080570));
                    AddRun(width - position);
                } else if (position > width) {
                    AddRun(width);
                    AddRun(PaneManagerContextEditor.SaveLine(1080574));
                }
            }
        }
        private void CompleteLine(string context) {
            FinishLine(context);
        }
        /// <summary>
        /// Decodes one line made only of run codes. It alternates one run read with one flag value
        /// and one run read with the other, until position reaches width. A run ends on a
        /// terminating code, and makeup codes only add to position and pendingRun. End-of-line
        /// codes set eolState and unknown codes close the line early; every exit goes through
        /// FinishLine.
        /// </summary>
        private bool DecodeOneDimensionalLine(string context) {
            CommandInfo.Code code;
            bool result;
            for (; ; ) {
                for (; ; ) {
                    if ((ReadRunCode(out code, PaneManagerContextEditor.SaveLine(1080578), PaneManagerContextEditor.SaveLine(1080582) != 0) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080586)) {
                        FinishLine(context);
                        return PaneManagerContextEditor.SaveLine(1080590) != 0;
                    }
                    bool done = PaneManagerContextEditor.SaveLine(1080594) != 0;
                    byte codeType = code.type;
                    // The type minus a base decides the case: offset 0 ends the run through
                    // AddRun, 2 and 4 continue it as makeup, 5 is an end-of-line code, and
                    // anything else stops the line.
                    switch (codeType - PaneManagerContextEditor.SaveLine(1080598)) {
                    case 5:
                        // An end-of-line code inside the line records eolState for the next
                        // FindEndOfLine and closes the line, which pads it up to width.
                        eolState = PaneManagerContextEditor.SaveLine(1080602);
                        FinishLine(context);
                        return PaneManagerContextEditor.SaveLine(1080606) != 0;
                    case 0:
                        AddRun(code.runLength);
                        done = PaneManagerContextEditor.SaveLine(1080610) != 0;
                        break;
                    case 2:
                    case 4:
                        position += code.runLength;
                        pendingRun += code.runLength;
                        break;
                    default:
                        FinishLine(context);
                        return PaneManagerContextEditor.SaveLine(1080614) != 0;
                    }
                    if (done) {
                        break;
                    }
                }
                // The line ends right after this run if the tested comparison of position against
                // width says the line is complete, so a line can end after either run of a pair.
                if ((position < width ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080618)) {
                    FinishLine(context);
                    result = PaneManagerContextEditor.SaveLine(1080622) != 0;
                    break;
                }
                // Second run of the pair, read with the other table flag. Its case offsets differ:
                // 4 is end-of-line, and 2 and 3 are makeup.
                for (; ; ) {
                    if ((ReadRunCode(out code, PaneManagerContextEditor.SaveLine(1080626), PaneManagerContextEditor.SaveLine(1080630) != 0) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080634)) {
                        FinishLine(context);
                        return PaneManagerContextEditor.SaveLine(1080638) != 0;
                    }
                    bool done = PaneManagerContextEditor.SaveLine(1080642) != 0;
                    byte codeType = code.type;
                    switch (codeType - PaneManagerContextEditor.SaveLine(1080646)) {
                    case 4:
                        eolState = PaneManagerContextEditor.SaveLine(1080650);
                        FinishLine(context);
                        return PaneManagerContextEditor.SaveLine(1080654) != 0;
                    case 0:
                        AddRun(code.runLength);
                        done = PaneManagerContextEditor.SaveLine(1080658) != 0;
                        break;
                    case 2:
                    case 3:
                        position += code.runLength;
                        pendingRun += code.runLength;
                        break;
                    default:
                        FinishLine(context);
                        return PaneManagerContextEditor.SaveLine(1080662) != 0;
                    }
                    if (done) {
                        break;
                    }
                }
                if ((position < width ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080666)) {
                    FinishLine(context);
                    result = PaneManagerContextEditor.SaveLine(1080670) != 0;
                    break;
                }
                // When the tested trailing entries match, runIndex steps back so the next pair
                // overwrites them instead of leaving empty runs in the line.
                if ((byte)(runs[runIndex - PaneManagerContextEditor.SaveLine(1080674)] != 0 ? PaneManagerContextEditor.SaveLine(1080686) : runs[runIndex - PaneManagerContextEditor.SaveLine(1080678)] == PaneManagerContextEditor.SaveLine(1080682) ? 1 : 0) != 0) runIndex -= PaneManagerContextEditor.SaveLine(1080690);
            }
            return result;
        }
        /// <summary>
        /// Decodes one line against the reference area, starting from the given changing element.
        /// Each mode code either moves position along the reference line, stores runs at offsets
        /// from the reference changing elements, reads two explicit runs, or ends the line. The
        /// loop stops once position reaches width or a code sets failed, and any exit goes through
        /// FinishLine, directly or via CompleteLine.
        /// </summary>
        private bool DecodeTwoDimensionalLine(string context, int changingElement) {
            bool failed = PaneManagerContextEditor.SaveLine(1080694) != 0;
            while (!failed && position < width) {
                CommandInfo.Code code;
                // Stops before reading when the line already has more entries than width. Each
                // stored run covers at least one pixel or is padding, so this bounds the writes
                // into the coding area.
                if (runIndex - lineStart > width || (ReadModeCode(out code, PaneManagerContextEditor.SaveLine(1080698)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080702)) {
                    CompleteLine(context);
                    return PaneManagerContextEditor.SaveLine(1080706) != 0;
                }
                byte codeType = code.type;
                switch (codeType - PaneManagerContextEditor.SaveLine(1080710)) {
                case 0:
                    // Mode offset 0 moves position to the second reference changing element ahead
                    // without ending a run. The skipped length goes into pendingRun, so it joins
                    // the next run stored.
                    AdvanceReference(ref changingElement);
                    changingElement += runs[referenceIndex];
                    referenceIndex += PaneManagerContextEditor.SaveLine(1080714);
                    pendingRun += changingElement - position;
                    position = changingElement;
                    changingElement += runs[referenceIndex];
                    referenceIndex += PaneManagerContextEditor.SaveLine(1080718);
                    break;
                case 1:
                    // Mode offset 1 reads two explicit runs from the run tables. The masked count
                    // of entries already on the line decides which of the two table orders is
                    // used. This keeps each run's color tied to its slot in runs.
                    if ((uint)(runIndex - lineStart & PaneManagerContextEditor.SaveLine(1080722)) > (uint)PaneManagerContextEditor.SaveLine(1080726)) {
                        for (; ; ) {
                            if ((ReadRunCode(out code, PaneManagerContextEditor.SaveLine(1080730), PaneManagerContextEditor.SaveLine(1080734) != 0) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080738)) {
                                CompleteLine(context);
                                return PaneManagerContextEditor.SaveLine(1080742) != 0;
                            }
                            bool done = PaneManagerContextEditor.SaveLine(1080746) != 0;
                            byte runType = code.type;
                            if (runType == PaneManagerContextEditor.SaveLine(1080750)) {
                                AddRun(code.runLength);
                                done = PaneManagerContextEditor.SaveLine(1080762) != 0;
                            } else if ((uint)(runType - PaneManagerContextEditor.SaveLine(1080754)) <= (uint)PaneManagerContextEditor.SaveLine(1080758)) {
                                position += code.runLength;
                                pendingRun += code.runLength;
                            } else {
                                failed = PaneManagerContextEditor.SaveLine(1080766) != 0;
                            }
                            if (done | failed) {
                                break;
                            }
                        }
                        // An unknown run code here sets failed and leaves the switch; the cleanup
                        // after the loop then decides how the line is closed.
                        if (failed) {
                            break;
                        }
                        for (; ; ) {
                            if ((ReadRunCode(out code, PaneManagerContextEditor.SaveLine(1080770), PaneManagerContextEditor.SaveLine(1080774) != 0) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080778)) {
                                CompleteLine(context);
                                return PaneManagerContextEditor.SaveLine(1080782) != 0;
                            }
                            bool done = PaneManagerContextEditor.SaveLine(1080786) != 0;
                            byte runType = code.type;
                            switch (runType - PaneManagerContextEditor.SaveLine(1080790)) {
                            case 0:
                                AddRun(code.runLength);
                                done = PaneManagerContextEditor.SaveLine(1080794) != 0;
                                break;
                            case 2:
                            case 4:
                                position += code.runLength;
                                pendingRun += code.runLength;
                                break;
                            default:
                                failed = PaneManagerContextEditor.SaveLine(1080798) != 0;
                                break;
                            }
                            if (done | failed) {
                                break;
                            }
                        }
                        if (failed) {
                            break;
                        }
                    } else {
                        for (; ; ) {
                            if ((ReadRunCode(out code, PaneManagerContextEditor.SaveLine(1080802), PaneManagerContextEditor.SaveLine(1080806) != 0) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080810)) {
                                CompleteLine(context);
                                return PaneManagerContextEditor.SaveLine(1080814) != 0;
                            }
                            bool done = PaneManagerContextEditor.SaveLine(1080818) != 0;
                            byte runType = code.type;
                            switch (runType - PaneManagerContextEditor.SaveLine(1080822)) {
                            case 0:
                                AddRun(code.runLength);
                                done = PaneManagerContextEditor.SaveLine(1080826) != 0;
                                break;
                            case 2:
                            case 4:
                                position += code.runLength;
                                pendingRun += code.runLength;
                                break;
                            default:
                                failed = PaneManagerContextEditor.SaveLine(1080830) != 0;
                                break;
                            }
                            if (done | failed) {
                                break;
                            }
                        }
                        if (failed) {
                            break;
                        }
                        for (; ; ) {
                            if ((ReadRunCode(out code, PaneManagerContextEditor.SaveLine(1080834), PaneManagerContextEditor.SaveLine(1080838) != 0) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080842)) {
                                CompleteLine(context);
                                return PaneManagerContextEditor.SaveLine(1080846) != 0;
                            }
                            bool done = PaneManagerContextEditor.SaveLine(1080850) != 0;
                            byte runType = code.type;
                            if (runType == PaneManagerContextEditor.SaveLine(1080854)) {
                                AddRun(code.runLength);
                                done = PaneManagerContextEditor.SaveLine(1080866) != 0;
                            } else if ((uint)(runType - PaneManagerContextEditor.SaveLine(1080858)) <= (uint)PaneManagerContextEditor.SaveLine(1080862)) {
                                position += code.runLength;
                                pendingRun += code.runLength;
                            } else {
                                failed = PaneManagerContextEditor.SaveLine(1080870) != 0;
                            }
                            if (done | failed) {
                                break;
                            }
                        }
                    }
                    if (failed) {
                        break;
                    }
                    // After two explicit runs, moves the reference changing element past the new
                    // position so the next mode code starts from a valid boundary.
                    AdvanceReference(ref changingElement);
                    break;
                case 2:
                    // Mode offset 2 ends a run exactly at the reference changing element, then
                    // moves to the next reference boundary.
                    AdvanceReference(ref changingElement);
                    AddRun(changingElement - position);
                    changingElement += runs[referenceIndex];
                    referenceIndex += PaneManagerContextEditor.SaveLine(1080874);
                    break;
                case 3:
                    AdvanceReference(ref changingElement);
                    // Mode offset 3 ends a run code.runLength pixels to the right of the reference
                    // changing element. For example, element 40, position 30 and runLength 2 store
                    // a run of 12.
                    AddRun(changingElement - position + code.runLength);
                    changingElement += runs[referenceIndex];
                    referenceIndex += PaneManagerContextEditor.SaveLine(1080878);
                    break;
                case 4:
                    // Mode offset 4 ends a run code.runLength pixels to the left of the reference
                    // changing element. A target before position would need a negative run, so the
                    // line is closed instead.
                    AdvanceReference(ref changingElement);
                    if (changingElement - code.runLength < position) {
                        CompleteLine(context);
                        return PaneManagerContextEditor.SaveLine(1080706) != 0;
                    }
                    AddRun(changingElement - position - code.runLength);
                    // Steps the reference back one entry, because moving left may leave the next
                    // boundary still ahead of the new position.
                    referenceIndex -= PaneManagerContextEditor.SaveLine(1080882);
                    changingElement -= runs[referenceIndex];
                    break;
                case 5:
                    // Mode offset 5 fills the rest of the line with one run and ends the loop
                    // through failed.
                    runs[runIndex] = width - position;
                    runIndex += PaneManagerContextEditor.SaveLine(1080886);
                    failed = PaneManagerContextEditor.SaveLine(1080890) != 0;
                    break;
                case 11:
                    // Mode offset 11 also fills the rest of the line, then consumes a fixed number
                    // of further bits and sets eolState before ending the loop.
                    runs[runIndex] = width - position;
                    runIndex += PaneManagerContextEditor.SaveLine(1080894);
                    if ((EnsureBits(PaneManagerContextEditor.SaveLine(1080898)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080902)) {
                        CompleteLine(context);
                        return PaneManagerContextEditor.SaveLine(1080906) != 0;
                    }
                    SkipBits(PaneManagerContextEditor.SaveLine(1080918));
                    eolState = PaneManagerContextEditor.SaveLine(1080922);
                    failed = PaneManagerContextEditor.SaveLine(1080926) != 0;
                    break;
                default:
                    failed = PaneManagerContextEditor.SaveLine(1080930) != 0;
                    break;
                }
            }
            // Handles a line that stopped with failed set or with length still pending. If the
            // line is still short of width, it peeks a fixed pattern that decides whether failed
            // is set and whether bits are skipped. An entry is then added depending on failed.
            if ((byte)(failed ? PaneManagerContextEditor.SaveLine(1080938) : (uint)pendingRun > (uint)PaneManagerContextEditor.SaveLine(1080934) ? 1 : 0) != 0) {
                if (pendingRun + position < width) {
                    if ((EnsureBits(PaneManagerContextEditor.SaveLine(1080942)) ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080946)) {
                        CompleteLine(context);
                        return PaneManagerContextEditor.SaveLine(1080950) != 0;
                    }
                    if (PeekBits(PaneManagerContextEditor.SaveLine(1080954)) == PaneManagerContextEditor.SaveLine(1080958)) {
                        failed = PaneManagerContextEditor.SaveLine(1080962) != 0;
                    }
                    if ((failed ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080966)) SkipBits(PaneManagerContextEditor.SaveLine(1080970));
                }
                if ((failed ? 1 : 0) == PaneManagerContextEditor.SaveLine(1080974)) AddRun(PaneManagerContextEditor.SaveLine(1080978));
            }
            // Every path from the loop ends here, so FinishLine always gets to make the line's
            // entries add up to width before the caller draws them.
            FinishLine(context);
            return PaneManagerContextEditor.SaveLine(1080982) != 0;
        }
        /// <summary>
        /// Decodes lines made only of reference-based codes, with no end-of-line search between
        /// lines. Each line starts at codingStart with the reference walk primed from
        /// referenceStart. A successful line is drawn, marked with one more entry and swapped into
        /// the reference role.
        /// </summary>
        private bool DecodeTwoDimensional(byte[] buffer, int offset, int count) {
            while (count > PaneManagerContextEditor.SaveLine(1081030)) {
                position = PaneManagerContextEditor.SaveLine(1080986);
                pendingRun = PaneManagerContextEditor.SaveLine(1080990);
                lineStart = codingStart;
                runIndex = codingStart;
                // Takes the first reference entry as the initial changing element and moves past
                // it, matching the priming in DecodeMixed.
                referenceIndex = referenceStart;
                int changingElement = runs[referenceIndex];
                referenceIndex += PaneManagerContextEditor.SaveLine(1080994);
                bool decoded = DecodeTwoDimensionalLine(IconConverterContextEditor.NavigateXmlFile(50632), changingElement);
                // A line counts as failed if the decoder rejects it, or if it ended with eolState
                // passing the tested bound.
                if ((byte)(!decoded ? PaneManagerContextEditor.SaveLine(1081002) : (uint)eolState > (uint)PaneManagerContextEditor.SaveLine(1080998) ? 1 : 0) != 0) decoded = PaneManagerContextEditor.SaveLine(1081006) != 0;
                if (decoded) {
                    DrawRuns(buffer, offset, runs, lineStart, runIndex, width);
                    // The entry added after drawing only affects the reference the next line
                    // walks; then the two areas swap roles.
                    AddRun(PaneManagerContextEditor.SaveLine(1081010));
                    Swap(ref codingStart, ref referenceStart);
                    offset += bytesPerRow;
                    count -= bytesPerRow;
                    lineCount += PaneManagerContextEditor.SaveLine(1081014);
                } else {
                    // On failure, loads and consumes a fixed number of bits before drawing the
                    // partial line and returning, so the reader does not stop in the middle of the
                    // failed code.
                    EnsureBitsWide(PaneManagerContextEditor.SaveLine(1081018));
                    SkipBits(PaneManagerContextEditor.SaveLine(1081022));
                    DrawRuns(buffer, offset, runs, lineStart, runIndex, width);
                    return PaneManagerContextEditor.SaveLine(1081026) != 0;
                }
            }
            return PaneManagerContextEditor.SaveLine(1081034) != 0;
        }
        /// <summary>
        /// One decoded table entry: the code type used by the switches, the number of bits the code
        /// really takes, and its run length or mode offset.
        /// </summary>
        private struct Code {
            internal byte type;
            internal byte bitLength;
            internal int runLength;
            internal Code(byte type, byte bitLength, int runLength) {
                this.type = type;
                this.bitLength = bitLength;
                this.runLength = runLength;
            }
            /// <summary>
            /// Each table entry is a group of ints: the peeked bits times the group size give the
            /// entry's offset, and its fields sit at three fixed offsets inside the group. Type and
            /// bit length are truncated to bytes.
            /// </summary>
            internal static CommandInfo.Code FromTable(int[] table, int index) {
                int offset = index * PaneManagerContextEditor.SaveLine(2977818);
                return new CommandInfo.Code((byte)table[offset], (byte)table[offset + PaneManagerContextEditor.SaveLine(2977822)], table[offset + PaneManagerContextEditor.SaveLine(2977826)]);
            }
        }
        private enum DecodeMode : int {
            OneDimensional = 0,
            Mixed = 1,
            TwoDimensional = 2,
            Unsupported = 3,
        }
    }
}
