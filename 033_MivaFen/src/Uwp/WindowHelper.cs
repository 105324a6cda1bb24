/*
 * Decodes a zlib-format stream on top of a FileTree block decoder. QuoteRegistry is a resumable
 * state machine: it reads the two header bytes and an optional four-byte dictionary id, lets
 * parentFont decode the blocks, then reads a four-byte trailer and compares it with the value
 * parentFont.SplitAction gives at the end. Input comes one byte at a time from the SymbolSite
 * bound by SearchEditor, so a call can stop when input runs out and continue in the same mode next
 * time. SearchEditor must run first. A return of 2 asks the caller for RegisterMenu, and
 * UnregisterTextFile lets decoding resume at the next sync marker after bad data.
 */
using System.Runtime.CompilerServices;

namespace MivaFen.Uwp {
    internal sealed class WindowHelper {
        public WindowHelper() {
        }

        /// <summary>
        /// Passing false skips header and trailer: RegisterTemplate then starts in Blocks and
        /// QuoteRegistry finishes as soon as the blocks end. The default constructor keeps true.
        /// </summary>
        public WindowHelper(bool parseHeader) {
            this.parseHeader = parseHeader;
        }

        /// <summary>
        /// Current step of the decoder; each QuoteRegistry call resumes from it, so a call that
        /// runs out of input loses nothing.
        /// </summary>
        private InflateMode mode;

        internal SymbolSite activeKeywords;

        /// <summary>
        /// First header byte, kept until the Flag step uses it in the header check.
        /// </summary>
        internal int outputID;

        /// <summary>
        /// Value parentFont.SplitAction returns once the last block ends, compared with the
        /// trailer.
        /// </summary>
        internal uint lockMap;

        /// <summary>
        /// Accumulates a four-byte big-endian value, first the dictionary id and later the trailer.
        /// </summary>
        internal uint syncObjectInitialized;

        /// <summary>
        /// How many SyncMarker bytes UnregisterTextFile has matched, carried across calls. Header
        /// and trailer errors set it to 5, and the other error paths set it to 0.
        /// </summary>
        internal int previousKeywords;

        /// <summary>
        /// Window bits accepted by SearchEditor, 8 to 15. It sets the window size and the limit the
        /// header's window field is checked against.
        /// </summary>
        internal int previousFont;

        /// <summary>
        /// Block decoder; it is null before SearchEditor and after IncreaseLine, when
        /// RegisterTemplate and the Blocks step would throw.
        /// </summary>
        internal FileTree parentFont;

        private bool parseHeader = true;

        /// <summary>
        /// A set bit in the flag byte sends the decoder to read a four-byte dictionary id.
        /// </summary>
        private const int PresetDictionaryFlag = 32;

        /// <summary>
        /// Required value of the low four bits of the first header byte.
        /// </summary>
        private const int DeflatedMethod = 8;

        private static readonly byte[] SyncMarker = {
            0,
            0,
            byte.MaxValue,
            byte.MaxValue
        };

        internal bool ReduceAspect {
            get => parseHeader;
            set => parseHeader = value;
        }

        /// <summary>
        /// Zeroes the total-in and total-out counters and the message, picks the first step from
        /// ReduceAspect, and resets parentFont, ignoring its return value. It needs parentFont set,
        /// so SearchEditor must have run.
        /// </summary>
        internal int RegisterTemplate() {
            activeKeywords.activeKeywords = activeKeywords.previousKeywords = 0L;
            activeKeywords.idList = null;
            mode = ReduceAspect ? InflateMode.Method : InflateMode.Blocks;
            parentFont.SplitAction();
            return 0;
        }

        /// <summary>
        /// Releases the block decoder through SortConfig if there is one and drops it; a second
        /// call finds parentFont null and only returns 0.
        /// </summary>
        internal int IncreaseLine() {
            if (parentFont != null) {
                parentFont.SortConfig();
            }

            parentFont = null;
            return 0;
        }
        /// <summary>
        /// Binds stream, then validates windowBits: outside 8–15 it throws PaneDictionary with
        /// parentFont left null. Otherwise it builds a FileTree over a window of 1 &lt;&lt;
        /// windowBits bytes (32768 for 15), passing this only when the header is expected, then
        /// resets through RegisterTemplate.
        /// </summary>
        internal int SearchEditor(SymbolSite stream, int windowBits) {
            activeKeywords = stream;
            activeKeywords.idList = null;
            parentFont = null;
            if (windowBits < 8 || windowBits > 15) {
                IncreaseLine();
                throw new PaneDictionary(string.Format("Invalid window size: {0}", windowBits));
            }

            previousFont = windowBits;
            parentFont = new FileTree(stream, !ReduceAspect ? null : this, 1 << windowBits);
            RegisterTemplate();
            return 0;
        }

        /// <summary>
        /// Advances as far as the input allows. Returns 1 when the stream is complete and 2 once a
        /// dictionary id is read and RegisterMenu must be called, or -2 if QuoteRegistry is called
        /// again instead. It returns -3 after a format error, with the message in
        /// activeKeywords.idList, and -5 when input was empty before any byte was taken. Otherwise
        /// it returns 0 or the block decoder's result.
        /// </summary>
        internal int QuoteRegistry(MenuItemType flush) {
            int okResult = 0;
            int result = -5;
            while (true) {
                switch (mode) {
                    case InflateMode.Done:
                        return 1;
                    case InflateMode.Bad:
                        return -3;
                    case InflateMode.Method:
                        // Every header and trailer step has the same shape: return if no input is
                        // available, else take one byte, lowering the available count, raising the
                        // total-in count and advancing the read position.
                        if (activeKeywords.versionHeader == 0) {
                            return result;
                        }

                        result = okResult;
                        activeKeywords.versionHeader--;
                        activeKeywords.activeKeywords += 1L;
                        outputID = activeKeywords.currentOutput[activeKeywords.containerEnabled++];
                        // The low four bits must be 8, and the high four plus 8 must not exceed
                        // previousFont. Example: 0x78 gives method 8 and 7 + 8 = 15, accepted when
                        // previousFont is 15.
                        if ((outputID & 15) != DeflatedMethod) {
                            mode = InflateMode.Bad;
                            activeKeywords.idList = string.Format("Unsupported compression algorithm (Code: 0x{0:X2})", outputID);
                            previousKeywords = 5;
                        } else if ((outputID >> 4) + 8 > previousFont) {
                            mode = InflateMode.Bad;
                            activeKeywords.idList = "Invalid window size";
                            previousKeywords = 5;
                        } else {
                            mode = InflateMode.Flag;
                        }

                        break;
                    case InflateMode.Flag: {
                            if (activeKeywords.versionHeader == 0) {
                                return result;
                            }

                            result = okResult;
                            activeKeywords.versionHeader--;
                            activeKeywords.activeKeywords += 1L;
                            int flags = activeKeywords.currentOutput[activeKeywords.containerEnabled++] & 255;
                            // The two header bytes read as a big-endian number must be a multiple
                            // of 31. For example, 0x78 0x9C gives 30876 = 31 × 996, and since its
                            // bit 32 is clear, decoding goes straight to Blocks.
                            if (((outputID << 8) + flags) % 31 != 0) {
                                mode = InflateMode.Bad;
                                activeKeywords.idList = "Invalid header checksum";
                                previousKeywords = 5;
                            } else {
                                mode = (flags & PresetDictionaryFlag) == 0 ? InflateMode.Blocks : InflateMode.Dict4;
                            }

                            break;
                        }
                    case InflateMode.Dict4:
                        if (activeKeywords.versionHeader == 0) {
                            return result;
                        }

                        result = okResult;
                        activeKeywords.versionHeader--;
                        activeKeywords.activeKeywords += 1L;
                        // Dict4 to Dict1 build the id most significant byte first: bytes 01 02 03
                        // 04 give 0x01020304.
                        syncObjectInitialized = (uint)(activeKeywords.currentOutput[activeKeywords.containerEnabled++] << 24);
                        mode = InflateMode.Dict3;
                        break;
                    case InflateMode.Dict3:
                        if (activeKeywords.versionHeader == 0) {
                            return result;
                        }

                        result = okResult;
                        activeKeywords.versionHeader--;
                        activeKeywords.activeKeywords += 1L;
                        syncObjectInitialized += (uint)activeKeywords.currentOutput[activeKeywords.containerEnabled++] << 16;
                        mode = InflateMode.Dict2;
                        break;
                    case InflateMode.Dict2:
                        if (activeKeywords.versionHeader == 0) {
                            return result;
                        }

                        result = okResult;
                        activeKeywords.versionHeader--;
                        activeKeywords.activeKeywords += 1L;
                        syncObjectInitialized += (uint)activeKeywords.currentOutput[activeKeywords.containerEnabled++] << 8;
                        mode = InflateMode.Dict1;
                        break;
                    case InflateMode.Dict1:
                        if (activeKeywords.versionHeader == 0) {
                            return result;
                        }

                        result = okResult;
                        activeKeywords.versionHeader--;
                        activeKeywords.activeKeywords += 1L;
                        syncObjectInitialized += activeKeywords.currentOutput[activeKeywords.containerEnabled++];
                        activeKeywords.valuesToken = syncObjectInitialized;
                        mode = InflateMode.Dict0;
                        // Returns 2 right away and leaves mode at Dict0, where RegisterMenu
                        // expects it.
                        return 2;
                    case InflateMode.Dict0:
                        // Reaching Dict0 here means QuoteRegistry ran again without a RegisterMenu
                        // call.
                        mode = InflateMode.Bad;
                        activeKeywords.idList = "Dictionary is missing";
                        previousKeywords = 0;
                        return -2;
                    case InflateMode.Blocks:
                        // parentFont decodes the blocks. A result of -3 marks the stream Bad and
                        // the next pass returns -3. Any result other than 1 is passed back as is,
                        // and 1 means the last block is done.
                        result = parentFont.ResolvePartition(result);
                        if (result == -3) {
                            mode = InflateMode.Bad;
                            previousKeywords = 0;
                            break;
                        }

                        if (result == 0) {
                            result = okResult;
                        }

                        if (result != 1) {
                            return result;
                        }

                        result = okResult;
                        lockMap = parentFont.SplitAction();
                        // Without the header, nothing follows the blocks, so the stream ends here.
                        if (!ReduceAspect) {
                            mode = InflateMode.Done;
                            return 1;
                        }

                        mode = InflateMode.Check4;
                        break;
                    case InflateMode.Check4:
                        if (activeKeywords.versionHeader == 0) {
                            return result;
                        }

                        result = okResult;
                        activeKeywords.versionHeader--;
                        activeKeywords.activeKeywords += 1L;
                        syncObjectInitialized = (uint)(activeKeywords.currentOutput[activeKeywords.containerEnabled++] << 24);
                        mode = InflateMode.Check3;
                        break;
                    case InflateMode.Check3:
                        if (activeKeywords.versionHeader == 0) {
                            return result;
                        }

                        result = okResult;
                        activeKeywords.versionHeader--;
                        activeKeywords.activeKeywords += 1L;
                        syncObjectInitialized += (uint)activeKeywords.currentOutput[activeKeywords.containerEnabled++] << 16;
                        mode = InflateMode.Check2;
                        break;
                    case InflateMode.Check2:
                        if (activeKeywords.versionHeader == 0) {
                            return result;
                        }

                        result = okResult;
                        activeKeywords.versionHeader--;
                        activeKeywords.activeKeywords += 1L;
                        syncObjectInitialized += (uint)activeKeywords.currentOutput[activeKeywords.containerEnabled++] << 8;
                        mode = InflateMode.Check1;
                        break;
                    case InflateMode.Check1:
                        if (activeKeywords.versionHeader == 0) {
                            return result;
                        }

                        result = okResult;
                        activeKeywords.versionHeader--;
                        activeKeywords.activeKeywords += 1L;
                        syncObjectInitialized += activeKeywords.currentOutput[activeKeywords.containerEnabled++];
                        // Check4 to Check1 build the trailer big-endian, like the dictionary id.
                        // It must equal lockMap; otherwise the stream goes Bad and the next pass
                        // returns -3.
                        if (lockMap == syncObjectInitialized) {
                            mode = InflateMode.Done;
                            return 1;
                        }

                        mode = InflateMode.Bad;
                        activeKeywords.idList = "Invalid data checksum";
                        previousKeywords = 5;
                        break;
                    default:
                        throw new PaneDictionary("Decompression error");
                }
            }
        }

        /// <summary>
        /// Supplies the preset dictionary after QuoteRegistry returned 2; any other mode throws
        /// PaneDictionary. A dictionary whose MemorySite.UnregisterView value differs from the
        /// header id is refused with -3, and the mode stays Dict0 so another can be offered.
        /// </summary>
        internal int RegisterMenu(byte[] dictionary) {
            int offset = 0;
            int length = dictionary.Length;
            if (mode != InflateMode.Dict0) {
                throw new PaneDictionary("Decompression error");
            }

            if (MemorySite.UnregisterView(1, dictionary, 0, dictionary.Length) !=
                activeKeywords.valuesToken) {
                return -3;
            }

            // Resets valuesToken to the value MemorySite.UnregisterView gives for no data.
            activeKeywords.valuesToken = MemorySite.UnregisterView(0, null, 0, 0);
            // Only the last (1 << previousFont) - 1 bytes fit the window: with windowBits 8, a
            // 300-byte dictionary uses its last 255 bytes, from offset 45.
            if (length >= 1 << previousFont) {
                length = (1 << previousFont) - 1;
                offset = dictionary.Length - length;
            }

            parentFont.BuildImage(dictionary, offset, length);
            mode = InflateMode.Blocks;
            return 0;
        }

        /// <summary>
        /// Skips ahead in the input to the SyncMarker pattern and restarts block decoding after it.
        /// It marks the stream Bad first, keeping the match count only if the stream already was
        /// Bad. It returns -5 with no input and -3 if the input ends before a full match, with the
        /// partial count carrying into the next call. It returns 0 once matched.
        /// </summary>
        internal int UnregisterTextFile() {
            if (mode != InflateMode.Bad) {
                mode = InflateMode.Bad;
                previousKeywords = 0;
            }

            int available;
            if ((available = activeKeywords.versionHeader) == 0) {
                return -5;
            }

            int position = activeKeywords.containerEnabled;
            // A count of 5 left by a header or trailer error keeps the loop from running, so the
            // call returns -3 without consuming input.
            int matched = previousKeywords;
            while (available != 0 && matched < 4) {
                if (activeKeywords.currentOutput[position] == SyncMarker[matched]) {
                    matched++;
                } else if (activeKeywords.currentOutput[position] != 0) {
                    matched = 0;
                } else {
                    // A zero byte that breaks the match keeps the zeros it can still use: after 00
                    // 00 FF, a 00 leaves a count of 1; after 00 00, another 00 keeps 2.
                    matched = 4 - matched;
                }

                position++;
                available--;
            }

            // Every scanned byte counts as consumed, matched or not.
            activeKeywords.activeKeywords += position - activeKeywords.containerEnabled;
            activeKeywords.containerEnabled = position;
            activeKeywords.versionHeader = available;
            previousKeywords = matched;
            if (matched != 4) {
                return -3;
            }

            // RegisterTemplate zeroes the totals, so they are saved and put back around it. It
            // also resets the mode, which is then forced to Blocks so no header is read.
            long totalIn = activeKeywords.activeKeywords;
            long totalOut = activeKeywords.previousKeywords;
            RegisterTemplate();
            activeKeywords.activeKeywords = totalIn;
            activeKeywords.previousKeywords = totalOut;
            mode = InflateMode.Blocks;
            return 0;
        }

        /// <summary>
        /// Delegates to parentFont.BatchBuildAssistant, so parentFont must be set.
        /// </summary>
        internal int SaveAssistant(SymbolSite stream)
        {
            return parentFont.BatchBuildAssistant();
        }

        /// <summary>
        /// Steps in stream order: method byte, flag byte, four dictionary-id bytes, waiting for the
        /// dictionary, blocks, four trailer bytes, then Done or Bad, which QuoteRegistry only
        /// reports.
        /// </summary>
        private enum InflateMode {
            Method,
            Flag,
            Dict4,
            Dict3,
            Dict2,
            Dict1,
            Dict0,
            Blocks,
            Check4,
            Check3,
            Check2,
            Check1,
            Done,
            Bad
        }
    }
}
