/*
 * Compresses and decompresses byte data with variable-width LZW codes of 9 to 12 bits, where code
 * 256 clears the dictionary and code 257 ends the data. All bytes pass through the shared
 * MenuSerializer: codes are read from and written to state.fontHeader at position
 * state.messageToken, state.outputHeader carries the byte count, and state.QuoteDisk is called
 * whenever the encoder's buffer fills. A decode session starts with SplitPath, which resets the
 * string table, and then Decode runs repeatedly; a string cut off at the end of one output buffer
 * is finished by the next call. An encode session is ChangeConfig, then any number of
 * RebuildFunction calls, then AttachBuilder to write the last codes. CloseDevice or
 * FindDockingPane drop both tables.
 */
namespace MivaFen.Xamarin.Mac
{
    internal class ConfigSet
    {
        /// <summary>
        /// Codes start at 9 bits after every reset and grow one bit at a time, up to MaxCodeBits.
        /// </summary>
        private const short InitialCodeBits = 9;
        private const short MaxCodeBits = 12;
        private const short ClearCode = 256;
        private const short EndCode = 257;
        /// <summary>
        /// Codes 0 to 255 stand for single bytes, so dictionary strings are numbered from 258.
        /// </summary>
        private const short FirstFreeCode = 258;
        /// <summary>
        /// The encoder resets its dictionary when nextEncodeCode reaches MaxCode - 1, which is
        /// 4094, so no code ever needs more than 12 bits.
        /// </summary>
        private const short MaxCode = 4095;
        private const short InitialMaxCode = 511;
        /// <summary>
        /// Slot count of the encoder's open-addressing hash table; ClearHashTable is written for
        /// exactly this size.
        /// </summary>
        private const int HashSize = 9001;
        private const int SpareBytes = 5;
        /// <summary>
        /// Decode table size; nextDecodeCode is checked against it before each new entry is stored.
        /// </summary>
        private const int TableSize = 5119;
        /// <summary>
        /// Number of input bytes between compression-ratio checks in RebuildFunction.
        /// </summary>
        private const int CheckInterval = 10000;
        /// <summary>
        /// When set, ReadCode stops at the bit count taken from state.outputHeader instead of
        /// reading past the input.
        /// </summary>
        private bool limitInput = true;
        private short codeBits;
        private short maxEncodeCode;
        private short nextEncodeCode;
        /// <summary>
        /// Bit accumulator shared by the encoder and the decoder. bitCount is the number of its low
        /// bits still pending, and after every read or write that number is below 8.
        /// </summary>
        private int bitBuffer;
        private int bitCount;
        private int codeMask;
        /// <summary>
        /// Number of leading bytes of pendingCode's string already written when an output buffer
        /// filled in the middle of that string; zero means nothing is carried over.
        /// </summary>
        private int pendingCount;
        /// <summary>
        /// Input bits left to read, set to eight times state.outputHeader when decoding starts.
        /// </summary>
        private long bitsAvailable;
        private bool compatibilityMode;
        private int pendingCode;
        private int previousCode;
        private int nextDecodeCode;
        /// <summary>
        /// Highest decoder code number before the code width grows: codeMask - 1 for MSB-first
        /// input, codeMask for LSB-first input.
        /// </summary>
        private int codeLimit;
        private TableEntry[] decodeTable;
        /// <summary>
        /// Code of the string the encoder is extending, or -1 before the first byte and after
        /// AttachBuilder.
        /// </summary>
        private int currentPrefix;
        private int nextCheck;
        /// <summary>
        /// Input-to-output ratio from the previous check, in fixed point with 8 fraction bits; a
        /// later check that does not beat it resets the dictionary.
        /// </summary>
        private int lastRatio;
        private int bytesIn;
        private int bitsOut;
        /// <summary>
        /// Buffer position beyond which the encoder flushes before writing its next code.
        /// </summary>
        private int flushLimit;
        private HashEntry[] hashTable;
        private MenuSerializer state;

        internal ConfigSet(MenuSerializer state, string name)
        {
            this.state = state;
        }

        /// <summary>
        /// Drops both tables so the next session allocates them again, and clears
        /// compatibilityMode; always returns true.
        /// </summary>
        internal bool CloseDevice()
        {
            decodeTable = null;

            compatibilityMode = false;
            hashTable = null;
            return true;
        }

        internal bool SplitPath(short mode)
        {
            return StartDecoding(mode);
        }

        internal bool ChangeConfig()
        {
            return StartEncoding();
        }

        /// <summary>
        /// Ends an encode session by writing the pending string code, the end code and the padded
        /// last byte.
        /// </summary>
        internal bool AttachBuilder()
        {
            return FinishEncoding();
        }

        internal void FindDockingPane()
        {
            ReleaseTables();
        }

        /// <summary>
        /// Allocates the table only when it is null, so later calls keep the existing entries.
        /// Entries 0 to 255 become one-byte strings whose first and last byte is the code itself,
        /// with no prefix.
        /// </summary>
        private bool InitializeDecodeTable()
        {
            if (decodeTable == null)
            {
                decodeTable = new TableEntry[TableSize];

                var index = 255;

                // Counts down from 255; the loop test uses the value before the decrement, so the
                // body runs for 255 down to 0, which is 256 times.
                do
                {
                    decodeTable[index].Suffix = (byte)index;
                    decodeTable[index].First = (byte)index;
                    decodeTable[index].Length = 1;
                    decodeTable[index].Prefix = -1;
                }
                while (index-- != 0);

                // Entries 256 and 257 are the control codes and hold no string.
                System.Array.Clear(decodeTable, ClearCode, 2);
            }

            return true;
        }

        private bool StartDecoding(short mode)
        {
            if (decodeTable == null)
            {
                InitializeDecodeTable();
            }

            // Takes the compatibility branch when the first byte is zero and the second has its
            // low bit set, giving maxEncodeCode 511 instead of 510. Only these two bytes of
            // state.fontHeader are inspected, so the input must already be in the buffer.
            if (state.fontHeader[0] == 0 && (state.fontHeader[1] & 1) != 0)
            {
                if (!compatibilityMode)
                {
                    InitializeDecodeTable();
                    compatibilityMode = true;
                }

                maxEncodeCode = InitialMaxCode;
            }
            else
            {
                maxEncodeCode = InitialMaxCode - 1;
                compatibilityMode = false;
            }

            codeBits = InitialCodeBits;
            bitCount = 0;
            bitBuffer = 0;
            pendingCount = 0;
            codeMask = InitialMaxCode;
            // Input length in bytes times eight; ReadCode counts this down and returns the end
            // code once fewer than codeBits bits remain.
            bitsAvailable = (long)state.outputHeader << 3;
            nextDecodeCode = FirstFreeCode;
            // Clears every entry from 258 upward, so strings from an earlier session cannot be
            // reused.
            System.Array.Clear(decodeTable, nextDecodeCode, TableSize - nextDecodeCode);
            // With no previous code, the first code must be a clear code: any other code adds a
            // table entry with prefix -1, which Decode rejects.
            previousCode = -1;
            // For MSB-first input the width grows once the next free code would be 511, one code
            // before 9 bits run out.
            codeLimit = codeMask - 1;
            return true;
        }

        /// <summary>
        /// Reads codes most significant bit first, the same order WriteCode uses.
        /// </summary>
        private bool DecodeMsbFirst(byte[] buffer, int offset, int count)
        {
            return Decode(buffer, offset, count, false, PaneInfo.ReplaceView(507075));
        }

        /// <summary>
        /// Reads codes least significant bit first; here the width grows at the full code mask
        /// rather than one code early.
        /// </summary>
        private bool DecodeLsbFirst(byte[] buffer, int offset, int count)
        {
            return Decode(buffer, offset, count, true, PaneInfo.ReplaceView(507094));
        }

        /// <summary>
        /// Fills count bytes of buffer from offset by expanding codes. It returns true when the
        /// buffer is full or the end code is reached, and false on a malformed code. Table strings
        /// are chains of prefix codes, so each string is written from its last byte backwards into
        /// a span reserved for its full length.
        /// </summary>
        private bool Decode(byte[] buffer, int offset, int count, bool lsbFirst, string name)
        {
            short code;
            // A previous call stopped inside pendingCode's string after writing its first
            // pendingCount bytes, so the bytes still owed are the last ones in that chain.
            if (pendingCount != 0)
            {
                var entry = pendingCode;
                var remaining = decodeTable[entry].Length - pendingCount;
                // More is left than fits, so walk up the chain to drop the trailing bytes beyond
                // this call's share. Example: length 10, 3 already written, count 4 gives
                // remaining 7. Three prefix steps leave a 7-byte string whose last 4 bytes are
                // bytes 3 to 6; these are written backwards, and pendingCount becomes 7.
                if (remaining > count)
                {
                    pendingCount += count;

                    do
                    {
                        entry = decodeTable[entry].Prefix;
                    }
                    while (--remaining > count && entry != -1);

                    if (lsbFirst || entry != -1)
                    {
                        var index = count;

                        do
                        {
                            --index;
                            buffer[offset + index] = decodeTable[entry].Suffix;
                            entry = decodeTable[entry].Prefix;
                        }
                        while (--count != 0 && (lsbFirst || entry != -1));
                    }

                    return true;
                }

                // The rest fits: skip past it, write it backwards so it ends just before the new
                // offset, and then continue with fresh codes.
                offset += remaining;
                count -= remaining;

                var position = 0;

                do
                {
                    --position;
                    buffer[offset + position] = decodeTable[entry].Suffix;
                    entry = decodeTable[entry].Prefix;
                }
                while (--remaining != 0 && (lsbFirst || entry != -1));

                pendingCount = 0;
            }

            // Stays 0 when count is already zero, so the final test returns true without reading
            // anything.
            code = 0;

            while (count > 0)
            {
                ReadCode(out code, lsbFirst);

                // ReadCode also returns the end code when the input runs out of bits.
                if (code == EndCode)
                {
                    break;
                }

                if (code == ClearCode)
                {
                    // Resets the table to the 258 fixed codes and the width to 9 bits; repeated
                    // clear codes are skipped.
                    do
                    {
                        nextDecodeCode = FirstFreeCode;
                        System.Array.Clear(decodeTable, nextDecodeCode, TableSize - nextDecodeCode);
                        codeBits = InitialCodeBits;
                        codeMask = InitialMaxCode;
                        codeLimit = codeMask - (lsbFirst ? 0 : 1);
                        ReadCode(out code, lsbFirst);
                    }
                    while (code == ClearCode);

                    if (code == EndCode)
                    {
                        break;
                    }

                    // After a clear the next code must be a literal byte, because no strings exist
                    // yet.
                    if (code > ClearCode)
                    {
                        return false;
                    }

                    buffer[offset] = (byte)code;
                    ++offset;
                    --count;
                    previousCode = code;
                }
                else
                {
                    // Every non-clear code adds one string: the previous code's string plus the
                    // first byte of this code's string.
                    int entry = code;

                    if (nextDecodeCode < 0 || nextDecodeCode >= TableSize)
                    {
                        return false;
                    }

                    decodeTable[nextDecodeCode].Prefix = previousCode;

                    // Fails when the previous code is -1 (no clear code seen yet) or out of range.
                    if (decodeTable[nextDecodeCode].Prefix < 0 || decodeTable[nextDecodeCode].Prefix >= TableSize)
                    {
                        return false;
                    }

                    decodeTable[nextDecodeCode].First = decodeTable[decodeTable[nextDecodeCode].Prefix].First;
                    decodeTable[nextDecodeCode].Length = (short)(decodeTable[decodeTable[nextDecodeCode].Prefix].Length + 1);
                    // When code is the entry being created, its first byte equals the previous
                    // string's first byte, which is already copied into First. Example: with
                    // previous string 'ab' and code equal to nextDecodeCode, the new entry is 'ab'
                    // followed by 'a'.
                    decodeTable[nextDecodeCode].Suffix = entry < nextDecodeCode ? decodeTable[entry].First : decodeTable[nextDecodeCode].First;

                    // MSB-first example: codeLimit is 510, so once nextDecodeCode becomes 511,
                    // codes are read with 10 bits and the limit moves to 1022. LSB-first input
                    // moves at 512 to a limit of 1023. The width stops growing at 12 bits.
                    if (++nextDecodeCode > codeLimit)
                    {
                        if (++codeBits > MaxCodeBits)
                        {
                            codeBits = MaxCodeBits;
                        }

                        codeMask = MaskFor(codeBits);
                        codeLimit = codeMask - (lsbFirst ? 0 : 1);
                    }

                    previousCode = code;

                    // Codes above 257 are table strings; lower codes are written as the byte
                    // itself.
                    if (code >= ClearCode)
                    {
                        var start = offset;

                        // A code beyond the entries assigned so far has length 0 and is rejected.
                        if (decodeTable[entry].Length == 0)
                        {
                            return false;
                        }

                        if (lsbFirst)
                        {
                            // The string is longer than the space left. Its first count bytes are
                            // written by stepping up the chain to the prefix of length count. The
                            // code is kept in pendingCode and the bytes written in pendingCount,
                            // then the loop stops so the next call resumes the string.
                            if (decodeTable[entry].Length > count)
                            {
                                pendingCode = code;

                                do
                                {
                                    entry = decodeTable[entry].Prefix;
                                }
                                while (decodeTable[entry].Length > count);

                                pendingCount = count;
                                var index = count;

                                do
                                {
                                    --index;
                                    buffer[offset + index] = decodeTable[entry].Suffix;
                                    entry = decodeTable[entry].Prefix;
                                }
                                while (--count != 0);

                                break;
                            }

                            // Reserves the whole string, then writes it backwards from its end,
                            // stopping at the root of the chain.
                            offset += decodeTable[entry].Length;
                            count -= decodeTable[entry].Length;
                            var position = offset;

                            do
                            {
                                buffer[--position] = decodeTable[entry].Suffix;

                                if ((entry = decodeTable[entry].Prefix) == -1)
                                {
                                    break;
                                }
                            }
                            while (position > start);
                        }
                        else
                        {
                            // Works like the LSB-first deferral, but every step also checks for a
                            // -1 prefix, and the loop stops when the chain is shorter than its
                            // recorded length.
                            if (decodeTable[entry].Length > count)
                            {
                                pendingCode = code;

                                do
                                {
                                    entry = decodeTable[entry].Prefix;
                                }
                                while (entry != -1 && decodeTable[entry].Length > count);

                                if (entry == -1)
                                {
                                    break;
                                }

                                pendingCount = count;
                                var index = count;

                                do
                                {
                                    --index;
                                    buffer[offset + index] = decodeTable[entry].Suffix;
                                    entry = decodeTable[entry].Prefix;
                                }
                                while (--count != 0 && entry != -1);

                                if (entry == -1)
                                {
                                    break;
                                }

                                HandleOverflow();
                                break;
                            }

                            // Writes length bytes backwards, starting at offset + length - 1; a
                            // chain that has not reached its root after length bytes stops the
                            // loop without advancing.
                            int length = decodeTable[entry].Length;
                            var tail = length;

                            do
                            {
                                --tail;
                                var suffix = decodeTable[entry].Suffix;
                                entry = decodeTable[entry].Prefix;
                                buffer[offset + tail] = suffix;
                            }
                            while (entry != -1 && tail > 0);

                            if (entry != -1)
                            {
                                HandleOverflow();
                                break;
                            }

                            offset += length;
                            count -= length;
                        }
                    }
                    else
                    {
                        buffer[offset] = (byte)code;
                        ++offset;
                        --count;
                    }
                }
            }

            // When the output is not full, success depends on whether the end code stopped the
            // loop, whether read or produced because input ran out; any other stop returns false.
            if (count > 0)
            {
                return code == EndCode;
            }
            return true;
        }

        /// <summary>
        /// Allocates a fresh hash table; its keys stay zero until ClearHashTable marks them -1
        /// (empty).
        /// </summary>
        internal bool LoadStub()
        {
            hashTable = new HashEntry[HashSize];
            return true;
        }

        private bool StartEncoding()
        {
            if (hashTable == null)
            {
                LoadStub();
            }

            codeBits = InitialCodeBits;
            maxEncodeCode = InitialMaxCode;
            nextEncodeCode = FirstFreeCode;
            bitCount = 0;
            bitBuffer = 0;
            nextCheck = CheckInterval;
            lastRatio = 0;
            bytesIn = 0;
            bitsOut = 0;
            // Leaves five bytes free at the end of a buffer whose capacity is
            // state.reasonPosition: after the flush check, at most two codes of at most two bytes
            // each are written.
            flushLimit = state.reasonPosition - 1 - 4;
            ClearHashTable();
            // -1 makes the next RebuildFunction call start with a clear code.
            currentPrefix = -1;
            return true;
        }

        private bool FinishEncoding()
        {
            // Empties the buffer through state.QuoteDisk first, so the final codes always fit.
            if (state.messageToken > 0)
            {
                state.outputHeader = state.messageToken;
                state.QuoteDisk();
                state.messageToken = 0;
            }

            if (currentPrefix != -1)
            {
                WriteCode(currentPrefix);
                currentPrefix = -1;
            }

            WriteCode(EndCode);

            // Pads the last partial byte with zero bits on the right; for example, 3 pending bits
            // 101 become 10100000.
            if (bitCount > 0)
            {
                state.fontHeader[state.messageToken] = (byte)(bitBuffer << 8 - bitCount);
                ++state.messageToken;
            }

            // Leaves the byte count of the tail in state.outputHeader for the caller; these bytes
            // are not passed to QuoteDisk here.
            state.outputHeader = state.messageToken;
            return true;
        }

        /// <summary>
        /// Encodes count bytes of buffer. The current string is extended while the pair of string
        /// and next byte is already in the hash table; when the pair is missing, the string's code
        /// is written. Calls may repeat, since currentPrefix carries the unfinished string between
        /// them.
        /// </summary>
        internal bool RebuildFunction(byte[] buffer, int offset, int count)
        {
            // First byte of a session: writes a clear code, starts the string with that byte, and
            // counts it in bytesIn.
            if (currentPrefix == -1 && count > 0)
            {
                WriteCode(ClearCode);
                currentPrefix = buffer[offset];
                ++offset;
                --count;
                ++bytesIn;
            }

            while (count > 0)
            {
                int value = buffer[offset];
                ++offset;
                --count;
                ++bytesIn;

                // The key puts the byte above the 12-bit prefix code, so every pair gets its own
                // non-negative key; the slot is an XOR hash of the same pair.
                var key = (value << 12) + currentPrefix;
                var slot = value << 5 ^ currentPrefix;

                if (slot >= HashSize)
                {
                    slot -= HashSize;
                }

                if (hashTable[slot].Key == key)
                {
                    currentPrefix = hashTable[slot].Code;
                    continue;
                }

                var found = false;

                // The slot holds another pair, so probing subtracts HashSize - slot, which moves
                // forward by slot modulo 9001. Example: slot 100 gives step 8901, so the next slot
                // is 100 - 8901 + 9001 = 200, then 300. Slot 0 uses step 1. Probing ends at a
                // match or at an empty slot (key -1), which the new entry then takes.
                if (hashTable[slot].Key >= 0)
                {
                    var step = HashSize - slot;

                    if (slot == 0)
                    {
                        step = 1;
                    }

                    do
                    {
                        if ((slot -= step) < 0)
                        {
                            slot += HashSize;
                        }

                        if (hashTable[slot].Key == key)
                        {
                            currentPrefix = hashTable[slot].Code;
                            found = true;
                            break;
                        }
                    }
                    while (hashTable[slot].Key >= 0);
                }

                if (!found)
                {
                    // Flushes before writing, so this code and a possible following clear code
                    // always fit in the reserved tail.
                    if (state.messageToken > flushLimit)
                    {
                        state.outputHeader = state.messageToken;
                        state.QuoteDisk();
                        state.messageToken = 0;
                    }

                    // Writes the longest known string, starts a new string with the byte that did
                    // not match, and gives the extended pair the next code.
                    WriteCode(currentPrefix);
                    currentPrefix = value;
                    hashTable[slot].Code = nextEncodeCode;
                    ++nextEncodeCode;
                    hashTable[slot].Key = key;

                    // The table is full at 4094, so the encoder resets and signals the decoder
                    // with a clear code, written at the current width before the width drops back
                    // to 9 bits.
                    if (nextEncodeCode == MaxCode - 1)
                    {
                        ClearHashTable();
                        lastRatio = 0;
                        bytesIn = 0;
                        bitsOut = 0;
                        nextEncodeCode = FirstFreeCode;
                        WriteCode(ClearCode);
                        codeBits = InitialCodeBits;
                        maxEncodeCode = InitialMaxCode;
                    }
                    else if (nextEncodeCode > maxEncodeCode)
                    {
                        ++codeBits;
                        maxEncodeCode = (short)MaskFor(codeBits);
                    }
                    else if (bytesIn >= nextCheck)
                    {
                        nextCheck = bytesIn + CheckInterval;

                        // The ratio is bytesIn * 256 / bitsOut. Above 8388607 bytes, bytesIn << 8
                        // would overflow int, so bitsOut is shifted down instead. bitsOut is never
                        // zero here, because every reset of it is followed by writing a clear
                        // code. Example: 10000 bytes in and 40000 bits out give 64.
                        var ratio = bytesIn > 8388607 ? (bitsOut >> 8) == 0 ? int.MaxValue : bytesIn / (bitsOut >> 8) : (bytesIn << 8) / bitsOut;

                        // There is no improvement since the last check, so the dictionary is
                        // cleared to let it adapt to the newer data.
                        if (ratio <= lastRatio)
                        {
                            ClearHashTable();
                            lastRatio = 0;
                            bytesIn = 0;
                            bitsOut = 0;
                            nextEncodeCode = FirstFreeCode;
                            WriteCode(ClearCode);
                            codeBits = InitialCodeBits;
                            maxEncodeCode = InitialMaxCode;
                        }
                        else
                        {
                            lastRatio = ratio;
                        }
                    }
                }
            }

            return true;
        }

        private void ReleaseTables()
        {
            decodeTable = null;
            hashTable = null;
        }

        /// <summary>
        /// Largest value that fits in the given number of bits; 9 gives 511 and 12 gives 4095.
        /// </summary>
        private static int MaskFor(int bits)
        {
            return (1 << bits) - 1;
        }

        /// <summary>
        /// Appends code MSB-first at the current width. Fewer than 8 bits are pending and codes
        /// have at least 9 bits, so one byte is always written, plus a second when 8 or more bits
        /// remain. Example: 7 pending bits and a 12-bit code make 19 bits; one byte leaves 11 and a
        /// second leaves 3. Older bits shift out of the top of the int, which does no harm because
        /// only the low bitCount bits are still pending.
        /// </summary>
        private void WriteCode(int code)
        {
            bitBuffer = (bitBuffer << codeBits) | code;
            bitCount += codeBits;
            state.fontHeader[state.messageToken] = (byte)(bitBuffer >> bitCount - 8);
            ++state.messageToken;
            bitCount -= 8;

            if (bitCount >= 8)
            {
                state.fontHeader[state.messageToken] = (byte)(bitBuffer >> bitCount - 8);
                ++state.messageToken;
                bitCount -= 8;
            }

            // bitsOut feeds the ratio check in RebuildFunction.
            bitsOut += codeBits;
        }

        /// <summary>
        /// Marks all 9001 slots empty with key -1, eight at a time from index 9000 down. The
        /// do-loop runs 1125 times, clearing indices 9000 to 1 and leaving remaining at -7; adding
        /// 8 gives 1, so the last loop clears index 0.
        /// </summary>
        private void ClearHashTable()
        {
            var index = 9000;

            var remaining = 8993;

            do
            {
                remaining -= 8;
                hashTable[index - 7].Key = -1;
                hashTable[index - 6].Key = -1;
                hashTable[index - 5].Key = -1;
                hashTable[index - 4].Key = -1;
                hashTable[index - 3].Key = -1;
                hashTable[index - 2].Key = -1;
                hashTable[index - 1].Key = -1;
                hashTable[index].Key = -1;
                index -= 8;
            }
            while (remaining >= 0);

            remaining += 8;

            while (remaining > 0)
            {
                hashTable[index].Key = -1;
                --remaining;
                --index;
            }
        }

        /// <summary>
        /// With limitInput set, returns the end code instead of reading once fewer than codeBits
        /// input bits remain, so truncated data ends decoding.
        /// </summary>
        private void ReadCode(out short code, bool lsbFirst)
        {
            if (this.limitInput)
            {
                if (bitsAvailable < codeBits)
                {
                    code = EndCode;
                    return;
                }

                if (lsbFirst)
                {
                    ReadCodeLsb(out code);
                }
                else
                {
                    ReadCodeMsb(out code);
                }

                bitsAvailable -= codeBits;
            }
            else if (lsbFirst)
            {
                ReadCodeLsb(out code);
            }
            else
            {
                ReadCodeMsb(out code);
            }
        }

        /// <summary>
        /// Adds bytes below the pending bits and takes the top codeBits of them. At most two bytes
        /// are needed, because fewer than 8 bits are left over after each read and codes have at
        /// most 12 bits.
        /// </summary>
        private void ReadCodeMsb(out short code)
        {
            bitBuffer = (bitBuffer << 8) | state.fontHeader[state.messageToken];
            ++state.messageToken;
            bitCount += 8;

            if (bitCount < codeBits)
            {
                bitBuffer = (bitBuffer << 8) | state.fontHeader[state.messageToken];
                ++state.messageToken;
                bitCount += 8;
            }

            code = (short)((bitBuffer >> bitCount - codeBits) & codeMask);
            bitCount -= codeBits;
        }

        /// <summary>
        /// Adds bytes above the pending bits, takes the lowest codeBits, and shifts them out.
        /// </summary>
        private void ReadCodeLsb(out short code)
        {
            bitBuffer |= state.fontHeader[state.messageToken] << bitCount;
            ++state.messageToken;
            bitCount += 8;

            if (bitCount < codeBits)
            {
                bitBuffer |= state.fontHeader[state.messageToken] << bitCount;
                ++state.messageToken;
                bitCount += 8;
            }

            code = (short)(bitBuffer & codeMask);
            bitBuffer >>= codeBits;
            bitCount -= codeBits;
        }

        private void HandleOverflow()
        {
        }

        /// <summary>
        /// One decoder string stored as a chain. Prefix is the code of the string without its last
        /// byte (-1 for single bytes), Suffix is its last byte, First its first byte, and Length
        /// its byte count, which is 0 for unused entries.
        /// </summary>
        private struct TableEntry
        {
            internal int Prefix;
            internal short Length;
            internal byte Suffix;
            internal byte First;
        }

        /// <summary>
        /// Encoder entry: Key is (byte &lt;&lt; 12) + prefix code, or -1 when the slot is empty;
        /// Code is the code assigned to that pair.
        /// </summary>
        private struct HashEntry
        {
            internal int Key;
            internal short Code;
        }
    }
}
