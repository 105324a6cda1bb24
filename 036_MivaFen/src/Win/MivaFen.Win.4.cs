/*
 * Implements LZW compression and decompression over the byte buffer `reasonSet` of the shared
 * `BookmarkDesigner`, with codes 9 to 12 bits wide, 256 as the clear code and 257 as the end code.
 * Encoding starts with `LoadPartition` (which resets the encoder), feeds bytes through
 * `BatchBuildMemory`, and ends with `ShowDockingPane`, which flushes the last code and records the
 * byte count in `containerHeader`. Decoding starts with `CloneClient` (which resets the decoder)
 * and then calls `Decode`. `Decode` reads codes most- or least-significant-bit first and expands
 * each string backwards through its prefix chain into the caller's buffer. Both directions share
 * `codeLength`, `bitBuffer` and `bitCount`, so each must be reset before use and the two must not
 * be interleaved.
 */
#pragma warning disable 1591

#region Using Directives

using System;

#endregion

namespace MivaFen.Win {
  /// <summary>
  /// Fields from `codeLength` to `remainingBits` hold the shared bit reader/writer state, the
  /// `decode*`/`pending*`/`previousCode` fields belong to the decoder, and `currentPrefix` through
  /// `hashTable` belong to the encoder.
  /// </summary>
  internal class DialogSerializer {
    /// <summary>
    /// While true, `ReadCode` counts down `remainingBits` and reports end of data once too few bits
    /// are left for a whole code.
    /// </summary>
    private bool limitInput = true;
    private const short MinCodeLength = 9;
    private const short MaxCodeLength = 12;
    private const short ClearCode = 256;
    private const short EndOfData = 257;
    private const short FirstFreeCode = 258;
    private const short MaxCodeValue = 4095;
    private const short InitialCodeMask = 511;
    private const int HashTableSize = 9001;
    private const int OutputReserve = 5;
    private const int DecodeTableSize = 5119;
    private const int RatioCheckInterval = 10000;
    private short codeLength;
    private short encodeCodeLimit;
    private short nextEncodeCode;
    private int bitBuffer;
    private int bitCount;
    private int codeMask;
    private int pendingLength;
    /// <summary>
    /// Bits still readable in the input, set to eight times the byte count in `containerHeader`.
    /// </summary>
    private long remainingBits;
    private bool decodeTableReady;
    /// <summary>
    /// `pendingCode` is a string that did not fit in the last output buffer, and `pendingLength` is
    /// how many of its leading bytes were already written.
    /// </summary>
    private int pendingCode;
    private int previousCode;
    private int nextDecodeCode;
    private int decodeCodeLimit;
    private DecodeEntry[] decodeTable = null;
    /// <summary>
    /// Code of the longest input string matched so far; -1 means no byte has been taken since the
    /// last reset or finish.
    /// </summary>
    private int currentPrefix;
    private int nextRatioCheck;
    private int lastRatio;
    private int bytesIn;
    private int bitsOut;
    private int outputLimit;
    private HashEntry[] hashTable = null;
    private BookmarkDesigner stream;

    internal DialogSerializer(BookmarkDesigner stream, string name) {
      this.stream = stream;
    }

    /// <summary>
    /// Drops both tables and the readiness flag, so the next reset allocates and rebuilds them.
    /// </summary>
    internal bool AttachPage() {
      this.decodeTable = null;
      this.decodeTableReady = false;
      this.hashTable = null;
      return true;
    }

    internal bool CloneClient(short option) {
      return this.ResetDecoder(option);
    }

    internal bool LoadPartition() {
      return this.ResetEncoder();
    }

    internal bool ShowDockingPane() {
      return this.FinishEncoder();
    }

    internal void DisposeFile() {
      this.ReleaseTables();
    }

    /// <summary>
    /// Codes 0 to 255 become one-byte strings whose `Prefix` of -1 ends every chain walk. Entries
    /// 256 and 257 are then zeroed, so they have `Length` 0.
    /// </summary>
    private bool InitializeDecodeTable() {
      if (this.decodeTable == null) {
        this.decodeTable = new DecodeEntry[DecodeTableSize];
        int code = 255;
        int current;
        do {
          this.decodeTable[code].Suffix = (byte)code;
          this.decodeTable[code].FirstByte = (byte)code;
          this.decodeTable[code].Length = (short)1;
          this.decodeTable[code].Prefix = -1;
          current = code;
          code = current - 1;
        }
        while (current != 0);
        Array.Clear((Array)this.decodeTable, 256, 2);
      }
      return true;
    }

    private bool ResetDecoder(short option) {
      if (this.decodeTable == null) {
        this.InitializeDecodeTable();
      }
      // Depends on the first two bytes of the stream buffer. Because `InitializeDecodeTable` only
      // fills a null table, the call here does nothing after the one above.
      if ((int)this.stream.reasonSet[0] == 0 && ((int)this.stream.reasonSet[1] & 1) != 0) {
        if (!this.decodeTableReady) {
          this.InitializeDecodeTable();
          this.decodeTableReady = true;
        }
        this.encodeCodeLimit = (short)511;
      }
      else {
        this.encodeCodeLimit = (short)510;
        this.decodeTableReady = false;
      }
      this.codeLength = (short)9;
      this.bitCount = 0;
      this.bitBuffer = 0;
      this.pendingLength = 0;
      this.codeMask = 511;
      // For example, a `containerHeader` of 100 gives 800 bits, which is room for 88 nine-bit
      // codes with 8 bits left over.
      this.remainingBits = (long) this.stream.containerHeader << 3;
      this.nextDecodeCode = 258;
      // 258 + 4861 = 5119, so every entry above the end code is cleared.
      Array.Clear((Array)this.decodeTable, this.nextDecodeCode, 4861);
      // With no previous code, the first non-clear code fails the prefix range check in `Decode`,
      // so a stream must begin with a clear code (the encoder always writes one first).
      this.previousCode = -1;
      // Most-significant-bit-first streams widen one code early: after entry 510 is added,
      // `nextDecodeCode` is 511, which exceeds 510, and the width becomes 10. This keeps the
      // decoder in step with the encoder, whose entries run one code ahead.
      this.decodeCodeLimit = this.codeMask - 1;
      return true;
    }

    private bool DecodeMsbFirst(byte[] buffer, int offset, int count) {
      return this.Decode(buffer, offset, count, false, ProcessAttribute.JoinLine(538653));
    }

    private bool DecodeLsbFirst(byte[] buffer, int offset, int count) {
      return this.Decode(buffer, offset, count, true, ProcessAttribute.JoinLine(538672));
    }

    /// <summary>
    /// Fills exactly `count` bytes unless the end code arrives first, and resumes any string cut
    /// off by the previous call before reading new codes.
    /// </summary>
    private bool Decode(byte[] buffer, int offset, int count, bool lsbFirst, string name) {
      if (this.pendingLength != 0) {
        int entry = this.pendingCode;
        // Bytes of the pending string still unwritten, which are its tail.
        int remaining = (int) this.decodeTable[entry].Length - this.pendingLength;
        if (remaining > count) {
          this.pendingLength += count;
          int left;
          // Walks up to the ancestor whose length equals the bytes already written plus `count`,
          // so its last `count` bytes are the next slice. For example, a 10-byte string with 4
          // bytes written and `count` 3 has `remaining` 6; three steps reach the 7-byte ancestor,
          // and bytes 4 to 6 are written.
          do {
            entry = this.decodeTable[entry].Prefix;
            left = remaining - 1;
            remaining = left;
          }
          while (left > count && entry != -1);
          if (lsbFirst || entry != -1) {
            int index = count;
            int rest;
            do {
              --index;
              buffer[offset + index] = this.decodeTable[entry].Suffix;
              entry = this.decodeTable[entry].Prefix;
              rest = count - 1;
              count = rest;
            }
            while (rest != 0 && (lsbFirst || entry != -1));
          }
          return true;
        }
        // The whole tail fits, so the write position jumps past it and the tail is filled
        // backwards from its last byte.
        offset += remaining;
        count -= remaining;
        int back = 0;
        int leftOver;
        do {
          --back;
          buffer[offset + back] = this.decodeTable[entry].Suffix;
          entry = this.decodeTable[entry].Prefix;
          leftOver = remaining - 1;
          remaining = leftOver;
        }
        while (leftOver != 0 && (lsbFirst || entry != -1));
        this.pendingLength = 0;
      }
      short code = 0;
      while (count > 0) {
        this.ReadCode(out code, lsbFirst);
        if ((int) code == 257) {
          break;
        }
        // A clear code restarts the table and width. Repeated clears are skipped, and the first
        // real code after them must be a literal byte, because it has no previous string to
        // extend.
        if ((int) code == 256) {
          do {
            this.nextDecodeCode = 258;
            Array.Clear((Array) this.decodeTable, this.nextDecodeCode, DecodeTableSize - this.nextDecodeCode);
            this.codeLength = (short)9;
            this.codeMask = 511;
            this.decodeCodeLimit = this.codeMask - (!lsbFirst ? 1 : 0);
            this.ReadCode(out code, lsbFirst);
          }
          while ((int) code == 256);
          if ((int) code == 257) {
            break;
          }
          if ((int) code > 256) {
            return false;
          }
          buffer[offset] = (byte)code;
          ++offset;
          --count;
          this.previousCode = (int) code;
        }
        else {
          int current = (int) code;
          if (this.nextDecodeCode < 0 || this.nextDecodeCode >= DecodeTableSize)
            return false;
          // The new entry is the previous string plus the first byte of the current one.
          this.decodeTable[this.nextDecodeCode].Prefix = this.previousCode;
          if (this.decodeTable[this.nextDecodeCode].Prefix < 0 || this.decodeTable[this.nextDecodeCode].Prefix >= DecodeTableSize)
            return false;
          this.decodeTable[this.nextDecodeCode].FirstByte = this.decodeTable[this.decodeTable[this.nextDecodeCode].Prefix].FirstByte;
          this.decodeTable[this.nextDecodeCode].Length = (short) ((int) this.decodeTable[this.decodeTable[this.nextDecodeCode].Prefix].Length + 1);
          ref DecodeEntry newEntry = ref this.decodeTable[this.nextDecodeCode];
          // If the code is the entry being defined right now (the case where a string repeats
          // immediately), its first byte is that of the previous string, which was just copied
          // into `FirstByte`.
          int firstByte = current < this.nextDecodeCode ? (int) this.decodeTable[current].FirstByte : (int) this.decodeTable[this.nextDecodeCode].FirstByte;
          newEntry.Suffix = (byte) firstByte;
          int newCode = this.nextDecodeCode + 1;
          this.nextDecodeCode = newCode;
          // Width grows by one bit up to 12, and the mask and limit follow.
          // Least-significant-bit-first streams use the full mask as the limit, with no early
          // change.
          if (newCode > this.decodeCodeLimit) {
            int newLength = (int) this.codeLength + 1;
            this.codeLength = (short) newLength;
            if (newLength > 12)
              this.codeLength = (short) 12;
            this.codeMask = GetCodeMask(this.codeLength);
            this.decodeCodeLimit = this.codeMask - (!lsbFirst ? 1 : 0);
          }
          this.previousCode = (int) code;
          // At this point the code is a table entry longer than one byte. A `Length` of 0 means
          // the entry was never defined, so the input is rejected.
          if ((int) code >= 256) {
            int start = offset;
            if ((int) this.decodeTable[current].Length == 0)
              return false;
            if (lsbFirst) {
              // The string does not fit, so only its leading `count` bytes are written, taken from
              // the ancestor of that length. The code is kept as pending for the next call.
              if ((int) this.decodeTable[current].Length > count) {
                this.pendingCode = (int) code;
                do
                  current = this.decodeTable[current].Prefix;
                while ((int) this.decodeTable[current].Length > count);
                this.pendingLength = count;
                int index = count;
                int rest;
                do {
                  --index;
                  buffer[offset + index] = this.decodeTable[current].Suffix;
                  current = this.decodeTable[current].Prefix;
                  rest = count - 1;
                  count = rest;
                }
                while (rest != 0);
              }
              else {
                // Strings are stored last byte first along the prefix chain, so the output is
                // filled backwards from its end.
                offset += (int) this.decodeTable[current].Length;
                count -= (int) this.decodeTable[current].Length;
                int position = offset;
                do {
                  --position;
                  buffer[position] = this.decodeTable[current].Suffix;
                  current = this.decodeTable[current].Prefix;
                  if (current == -1)
                    break;
                }
                while (position > start);
              }
            }
            else if ((int) this.decodeTable[current].Length > count) {
              this.pendingCode = (int) code;
              do
                current = this.decodeTable[current].Prefix;
              while (current != -1 && (int) this.decodeTable[current].Length > count);
              if (current == -1)
                break;
              this.pendingLength = count;
              int index = count;
              int rest;
              do {
                --index;
                buffer[offset + index] = this.decodeTable[current].Suffix;
                current = this.decodeTable[current].Prefix;
                rest = count - 1;
                count = rest;
              }
              while (rest != 0 && current != -1);
              if (current == -1)
                break;
              this.OnOutputOverflow();
            }
            else {
              // Writes the whole string from its last byte down to `offset`. If the chain is
              // longer than the stored `Length`, decoding stops.
              int length = (int) this.decodeTable[current].Length;
              int index = length;
              do {
                --index;
                int value = (int) this.decodeTable[current].Suffix;
                current = this.decodeTable[current].Prefix;
                buffer[offset + index] = (byte) value;
              }
              while (current != -1 && index > 0);
              if (current != -1) {
                this.OnOutputOverflow();
                break;
              }
              offset += length;
              count -= length;
            }
          }
          else {
            buffer[offset] = (byte)code;
            ++offset;
            --count;
          }
        }
      }
      // An unfilled buffer counts as success only when decoding stopped at the end code, which
      // includes running out of input bits.
      if (count > 0)
        return (int) code == 257;
      return true;
    }

    /// <summary>
    /// Allocates a fresh table. Keys start at 0 until `ClearHashTable` marks them empty with -1,
    /// which `ResetEncoder` always does.
    /// </summary>
    internal bool FindFunction() {
      this.hashTable = new HashEntry[HashTableSize];
      return true;
    }

    private bool ResetEncoder() {
      if (this.hashTable == null) {
        this.FindFunction();
      }
      this.codeLength = (short)9;
      this.encodeCodeLimit = (short)511;
      this.nextEncodeCode = (short)258;
      this.bitCount = 0;
      this.bitBuffer = 0;
      this.nextRatioCheck = RatioCheckInterval;
      this.lastRatio = 0;
      this.bytesIn = 0;
      this.bitsOut = 0;
      // Output is flushed once `queryID` passes this mark, which leaves room in `reasonSet` for
      // the bytes of the next code.
      this.outputLimit = this.stream.wrapperSet - 1 - 4;
      this.ClearHashTable();
      this.currentPrefix = -1;
      return true;
    }

    private bool FinishEncoder() {
      // Hands any buffered output to `InsertOutline` first, so the final codes start at the front
      // of `reasonSet`.
      if (this.stream.queryID > 0) {
        this.stream.containerHeader = this.stream.queryID;
        this.stream.InsertOutline();
        this.stream.queryID = 0;
      }
      if (this.currentPrefix != -1) {
        this.WriteCode(this.currentPrefix);
        this.currentPrefix = -1;
      }
      this.WriteCode(257);
      if (this.bitCount > 0) {
        // Shifts the leftover bits to the top of the last byte, with zeros padding the low end.
        this.stream.reasonSet[this.stream.queryID] = (byte) (this.bitBuffer << 8 - this.bitCount);
        ++this.stream.queryID;
      }
      this.stream.containerHeader = this.stream.queryID;
      return true;
    }

    internal bool BatchBuildMemory(byte[] buffer, int offset, int count) {
      // At the start of a stream, a clear code is written and the first byte becomes the matched
      // prefix without a lookup.
      if (this.currentPrefix == -1 && count > 0) {
        this.WriteCode(256);
        this.currentPrefix = (int) buffer[offset];
        ++offset;
        --count;
        ++this.bytesIn;
      }
      while (count > 0) {
        int value = (int) buffer[offset];
        ++offset;
        --count;
        ++this.bytesIn;
        // Prefix codes stay below 4096, so the 12-bit shift makes the key unique per pair. Prefix
        // 300 with byte 65 gives 65·4096 + 300 = 266540.
        int key = (value << 12) + this.currentPrefix;
        // Primary slot: for the same pair, (65 << 5) ^ 300 = 2080 ^ 300 = 2316.
        int slot = value << 5 ^ this.currentPrefix;
        if (slot >= HashTableSize)
          slot -= HashTableSize;
        if (this.hashTable[slot].Key == key) {
          this.currentPrefix = (int) this.hashTable[slot].Code;
        }
        else {
          bool found = false;
          // Stored keys are never negative, so -1 marks an empty slot and ends the probe.
          if (this.hashTable[slot].Key >= 0) {
            // Probes step backwards by `HashTableSize - slot`, wrapping modulo the table size,
            // with a step of 1 from slot 0.
            int step = HashTableSize - slot;
            if (slot == 0)
              step = 1;
            do {
              slot -= step;
              if (slot < 0)
                slot += HashTableSize;
              if (this.hashTable[slot].Key == key) {
                this.currentPrefix = (int) this.hashTable[slot].Code;
                found = true;
                break;
              }
            }
            while (this.hashTable[slot].Key >= 0);
          }
          // On a miss, the matched prefix is emitted, the current byte starts a new match, and the
          // pair takes the next free code in the empty slot where the probe stopped.
          if (!found) {
            if (this.stream.queryID > this.outputLimit) {
              this.stream.containerHeader = this.stream.queryID;
              this.stream.InsertOutline();
              this.stream.queryID = 0;
            }
            this.WriteCode(this.currentPrefix);
            this.currentPrefix = value;
            this.hashTable[slot].Code = this.nextEncodeCode;
            this.nextEncodeCode = (short) ((int) this.nextEncodeCode + 1);
            this.hashTable[slot].Key = key;
            // Once codes reach 4094, the table is wiped and a clear code tells the decoder to
            // restart at 9 bits.
            if ((int) this.nextEncodeCode == 4094) {
              this.ClearHashTable();
              this.lastRatio = 0;
              this.bytesIn = 0;
              this.bitsOut = 0;
              this.nextEncodeCode = (short)258;
              this.WriteCode(256);
              this.codeLength = (short)9;
              this.encodeCodeLimit = (short)511;
            }
            else if ((int) this.nextEncodeCode > (int) this.encodeCodeLimit) {
              this.codeLength = (short) ((int) this.codeLength + 1);
              this.encodeCodeLimit = (short) GetCodeMask(this.codeLength);
            }
            else if (this.bytesIn >= this.nextRatioCheck) {
              this.nextRatioCheck = this.bytesIn + RatioCheckInterval;
              int ratio;
              // Above 8388607, shifting `bytesIn` left by 8 would overflow an int, so the output
              // bits are scaled down instead. A zero divisor yields the largest ratio.
              if (this.bytesIn > 8388607) {
                ratio = this.bitsOut >> 8;
                ratio = ratio == 0 ? int.MaxValue : this.bytesIn / ratio;
              }
              else
                ratio = (this.bytesIn << 8) / this.bitsOut;
              if (ratio <= this.lastRatio) {
                this.ClearHashTable();
                this.lastRatio = 0;
                this.bytesIn = 0;
                this.bitsOut = 0;
                this.nextEncodeCode = (short)258;
                this.WriteCode(256);
                this.codeLength = (short)9;
                this.encodeCodeLimit = (short)511;
              }
              else
                this.lastRatio = ratio;
            }
          }
        }
      }
      return true;
    }

    private void ReleaseTables() {
      this.decodeTable = null;
      this.hashTable = null;
    }

    private static int GetCodeMask(int length) {
      return (1 << length) - 1;
    }

    /// <summary>
    /// Appends the code below the existing bits. With at most 7 leftover bits and 12-bit codes, no
    /// more than 19 bits matter, so the older bits that shift out are never needed. One byte is
    /// always emitted and a second only if 8 or more bits remain. For example, 7 leftover bits plus
    /// a 12-bit code gives 19, then 11, then 3.
    /// </summary>
    private void WriteCode(int code) {
      this.bitBuffer = this.bitBuffer << (int) this.codeLength | code;
      this.bitCount += (int) this.codeLength;
      this.stream.reasonSet[this.stream.queryID] = (byte) (this.bitBuffer >> this.bitCount - 8);
      ++this.stream.queryID;
      this.bitCount -= 8;
      if (this.bitCount >= 8) {
        this.stream.reasonSet[this.stream.queryID] = (byte) (this.bitBuffer >> this.bitCount - 8);
        ++this.stream.queryID;
        this.bitCount -= 8;
      }
      this.bitsOut += (int) this.codeLength;
    }

    /// <summary>
    /// Marks all 9001 keys empty from the top down. 1125 passes of eight clear indices 9000 down to
    /// 1, ending with `index` 0 and `remaining` at -7, and the last loop clears the one entry left.
    /// </summary>
    private void ClearHashTable() {
      int index = 9000;
      int remaining = 8993;
      do {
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
      for (int left = remaining + 8; left > 0; --index) {
        this.hashTable[index].Key = -1;
        --left;
      }
    }

    private void ReadCode(out short code, bool lsbFirst) {
      if (this.limitInput) {
        // For example, with 8 bits left and a 9-bit width, the end code is returned instead of a
        // partial code.
        if (this.remainingBits < (long) this.codeLength) {
          code = (short)257;
          return;
        }
        if (lsbFirst)
          this.ReadCodeLsbFirst(out code);
        else
          this.ReadCodeMsbFirst(out code);
        this.remainingBits -= (long) this.codeLength;
      }
      else if (lsbFirst)
        this.ReadCodeLsbFirst(out code);
      else
        this.ReadCodeMsbFirst(out code);
    }

    /// <summary>
    /// New bytes enter at the low end. A second byte is read only when one is not enough for the
    /// current width. The mask strips older high bits.
    /// </summary>
    private void ReadCodeMsbFirst(out short code) {
      this.bitBuffer = this.bitBuffer << 8 | (int) this.stream.reasonSet[this.stream.queryID];
      ++this.stream.queryID;
      this.bitCount += 8;
      if (this.bitCount < (int) this.codeLength) {
        this.bitBuffer = this.bitBuffer << 8 | (int) this.stream.reasonSet[this.stream.queryID];
        ++this.stream.queryID;
        this.bitCount += 8;
      }
      code = (short) (this.bitBuffer >> this.bitCount - (int) this.codeLength & this.codeMask);
      this.bitCount -= (int) this.codeLength;
    }

    /// <summary>
    /// New bytes are placed above the bits already held, and the code is taken from the low end and
    /// shifted out.
    /// </summary>
    private void ReadCodeLsbFirst(out short code) {
      this.bitBuffer |= (int) this.stream.reasonSet[this.stream.queryID] << this.bitCount;
      ++this.stream.queryID;
      this.bitCount += 8;
      if (this.bitCount < (int) this.codeLength) {
        this.bitBuffer |= (int) this.stream.reasonSet[this.stream.queryID] << this.bitCount;
        ++this.stream.queryID;
        this.bitCount += 8;
      }
      code = (short) (this.bitBuffer & this.codeMask);
      this.bitBuffer >>= (int) this.codeLength;
      this.bitCount -= (int) this.codeLength;
    }

    private void OnOutputOverflow() { }

    /// <summary>
    /// `Prefix` is the code of the string without its last byte (-1 for single bytes), `Suffix` is
    /// that last byte, and `FirstByte` is the string's first byte.
    /// </summary>
    private struct DecodeEntry {
      internal int Prefix;
      internal short Length;
      internal byte Suffix;
      internal byte FirstByte;
    }

    /// <summary>
    /// `Key` packs a prefix code and a byte, or is -1 for an empty slot. `Code` is the code
    /// assigned to that pair.
    /// </summary>
    private struct HashEntry {
      internal int Key;
      internal short Code;
    }
  }
}
