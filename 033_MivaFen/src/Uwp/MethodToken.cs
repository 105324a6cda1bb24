/*
 * Implements LZW with 9- to 12-bit codes, clear code 256, end-of-data code 257 and new entries
 * from 258, working through an ActionAttribute's byte buffer. The encoder finds strings in an
 * open-addressed hash table keyed by prefix code and next byte, and writes codes most significant
 * bit first. It resets the dictionary when codes run out or the compression ratio stops rising.
 * The decoder rebuilds the string table from the codes, reads them in either bit order, and can
 * stop inside a long string and resume it on the next call. Encoding runs BeginEncode, then Encode
 * any number of times, then EndEncode.
 */
using System;


namespace MivaFen.Uwp
{
    internal class MethodToken
    {
        private const short InitialCodeWidth = 9;

        private const short MaxCodeWidth = 12;

        private const short ClearCode = 256;

        private const short EndOfDataCode = 257;

        private const short FirstFreeCode = 258;

        private const short MaxCode = 4095;

        private const short InitialMaxCode = 511;

        /// <summary>
        /// The encoder hash table has this many slots, and probing wraps modulo this value.
        /// </summary>
        private const int HashTableSize = 9001;

        private const int HashShift = 5;

        /// <summary>
        /// 258 fixed entries plus 4861 entries that a reset clears (258 + 4861 = 5119).
        /// </summary>
        private const int DecodeTableSize = 5119;

        /// <summary>
        /// Input bytes between compression-ratio checks.
        /// </summary>
        private const int CheckInterval = 10000;

        /// <summary>
        /// Shared by encoder and decoder; it runs from 9 to 12.
        /// </summary>
        private short codeWidth;

        private short maxCode;

        private short nextCode;

        private int bitBuffer;

        /// <summary>
        /// Number of pending bits in bitBuffer; it is always below 8 between codes.
        /// </summary>
        private int bitCount;

        /// <summary>
        /// Decoder mask of codeWidth one-bits that cuts a code out of bitBuffer.
        /// </summary>
        private int codeMask;

        /// <summary>
        /// Leading bytes of pendingCode's string already written when a call ran out of room; 0
        /// means nothing is pending.
        /// </summary>
        private int pendingLength;

        /// <summary>
        /// Bits of input still to decode, taken from the buffer length.
        /// </summary>
        private long bitsRemaining;

        private bool compatMode;

        private int pendingCode;

        private int previousCode;

        private int freeCode;

        /// <summary>
        /// The decoder widens codes once freeCode passes this.
        /// </summary>
        private int codeLimit;

        private TableEntry[] decodeTable;

        /// <summary>
        /// Code of the longest string matched so far by the encoder, or -1 before any input.
        /// </summary>
        private int currentPrefix;

        private int nextCheckpoint;

        /// <summary>
        /// Input bytes per output bit at the last check, scaled by 256.
        /// </summary>
        private int compressionRatio;

        private int bytesIn;

        private int bitsOut;

        /// <summary>
        /// When the buffer fill passes this, Encode flushes before writing.
        /// </summary>
        private int flushThreshold;

        private HashEntry[] hashTable;

        private readonly ActionAttribute codeBuffer;

        private readonly bool limitInput = true;

        internal MethodToken(ActionAttribute attribute, string mode)
        {
            codeBuffer = attribute;
        }

        /// <summary>
        /// Drops both tables so the next setup allocates new ones, and leaves compat mode.
        /// </summary>
        internal bool Reset()
        {
            decodeTable = null;
            compatMode = false;
            hashTable = null;
            return true;
        }

        internal bool BeginDecode(short earlyChange)
        {
            return InitializeDecoder(earlyChange);
        }

        internal bool BeginEncode()
        {
            return InitializeEncoder();
        }

        internal bool EndEncode()
        {
            return FinishEncoder();
        }

        internal void Release()
        {
            ReleaseTables();
        }

        private bool InitializeDecodeTable()
        {
            if (decodeTable == null)
            {
                decodeTable = new TableEntry[DecodeTableSize];
                // Entries 0–255 are the single bytes; 256 and 257 are zeroed.
                for (int code = byte.MaxValue; code >= 0; code--)
                {
                    decodeTable[code].Suffix = (byte)code;
                    decodeTable[code].FirstByte = (byte)code;
                    decodeTable[code].Length = 1;
                    decodeTable[code].Prefix = -1;
                }
                Array.Clear(decodeTable, 256, 2);
            }

            return true;
        }

        private bool InitializeDecoder(short earlyChange)
        {
            if (decodeTable == null)
            {
                InitializeDecodeTable();
            }

            // The first two buffered bytes choose compat mode with maxCode 511; otherwise maxCode
            // is 510.
            if (codeBuffer.buffer[0] == 0 && (codeBuffer.buffer[1] & 1) != 0)
            {
                if (!compatMode)
                {
                    InitializeDecodeTable();
                    compatMode = true;
                }

                maxCode = 511;
            }
            else
            {
                maxCode = 510;
                compatMode = false;
            }

            codeWidth = 9;
            bitCount = 0;
            bitBuffer = 0;
            pendingLength = 0;
            codeMask = 511;
            // Bytes to bits: 100 buffered bytes give 800 bits.
            bitsRemaining = (long)codeBuffer.length << 3;
            freeCode = 258;
            Array.Clear(decodeTable, freeCode, 4861);
            previousCode = -1;
            // A limit of 510 means width 10 starts when freeCode reaches 511.
            codeLimit = codeMask - 1;
            return true;
        }

        private bool Decode(byte[] destination, int offset, int count)
        {
            return DecodeCore(destination, offset, count, compat: false, "LZWDecode");
        }

        private bool DecodeCompat(byte[] destination, int offset, int count)
        {
            return DecodeCore(destination, offset, count, compat: true, "LZWDecodeCompat");
        }

        private bool DecodeCore(byte[] destination, int offset, int count, bool compat, string filterName)
        {
            short code;
            // Finishes a string cut off by the last call. Example: a 10-byte string with 4 bytes
            // written and count 3 gives remaining 6 > 3. pendingLength becomes 7, the walk drops 3
            // trailing bytes, and bytes 4–6 are written. A later call with count 5 writes the last
            // 3 and goes on with count 2.
            if (pendingLength != 0)
            {
                int entry = pendingCode;
                int remaining = decodeTable[entry].Length - pendingLength;
                if (remaining > count)
                {
                    pendingLength += count;
                    do
                    {
                        entry = decodeTable[entry].Prefix;
                        remaining--;
                    }
                    while (remaining > count && entry != -1);
                    if (compat || entry != -1)
                    {
                        int index = count;
                        do
                        {
                            index--;
                            destination[offset + index] = decodeTable[entry].Suffix;
                            entry = decodeTable[entry].Prefix;
                            count--;
                        }
                        while (count != 0 && (compat || entry != -1));
                    }

                    return true;
                }

                // All owed bytes fit, so they fill the skipped span from its end backward.
                offset += remaining;
                count -= remaining;
                int position = 0;
                do
                {
                    position--;
                    destination[offset + position] = decodeTable[entry].Suffix;
                    entry = decodeTable[entry].Prefix;
                    remaining--;
                }
                while (remaining != 0 && (compat || entry != -1));
                pendingLength = 0;
            }

            code = 0;
            while (count > 0)
            {
                ReadCode(out code, compat);
                if (code == 257)
                {
                    break;
                }

                // Resets the table and width. Repeated clears are skipped, and the next code must
                // be a literal or end-of-data, or decoding fails.
                if (code == 256)
                {
                    do
                    {
                        freeCode = 258;
                        Array.Clear(decodeTable, freeCode, 4861);
                        codeWidth = 9;
                        codeMask = 511;
                        codeLimit = codeMask - (!compat ? 1 : 0);
                        ReadCode(out code, compat);
                    }
                    while (code == 256);
                    if (code == 257)
                    {
                        break;
                    }

                    if (code > 256)
                    {
                        return false;
                    }

                    destination[offset] = (byte)code;
                    offset++;
                    count--;
                    previousCode = code;
                }
                else
                {
                    int entry = code;
                    if (freeCode < 0 || freeCode >= DecodeTableSize)
                    {
                        return false;
                    }

                    // Every other code adds an entry built from the previous code. previousCode
                    // stays -1 until a clear code is read, so a stream that does not begin with
                    // one fails here.
                    decodeTable[freeCode].Prefix = previousCode;
                    if (decodeTable[freeCode].Prefix < 0 || decodeTable[freeCode].Prefix >= DecodeTableSize)
                    {
                        return false;
                    }

                    decodeTable[freeCode].FirstByte = decodeTable[decodeTable[freeCode].Prefix].FirstByte;
                    decodeTable[freeCode].Length = (short)(decodeTable[decodeTable[freeCode].Prefix].Length + 1);
                    // A code already in the table gives its own first byte; the code being defined
                    // now repeats the previous string's first byte.
                    decodeTable[freeCode].Suffix = (entry < freeCode) ? decodeTable[entry].FirstByte : decodeTable[freeCode].FirstByte;
                    freeCode++;
                    // The non-compat limit is mask - 1 and the compat limit is mask, so at width 9
                    // the width grows when freeCode reaches 511 or 512. It never exceeds 12.
                    if (freeCode > codeLimit)
                    {
                        codeWidth++;
                        if (codeWidth > 12)
                        {
                            codeWidth = 12;
                        }

                        codeMask = GetCodeMask(codeWidth);
                        codeLimit = codeMask - (!compat ? 1 : 0);
                    }

                    previousCode = code;
                    if (code >= 256)
                    {
                        int start = offset;
                        // A code past the new entry still has length 0 from clearing and is
                        // rejected.
                        if (decodeTable[entry].Length == 0)
                        {
                            return false;
                        }

                        if (compat)
                        {
                            // The string is longer than the room left, so its first count bytes
                            // are written, the code is remembered and the call stops.
                            if (decodeTable[entry].Length > count)
                            {
                                pendingCode = code;
                                do
                                {
                                    entry = decodeTable[entry].Prefix;
                                }
                                while (decodeTable[entry].Length > count);
                                pendingLength = count;
                                int index = count;
                                do
                                {
                                    index--;
                                    destination[offset + index] = decodeTable[entry].Suffix;
                                    entry = decodeTable[entry].Prefix;
                                    count--;
                                }
                                while (count != 0);
                                break;
                            }

                            // The whole string fits: its length is reserved and filled backward by
                            // following prefixes.
                            offset += decodeTable[entry].Length;
                            count -= decodeTable[entry].Length;
                            int position = offset;
                            do
                            {
                                position--;
                                destination[position] = decodeTable[entry].Suffix;
                                entry = decodeTable[entry].Prefix;
                                if (entry == -1)
                                {
                                    break;
                                }
                            }
                            while (position > start);
                        }
                        else
                        {
                            // Same partial write as compat mode, except every prefix step checks
                            // for -1.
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

                                pendingLength = count;
                                int index = count;
                                do
                                {
                                    index--;
                                    destination[offset + index] = decodeTable[entry].Suffix;
                                    entry = decodeTable[entry].Prefix;
                                    count--;
                                }
                                while (count != 0 && entry != -1);
                                if (entry == -1)
                                {
                                    break;
                                }

                                HandleOverflow();
                                break;
                            }

                            int length = decodeTable[entry].Length;
                            int position = length;
                            do
                            {
                                position--;
                                int value = decodeTable[entry].Suffix;
                                entry = decodeTable[entry].Prefix;
                                destination[offset + position] = (byte)value;
                            }
                            while (entry != -1 && position > 0);
                            // A chain that continues after Length bytes ends the call through
                            // HandleOverflow.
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
                        destination[offset] = (byte)code;
                        offset++;
                        count--;
                    }
                }
            }

            // Leftover room is accepted only when end-of-data was reached.
            if (count > 0)
            {
                if (code == 257)
                {
                    return true;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// New entries hold key 0, so InitializeEncoder sets every key to -1 before encoding.
        /// </summary>
        internal bool AllocateHashTable()
        {
            hashTable = new HashEntry[HashTableSize];
            return true;
        }

        private bool InitializeEncoder()
        {
            if (hashTable == null)
            {
                AllocateHashTable();
            }

            codeWidth = 9;
            maxCode = 511;
            nextCode = 258;
            bitCount = 0;
            bitBuffer = 0;
            nextCheckpoint = CheckInterval;
            compressionRatio = 0;
            bytesIn = 0;
            bitsOut = 0;
            // Leaves 5 bytes spare: one pass of Encode writes at most two codes of two bytes each
            // before the next check.
            flushThreshold = codeBuffer.capacity - 1 - 4;
            ClearHashTable();
            // -1 makes the first Encode call emit a clear code before any data.
            currentPrefix = -1;
            return true;
        }

        private bool FinishEncoder()
        {
            // Buffered output is flushed first, so the final codes start at position 0.
            if (codeBuffer.position > 0)
            {
                codeBuffer.length = codeBuffer.position;
                codeBuffer.Flush();
                codeBuffer.position = 0;
            }

            if (currentPrefix != -1)
            {
                WriteCode(currentPrefix);
                currentPrefix = -1;
            }

            WriteCode(257);
            if (bitCount > 0)
            {
                // Pads the last partial byte with zeros on the right; 3 leftover bits are shifted
                // left by 5.
                codeBuffer.buffer[codeBuffer.position] = (byte)(bitBuffer << 8 - bitCount);
                codeBuffer.position++;
            }

            codeBuffer.length = codeBuffer.position;
            codeBuffer.Flush();
            return true;
        }

        internal bool Encode(byte[] buffer, int offset, int count)
        {
            if (currentPrefix == -1 && count > 0)
            {
                WriteCode(256);
                currentPrefix = buffer[offset];
                offset++;
                count--;
                bytesIn++;
            }

            while (count > 0)
            {
                int value = buffer[offset];
                offset++;
                count--;
                bytesIn++;
                // A prefix below 4096 fits in 12 bits, so the key packs byte and prefix without
                // overlap; the index mixes them into a slot.
                int key = (value << 12) + currentPrefix;
                int index = (value << 5) ^ currentPrefix;
                if (index >= HashTableSize)
                {
                    index -= HashTableSize;
                }

                // The string plus this byte already has a code, so the match keeps growing.
                if (hashTable[index].Key == key)
                {
                    currentPrefix = hashTable[index].Code;
                    continue;
                }

                bool found = false;
                if (hashTable[index].Key >= 0)
                {
                    // On a collision, probing uses the fixed step HashTableSize - index and wraps
                    // below zero. Index 100 visits 200, 300, and so on; index 0 uses step 1 and
                    // visits 9000, 8999. Probing ends at a match or an empty slot (key -1), and
                    // that slot takes the new entry.
                    int step = HashTableSize - index;
                    if (index == 0)
                    {
                        step = 1;
                    }

                    do
                    {
                        index -= step;
                        if (index < 0)
                        {
                            index += HashTableSize;
                        }

                        if (hashTable[index].Key == key)
                        {
                            currentPrefix = hashTable[index].Code;
                            found = true;
                            break;
                        }
                    }
                    while (hashTable[index].Key >= 0);
                }

                if (found)
                {
                    continue;
                }

                if (codeBuffer.position > flushThreshold)
                {
                    codeBuffer.length = codeBuffer.position;
                    codeBuffer.Flush();
                    codeBuffer.position = 0;
                }

                // On a miss, the code of the match so far is written, matching restarts from this
                // byte, and the longer string is stored under nextCode.
                WriteCode(currentPrefix);
                currentPrefix = value;
                hashTable[index].Code = nextCode;
                nextCode++;
                hashTable[index].Key = key;
                // The clear code is written at the current width, and the width returns to 9 only
                // after that.
                if (nextCode == 4094)
                {
                    ClearHashTable();
                    compressionRatio = 0;
                    bytesIn = 0;
                    bitsOut = 0;
                    nextCode = 258;
                    WriteCode(256);
                    codeWidth = 9;
                    maxCode = 511;
                }
                else if (nextCode > maxCode)
                {
                    // Entry 511 makes nextCode 512, which passes maxCode 511, so later codes are
                    // 10 bits.
                    codeWidth++;
                    maxCode = (short)GetCodeMask(codeWidth);
                }
                else if (bytesIn >= nextCheckpoint)
                {
                    // Example: 10000 bytes in and 40000 bits out give (10000 << 8) / 40000 = 64.
                    // If the ratio has not risen since the last check, the dictionary is reset.
                    nextCheckpoint = bytesIn + CheckInterval;
                    int ratio;
                    // Above 8388607, bytesIn << 8 could overflow int, so bitsOut is scaled down
                    // instead.
                    if (bytesIn > 8388607)
                    {
                        ratio = bitsOut >> 8;
                        ratio = ((ratio != 0) ? (bytesIn / ratio) : int.MaxValue);
                    }
                    else
                    {
                        ratio = (bytesIn << 8) / bitsOut;
                    }

                    if (ratio <= compressionRatio)
                    {
                        ClearHashTable();
                        compressionRatio = 0;
                        bytesIn = 0;
                        bitsOut = 0;
                        nextCode = 258;
                        WriteCode(256);
                        codeWidth = 9;
                        maxCode = 511;
                    }
                    else
                    {
                        compressionRatio = ratio;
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

        private static int GetCodeMask(int width)
        {
            return (1 << width) - 1;
        }

        private void WriteCode(int code)
        {
            // Example: with width 9 and 0 bits held, one byte is written and 1 bit stays; the next
            // code makes 10, writes one byte and keeps 2. Fewer than 8 bits are held on entry and
            // the width is at least 9, so at least one byte is always written.
            bitBuffer = (bitBuffer << codeWidth) | code;
            bitCount += codeWidth;
            // The byte cast drops bits above the wanted 8, so stale high bits in bitBuffer never
            // reach output.
            codeBuffer.buffer[codeBuffer.position] = (byte)(bitBuffer >> bitCount - 8);
            codeBuffer.position++;
            bitCount -= 8;
            if (bitCount >= 8)
            {
                codeBuffer.buffer[codeBuffer.position] = (byte)(bitBuffer >> bitCount - 8);
                codeBuffer.position++;
                bitCount -= 8;
            }

            bitsOut += codeWidth;
        }

        private void ClearHashTable()
        {
            // Unrolled by 8 from slot 9000 down: 1125 passes cover slots 9000 to 1, and the tail
            // loop clears slot 0, for all 9001 keys.
            int index = 9000;
            int remaining = 8993;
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
                remaining--;
                index--;
            }
        }

        private void ReadCode(out short code, bool compat)
        {
            if (limitInput)
            {
                // Too few bits for a whole code is treated as end-of-data, so decoding never reads
                // past the buffered length.
                if (bitsRemaining < codeWidth)
                {
                    code = 257;
                    return;
                }

                if (compat)
                {
                    ReadCodeLsbFirst(out code);
                }
                else
                {
                    ReadCodeMsbFirst(out code);
                }

                bitsRemaining -= codeWidth;
                return;
            }

            if (compat)
            {
                ReadCodeLsbFirst(out code);
            }
            else
            {
                ReadCodeMsbFirst(out code);
            }
        }

        private void ReadCodeMsbFirst(out short code)
        {
            // Example: with 0 bits held and width 9, two bytes are taken, the top 9 of 16 bits are
            // returned and 7 are kept; the next code needs one byte (15 bits) and keeps 6.
            bitBuffer = (bitBuffer << 8) | codeBuffer.buffer[codeBuffer.position];
            codeBuffer.position++;
            bitCount += 8;
            if (bitCount < codeWidth)
            {
                bitBuffer = (bitBuffer << 8) | codeBuffer.buffer[codeBuffer.position];
                codeBuffer.position++;
                bitCount += 8;
            }

            code = (short)((bitBuffer >> bitCount - codeWidth) & codeMask);
            bitCount -= codeWidth;
        }

        private void ReadCodeLsbFirst(out short code)
        {
            // New bytes go above the held bits; the code is the low bits, which are then shifted
            // out.
            bitBuffer |= codeBuffer.buffer[codeBuffer.position] << bitCount;
            codeBuffer.position++;
            bitCount += 8;
            if (bitCount < codeWidth)
            {
                bitBuffer |= codeBuffer.buffer[codeBuffer.position] << bitCount;
                codeBuffer.position++;
                bitCount += 8;
            }

            code = (short)(bitBuffer & codeMask);
            bitBuffer >>= codeWidth;
            bitCount -= codeWidth;
        }

        private void HandleOverflow()
        {
        }

        private struct HashEntry
        {
            /// <summary>
            /// (byte &lt;&lt; 12) + prefix code, or -1 for an empty slot.
            /// </summary>
            internal int Key;

            internal short Code;
        }

        private struct TableEntry
        {
            /// <summary>
            /// Code of the string without its last byte, or -1 for single bytes.
            /// </summary>
            internal int Prefix;

            internal short Length;

            internal byte Suffix;

            internal byte FirstByte;
        }
    }
}
