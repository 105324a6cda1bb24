/*
 * Implements LZW with variable-width codes of 9 to 12 bits. A BuilderEventArgs is shared for both
 * directions: its byte array syncObjectHandle and index nodeInstance serve as the working buffer.
 * Encoding runs StartEncoding, then CopyTreeNode for each block of input, then FinishEncoding. A
 * hash table maps prefix-and-byte pairs to codes, codes are packed most significant bit first, and
 * the dictionary restarts when it fills or the compression ratio stops improving. Decoding runs
 * StartDecoding and then DecodeCodes, which reads codes in either bit order and rebuilds strings
 * from a prefix-linked table. DecodeCodes can stop partway through a string and finish it on the
 * next call.
 */
using System;

namespace MivaFen.Mono
{
    #region ComponentType Class
    internal class ComponentType
    {
        internal ComponentType(BuilderEventArgs writer, string name)
        {
            this.writer = writer;
        }

        /// <summary>
        /// Drops both tables and clears the old-style flag. The next StartDecoding or StartEncoding
        /// reallocates whichever table it needs.
        /// </summary>
        internal bool EnableAssembly()
        {
            this.decodeTable = null;
            this.oldStyleCodes = false;
            this.hashTable = null;
            return true;
        }

        /// <summary>
        /// GenerateImage, AllocateCondition, CleanDockingPane and ResolveEmulator are thin entry
        /// points for StartDecoding, StartEncoding, FinishEncoding and ReleaseTables.
        /// </summary>
        internal bool GenerateImage(short options)
        {
            return this.StartDecoding(options);
        }

        internal bool AllocateCondition()
        {
            return this.StartEncoding();
        }

        internal bool CleanDockingPane()
        {
            return this.FinishEncoding();
        }

        internal void ResolveEmulator()
        {
            this.ReleaseTables();
        }

        /// <summary>
        /// Builds the table only once. Entries 0-255 are single bytes with no prefix. Entries 256
        /// and 257 are zeroed, so their length of 0 marks them as holding no string. StartDecoding
        /// clears the entries from 258 onward.
        /// </summary>
        private bool InitializeDecodeTable()
        {
            if (this.decodeTable == null)
            {
                this.decodeTable = new ComponentType.DecodeEntry[DecodeTableSize];
                int i = 255;
                do
                {
                    this.decodeTable[i].suffix = (byte)i;
                    this.decodeTable[i].firstByte = (byte)i;
                    this.decodeTable[i].length = 1;
                    this.decodeTable[i].prefix = -1;
                    --i;
                } while (i >= 0);
                Array.Clear(this.decodeTable, 256, 2);
            }
            return true;
        }

        private bool StartDecoding(short options)
        {
            if (this.decodeTable == null)
            {
                this.InitializeDecodeTable();
            }
            // Checks the first two bytes in the writer's buffer. A zero followed by a byte with
            // its low bit set selects old-style codes, with currentMaxCode 511 instead of 510. The
            // table is rebuilt once when switching into that mode.
            if (this.writer.syncObjectHandle[0] == 0 && (this.writer.syncObjectHandle[1] & 1) != 0)
            {
                if (!this.oldStyleCodes)
                {
                    this.InitializeDecodeTable();
                    this.oldStyleCodes = true;
                }
                this.currentMaxCode = 511;
            }
            else
            {
                this.currentMaxCode = 510;
                this.oldStyleCodes = false;
            }
            this.codeBits = 9;
            this.bitCount = 0;
            this.bitBuffer = 0;
            this.pendingLength = 0;
            this.codeMask = 511;
            // The input size in bits, handlerID times 8. Once fewer bits remain than the current
            // width, ReadCode reports the end code.
            this.remainingBits = (long)this.writer.handlerID << 3;
            this.nextFreeCode = 258;
            // 258 + 4861 = 5119, the table size, so every non-literal entry is cleared.
            Array.Clear(this.decodeTable, this.nextFreeCode, 4861);
            this.previousCode = -1;
            // MSB-first codes widen once nextFreeCode passes the mask minus one, for example past
            // 510 at 9 bits.
            this.codeLimit = this.codeMask - 1;
            return true;
        }

        private bool DecodeMsbFirst(byte[] buffer, int offset, int count)
        {
            return this.DecodeCodes(buffer, offset, count, false, ClientSettings.CloneDirectory(506954));
        }

        private bool DecodeLsbFirst(byte[] buffer, int offset, int count)
        {
            return this.DecodeCodes(buffer, offset, count, true, ClientSettings.CloneDirectory(506973));
        }

        /// <summary>
        /// Fills exactly count bytes at buffer[offset] with decoded data. Each string is a prefix
        /// chain, so it is written from its last byte backwards. When a string does not fit, its
        /// leading bytes are written, and pendingCode and pendingLength record the string and how
        /// much was delivered. The next call delivers the rest first. Returns true when the buffer
        /// is filled or an end code (257) stops it, and false otherwise.
        /// </summary>
        private bool DecodeCodes(byte[] buffer, int offset, int count, bool lsbFirst, string name)
        {
            short code;
            // Resumes a string cut off by the previous call. remaining is the number of its
            // trailing bytes still owed.
            if (this.pendingLength != 0)
            {
                int entry = this.pendingCode;
                int remaining = this.decodeTable[entry].length - this.pendingLength;
                // Even the rest does not fit. The code climbs the prefix chain to the entry ending
                // where this call's bytes end, then writes count bytes backwards from there.
                // Example: for a 5-byte string with 2 bytes already written and count 2, it climbs
                // to the 4-byte prefix and writes bytes 3 and 4.
                if (remaining > count)
                {
                    this.pendingLength += count;
                    do
                    {
                        entry = this.decodeTable[entry].prefix;
                        remaining--;
                    }
                    while (remaining > count && entry != -1);
                    if (lsbFirst || entry != -1)
                    {
                        int index = count;
                        do
                        {
                            index--;
                            buffer[offset + index] = this.decodeTable[entry].suffix;
                            entry = this.decodeTable[entry].prefix;
                            count--;
                        }
                        while (count != 0 && (lsbFirst || entry != -1));
                    }
                    return true;
                }
                // The rest fits. The code skips forward by remaining and writes the string's last
                // remaining bytes backwards into that gap, then clears the pending state.
                offset += remaining;
                count -= remaining;
                int back = 0;
                do
                {
                    back--;
                    buffer[offset + back] = this.decodeTable[entry].suffix;
                    entry = this.decodeTable[entry].prefix;
                    remaining--;
                }
                while (remaining != 0 && (lsbFirst || entry != -1));
                this.pendingLength = 0;
            }
            code = 0;
            while (count > 0)
            {
                this.ReadCode(out code, lsbFirst);
                if (code == 257)
                {
                    break;
                }
                // Clear code: the dictionary and width are reset, and repeated clear codes are
                // skipped. The first code after them must be a literal; it is written directly and
                // becomes previousCode.
                if (code == 256)
                {
                    do
                    {
                        this.nextFreeCode = 258;
                        Array.Clear(this.decodeTable, this.nextFreeCode, 4861);
                        this.codeBits = 9;
                        this.codeMask = 511;
                        this.codeLimit = this.codeMask - (lsbFirst ? 0 : 1);
                        this.ReadCode(out code, lsbFirst);
                    }
                    while (code == 256);
                    if (code == 257)
                    {
                        break;
                    }
                    // Right after a clear, a code above 256 has no entry to refer to, so decoding
                    // fails.
                    if (code > 256)
                    {
                        return false;
                    }
                    buffer[offset] = (byte)code;
                    offset++;
                    count--;
                    this.previousCode = code;
                }
                else
                {
                    int current = code;
                    // Every non-clear code adds an entry at nextFreeCode: previousCode plus one
                    // byte. The guards keep both the slot and its prefix inside the table.
                    if (this.nextFreeCode < 0 || this.nextFreeCode >= DecodeTableSize)
                    {
                        return false;
                    }
                    this.decodeTable[this.nextFreeCode].prefix = this.previousCode;
                    if (this.decodeTable[this.nextFreeCode].prefix < 0 || this.decodeTable[this.nextFreeCode].prefix >= DecodeTableSize)
                    {
                        return false;
                    }
                    this.decodeTable[this.nextFreeCode].firstByte = this.decodeTable[this.decodeTable[this.nextFreeCode].prefix].firstByte;
                    this.decodeTable[this.nextFreeCode].length = (short)(this.decodeTable[this.decodeTable[this.nextFreeCode].prefix].length + 1);
                    // The added byte is the current string's first byte. When current is
                    // nextFreeCode itself, that string must begin with the previous string's first
                    // byte, which was just copied into the new entry.
                    this.decodeTable[this.nextFreeCode].suffix = (current < this.nextFreeCode) ? this.decodeTable[current].firstByte : this.decodeTable[this.nextFreeCode].firstByte;
                    this.nextFreeCode++;
                    // The width grows once nextFreeCode passes codeLimit, up to 12 bits. codeLimit
                    // is the mask for LSB-first and the mask minus one for MSB-first. Example for
                    // MSB-first: 511 > 510 switches to 10 bits, and the limit becomes 1022.
                    if (this.nextFreeCode > this.codeLimit)
                    {
                        this.codeBits++;
                        if (this.codeBits > 12)
                        {
                            this.codeBits = 12;
                        }
                        this.codeMask = ComponentType.MaskForBits(this.codeBits);
                        this.codeLimit = this.codeMask - (lsbFirst ? 0 : 1);
                    }
                    this.previousCode = code;
                    if (code >= 256)
                    {
                        int start = offset;
                        // A length of 0 means the code points at an entry that holds no string:
                        // 256, 257 or a cleared slot.
                        if (this.decodeTable[current].length == 0)
                        {
                            return false;
                        }
                        if (lsbFirst)
                        {
                            // The string is too long for the remaining space. It is remembered in
                            // pendingCode, and the prefix entry whose length equals count supplies
                            // the leading count bytes. Decoding then stops, and the next call
                            // finishes the string.
                            if (this.decodeTable[current].length > count)
                            {
                                this.pendingCode = code;
                                do
                                {
                                    current = this.decodeTable[current].prefix;
                                }
                                while (this.decodeTable[current].length > count);
                                this.pendingLength = count;
                                int index = count;
                                do
                                {
                                    index--;
                                    buffer[offset + index] = this.decodeTable[current].suffix;
                                    current = this.decodeTable[current].prefix;
                                    count--;
                                }
                                while (count != 0);
                                break;
                            }
                            // The string fits. The code advances past it, then writes it backwards
                            // from its end to its start.
                            offset += this.decodeTable[current].length;
                            count -= this.decodeTable[current].length;
                            int position = offset;
                            do
                            {
                                position--;
                                buffer[position] = this.decodeTable[current].suffix;
                                current = this.decodeTable[current].prefix;
                                if (current == -1)
                                {
                                    break;
                                }
                            }
                            while (position > start);
                        }
                        else
                        {
                            // The MSB-first form of the same split. It also stops if the chain
                            // runs out of prefixes before reaching count bytes.
                            if (this.decodeTable[current].length > count)
                            {
                                this.pendingCode = code;
                                do
                                {
                                    current = this.decodeTable[current].prefix;
                                }
                                while (current != -1 && this.decodeTable[current].length > count);
                                if (current == -1)
                                {
                                    break;
                                }
                                this.pendingLength = count;
                                int index = count;
                                do
                                {
                                    index--;
                                    buffer[offset + index] = this.decodeTable[current].suffix;
                                    current = this.decodeTable[current].prefix;
                                    count--;
                                }
                                while (count != 0 && current != -1);
                                if (current == -1)
                                {
                                    break;
                                }
                                this.HandleIncompleteSequence();
                                break;
                            }
                            // Writes the whole string backwards into buffer[offset ..
                            // offset+length). The chain must reach prefix -1 exactly when the
                            // first slot is filled; otherwise decoding stops.
                            int length = this.decodeTable[current].length;
                            int remaining = length;
                            do
                            {
                                remaining--;
                                byte value = this.decodeTable[current].suffix;
                                current = this.decodeTable[current].prefix;
                                buffer[offset + remaining] = value;
                            }
                            while (current != -1 && remaining > 0);
                            if (current != -1)
                            {
                                this.HandleIncompleteSequence();
                                break;
                            }
                            offset += length;
                            count -= length;
                        }
                    }
                    else
                    {
                        // Literal codes 0-255 are written as their own byte.
                        buffer[offset] = (byte)code;
                        offset++;
                        count--;
                    }
                }
            }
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
        /// Allocates a new table of HashSize slots. StartEncoding marks every slot empty before the
        /// table is used.
        /// </summary>
        internal bool ResolveDisk()
        {
            this.hashTable = new ComponentType.HashEntry[HashSize];
            return true;
        }

        /// <summary>
        /// Resets the encoder for a new stream: 9-bit codes, next code 258, an empty bit buffer,
        /// zeroed statistics, all hash slots empty and no current prefix. The first CopyTreeNode
        /// therefore begins with a clear code.
        /// </summary>
        private bool StartEncoding()
        {
            if (this.hashTable == null)
            {
                this.ResolveDisk();
            }
            this.codeBits = 9;
            this.currentMaxCode = 511;
            this.nextCode = 258;
            this.bitCount = 0;
            this.bitBuffer = 0;
            this.nextCheckpoint = CheckInterval;
            this.lastRatio = 0;
            this.bytesIn = 0;
            this.bitsOut = 0;
            // The flush threshold for the writer's buffer. It leaves several bytes below firstNode
            // because the check runs before each code write, and a write adds up to two bytes.
            this.outputLimit = this.writer.firstNode - 1 - 4;
            this.ClearHashTable();
            this.currentPrefix = -1;
            return true;
        }

        /// <summary>
        /// Flushes any buffered bytes first. Then it writes the pending prefix and the end code
        /// 257, and pads the leftover bits with zeros into one left-aligned final byte. Example: 3
        /// leftover bits shift left by 5 into the top of the byte. handlerID ends up holding the
        /// number of bytes left in the buffer.
        /// </summary>
        private bool FinishEncoding()
        {
            if (this.writer.nodeInstance > 0)
            {
                // The flush pattern also used in CopyTreeNode: the byte count goes into handlerID,
                // ListPage is called, and filling restarts at index 0.
                this.writer.handlerID = this.writer.nodeInstance;
                this.writer.ListPage();
                this.writer.nodeInstance = 0;
            }
            if (this.currentPrefix != -1)
            {
                this.WriteCode(this.currentPrefix);
                this.currentPrefix = -1;
            }
            this.WriteCode(257);
            if (this.bitCount > 0)
            {
                this.writer.syncObjectHandle[this.writer.nodeInstance] = (byte)(this.bitBuffer << 8 - this.bitCount);
                this.writer.nodeInstance++;
            }
            this.writer.handlerID = this.writer.nodeInstance;
            return true;
        }

        /// <summary>
        /// Encodes count bytes. currentPrefix is kept across calls, so a stream can be fed in any
        /// number of blocks. The code for the last prefix is written only at the next mismatch or
        /// by FinishEncoding.
        /// </summary>
        internal bool CopyTreeNode(byte[] buffer, int offset, int count)
        {
            // The first byte after StartEncoding emits a clear code and starts the prefix without
            // a lookup.
            if (this.currentPrefix == -1 && count > 0)
            {
                this.WriteCode(256);
                this.currentPrefix = (int)buffer[offset];
                offset++;
                count--;
                this.bytesIn++;
            }
            while (count > 0)
            {
                int value = (int)buffer[offset];
                offset++;
                count--;
                this.bytesIn++;
                // key packs the byte above the 12-bit prefix code, so each prefix-and-byte pair
                // gets a distinct non-negative key. slot is the first probe position.
                int key = (value << 12) + this.currentPrefix;
                int slot = value << 5 ^ this.currentPrefix;
                if (slot >= HashSize)
                {
                    slot -= HashSize;
                }
                // A hit: the extended string already has a code, so it becomes the new prefix and
                // nothing is written.
                if (this.hashTable[slot].key == key)
                {
                    this.currentPrefix = (int)this.hashTable[slot].code;
                }
                else
                {
                    bool found = false;
                    // A slot with key >= 0 is occupied. Probing steps backwards by HashSize - slot
                    // (1 when slot is 0) and wraps around, until it finds the key or an empty slot
                    // (-1). Example: slot 8000 steps by 1001, to 6999, then 5998.
                    if (this.hashTable[slot].key >= 0)
                    {
                        int step = HashSize - slot;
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
                            if (this.hashTable[slot].key == key)
                            {
                                this.currentPrefix = (int)this.hashTable[slot].code;
                                found = true;
                                break;
                            }
                        }
                        while (this.hashTable[slot].key >= 0);
                    }
                    // A miss: the prefix's code is written and this byte starts a new prefix. The
                    // pair is stored under nextCode in the empty slot where the probe ended.
                    if (!found)
                    {
                        if (this.writer.nodeInstance > this.outputLimit)
                        {
                            this.writer.handlerID = this.writer.nodeInstance;
                            this.writer.ListPage();
                            this.writer.nodeInstance = 0;
                        }
                        this.WriteCode(this.currentPrefix);
                        this.currentPrefix = value;
                        this.hashTable[slot].code = this.nextCode;
                        this.nextCode += 1;
                        this.hashTable[slot].key = key;
                        // At 4094 the dictionary is full. The hash table and statistics are reset,
                        // and a clear code is written at the current width before dropping back to
                        // 9 bits, so the decoder reads the clear code at the width it is using.
                        if (this.nextCode == 4094)
                        {
                            this.ClearHashTable();
                            this.lastRatio = 0;
                            this.bytesIn = 0;
                            this.bitsOut = 0;
                            this.nextCode = 258;
                            this.WriteCode(256);
                            this.codeBits = 9;
                            this.currentMaxCode = 511;
                        }
                        else if ((int)this.nextCode > (int)this.currentMaxCode)
                        {
                            this.codeBits += 1;
                            this.currentMaxCode = (short)ComponentType.MaskForBits((int)this.codeBits);
                        }
                        else if (this.bytesIn >= this.nextCheckpoint)
                        {
                            this.nextCheckpoint = this.bytesIn + CheckInterval;
                            int ratio;
                            // Above 8388607 bytes, shifting left by 8 would overflow int, so
                            // bytesIn / (bitsOut >> 8) is used instead. If that divisor is 0, the
                            // ratio is int.MaxValue.
                            if (this.bytesIn > 8388607)
                            {
                                ratio = this.bitsOut >> 8;
                                ratio = ((ratio == 0) ? 2147483647 : (this.bytesIn / ratio));
                            }
                            else
                            {
                                ratio = (this.bytesIn << 8) / this.bitsOut;
                            }
                            // If the ratio has not risen since the last check, the dictionary is
                            // reset and a clear code is written, as when it fills.
                            if (ratio <= this.lastRatio)
                            {
                                this.ClearHashTable();
                                this.lastRatio = 0;
                                this.bytesIn = 0;
                                this.bitsOut = 0;
                                this.nextCode = 258;
                                this.WriteCode(256);
                                this.codeBits = 9;
                                this.currentMaxCode = 511;
                            }
                            else
                            {
                                this.lastRatio = ratio;
                            }
                        }
                    }
                }
            }
            return true;
        }

        private void ReleaseTables()
        {
            this.decodeTable = null;
            this.hashTable = null;
        }

        /// <summary>
        /// The mask of the low bits bits, for example 511 for 9.
        /// </summary>
        private static int MaskForBits(int bits)
        {
            return (1 << bits) - 1;
        }

        /// <summary>
        /// Appends code as codeBits bits below the pending bits and emits whole bytes from the top,
        /// most significant bit first, leaving at most 7 bits pending. Example: 3 pending bits plus
        /// a 9-bit code make 12, so one byte is emitted and 4 bits remain.
        /// </summary>
        private void WriteCode(int code)
        {
            this.bitBuffer = (this.bitBuffer << (int)this.codeBits | code);
            this.bitCount += (int)this.codeBits;
            this.writer.syncObjectHandle[this.writer.nodeInstance] = (byte)(this.bitBuffer >> this.bitCount - 8);
            this.writer.nodeInstance++;
            this.bitCount -= 8;
            if (this.bitCount >= 8)
            {
                this.writer.syncObjectHandle[this.writer.nodeInstance] = (byte)(this.bitBuffer >> this.bitCount - 8);
                this.writer.nodeInstance++;
                this.bitCount -= 8;
            }
            // bitsOut feeds the ratio check in CopyTreeNode.
            this.bitsOut += (int)this.codeBits;
        }

        /// <summary>
        /// Marks all 9001 slots empty (key -1). The main loop clears eight per pass, from index
        /// 9000 down to 1, and the tail loop clears slot 0.
        /// </summary>
        private void ClearHashTable()
        {
            int index = 9000;
            int remaining = 8993;
            do
            {
                remaining -= 8;
                this.hashTable[index - 7].key = -1;
                this.hashTable[index - 6].key = -1;
                this.hashTable[index - 5].key = -1;
                this.hashTable[index - 4].key = -1;
                this.hashTable[index - 3].key = -1;
                this.hashTable[index - 2].key = -1;
                this.hashTable[index - 1].key = -1;
                this.hashTable[index].key = -1;
                index -= 8;
            }
            while (remaining >= 0);
            remaining += 8;
            while (remaining > 0)
            {
                this.hashTable[index].key = -1;
                remaining--;
                index--;
            }
        }

        /// <summary>
        /// With limitByLength set, it returns the end code 257 instead of reading once fewer than
        /// codeBits bits remain, so decoding stops at the end of the counted input.
        /// </summary>
        private void ReadCode(out short code, bool lsbFirst)
        {
            if (this.limitByLength)
            {
                if (this.remainingBits < this.codeBits)
                {
                    code = 257;
                    return;
                }
                if (lsbFirst)
                {
                    this.ReadCodeLsbFirst(out code);
                }
                else
                {
                    this.ReadCodeMsbFirst(out code);
                }
                this.remainingBits -= this.codeBits;
                return;
            }
            else
            {
                if (lsbFirst)
                {
                    this.ReadCodeLsbFirst(out code);
                    return;
                }
                this.ReadCodeMsbFirst(out code);
                return;
            }
        }

        /// <summary>
        /// Shifts the next byte in below the pending bits, plus a second byte if still short, and
        /// takes the top codeBits of the valid bits. Example: 3 pending bits plus one byte make 11,
        /// so the code is bits 10..2 and 2 bits stay pending.
        /// </summary>
        private void ReadCodeMsbFirst(out short code)
        {
            this.bitBuffer = (this.bitBuffer << 8 | (int)this.writer.syncObjectHandle[this.writer.nodeInstance]);
            this.writer.nodeInstance++;
            this.bitCount += 8;
            if (this.bitCount < (int)this.codeBits)
            {
                this.bitBuffer = (this.bitBuffer << 8 | (int)this.writer.syncObjectHandle[this.writer.nodeInstance]);
                this.writer.nodeInstance++;
                this.bitCount += 8;
            }
            code = (short)(this.bitBuffer >> this.bitCount - (int)this.codeBits & this.codeMask);
            this.bitCount -= (int)this.codeBits;
        }

        /// <summary>
        /// In LSB-first order, new bytes go above the pending bits. The code is the low codeBits,
        /// which are then shifted out.
        /// </summary>
        private void ReadCodeLsbFirst(out short code)
        {
            this.bitBuffer |= ((int)this.writer.syncObjectHandle[this.writer.nodeInstance] << this.bitCount);
            this.writer.nodeInstance++;
            this.bitCount += 8;
            if (this.bitCount < (int)this.codeBits)
            {
                this.bitBuffer |= ((int)this.writer.syncObjectHandle[this.writer.nodeInstance] << this.bitCount);
                this.writer.nodeInstance++;
                this.bitCount += 8;
            }
            code = (short)(this.bitBuffer & this.codeMask);
            this.bitBuffer >>= (int)this.codeBits;
            this.bitCount -= (int)this.codeBits;
        }

        private void HandleIncompleteSequence()
        {
        }

        /// <summary>
        /// Fixed values: 256 clears the dictionary, 257 ends the data, new entries start at 258,
        /// and codes are 9 to 12 bits wide.
        /// </summary>
        private const short InitialCodeBits = 9;

        private const short MaxCodeBits = 12;

        private const short ClearCode = 256;

        private const short EndOfDataCode = 257;

        private const short FirstFreeCode = 258;

        private const short MaxCode = 4095;

        private const short InitialMaxCode = 511;

        /// <summary>
        /// The number of encoder hash slots. Probing wraps around this count.
        /// </summary>
        private const int HashSize = 9001;

        private const int HashShift = 5;

        /// <summary>
        /// The decode table size, which 258 plus 4861 cleared entries fill exactly.
        /// </summary>
        private const int DecodeTableSize = 5119;

        /// <summary>
        /// The number of input bytes between compression-ratio checks.
        /// </summary>
        private const int CheckInterval = 10000;

        private short codeBits;

        private short currentMaxCode;

        private short nextCode;

        private int bitBuffer;

        private int bitCount;

        private int codeMask;
        /// <summary>
        /// How many bytes of a cut-off string have already been delivered; 0 means nothing is
        /// pending.
        /// </summary>
        private int pendingLength;
        /// <summary>
        /// Input bits left to read while limitByLength is set.
        /// </summary>
        private long remainingBits;
        private bool oldStyleCodes;
        private int pendingCode;
        private int previousCode;
        private int nextFreeCode;
        /// <summary>
        /// The nextFreeCode value above which the code width grows.
        /// </summary>
        private int codeLimit;
        private ComponentType.DecodeEntry[] decodeTable;
        /// <summary>
        /// The code of the string matched so far while encoding, or -1 before the first byte.
        /// </summary>
        private int currentPrefix;
        private int nextCheckpoint;
        private int lastRatio;
        private int bytesIn;
        private int bitsOut;
        private int outputLimit;
        private ComponentType.HashEntry[] hashTable;
        private BuilderEventArgs writer;
        private bool limitByLength = true;

        /// <summary>
        /// An encoder slot. key is the packed prefix-and-byte pair, or -1 when the slot is empty,
        /// and code is the code assigned to that pair.
        /// </summary>
        private struct HashEntry
        {
            internal int key;

            internal short code;
        }

        /// <summary>
        /// A decoder entry: the string of prefix followed by suffix. length and firstByte are
        /// cached so strings can be sized and extended without walking the chain.
        /// </summary>
        private struct DecodeEntry
        {
            internal int prefix;

            internal short length;

            internal byte suffix;

            internal byte firstByte;
        }
    }
    #endregion
}
