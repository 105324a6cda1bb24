/*
 * Implements LZW compression and decompression with codes of 9 to 12 bits, where 256 is the clear
 * code and 257 is end of data. It works over the byte array activeOptions of a shared
 * ProjectFactory, using messageCount as the read or write cursor and cancelID as a byte count.
 * Encoding runs StartEncoding, then SearchDevice for each chunk, then FinishEncoding; codes are
 * packed most significant bit first, and the buffer is handed to OrderMenuItem whenever the cursor
 * passes a threshold. Decoding runs StartDecoding, then Decode for each output chunk in either bit
 * order, finishing a string that did not fit on the next call. Exit and PublishStore drop the
 * tables, and the next start reallocates them.
 */
using System;
using System.Runtime.CompilerServices;
using MivaFen.Core;

namespace MivaFen.Xamarin.Mac
{
    internal class TeltanexInfo
    {
        /// <summary>
        /// One table string. Prefix is the index of the string without its last byte, or -1 for the
        /// one-byte roots 0..255. Suffix is the last byte, FirstByte the first byte and Length the
        /// byte count. Following Prefix from the end yields the bytes last to first.
        /// </summary>
        private struct DecodeEntry
        {
            internal int Prefix;

            internal short Length;

            internal byte Suffix;

            internal byte FirstByte;
        }

        /// <summary>
        /// Encoder dictionary slot. Key packs a byte and a prefix code as (byte &lt;&lt; 12) +
        /// prefix, Code is the code assigned to that pair, and a Key of -1 marks an empty slot.
        /// </summary>
        private struct HashEntry
        {
            internal int Key;

            internal short Code;
        }

        private const short InitialCodeLength = 9;

        private const short MaxCodeLength = 12;

        private const short ClearCode = 256;

        private const short EndOfDataCode = 257;

        private const short FirstFreeCode = 258;

        private const short MaxCode = 4095;

        private const short InitialCodeMask = 511;

        /// <summary>
        /// 9001 is prime, so any probe step from 1 to 9000 visits every slot before repeating. At
        /// most 3836 codes (258 through 4093) are stored at once, so a probe always finds an empty
        /// slot.
        /// </summary>
        private const int HashTableSize = 9001;

        private const int HashShift = 5;

        /// <summary>
        /// Large enough for codes up to 5118. Clearing 4861 entries from index 258 wipes exactly
        /// the rest of the table.
        /// </summary>
        private const int DecodeTableSize = 5119;

        /// <summary>
        /// Number of input bytes between checks of the compression ratio in SearchDevice.
        /// </summary>
        private const int RatioCheckInterval = 10000;

        private bool limitInput = true;

        private short codeLength;

        private short maxEncodeCode;

        private short nextEncodeCode;

        private int bitBuffer;

        private int bitCount;

        private int codeMask;

        /// <summary>
        /// How many leading bytes of the string in pendingCode an earlier Decode call already
        /// wrote; 0 when nothing is pending.
        /// </summary>
        private int pendingLength;

        /// <summary>
        /// Input bits not yet read, counted down by each code read and set from cancelID in
        /// StartDecoding.
        /// </summary>
        private long remainingBits;

        private bool legacyMode;

        private int pendingCode;

        private int previousCode;

        private int nextCode;

        private int codeLimit;

        private TeltanexInfo.DecodeEntry[] decodeTable;

        /// <summary>
        /// The encoder's current string as a code. It is -1 before the first byte, which tells
        /// SearchDevice to emit a clear code first.
        /// </summary>
        private int currentPrefix;

        private int nextRatioCheck;

        private int lastRatio;

        private int bytesIn;

        private int bitsOut;

        /// <summary>
        /// Write-cursor value above which SearchDevice hands the buffer off before writing more
        /// codes.
        /// </summary>
        private int flushThreshold;

        private TeltanexInfo.HashEntry[] hashTable;

        private ProjectFactory buffer;

        internal TeltanexInfo(ProjectFactory buffer, string name)
        {
            this.buffer = buffer;
        }

        /// <summary>
        /// Drops both tables and clears legacyMode, so the next start reallocates whatever it
        /// needs.
        /// </summary>
        internal bool Exit()
        {
            this.decodeTable = null;
            this.legacyMode = false;
            this.hashTable = null;
            return true;
        }

        /// <summary>
        /// Starts decoding. AllocateClient starts encoding, IncreaseStore finishes it, and
        /// PublishStore releases the tables.
        /// </summary>
        internal bool DisconnectClient(short value)
        {
            return this.StartDecoding(value);
        }

        internal bool AllocateClient()
        {
            return this.StartEncoding();
        }

        internal bool IncreaseStore()
        {
            return this.FinishEncoding();
        }

        internal void PublishStore()
        {
            this.ReleaseTables();
        }

        /// <summary>
        /// Allocates the table only once and seeds the 256 one-byte roots, with i running from 255
        /// down to 0 inclusive. Entries 256 and 257 are zeroed so their Length is 0, and
        /// StartDecoding clears everything above them.
        /// </summary>
        private bool InitializeDecodeTable()
        {
            if (this.decodeTable == null)
            {
                this.decodeTable = new TeltanexInfo.DecodeEntry[DecodeTableSize];
                int i = 255;
                int current;
                do
                {
                    this.decodeTable[i].Suffix = (byte)i;
                    this.decodeTable[i].FirstByte = (byte)i;
                    this.decodeTable[i].Length = 1;
                    this.decodeTable[i].Prefix = -1;
                    current = i;
                    i = current - 1;
                }
                while (current != 0);
                Array.Clear(this.decodeTable, 256, 2);
            }
            return true;
        }

        /// <summary>
        /// Resets the decoder for a stream of cancelID bytes starting at the buffer's current
        /// cursor. previousCode becomes -1, so the first code Decode reads must be a clear code or
        /// end of data; any other code fails the prefix check and Decode returns false.
        /// </summary>
        private bool StartDecoding(short value)
        {
            if (this.decodeTable == null)
            {
                this.InitializeDecodeTable();
            }
            // A first buffer byte of 0 with bit 0 of the second byte set selects legacyMode, and
            // the table is reseeded once on entering that mode.
            if (this.buffer.activeOptions[0] == 0 && (this.buffer.activeOptions[1] & 1) != 0)
            {
                if (!this.legacyMode)
                {
                    this.InitializeDecodeTable();
                    this.legacyMode = true;
                }
                this.maxEncodeCode = 511;
            }
            else
            {
                this.maxEncodeCode = 510;
                this.legacyMode = false;
            }
            this.codeLength = 9;
            this.bitCount = 0;
            this.bitBuffer = 0;
            this.pendingLength = 0;
            this.codeMask = 511;
            // cancelID counts bytes, and shifting by 3 converts it to bits, so 100 bytes give 800
            // bits.
            this.remainingBits = (long)this.buffer.cancelID << 3;
            this.nextCode = 258;
            // Wipes codes 258 through 5118 so strings left from an earlier stream have Length 0
            // and are rejected.
            Array.Clear(this.decodeTable, this.nextCode, 4861);
            this.previousCode = -1;
            // Width grows once nextCode passes codeLimit, so a limit of 510 moves to 10 bits right
            // after code 510 is defined.
            this.codeLimit = this.codeMask - 1;
            return true;
        }

        private bool DecodeMsbFirst(byte[] output, int offset, int count)
        {
            return this.Decode(output, offset, count, false, TreeNodeService.ClearVector(507075));
        }

        private bool DecodeLsbFirst(byte[] output, int offset, int count)
        {
            return this.Decode(output, offset, count, true, TreeNodeService.ClearVector(507094));
        }

        /// <summary>
        /// Fills count bytes of output from offset. It returns true when all the bytes were
        /// produced or the stream ended with end of data, and false on a code no valid stream could
        /// contain. lsbFirst chooses ReadCode's bit order and whether the width grows one code
        /// early (MSB-first) or exactly at the power of two (LSB-first).
        /// </summary>
        private bool Decode(byte[] output, int offset, int count, bool lsbFirst, string name)
        {
            short code;
            // Resume first. pendingCode's string was cut after pendingLength bytes, and its rest
            // is reached by walking Prefix back from the end. Example: Length 10, pendingLength 4,
            // count 3. The walk moves 3 steps back to byte 6, then writes bytes 6, 5 and 4 into
            // output[offset+2] down to output[offset], and pendingLength becomes 7.
            if (this.pendingLength != 0)
            {
                int entry = this.pendingCode;
                int remaining = this.decodeTable[entry].Length - this.pendingLength;
                if (remaining > count)
                {
                    this.pendingLength += count;
                    do
                    {
                        entry = this.decodeTable[entry].Prefix;
                        remaining--;
                    }
                    while (remaining > count && entry != -1);
                    if (lsbFirst || entry != -1)
                    {
                        int index = count;
                        do
                        {
                            index--;
                            output[offset + index] = this.decodeTable[entry].Suffix;
                            entry = this.decodeTable[entry].Prefix;
                            count--;
                        }
                        while (count != 0 && (lsbFirst || entry != -1));
                    }
                    return true;
                }
                // Enough room, so skip ahead by the remaining length, fill those bytes backwards,
                // and end the pending state so the loop below starts on a fresh code.
                offset += remaining;
                count -= remaining;
                int back = 0;
                do
                {
                    back--;
                    output[offset + back] = this.decodeTable[entry].Suffix;
                    entry = this.decodeTable[entry].Prefix;
                    remaining--;
                }
                while (remaining != 0 && (lsbFirst || entry != -1));
                this.pendingLength = 0;
            }
            code = 0;
            while (count > 0)
            {
                this.ReadCode(out code, lsbFirst);
                // ReadCode also returns EndOfDataCode when the input bits run out, so exhausted
                // input ends decoding the same way an explicit end code does.
                if (code == EndOfDataCode)
                {
                    break;
                }
                if (code == ClearCode)
                {
                    // Consecutive clear codes are absorbed. The first code after them must be a
                    // literal byte, because no table entries exist yet.
                    do
                    {
                        this.nextCode = 258;
                        Array.Clear(this.decodeTable, this.nextCode, 4861);
                        this.codeLength = 9;
                        this.codeMask = 511;
                        this.codeLimit = this.codeMask - (lsbFirst ? 0 : 1);
                        this.ReadCode(out code, lsbFirst);
                    }
                    while (code == ClearCode);
                    if (code == EndOfDataCode)
                    {
                        break;
                    }
                    if (code > ClearCode)
                    {
                        return false;
                    }
                    output[offset] = (byte)code;
                    offset++;
                    count--;
                    this.previousCode = code;
                }
                else
                {
                    // A new entry is added before the current code is output: the previous string
                    // plus the first byte of the current one. When code equals nextCode, the
                    // string being defined is the current one, and its first byte is the previous
                    // string's first byte, so the entry is still complete.
                    int entry = code;
                    if (this.nextCode < 0 || this.nextCode >= DecodeTableSize)
                    {
                        return false;
                    }
                    // code may equal nextCode but not exceed it, because a larger code names an
                    // entry not yet defined.
                    if (code > this.nextCode)
                    {
                        return false;
                    }
                    this.decodeTable[this.nextCode].Prefix = this.previousCode;
                    // Fails when previousCode is -1, which happens when a non-clear code arrives
                    // first after StartDecoding.
                    if (this.decodeTable[this.nextCode].Prefix < 0 || this.decodeTable[this.nextCode].Prefix >= DecodeTableSize)
                    {
                        return false;
                    }
                    this.decodeTable[this.nextCode].FirstByte = this.decodeTable[this.decodeTable[this.nextCode].Prefix].FirstByte;
                    this.decodeTable[this.nextCode].Length = (short)(this.decodeTable[this.decodeTable[this.nextCode].Prefix].Length + 1);
                    this.decodeTable[this.nextCode].Suffix = (entry < this.nextCode) ? this.decodeTable[entry].FirstByte : this.decodeTable[this.nextCode].FirstByte;
                    this.nextCode++;
                    // Width growth, capped at 12 bits. MSB-first, nextCode reaching 1023 moves the
                    // width to 11 bits with mask 2047 and limit 2046. LSB-first, the same step
                    // happens at 1024.
                    if (this.nextCode > this.codeLimit)
                    {
                        this.codeLength += 1;
                        if (this.codeLength > MaxCodeLength)
                        {
                            this.codeLength = MaxCodeLength;
                        }
                        this.codeMask = TeltanexInfo.MaskForLength(this.codeLength);
                        this.codeLimit = this.codeMask - (lsbFirst ? 0 : 1);
                    }
                    this.previousCode = code;
                    if (code >= ClearCode)
                    {
                        int start = offset;
                        // A Length of 0 means the entry was never defined or is a reserved code,
                        // so the stream is rejected.
                        if (this.decodeTable[entry].Length == 0)
                        {
                            return false;
                        }
                        if (lsbFirst)
                        {
                            // Not enough room: remember the code and walk back to the prefix whose
                            // Length equals count, since each Prefix step shortens the string by
                            // one. That prefix is written and pendingLength is set to count, so
                            // the next call resumes at the following byte.
                            if (this.decodeTable[entry].Length > count)
                            {
                                this.pendingCode = code;
                                do
                                {
                                    entry = this.decodeTable[entry].Prefix;
                                }
                                while (this.decodeTable[entry].Length > count);
                                this.pendingLength = count;
                                int index = count;
                                do
                                {
                                    index--;
                                    output[offset + index] = this.decodeTable[entry].Suffix;
                                    entry = this.decodeTable[entry].Prefix;
                                    count--;
                                }
                                while (count != 0);
                                break;
                            }
                            // Room enough: advance past the whole string, then fill it backwards
                            // from its last byte until the root is written.
                            offset += this.decodeTable[entry].Length;
                            count -= this.decodeTable[entry].Length;
                            int position = offset;
                            do
                            {
                                position--;
                                output[position] = this.decodeTable[entry].Suffix;
                                entry = this.decodeTable[entry].Prefix;
                                if (entry == -1)
                                {
                                    break;
                                }
                            }
                            while (position > start);
                        }
                        else
                        {
                            // Same split as the LSB-first branch, except that the walk and the
                            // copy also stop if the Prefix chain ends before the expected length.
                            if (this.decodeTable[entry].Length > count)
                            {
                                this.pendingCode = code;
                                do
                                {
                                    entry = this.decodeTable[entry].Prefix;
                                }
                                while (entry != -1 && this.decodeTable[entry].Length > count);
                                if (entry == -1)
                                {
                                    break;
                                }
                                this.pendingLength = count;
                                int index = count;
                                do
                                {
                                    index--;
                                    output[offset + index] = this.decodeTable[entry].Suffix;
                                    entry = this.decodeTable[entry].Prefix;
                                    count--;
                                }
                                while (count != 0 && entry != -1);
                                if (entry == -1)
                                {
                                    break;
                                }
                                this.HandleIncompleteCode();
                                break;
                            }
                            // Writes the string backwards from its last byte. If the Prefix chain
                            // does not end exactly after Length bytes, decoding stops here without
                            // advancing offset.
                            int length = this.decodeTable[entry].Length;
                            int remainingLength = length;
                            do
                            {
                                remainingLength--;
                                int value = this.decodeTable[entry].Suffix;
                                entry = this.decodeTable[entry].Prefix;
                                output[offset + remainingLength] = (byte)value;
                            }
                            while (entry != -1 && remainingLength > 0);
                            if (entry != -1)
                            {
                                this.HandleIncompleteCode();
                                break;
                            }
                            offset += length;
                            count -= length;
                        }
                    }
                    else
                    {
                        output[offset] = (byte)code;
                        offset++;
                        count--;
                    }
                }
            }
            // Stopping short of count is a success only when end of data caused it. Every other
            // early exit returns false.
            if (count > 0)
            {
                return code == EndOfDataCode;
            }
            return true;
        }

        /// <summary>
        /// Allocates a fresh encoder table whose keys start at 0 rather than the empty marker -1.
        /// StartEncoding's ClearHashTable must therefore run before SearchDevice.
        /// </summary>
        internal bool UncheckStore()
        {
            this.hashTable = new TeltanexInfo.HashEntry[HashTableSize];
            return true;
        }

        /// <summary>
        /// Resets the encoder to 9-bit codes with 258 as the next free code and the ratio counters
        /// at zero. flushThreshold becomes the buffer's parentFilter minus 5.
        /// </summary>
        private bool StartEncoding()
        {
            if (this.hashTable == null)
            {
                this.UncheckStore();
            }
            this.codeLength = 9;
            this.maxEncodeCode = 511;
            this.nextEncodeCode = 258;
            this.bitCount = 0;
            this.bitBuffer = 0;
            this.nextRatioCheck = RatioCheckInterval;
            this.lastRatio = 0;
            this.bytesIn = 0;
            this.bitsOut = 0;
            this.flushThreshold = this.buffer.parentFilter - 1 - 4;
            this.ClearHashTable();
            this.currentPrefix = -1;
            return true;
        }

        /// <summary>
        /// Hands off any bytes already written, then emits the last pending string and end of data.
        /// A partial final byte is padded with zero low bits, so 3 leftover bits 101 become
        /// 10100000. cancelID ends as the count of bytes left in the buffer.
        /// </summary>
        private bool FinishEncoding()
        {
            if (this.buffer.messageCount > 0)
            {
                this.buffer.cancelID = this.buffer.messageCount;
                this.buffer.OrderMenuItem();
                this.buffer.messageCount = 0;
            }
            if (this.currentPrefix != -1)
            {
                this.WriteCode(this.currentPrefix);
                this.currentPrefix = -1;
            }
            this.WriteCode(257);
            if (this.bitCount > 0)
            {
                this.buffer.activeOptions[this.buffer.messageCount] = (byte)(this.bitBuffer << 8 - this.bitCount);
                this.buffer.messageCount++;
            }
            this.buffer.cancelID = this.buffer.messageCount;
            return true;
        }

        /// <summary>
        /// Feeds count bytes from data into the encoder. A hit on the pair (current string, byte)
        /// extends the current string. A miss emits the current string's code, starts a new string
        /// at this byte, and stores the pair under the next free code. An empty call writes
        /// nothing, and the current string carries over to the next call or to FinishEncoding.
        /// </summary>
        internal bool SearchDevice(byte[] data, int offset, int count)
        {
            if (this.currentPrefix == -1 && count > 0)
            {
                this.WriteCode(256);
                this.currentPrefix = (int)data[offset];
                offset++;
                count--;
                this.bytesIn++;
            }
            while (count > 0)
            {
                int value = (int)data[offset];
                offset++;
                count--;
                this.bytesIn++;
                // Example: byte 65 after prefix 66 gives key 65 × 4096 + 66 = 266306 and slot (65
                // << 5) ^ 66 = 2080 ^ 66 = 2146.
                int key = (value << 12) + this.currentPrefix;
                int slot = value << 5 ^ this.currentPrefix;
                if (slot >= HashTableSize)
                {
                    slot -= HashTableSize;
                }
                if (this.hashTable[slot].Key == key)
                {
                    this.currentPrefix = (int)this.hashTable[slot].Code;
                }
                else
                {
                    bool found = false;
                    if (this.hashTable[slot].Key >= 0)
                    {
                        // On a collision, probe with a step of 9001 - slot (1 when slot is 0),
                        // wrapping below zero, until the key or an empty slot turns up. The empty
                        // slot found is where the new pair is stored.
                        int step = HashTableSize - slot;
                        if (slot == 0)
                        {
                            step = 1;
                        }
                        do
                        {
                            slot -= step;
                            if (slot < 0)
                            {
                                slot += HashTableSize;
                            }
                            if (this.hashTable[slot].Key == key)
                            {
                                this.currentPrefix = (int)this.hashTable[slot].Code;
                                found = true;
                                break;
                            }
                        }
                        while (this.hashTable[slot].Key >= 0);
                    }
                    if (!found)
                    {
                        // A write cursor above flushThreshold hands the buffered bytes to
                        // OrderMenuItem, with cancelID set to their count, and restarts at index
                        // 0. After that, up to two codes of at most two bytes each are written.
                        if (this.buffer.messageCount > this.flushThreshold)
                        {
                            this.buffer.cancelID = this.buffer.messageCount;
                            this.buffer.OrderMenuItem();
                            this.buffer.messageCount = 0;
                        }
                        this.WriteCode(this.currentPrefix);
                        this.currentPrefix = value;
                        this.hashTable[slot].Code = this.nextEncodeCode;
                        this.nextEncodeCode += 1;
                        this.hashTable[slot].Key = key;
                        // Assigning code 4093 fills the table for 12-bit codes, so everything
                        // resets and a clear code is written. WriteCode(256) runs before
                        // codeLength drops back to 9, so the clear code goes out at the width the
                        // decoder currently expects.
                        if (this.nextEncodeCode == 4094)
                        {
                            this.ClearHashTable();
                            this.lastRatio = 0;
                            this.bytesIn = 0;
                            this.bitsOut = 0;
                            this.nextEncodeCode = 258;
                            this.WriteCode(256);
                            this.codeLength = 9;
                            this.maxEncodeCode = 511;
                        }
                        else if (this.nextEncodeCode > this.maxEncodeCode)
                        {
                            // Example: after assigning 511, nextEncodeCode is 512, which exceeds
                            // 511. Codes become 10 bits wide and the limit becomes 1023.
                            this.codeLength += 1;
                            this.maxEncodeCode = (short)TeltanexInfo.MaskForLength((int)this.codeLength);
                        }
                        else if (this.bytesIn >= this.nextRatioCheck)
                        {
                            // Every 10000 input bytes, the ratio of bytes in per 256 bits out is
                            // compared with the previous check, and if it has not improved the
                            // table is reset with a clear code. Above 8388607 bytes, bytesIn × 256
                            // would reach 2^31 and overflow int, so bitsOut is divided by 256
                            // instead. A zero quotient there counts as the largest ratio.
                            this.nextRatioCheck = this.bytesIn + RatioCheckInterval;
                            int ratio;
                            if (this.bytesIn > 8388607)
                            {
                                ratio = this.bitsOut >> 8;
                                ratio = ((ratio == 0) ? 2147483647 : (this.bytesIn / ratio));
                            }
                            else
                            {
                                // Example: 10000 bytes coded into 40000 bits give 10000 × 256 /
                                // 40000 = 64.
                                ratio = this.bytesIn * 256 / this.bitsOut;
                            }
                            if (ratio <= this.lastRatio)
                            {
                                this.ClearHashTable();
                                this.lastRatio = 0;
                                this.bytesIn = 0;
                                this.bitsOut = 0;
                                this.nextEncodeCode = 258;
                                this.WriteCode(256);
                                this.codeLength = 9;
                                this.maxEncodeCode = 511;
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
        /// Example: 9 gives 511, and 12 gives 4095.
        /// </summary>
        private static int MaskForLength(int length)
        {
            return (1 << length) - 1;
        }

        /// <summary>
        /// Appends one code to the bit accumulator and writes whole bytes from its top, most
        /// significant bit first. bitCount stays below 8 between calls and codes are 9 to 12 bits,
        /// so each call writes one byte, plus a second when 8 or more bits remain. With 7 bits
        /// pending, a 12-bit code makes 19, two bytes go out, and 3 bits stay. Older bits shift out
        /// of the int, since only the low bitCount bits are used.
        /// </summary>
        private void WriteCode(int code)
        {
            this.bitBuffer = (this.bitBuffer << (int)this.codeLength | code);
            this.bitCount += (int)this.codeLength;
            this.buffer.activeOptions[this.buffer.messageCount] = (byte)(this.bitBuffer >> this.bitCount - 8);
            this.buffer.messageCount++;
            this.bitCount -= 8;
            if (this.bitCount >= 8)
            {
                this.buffer.activeOptions[this.buffer.messageCount] = (byte)(this.bitBuffer >> this.bitCount - 8);
                this.buffer.messageCount++;
                this.bitCount -= 8;
            }
            this.bitsOut += (int)this.codeLength;
        }

        /// <summary>
        /// Sets every key to -1 and leaves the codes, which are read only after a key match. The
        /// unrolled loop clears 1125 groups of eight, indices 9000 down to 1, leaving remaining at
        /// -7. The tail loop then clears index 0.
        /// </summary>
        private void ClearHashTable()
        {
            int index = 9000;
            int remaining = 8993;
            do
            {
                remaining -= 8;
                this.hashTable[index - 7].Key = -1;
                this.hashTable[index - 6].Key = -1;
                this.hashTable[index - 5].Key = -1;
                this.hashTable[index - 4].Key = -1;
                this.hashTable[index - 3].Key = -1;
                this.hashTable[index - 2].Key = -1;
                this.hashTable[index - 1].Key = -1;
                this.hashTable[index].Key = -1;
                index -= 8;
            }
            while (remaining >= 0);
            remaining += 8;
            while (remaining > 0)
            {
                this.hashTable[index].Key = -1;
                remaining--;
                index--;
            }
        }

        /// <summary>
        /// When limitInput is set and fewer unread bits remain than the current width, the result
        /// is EndOfDataCode and the buffer is not touched. A stream that stops without an end code
        /// therefore still ends cleanly.
        /// </summary>
        private void ReadCode(out short code, bool lsbFirst)
        {
            if (this.limitInput)
            {
                if (this.remainingBits < this.codeLength)
                {
                    code = 257;
                    return;
                }
                if (lsbFirst)
                {
                    this.ReadCodeLsb(out code);
                }
                else
                {
                    this.ReadCodeMsb(out code);
                }
                this.remainingBits -= this.codeLength;
            }
            else if (lsbFirst)
            {
                this.ReadCodeLsb(out code);
            }
            else
            {
                this.ReadCodeMsb(out code);
            }
        }

        /// <summary>
        /// Appends one byte below the held bits, or two when the first still leaves fewer bits than
        /// the width, then takes the top codeLength of the held bits. With 0 bits held and 9-bit
        /// codes, two bytes give 16 bits; the code is bits 15..7, and 7 bits stay for the next
        /// call.
        /// </summary>
        private void ReadCodeMsb(out short code)
        {
            this.bitBuffer = (this.bitBuffer << 8 | (int)this.buffer.activeOptions[this.buffer.messageCount]);
            this.buffer.messageCount++;
            this.bitCount += 8;
            if (this.bitCount < (int)this.codeLength)
            {
                this.bitBuffer = (this.bitBuffer << 8 | (int)this.buffer.activeOptions[this.buffer.messageCount]);
                this.buffer.messageCount++;
                this.bitCount += 8;
            }
            code = (short)(this.bitBuffer >> this.bitCount - (int)this.codeLength & this.codeMask);
            this.bitCount -= (int)this.codeLength;
        }

        /// <summary>
        /// Mirror image for LSB-first streams: new bytes go above the held bits, the code is the
        /// lowest codeLength bits, and the buffer shifts right so the next code starts at bit 0.
        /// </summary>
        private void ReadCodeLsb(out short code)
        {
            this.bitBuffer |= (int)this.buffer.activeOptions[this.buffer.messageCount] << this.bitCount;
            this.buffer.messageCount++;
            this.bitCount += 8;
            if (this.bitCount < (int)this.codeLength)
            {
                this.bitBuffer |= (int)this.buffer.activeOptions[this.buffer.messageCount] << this.bitCount;
                this.buffer.messageCount++;
                this.bitCount += 8;
            }
            code = (short)(this.bitBuffer & this.codeMask);
            this.bitBuffer >>= (int)this.codeLength;
            this.bitCount -= (int)this.codeLength;
        }

        private void HandleIncompleteCode()
        {
        }
    }
}
