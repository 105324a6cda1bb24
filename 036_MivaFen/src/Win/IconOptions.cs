/*
 * Implements LZW compression and decompression over a shared DialogDesigner buffer, using codes of
 * 9 to 12 bits, 256 as the clear code and 257 as the end code. To encode, call EditFunction to
 * reset state, pass input chunks to GenerateEmulator (which packs codes into the buffer and
 * flushes it to its stream when nearly full), then call ShowToolbox to emit the last pending code
 * and the end code. To decode, call ChangePlugin to reset state; Decode then rebuilds bytes from
 * codes read out of the same buffer, packed either most- or least-significant-bit first. Both
 * directions share the bit accumulator fields bitBuffer and bitsInBuffer, so one instance cannot
 * encode and decode at the same time.
 */
using System;

namespace MivaFen.Win
{
    internal class IconOptions
    {
        /// <summary>
        /// Only the buffer is kept; the encoder and decoder tables are allocated lazily on first
        /// use.
        /// </summary>
        internal IconOptions(DialogDesigner buffer, string name)
        {
            this.buffer = buffer;
        }

        /// <summary>
        /// Drops both tables so the next prepare call allocates fresh ones.
        /// </summary>
        internal bool EnableDevice()
        {
            this.decodeTable = null;
            this.compatMode = false;
            this.hashTable = null;
            return true;
        }

        internal bool ChangePlugin(short plane)
        {
            return this.PrepareDecoder(plane);
        }

        internal bool EditFunction()
        {
            return this.PrepareEncoder();
        }

        internal bool ShowToolbox()
        {
            return this.FinishEncoding();
        }

        internal void AllocateActivator()
        {
            this.ReleaseTables();
        }

        /// <summary>
        /// Seeds codes 0 to 255 as one-byte strings with no prefix (next = -1) and zeroes entries
        /// 256 and 257, the clear and end codes. Entries from 258 upward are filled in while
        /// decoding.
        /// </summary>
        private bool InitializeDecodeTable()
        {
            if (this.decodeTable == null)
            {
                this.decodeTable = new CodeEntry[CodeTableSize];
                int code = 255;
                do
                {
                    this.decodeTable[code].value = (byte)code;
                    this.decodeTable[code].firstChar = (byte)code;
                    this.decodeTable[code].length = 1;
                    this.decodeTable[code].next = -1;
                }
                while (code-- != 0);
                Array.Clear(this.decodeTable, 256, 2);
            }
            return true;
        }

        /// <summary>
        /// Resets the decoder for a new stream. The first two bytes already in the buffer decide
        /// compatMode: byte 0 equal to zero with bit 0 of byte 1 set gives maxCode 511, and
        /// anything else gives 510. The table is rebuilt when switching into that mode.
        /// </summary>
        private bool PrepareDecoder(short plane)
        {
            if (this.decodeTable == null)
            {
                this.InitializeDecodeTable();
            }
            if (this.buffer.valuesCount[0] == 0 && (this.buffer.valuesCount[1] & 1) != 0)
            {
                if (!this.compatMode)
                {
                    this.InitializeDecodeTable();
                    this.compatMode = true;
                }
                this.maxCode = 511;
            }
            else
            {
                this.maxCode = 510;
                this.compatMode = false;
            }
            this.bitCount = 9;
            this.bitsInBuffer = 0;
            this.bitBuffer = 0;
            this.restartCount = 0;
            this.bitMask = 511;
            // bitsLeft is the number of bits in the filled part of the buffer (100 bytes give 800
            // bits). While limitInput is set, ReadCode uses it to stop at the end of the data.
            this.bitsLeft = (long)this.buffer.keywordsID << 3;
            this.freeCode = 258;
            // 258 + 4861 = 5119, which is CodeTableSize, so this clears every learned entry
            // through the end of the table.
            Array.Clear(this.decodeTable, this.freeCode, 4861);
            this.oldCode = -1;
            this.maxCodeLimit = this.bitMask - 1;
            return true;
        }

        private bool DecodeMsbFirst(byte[] data, int offset, int count)
        {
            return this.Decode(data, offset, count, false, DomainContext.RebuildFunction(538029));
        }

        private bool DecodeLsbFirst(byte[] data, int offset, int count)
        {
            return this.Decode(data, offset, count, true, DomainContext.RebuildFunction(538048));
        }

        /// <summary>
        /// Writes count decoded bytes to data at offset, or fewer if the end code arrives, and
        /// returns false on an invalid code. Each table entry stores its string backwards: value is
        /// the last byte and next points at the entry for the same string minus that byte, so
        /// strings are written from their end toward their start. When a string is longer than the
        /// space left, the bytes that fit are written, and restartCode and restartCount record the
        /// entry and how many of its bytes went out, so the next call finishes it first.
        /// </summary>
        private bool Decode(byte[] data, int offset, int count, bool lsbFirst, string module)
        {
            int index;
            int remaining;
            // Resume a string cut off by the previous call; remaining is the number of its bytes
            // not yet written.
            if (this.restartCount != 0)
            {
                index = this.restartCode;
                remaining = this.decodeTable[index].length - this.restartCount;
                // If more remains than fits, walk the chain back to the part that fits, write only
                // count bytes and keep the restart point for the next call.
                if (remaining > count)
                {
                    this.restartCount += count;
                    do
                    {
                        index = this.decodeTable[index].next;
                    }
                    while (--remaining > count && index != -1);
                    if (lsbFirst || index != -1)
                    {
                        int position = count;
                        do
                        {
                            data[offset + --position] = this.decodeTable[index].value;
                            index = this.decodeTable[index].next;
                        }
                        while (--count != 0 && (lsbFirst || index != -1));
                    }
                    return true;
                }
                // The rest of the string fits, so it is written backwards ending just before the
                // advanced offset.
                offset += remaining;
                count -= remaining;
                int back = 0;
                do
                {
                    data[offset + --back] = this.decodeTable[index].value;
                    index = this.decodeTable[index].next;
                }
                while (--remaining != 0 && (lsbFirst || index != -1));
                this.restartCount = 0;
            }
            short code = 0;
            while (count > 0)
            {
                this.ReadCode(out code, lsbFirst);
                // 257 is the end code, which ReadCode also returns when the input bits run out.
                if (code == 257)
                {
                    break;
                }
                if (code == 256)
                {
                    // A clear code forgets learned entries and returns to 9-bit codes. Codes are
                    // read until one is not a clear code; with no entries defined yet, anything
                    // above 256 is rejected.
                    do
                    {
                        this.freeCode = 258;
                        Array.Clear(this.decodeTable, this.freeCode, 4861);
                        this.bitCount = 9;
                        this.bitMask = 511;
                        this.maxCodeLimit = this.bitMask - ((!lsbFirst) ? 1 : 0);
                        this.ReadCode(out code, lsbFirst);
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
                    data[offset] = (byte)code;
                    offset++;
                    count--;
                    this.oldCode = (int)code;
                }
                else
                {
                    // Adds a table entry for oldCode's string plus the first byte of the current
                    // code's string. Because oldCode is -1 until a clear code has been read, a
                    // stream must begin with a clear code or the bounds check below fails.
                    int entry = (int)code;
                    if (this.freeCode < 0 || this.freeCode >= CodeTableSize)
                    {
                        return false;
                    }
                    this.decodeTable[this.freeCode].next = this.oldCode;
                    if (this.decodeTable[this.freeCode].next < 0 || this.decodeTable[this.freeCode].next >= CodeTableSize)
                    {
                        return false;
                    }
                    this.decodeTable[this.freeCode].firstChar = this.decodeTable[this.decodeTable[this.freeCode].next].firstChar;
                    this.decodeTable[this.freeCode].length = (short)(this.decodeTable[this.decodeTable[this.freeCode].next].length + 1);
                    // If code is the entry being built (code == freeCode), its string is not yet
                    // known, but its last byte equals its own first byte, which is oldCode's first
                    // byte. For example, oldCode meaning "ab" followed by code == freeCode decodes
                    // to "aba".
                    this.decodeTable[this.freeCode].value = ((entry < this.freeCode) ? this.decodeTable[entry].firstChar : this.decodeTable[this.freeCode].firstChar);
                    // In MSB-first mode maxCodeLimit is one below the mask, so the code width
                    // grows one code earlier: at 9 bits the switch to 10 happens once freeCode
                    // passes 510 instead of 511. The width never goes above 12 bits.
                    if (++this.freeCode > this.maxCodeLimit)
                    {
                        if (++this.bitCount > 12)
                        {
                            this.bitCount = 12;
                        }
                        this.bitMask = IconOptions.MaxCodeForBits((int)this.bitCount);
                        this.maxCodeLimit = this.bitMask - ((!lsbFirst) ? 1 : 0);
                    }
                    this.oldCode = (int)code;
                    // Codes of 256 or more are multi-byte strings taken from the table; literal
                    // bytes below 256 go straight to the output.
                    if (code >= 256)
                    {
                        int start = offset;
                        if (this.decodeTable[entry].length == 0)
                        {
                            return false;
                        }
                        if (lsbFirst)
                        {
                            if (this.decodeTable[entry].length > count)
                            {
                                this.restartCode = (int)code;
                                do
                                {
                                    entry = this.decodeTable[entry].next;
                                }
                                while (this.decodeTable[entry].length > count);
                                this.restartCount = count;
                                int position = count;
                                do
                                {
                                    data[offset + --position] = this.decodeTable[entry].value;
                                    entry = this.decodeTable[entry].next;
                                }
                                while (--count != 0);
                                break;
                            }
                            // Reserve the string's length, then fill backward from the new offset
                            // toward start, one byte per chain step.
                            offset += (int)this.decodeTable[entry].length;
                            count -= (int)this.decodeTable[entry].length;
                            int target = offset;
                            do
                            {
                                data[--target] = this.decodeTable[entry].value;
                                entry = this.decodeTable[entry].next;
                                if (entry == -1)
                                {
                                    break;
                                }
                            }
                            while (target > start);
                        }
                        else
                        {
                            // Same partial-write handling as the LSB branch, except that a chain
                            // ending early (next = -1) stops decoding.
                            if (this.decodeTable[entry].length > count)
                            {
                                this.restartCode = (int)code;
                                do
                                {
                                    entry = this.decodeTable[entry].next;
                                }
                                while (entry != -1 && this.decodeTable[entry].length > count);
                                if (entry == -1)
                                {
                                    break;
                                }
                                this.restartCount = count;
                                int position = count;
                                do
                                {
                                    data[offset + --position] = this.decodeTable[entry].value;
                                    entry = this.decodeTable[entry].next;
                                }
                                while (--count != 0 && entry != -1);
                                if (entry == -1)
                                {
                                    break;
                                }
                                this.OnPartialCode();
                                break;
                            }
                            else
                            {
                                int length = (int)this.decodeTable[entry].length;
                                int position = length;
                                while (--position >= 0)
                                {
                                    int value = (int)this.decodeTable[entry].value;
                                    entry = this.decodeTable[entry].next;
                                    data[offset + position] = (byte)value;
                                    if (entry == -1)
                                    {
                                        break;
                                    }
                                }
                                // If the chain was longer than the recorded length, decoding stops
                                // here without advancing offset.
                                if (entry != -1)
                                {
                                    this.OnPartialCode();
                                    break;
                                }
                                offset += length;
                                count -= length;
                            }
                        }
                    }
                    else
                    {
                        data[offset] = (byte)code;
                        offset++;
                        count--;
                    }
                }
            }
            // Running out of codes before count is filled counts as success only when the end code
            // was read.
            if (count > 0)
            {
                if (code == 257)
                {
                    return true;
                }
                return false;
            }
            else
            {
                return true;
            }
        }

        internal bool AllocateDevice()
        {
            // Hash table of 9001 slots that maps (prefix code, next byte) pairs to their assigned
            // codes.
            this.hashTable = new HashEntry[HashSize];
            return true;
        }

        /// <summary>
        /// Resets the encoder to 9-bit codes with 258 as the next free code. outputLimit leaves
        /// five bytes of headroom below the buffer capacity (65531 for the default buffer), so a
        /// code written after the size check always fits. A prefixCode of -1 marks that no input
        /// byte has been taken yet.
        /// </summary>
        private bool PrepareEncoder()
        {
            if (this.hashTable == null)
            {
                this.AllocateDevice();
            }
            this.bitCount = 9;
            this.maxCode = 511;
            this.freeEntry = 258;
            this.bitsInBuffer = 0;
            this.bitBuffer = 0;
            this.nextCheckpoint = CheckGap;
            this.compressionRatio = 0;
            this.inputCount = 0;
            this.outputBits = 0;
            this.outputLimit = this.buffer.handlerCollection - 1 - 4;
            this.ClearHashTable();
            this.prefixCode = -1;
            return true;
        }

        /// <summary>
        /// Flushes pending bytes, then writes the held prefix code and the end code 257, and pads
        /// the final partial byte with zero bits on the right. The bytes written here are only
        /// counted into keywordsID, so FormatNetwork must still be called on the buffer to send
        /// them.
        /// </summary>
        private bool FinishEncoding()
        {
            if (this.buffer.userDataLength > 0)
            {
                this.buffer.keywordsID = this.buffer.userDataLength;
                this.buffer.FormatNetwork();
                this.buffer.userDataLength = 0;
            }
            if (this.prefixCode != -1)
            {
                this.WriteCode(this.prefixCode);
                this.prefixCode = -1;
            }
            this.WriteCode(257);
            if (this.bitsInBuffer > 0)
            {
                // Shifting left by 8 - bitsInBuffer moves the leftover bits to the top of the
                // byte, where MSB-first reading expects them; three leftover bits 101 become
                // 10100000.
                this.buffer.valuesCount[this.buffer.userDataLength] = (byte)(this.bitBuffer << 8 - this.bitsInBuffer);
                this.buffer.userDataLength++;
            }
            this.buffer.keywordsID = this.buffer.userDataLength;
            return true;
        }

        /// <summary>
        /// Compresses count bytes from data. The current match is carried in prefixCode between
        /// calls, so input can arrive in any chunking. The first byte of a stream triggers a clear
        /// code and becomes the initial prefix.
        /// </summary>
        internal bool GenerateEmulator(byte[] data, int offset, int count)
        {
            if (this.prefixCode == -1 && count > 0)
            {
                this.WriteCode(256);
                this.prefixCode = (int)data[offset];
                offset++;
                count--;
                this.inputCount++;
            }
            while (count > 0)
            {
                int symbol = (int)data[offset];
                offset++;
                count--;
                this.inputCount++;
                // key packs the next byte above the 12-bit prefix code, so each (prefix, byte)
                // pair has its own key; slot is the pair's home position. For example, symbol 65
                // with prefix 97 gives key 65 * 4096 + 97 = 266337 and slot 2080 XOR 97 = 2113.
                int key = (symbol << 12) + this.prefixCode;
                int slot = symbol << 5 ^ this.prefixCode;
                if (slot >= HashSize)
                {
                    slot -= HashSize;
                }
                if (this.hashTable[slot].hash == key)
                {
                    this.prefixCode = this.hashTable[slot].code;
                }
                else
                {
                    bool found = false;
                    // Empty slots hold -1, which no key can equal because keys are never negative,
                    // so probing stops at the first empty slot.
                    if (this.hashTable[slot].hash >= 0)
                    {
                        // Probing steps backward by HashSize - slot with wraparound, which lands
                        // on multiples of the home slot mod 9001; from 2113 the probe visits 4226,
                        // then 6339. Slot 0 uses a step of 1, because a step of 9001 would never
                        // move.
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
                            if (this.hashTable[slot].hash == key)
                            {
                                this.prefixCode = this.hashTable[slot].code;
                                found = true;
                                break;
                            }
                        }
                        while (this.hashTable[slot].hash >= 0);
                    }
                    // No match was found: emit the prefix, start a new match at this byte, and
                    // store prefix-plus-byte under the next free code in the empty slot where the
                    // probe stopped.
                    if (!found)
                    {
                        // Flush before writing, so the code always has room in the buffer.
                        if (this.buffer.userDataLength > this.outputLimit)
                        {
                            this.buffer.keywordsID = this.buffer.userDataLength;
                            this.buffer.FormatNetwork();
                            this.buffer.userDataLength = 0;
                        }
                        this.WriteCode(this.prefixCode);
                        this.prefixCode = symbol;
                        this.hashTable[slot].code = this.freeEntry;
                        this.freeEntry += 1;
                        this.hashTable[slot].hash = key;
                        // When the next free code reaches 4094, the table is reset and a clear
                        // code tells the decoder to reset too.
                        if (this.freeEntry == 4094)
                        {
                            this.ClearHashTable();
                            this.compressionRatio = 0;
                            this.inputCount = 0;
                            this.outputBits = 0;
                            this.freeEntry = 258;
                            this.WriteCode(256);
                            this.bitCount = 9;
                            this.maxCode = 511;
                        }
                        else if (this.freeEntry > this.maxCode)
                        {
                            this.bitCount += 1;
                            this.maxCode = (short)IconOptions.MaxCodeForBits((int)this.bitCount);
                        }
                        else if (this.inputCount >= this.nextCheckpoint)
                        {
                            this.nextCheckpoint = this.inputCount + CheckGap;
                            int ratio;
                            // Above 8388607 (2^23 - 1), shifting inputCount left by 8 could
                            // overflow an int, so the bit count is scaled down instead. A scaled
                            // count of zero is treated as the best possible ratio.
                            if (this.inputCount > 8388607)
                            {
                                int scaledBits = this.outputBits >> 8;
                                ratio = ((scaledBits == 0) ? int.MaxValue : (this.inputCount / scaledBits));
                            }
                            else
                            {
                                // For example, 10000 bytes in and 40000 bits out give (10000 << 8)
                                // / 40000 = 64.
                                ratio = (this.inputCount << 8) / this.outputBits;
                            }
                            if (ratio <= this.compressionRatio)
                            {
                                this.ClearHashTable();
                                this.compressionRatio = 0;
                                this.inputCount = 0;
                                this.outputBits = 0;
                                this.freeEntry = 258;
                                this.WriteCode(256);
                                this.bitCount = 9;
                                this.maxCode = 511;
                            }
                            else
                            {
                                this.compressionRatio = ratio;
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

        private static int MaxCodeForBits(int bits)
        {
            return (1 << bits) - 1;
        }

        /// <summary>
        /// Appends a code of bitCount bits to the accumulator MSB-first and writes out one or two
        /// whole bytes, leaving fewer than 8 bits pending. A 12-bit code on top of 7 pending bits
        /// makes 19 bits: two bytes are written and 3 bits stay pending. Only the low pending bits
        /// of bitBuffer are ever read, so bits shifted off the top do no harm.
        /// </summary>
        private void WriteCode(int code)
        {
            this.bitBuffer = (this.bitBuffer << (int)this.bitCount | code);
            this.bitsInBuffer += (int)this.bitCount;
            this.buffer.valuesCount[this.buffer.userDataLength] = (byte)(this.bitBuffer >> this.bitsInBuffer - 8);
            this.buffer.userDataLength++;
            this.bitsInBuffer -= 8;
            if (this.bitsInBuffer >= 8)
            {
                this.buffer.valuesCount[this.buffer.userDataLength] = (byte)(this.bitBuffer >> this.bitsInBuffer - 8);
                this.buffer.userDataLength++;
                this.bitsInBuffer -= 8;
            }
            this.outputBits += (int)this.bitCount;
        }

        /// <summary>
        /// Marks all 9001 slots empty, eight per pass from index 9000 down. After 1125 passes slots
        /// 9000 to 1 are cleared, remaining is back to 1, and the tail loop clears slot 0.
        /// </summary>
        private void ClearHashTable()
        {
            int index = 9000;
            int remaining = 8993;
            do
            {
                remaining -= 8;
                this.hashTable[index - 7].hash = -1;
                this.hashTable[index - 6].hash = -1;
                this.hashTable[index - 5].hash = -1;
                this.hashTable[index - 4].hash = -1;
                this.hashTable[index - 3].hash = -1;
                this.hashTable[index - 2].hash = -1;
                this.hashTable[index - 1].hash = -1;
                this.hashTable[index].hash = -1;
                index -= 8;
            }
            while (remaining >= 0);
            remaining += 8;
            while (remaining > 0)
            {
                this.hashTable[index].hash = -1;
                remaining--;
                index--;
            }
        }

        /// <summary>
        /// While limitInput is set and fewer bits remain than the current code width, this returns
        /// the end code 257, so Decode stops instead of reading past the filled data.
        /// </summary>
        private void ReadCode(out short code, bool lsbFirst)
        {
            if (this.limitInput)
            {
                if (this.bitsLeft < (long)this.bitCount)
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
                this.bitsLeft -= (long)this.bitCount;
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
        /// Pulls in one byte, or two if the pending bits are still short of a full code, and takes
        /// the code from the top of the accumulator. At 9 bits with nothing pending, two bytes give
        /// 16 bits; the code is their top 9 bits and 7 bits stay pending. buffer.userDataLength
        /// serves as the read cursor.
        /// </summary>
        private void ReadCodeMsbFirst(out short code)
        {
            this.bitBuffer = (this.bitBuffer << 8 | (int)this.buffer.valuesCount[this.buffer.userDataLength]);
            this.buffer.userDataLength++;
            this.bitsInBuffer += 8;
            if (this.bitsInBuffer < (int)this.bitCount)
            {
                this.bitBuffer = (this.bitBuffer << 8 | (int)this.buffer.valuesCount[this.buffer.userDataLength]);
                this.buffer.userDataLength++;
                this.bitsInBuffer += 8;
            }
            code = (short)(this.bitBuffer >> this.bitsInBuffer - (int)this.bitCount & this.bitMask);
            this.bitsInBuffer -= (int)this.bitCount;
        }

        /// <summary>
        /// In LSB-first order, new bytes go above the pending bits; the code is taken from the
        /// bottom bits, which are then shifted out.
        /// </summary>
        private void ReadCodeLsbFirst(out short code)
        {
            this.bitBuffer |= (int)this.buffer.valuesCount[this.buffer.userDataLength] << this.bitsInBuffer;
            this.buffer.userDataLength++;
            this.bitsInBuffer += 8;
            if (this.bitsInBuffer < (int)this.bitCount)
            {
                this.bitBuffer |= (int)this.buffer.valuesCount[this.buffer.userDataLength] << this.bitsInBuffer;
                this.buffer.userDataLength++;
                this.bitsInBuffer += 8;
            }
            code = (short)(this.bitBuffer & this.bitMask);
            this.bitBuffer >>= (int)this.bitCount;
            this.bitsInBuffer -= (int)this.bitCount;
        }

        private void OnPartialCode()
        {
        }

        private const short MinBits = 9;

        private const short MaxBits = 12;

        private const short ClearCode = 256;

        private const short EndCode = 257;

        private const short FirstFreeCode = 258;

        private const short MaxCode = 4095;

        private const short InitialMaxCode = 511;

        private const int HashSize = 9001;

        private const int HashShift = 5;

        private const int CodeTableSize = 5119;

        /// <summary>
        /// Number of input bytes between compression-ratio checks in GenerateEmulator.
        /// </summary>
        private const int CheckGap = 10000;

        private short bitCount;

        private short maxCode;

        private short freeEntry;

        private int bitBuffer;

        private int bitsInBuffer;

        private int bitMask;

        /// <summary>
        /// Number of bytes already written from the string named by restartCode; 0 when no string
        /// is pending.
        /// </summary>
        private int restartCount;

        private long bitsLeft;

        private bool compatMode;

        private int restartCode;

        private int oldCode;

        private int freeCode;

        private int maxCodeLimit;

        private CodeEntry[] decodeTable;

        private int prefixCode;

        private int nextCheckpoint;

        private int compressionRatio;

        private int inputCount;

        private int outputBits;

        private int outputLimit;

        private HashEntry[] hashTable;

        private DialogDesigner buffer;

        /// <summary>
        /// While true, ReadCode stops at bitsLeft instead of reading freely.
        /// </summary>
        private bool limitInput = true;

        /// <summary>
        /// hash is the packed (byte, prefix) key, or -1 for an empty slot; code is the code
        /// assigned to that pair.
        /// </summary>
        private struct HashEntry
        {
            internal int hash;

            internal short code;
        }

        /// <summary>
        /// One decoder string: next is the entry for the same string minus its last byte (-1 for a
        /// single byte), length is its byte count, value is its last byte and firstChar is its
        /// first byte.
        /// </summary>
        private struct CodeEntry
        {
            internal int next;

            internal short length;

            internal byte value;

            internal byte firstChar;
        }
    }
}
