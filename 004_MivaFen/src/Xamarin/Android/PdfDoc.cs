/*
 * Moves bytes between a Stream and caller buffers through an ImageInfo codec object, and also
 * provides an LZW coder with 9 to 12 bit codes that works over a byte buffer flushed to a stream.
 * On reads, ActivitySet pulls stream bytes into a shared work buffer and runs the codec into the
 * caller's buffer. On writes, it runs caller bytes through the codec into the work buffer and
 * writes the result to the stream. DatabaseStack drives the write side and ends it with a drain,
 * an end call and a rewind, in that order. DiskSet holds a 64 KiB buffer plus position counters
 * that VectorSet encodes into or decodes from.
 */
using System;
using System.IO;

namespace MivaFen.Xamarin.Android
{
    /// <summary>
    /// The codec's sessionSet, nodeCache and lastWrapper fields act as output buffer, output offset
    /// and output space left. Its versionCache, currentHandler and activeTimer fields act as input
    /// buffer, input offset and input bytes left. Each method sets these before calling the codec
    /// and reads them afterwards.
    /// </summary>
    internal class ActivitySet
    {
        private ImageInfo codec;
        /// <summary>
        /// Set once a stream read returns zero bytes and never cleared, so later reads no longer
        /// try to refill the work buffer.
        /// </summary>
        private bool endOfInput;
        private int bufferSize = 16384;
        /// <summary>
        /// The mode passed on ordinary codec calls; the finishing calls pass
        /// GroupInvoker.sessionSet instead.
        /// </summary>
        private GroupInvoker flushMode;
        private TreeNodeFactory mode;
        private AddinCollection level;
        private byte[] workBuffer;

        /// <summary>
        /// Allocated on first use. The methods below read the workBuffer field directly, which
        /// works because each of them reads this getter earlier in the same call.
        /// </summary>
        private byte[] WorkBuffer
        {
            get
            {
                if (workBuffer == null)
                {
                    workBuffer = new byte[bufferSize];
                }
                return workBuffer;
            }
        }

        private Stream stream;
        private DriveContext strategy;

        /// <summary>
        /// Creates and configures the codec on first access. When mode equals
        /// TreeNodeFactory.currentHandler it calls SplitXmlFile(true); otherwise it assigns
        /// strategy to idPosition and calls ReduceIcon(level, true). The status values are
        /// discarded.
        /// </summary>
        private ImageInfo Codec
        {
            get
            {
                if (codec == null)
                {
                    codec = new ImageInfo();
                    if (mode == TreeNodeFactory.currentHandler)
                    {
                        int status = codec.SplitXmlFile(true);
                    }
                    else
                    {
                        codec.idPosition = strategy;
                        int status = codec.ReduceIcon(level, true);
                    }
                }
                return codec;
            }
        }

        internal ActivitySet(Stream stream, TreeNodeFactory mode, AddinCollection level)
        {
            this.flushMode = GroupInvoker.versionCache;
            this.stream = stream;
            this.mode = mode;
            this.level = level;
            // Reading Codec here forces the codec to exist, so FindDisk can use the codec field
            // directly. Zero buffered input makes the first FindDisk call read from the stream.
            Codec.activeTimer = 0;
        }

        /// <summary>
        /// Fills buffer[offset..offset+count) with codec output and refills the work buffer from
        /// the stream as needed. Returns the number of bytes produced. Returns 0 for a zero count,
        /// for finished input in mode zero, and for any codec status other than 0 or 1; no
        /// exception is thrown for these.
        /// </summary>
        internal int FindDisk(byte[] buffer, int offset, int count)
        {
            if (count == 0)
            {
                return 0;
            }
            // Once input has ended in mode zero, later calls return 0 before the arguments are
            // even checked.
            if (endOfInput)
            {
                if (mode == 0)
                {
                    return 0;
                }
            }
            if (buffer == null)
            {
                throw new ArgumentNullException(TextFileStack.ShowDomain(73158));
            }
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(TextFileStack.ShowDomain(507064));
            }
            // Rejects ranges that start before the array or run past its end, for example offset
            // 10 with count 20 on a 25-byte array.
            if (offset < buffer.GetLowerBound(0))
            {
                throw new ArgumentOutOfRangeException(TextFileStack.ShowDomain(84935));
            }
            if ((offset + count) > buffer.GetLength(0))
            {
                throw new ArgumentOutOfRangeException(TextFileStack.ShowDomain(507064));
            }
            int result = 0;
            // Only the output side is pointed at the caller's range. The input offset and count
            // are left alone, so input that was buffered but not consumed by an earlier call is
            // used first.
            codec.sessionSet = buffer;
            codec.nodeCache = offset;
            codec.lastWrapper = count;
            codec.versionCache = WorkBuffer;
            do
            {
                // The stream is read only after the codec has consumed everything buffered. The
                // input offset is reset to 0 because Read fills the work buffer from its start.
                if ((codec.activeTimer == 0) && (!endOfInput))
                {
                    codec.currentHandler = 0;
                    codec.activeTimer = stream.Read(workBuffer, 0, workBuffer.Length);
                    if (codec.activeTimer == 0)
                    {
                        endOfInput = true;
                    }
                }
                result = ((mode == 0)
                    ? codec.SortClient(flushMode)
                    : codec.UncheckPane(flushMode));
                // A -5 status after the stream has ended returns 0 at once.
                if (endOfInput && (result == -5))
                {
                    return 0;
                }
                if ((result != 0) && (result != 1))
                {
                    return 0;
                }
                // Stops when input has ended or the codec reported 1, and this call has produced
                // nothing. This keeps the loop from spinning without progress.
                if (((endOfInput || (result == 1)) && (codec.lastWrapper == count)))
                {
                    break;
                }
            } while (((codec.lastWrapper > 0) && ((!endOfInput) && (result == 0))));
            // In mode zero, when input has ended and output space is left, one more call with
            // GroupInvoker.sessionSet lets the codec emit whatever it still holds.
            if (codec.lastWrapper > 0)
            {
                if (endOfInput && (mode == 0))
                {
                    result = codec.SortClient(GroupInvoker.sessionSet);
                    if ((result != 0) && (result != 1))
                    {
                        return 0;
                    }
                }
            }
            // Bytes produced is the space that was used. For example, count 4096 with lastWrapper
            // 1000 left returns 3096.
            result = (count - codec.lastWrapper);
            return result;
        }

        /// <summary>
        /// Feeds the caller's bytes to the codec and writes the codec output to the stream, one
        /// work-buffer-sized piece at a time. Returns the input bytes left unconsumed, or 0 for a
        /// zero count or a codec error.
        /// </summary>
        internal int OpenPackage(byte[] buffer, int offset, int count)
        {
            if (count == 0)
            {
                return 0;
            }
            // Uses the Codec getter, which creates a new codec if DisconnectCommand has dropped
            // the previous one.
            Codec.versionCache = buffer;
            codec.currentHandler = offset;
            codec.activeTimer = count;
            bool finished = false;
            do
            {
                // The output target is reset on each pass, because the previous pass's output has
                // already been written to the stream.
                codec.sessionSet = WorkBuffer;
                codec.nodeCache = 0;
                codec.lastWrapper = workBuffer.Length;
                int r = ((mode == 0) ? codec.SortClient(flushMode) : codec.UncheckPane(flushMode));
                if (r != 0 && r != 1)
                {
                    return 0;
                }
                // Output size is the space used. For example, 16384 - 10000 = 6384 bytes are
                // written.
                stream.Write(workBuffer, 0, (workBuffer.Length - codec.lastWrapper));
                // Stops when the input is consumed and the codec left output space unused, meaning
                // it has nothing more to give, or when a pass produced no bytes. If a pass fills
                // all 16384 bytes, the loop runs again.
                finished = ((codec.activeTimer == 0 && codec.lastWrapper != 0) || workBuffer.Length - codec.lastWrapper == 0);
            } while (!finished);
            return codec.activeTimer;
        }

        /// <summary>
        /// Drains the codec with GroupInvoker.sessionSet and no new input, writing each piece to
        /// the stream until a pass leaves space or produces nothing. Does nothing when no codec
        /// exists, and stops silently on an error status.
        /// </summary>
        internal void RebuildIcon()
        {
            if (codec == null)
            {
                return;
            }
            bool finished = false;
            do
            {
                codec.sessionSet = WorkBuffer;
                codec.nodeCache = 0;
                codec.lastWrapper = workBuffer.Length;
                int r = ((mode == 0)
                    ? codec.SortClient(GroupInvoker.sessionSet)
                    : codec.UncheckPane(GroupInvoker.sessionSet));
                if (r != 1 && r != 0)
                {
                    return;
                }
                // Skips the write when the pass produced zero bytes.
                if (workBuffer.Length - codec.lastWrapper > 0)
                {
                    stream.Write(workBuffer, 0, (workBuffer.Length - codec.lastWrapper));
                }
                finished = ((codec.activeTimer == 0 && codec.lastWrapper != 0) || workBuffer.Length - codec.lastWrapper == 0);
            } while (!finished);
        }

        /// <summary>
        /// Ends the codec with PrintTreeNode in mode zero and SortResource otherwise, then drops
        /// it.
        /// </summary>
        internal void DisconnectCommand()
        {
            // Reading Codec creates a codec when the field is null, so the ending call always has
            // an object to act on.
            if (Codec == null)
            {
                return;
            }
            if (mode == 0)
            {
                int s = codec.PrintTreeNode();
            }
            else
            {
                codec.SortResource();
            }
            // After this, RebuildIcon returns at once, and the next OpenPackage starts a new codec
            // through the getter.
            codec = null;
        }
    }

    /// <summary>
    /// Runs the ActivitySet write side over one stream, which also receives the codec output.
    /// </summary>
    internal class DatabaseStack
    {
        private Stream stream;
        private ActivitySet compressor;
        /// <summary>
        /// A 16 KiB chunk buffer, the same size as ActivitySet's work buffer.
        /// </summary>
        private byte[] buffer = new byte[1 << 14];

        internal DatabaseStack(Stream stream)
        {
            this.stream = stream;
            // Fixes the codec mode and level at construction; ActivitySet configures the codec
            // inside its own constructor.
            this.compressor = new ActivitySet(stream, TreeNodeFactory.versionCache, AddinCollection.containerPosition);
        }

        /// <summary>
        /// Copies the source in 16 KiB chunks until Read returns 0. The unconsumed count that
        /// OpenPackage returns is not used.
        /// </summary>
        internal void ReduceOutline(Stream source)
        {
            int r = source.Read(buffer, 0, buffer.Length);
            while (r > 0)
            {
                compressor.OpenPackage(buffer, 0, r);
                r = source.Read(buffer, 0, buffer.Length);
            }
        }

        internal void ReduceOutline(byte[] data, int offset, int count)
        {
            int s = compressor.OpenPackage(data, offset, count);
        }

        /// <summary>
        /// The order matters. The drain pushes buffered output to the stream before the codec is
        /// ended, and the rewind comes last so the stream can be read back from position 0. Setting
        /// Position throws NotSupportedException on a stream that cannot seek.
        /// </summary>
        internal void ConnectServer()
        {
            compressor.RebuildIcon();
            compressor.DisconnectCommand();
            stream.Position = 0;
        }
    }

    /// <summary>
    /// A byte buffer shared with VectorSet. activeTimer is the current read or write position.
    /// optionsCount is the number of bytes waiting to be flushed when encoding, or the number of
    /// bytes available when decoding.
    /// </summary>
    internal class DiskSet
    {
        private Stream stream;
        internal byte[] versionCache;
        internal int currentHandler;
        internal int activeTimer;
        internal int optionsCount;

        internal DiskSet(Stream stream)
        {
            this.stream = stream;
            // currentHandler holds the capacity, 65536, and sizes the buffer; BeginEncode derives
            // its flush threshold from it.
            this.currentHandler = 65536;
            this.versionCache = new byte[currentHandler];
            this.activeTimer = 0;
            this.optionsCount = 0;
        }

        /// <summary>
        /// Writes the first optionsCount bytes to the stream and resets both counters, so the next
        /// codes go to the start of the buffer. Writes nothing when no bytes are pending, and
        /// always returns true.
        /// </summary>
        internal bool EditComponent()
        {
            if (optionsCount > 0)
            {
                stream.Write(versionCache, 0, optionsCount);
                optionsCount = 0;
                activeTimer = 0;
            }
            return true;
        }
    }

    /// <summary>
    /// LZW coder. Codes 0 to 255 are literal bytes, 256 is clear, 257 is end, and 258 upward are
    /// table entries, with code width growing from 9 to 12 bits. The encoder writes MSB-first codes
    /// into output.versionCache; the decoder reads codes from the same buffer in either bit order.
    /// </summary>
    internal class VectorSet
    {
        private const short InitialCodeLength = 9;
        private const short MaxCodeLength = 12;
        private const short ClearCode = 256;
        private const short EndOfDataCode = 257;
        private const short FirstFreeCode = 258;
        private const short MaxCode = 4095;
        private const short InitialMaxCode = 511;
        private const int HashSize = 9001;
        private const int HashShift = 5;
        private const int TableSize = 5119;
        private const int CheckInterval = 10000;

        /// <summary>
        /// One decoded string, stored as its prefix code plus the final byte (suffix), the string's
        /// first byte and its total length. A prefix of -1 marks a single-byte root entry.
        /// </summary>
        private struct DecodeEntry
        {
            internal int prefix;
            internal short length;
            internal byte suffix;
            internal byte first;
        }

        /// <summary>
        /// key packs the appended byte shifted left by 12 plus the prefix code; code is the number
        /// assigned to that string. A key of -1 marks an empty slot.
        /// </summary>
        private struct HashEntry
        {
            internal int key;
            internal short code;
        }

        private short codeLength;
        private short codeLimit;
        private short nextCode;
        /// <summary>
        /// Encoder: bits not yet written, held in the low bitCount bits. Decoder: bits already read
        /// but not yet used.
        /// </summary>
        private int bitBuffer;
        private int bitCount;
        private int codeMask;
        /// <summary>
        /// Number of bytes of pendingCode's string already delivered when it did not fit the
        /// caller's buffer; 0 means nothing is pending.
        /// </summary>
        private int pendingLength;
        /// <summary>
        /// Bits still unread in the input. Once fewer than one code's width remain, ReadCode
        /// returns the end code.
        /// </summary>
        private long remainingBits;
        private bool oldStyleStream;
        private int pendingCode;
        private bool limitToInput = true;
        private int previousCode;
        /// <summary>
        /// Next decoder table slot; the width grows when it passes tableLimit.
        /// </summary>
        private int tableIndex;
        private int tableLimit;
        private DecodeEntry[] decodeTable;
        /// <summary>
        /// Code of the string matched so far by the encoder, or -1 when no string has been started.
        /// </summary>
        private int prefixCode;
        private int nextCheckpoint;
        private int lastRatio;
        private int bytesIn;
        private int bitsOut;
        private int flushLimit;
        private HashEntry[] hashTable;
        private DiskSet output;

        internal VectorSet(DiskSet output, string name)
        {
            this.output = output;
        }

        /// <summary>
        /// Drops both tables so the next BeginDecode or BeginEncode allocates new ones.
        /// </summary>
        internal bool ViewResource()
        {
            decodeTable = null;
            oldStyleStream = false;
            hashTable = null;
            return true;
        }

        internal bool ToggleBookmark(short options)
        {
            return BeginDecode(options);
        }

        internal bool ShowNetwork()
        {
            return BeginEncode();
        }

        internal bool FindToolbar()
        {
            return EndEncode();
        }

        internal void DeployBuilder()
        {
            ReleaseTables();
        }

        /// <summary>
        /// Allocates the 5119-entry table only once. Entries 0 to 255 become single-byte roots, and
        /// entries 256 and 257 are cleared to zero length.
        /// </summary>
        private bool InitializeDecodeTable()
        {
            if (decodeTable == null)
            {
                decodeTable = new DecodeEntry[TableSize];
                // Counts down from 255. ri keeps the index just filled, so the loop ends right
                // after entry 0 is set.
                int i = 256 - 1;
                int ri;
                do
                {
                    decodeTable[i].suffix = (byte)i;
                    decodeTable[i].first = (byte)i;
                    decodeTable[i].length = 1;
                    decodeTable[i].prefix = -1;
                    ri = i;
                    i = ri - 1;
                } while (ri != 0);
                Array.Clear((Array)decodeTable, 256, 258 - 256);
            }
            return true;
        }

        /// <summary>
        /// Resets the decoder for the optionsCount bytes now in the buffer; for example, 300 bytes
        /// give 2400 bits. previousCode is set to -1, so the first code must be a clear code.
        /// </summary>
        private bool BeginDecode(short options)
        {
            if (decodeTable == null) { bool ready = InitializeDecodeTable(); }
            // When the first buffered byte is 0 and the second has its low bit set, codeLimit
            // becomes 511 and oldStyleStream is set. Otherwise codeLimit is 510.
            if (output.versionCache[0] == 0 && (output.versionCache[1] & 1) != 0)
            { if (!oldStyleStream) { bool ready = InitializeDecodeTable(); oldStyleStream = true; } codeLimit = 512 - 1; }
            else { codeLimit = 512 - 2; oldStyleStream = false; }
            codeLength = 9;
            bitCount = 0;
            bitBuffer = 0;
            pendingLength = 0;
            codeMask = 512 - 1;
            remainingBits = (long)output.optionsCount << 3;
            tableIndex = 258;
            // Clears every dynamic entry, 258 through 5118, so an undefined code shows up as zero
            // length.
            Array.Clear((Array)decodeTable, tableIndex, 5119 - 258);
            previousCode = -1;
            // With a 511 mask this is 510, so the width grows from 9 to 10 bits once tableIndex
            // passes 510.
            tableLimit = codeMask - 1;
            return true;
        }

        /// <summary>
        /// Decodes with MSB-first code order.
        /// </summary>
        private bool ExitDialog(byte[] buffer, int offset, int count)
        {
            return DeployStore(buffer, offset, count, false, TextFileStack.ShowDomain(507261));
        }

        /// <summary>
        /// Decodes with LSB-first code order.
        /// </summary>
        private bool ListControl(byte[] buffer, int offset, int count)
        {
            return DeployStore(buffer, offset, count, true, TextFileStack.ShowDomain(507280));
        }

        /// <summary>
        /// Fills exactly count bytes at offset, first finishing any string left over from the
        /// previous call. Returns true when the buffer is filled, or when the end code arrives with
        /// space still left. Returns false for an out-of-range entry, an undefined code, or a code
        /// above 256 right after a clear.
        /// </summary>
        private bool DeployStore(byte[] buffer, int offset, int count,
                                 bool lsbFirst, string name)
        {
            short code;
            if (pendingLength != 0)
            {
                int entry = pendingCode;
                int rest = decodeTable[entry].length - pendingLength;
                // The rest of the string still doesn't fit. For example, with length 10, 4 bytes
                // already delivered and count 3, the loop walks back 3 links to the length-7
                // prefix, writes bytes 5 to 7 from the end backwards, and pendingLength becomes 7.
                if (rest > count)
                {
                    pendingLength += count;
                    int left;
                    do
                    {
                        entry = decodeTable[entry].prefix;
                        left = rest - 1;
                        rest = left;
                    } while (left > count && entry != -1);
                    if (lsbFirst || entry != -1)
                    {
                        int index = count;
                        int remaining;
                        do
                        {
                            index--;
                            buffer[offset + index] = decodeTable[entry].suffix;
                            entry = decodeTable[entry].prefix;
                            remaining = count - 1;
                            count = remaining;
                        } while (remaining != 0 && (lsbFirst || entry != -1));
                    }
                    return true;
                }
                else
                {
                    // The remaining rest bytes fit. The prefix chain yields bytes last to first,
                    // so they are written backwards, ending just before the advanced offset.
                    offset += rest;
                    count -= rest;
                    int index = 0;
                    int remaining;
                    do
                    {
                        index--;
                        buffer[offset + index] = decodeTable[entry].suffix;
                        entry = decodeTable[entry].prefix;
                        remaining = rest - 1;
                        rest = remaining;
                    } while (remaining != 0 && (lsbFirst || entry != -1));
                    pendingLength = 0;
                }
            }
            code = 0;
            while (count > 0)
            {
                ReadCode(out code, lsbFirst);
                // Code 257 is either the end code in the data or ReadCode's signal that the input
                // bits have run out.
                if (code == 257) { break; }
                if (code == 256)
                {
                    // A clear resets the table and width and skips any clear codes that follow.
                    // The next code must be a literal byte or the end code.
                    do
                    {
                        tableIndex = 258;
                        Array.Clear((Array)decodeTable, tableIndex, 5119 - 258);
                        codeLength = 9;
                        codeMask = (1 << 9) - 1;
                        // MSB order grows the width one code earlier (codeMask - 1) than LSB order
                        // (codeMask).
                        tableLimit = codeMask - (!lsbFirst ? 1 : 0);
                        ReadCode(out code, lsbFirst);
                    } while (code == 256);
                    if (code == 257) { break; }
                    if (code > 256) { return false; }
                    buffer[offset] = (byte)code;
                    offset++;
                    count--;
                    previousCode = code;
                }
                else
                {
                    int entry = code;
                    if (tableIndex < 0 || tableIndex >= TableSize) { return false; }
                    // The new entry is the previous string plus the first byte of the current one.
                    // When code equals tableIndex (the entry being defined), its own first byte is
                    // used instead. For example, previousCode 65 with code 258 at tableIndex 258
                    // gives the entry "AA".
                    decodeTable[tableIndex].prefix = previousCode;
                    // A stream that does not start with a clear code fails here, because
                    // previousCode is still -1.
                    if (decodeTable[tableIndex].prefix < 0
                        || decodeTable[tableIndex].prefix >= TableSize) { return false; }
                    decodeTable[tableIndex].first = decodeTable[decodeTable[tableIndex].prefix].first;
                    decodeTable[tableIndex].length = (short)(decodeTable[decodeTable[tableIndex].prefix].length + 1);
                    decodeTable[tableIndex].suffix = (entry < tableIndex ? decodeTable[entry].first : decodeTable[tableIndex].first);
                    tableIndex++;
                    // For example, in MSB order, when tableIndex reaches 511 the width becomes 10
                    // bits, codeMask 1023 and tableLimit 1022. The width never goes beyond 12
                    // bits.
                    if (tableIndex > tableLimit)
                    {
                        codeLength++;
                        if (codeLength > 12) { codeLength = 12; }
                        codeMask = MaskForLength(codeLength);
                        tableLimit = codeMask - (!lsbFirst ? 1 : 0);
                    }
                    previousCode = code;
                    if (code >= 256)
                    {
                        int start = offset;
                        // Zero length means the code was never defined since the last clear.
                        if (decodeTable[entry].length == 0) { return false; }
                        if (lsbFirst)
                        {
                            int position;
                            // The string is longer than the space left. The code is saved in
                            // pendingCode, and the walk back stops at the prefix whose length
                            // equals count. Only those bytes are written and pendingLength is set
                            // to count, so the next call resumes through the pending branch above.
                            if (decodeTable[entry].length > count)
                            {
                                pendingCode = code;
                                do
                                {
                                    entry = decodeTable[entry].prefix;
                                } while (decodeTable[entry].length > count);
                                pendingLength = count;
                                int index = count;
                                int remaining;
                                do
                                {
                                    index--;
                                    buffer[offset + index] = decodeTable[entry].suffix;
                                    entry = decodeTable[entry].prefix;
                                    remaining = count - 1;
                                    count = remaining;
                                } while (remaining != 0);
                                break;
                            }
                            else
                            {
                                // The string fits. offset moves past it first, then the bytes are
                                // written from there back down to the old offset.
                                offset += decodeTable[entry].length;
                                count -= decodeTable[entry].length;
                                position = offset;
                                do
                                {
                                    position--;
                                    buffer[position] = decodeTable[entry].suffix;
                                    entry = decodeTable[entry].prefix;
                                    if (entry == -1) { break; }
                                } while (position > start);
                            }
                        }
                        else
                        {
                            int position;
                            if (decodeTable[entry].length > count)
                            {
                                pendingCode = code;
                                do
                                {
                                    entry = decodeTable[entry].prefix;
                                } while (entry != -1 && decodeTable[entry].length > count);
                                if (entry == -1) { break; }
                                pendingLength = count;
                                int index = count;
                                int remaining;
                                do
                                {
                                    index--;
                                    buffer[offset + index] = decodeTable[entry].suffix;
                                    entry = decodeTable[entry].prefix;
                                    remaining = count - 1;
                                    count = remaining;
                                } while (remaining != 0 && entry != -1);
                                if (entry == -1) { break; }
                                SkipIncompleteString();
                                break;
                            }
                            else
                            {
                                // Writes the string from offset+length-1 down to offset. If the
                                // chain has not reached a root after length bytes, decoding stops;
                                // because count is still positive and code is not 257, the method
                                // then returns false.
                                int length = decodeTable[entry].length;
                                position = length;
                                do
                                {
                                    position--;
                                    int value = decodeTable[entry].suffix;
                                    entry = decodeTable[entry].prefix;
                                    buffer[offset + position] = (byte)value;
                                } while (entry != -1 && position > 0);
                                if (entry != -1)
                                {
                                    SkipIncompleteString();
                                    break;
                                }
                                offset += length;
                                count -= length;
                            }
                        }
                    }
                    else
                    {
                        buffer[offset] = (byte)code;
                        offset++;
                        count--;
                    }
                }
            }
            // Space left over counts as success only when decoding stopped on the end code.
            if (count > 0) { if (code == 257) { return true; } return false; }
            return true;
        }

        /// <summary>
        /// A new array has every key at 0, so ClearHashTable must run before encoding; BeginEncode
        /// always calls it.
        /// </summary>
        internal bool ToggleAddin()
        {
            hashTable = new HashEntry[HashSize];
            return true;
        }

        private bool BeginEncode()
        {
            if (hashTable == null) { bool ready = ToggleAddin(); }
            codeLength = 9;
            codeLimit = 512 - 1;
            nextCode = 258;
            bitCount = 0;
            bitBuffer = 0;
            nextCheckpoint = CheckInterval;
            lastRatio = 0;
            bytesIn = 0;
            bitsOut = 0;
            // Flushes happen once the write position passes capacity minus 5, which is 65531 for
            // the 65536-byte buffer. This leaves room for the codes written after that check.
            flushLimit = output.currentHandler - 1 - 4;
            ClearHashTable();
            prefixCode = -1;
            return true;
        }

        /// <summary>
        /// Flushes buffered bytes, writes the code of the current string, writes the end code, then
        /// pads the last partial byte. The final bytes are left counted in optionsCount for the
        /// caller to flush with EditComponent.
        /// </summary>
        private bool EndEncode()
        {
            if (output.activeTimer > 0)
            {
                output.optionsCount = output.activeTimer;
                bool flushed = output.EditComponent();
                output.activeTimer = 0;
            }
            if (prefixCode != -1) { WriteCode(prefixCode); prefixCode = -1; }
            WriteCode(257);
            if (bitCount > 0)
            {
                // Shift binds looser than subtraction, so this shifts by 8 - bitCount. With 3 bits
                // left, they move to the top of the byte and the low 5 bits are zero.
                output.versionCache[output.activeTimer] = (byte)(bitBuffer << 8 - bitCount);
                output.activeTimer++;
            }
            output.optionsCount = output.activeTimer;
            return true;
        }

        internal bool ReplaceAddin(byte[] data, int offset, int count)
        {
            // The first byte of an encode is preceded by a clear code and becomes the starting
            // string.
            if (prefixCode == -1 && count > 0)
            {
                WriteCode(256);
                prefixCode = data[offset];
                offset++;
                count--;
                bytesIn++;
            }
            while (count > 0)
            {
                int value = data[offset];
                offset++;
                count--;
                bytesIn++;
                // The key is unique per (prefix, byte) pair, because prefix codes stay below 4096
                // and fit in the low 12 bits.
                int key = (value << 12) + prefixCode;
                int hash = (value << HashShift) ^ prefixCode;
                if (hash >= HashSize) { hash -= HashSize; }
                if (hashTable[hash].key == key) { prefixCode = hashTable[hash].code; }
                else
                {
                    bool found = false;
                    if (hashTable[hash].key >= 0)
                    {
                        // Probes backwards with step HashSize - hash, wrapping around, until a
                        // match or an empty slot. For example, hash 100 gives step 8901; 100 -
                        // 8901 + 9001 = 200 is the next slot.
                        int step = HashSize - hash;
                        if (hash == 0) { step = 1; }
                        do
                        {
                            hash -= step;
                            if (hash < 0) { hash += HashSize; }
                            if (hashTable[hash].key == key)
                            {
                                prefixCode = hashTable[hash].code; found = true; break;
                            }
                        } while (hashTable[hash].key >= 0);
                    }
                    // No match: the current string's code is written, the new byte starts the next
                    // string, and the extended string gets nextCode.
                    if (!found)
                    {
                        if (output.activeTimer > flushLimit)
                        { output.optionsCount = output.activeTimer; bool flushed = output.EditComponent(); output.activeTimer = 0; }
                        WriteCode(prefixCode);
                        prefixCode = value;
                        hashTable[hash].code = nextCode;
                        nextCode++;
                        hashTable[hash].key = key;
                        // When the table is full at 4094, the encoder resets and writes a clear
                        // code so the decoder resets in step.
                        if (nextCode == 4094)
                        {
                            ClearHashTable();
                            lastRatio = 0;
                            bytesIn = 0;
                            bitsOut = 0;
                            nextCode = 258;
                            WriteCode(256);
                            codeLength = 9;
                            codeLimit = (1 << 9) - 1;
                        }
                        else if (nextCode > codeLimit)
                        {
                            codeLength++;
                            codeLimit = (short)MaskForLength(codeLength);
                        }
                        else if (bytesIn >= nextCheckpoint)
                        {
                            nextCheckpoint = bytesIn + CheckInterval;
                            int ratio;
                            if (bytesIn > (1 << 23) - 1)
                            {
                                ratio = bitsOut >> 8;
                                ratio = (ratio == 0) ? 0x7fffffff : (bytesIn / ratio);
                            }
                            else { ratio = (bytesIn << 8) / bitsOut; }
                            if (ratio <= lastRatio)
                            {
                                ClearHashTable();
                                lastRatio = 0;
                                bytesIn = 0;
                                bitsOut = 0;
                                nextCode = 258;
                                WriteCode(256);
                                codeLength = 9;
                                codeLimit = (1 << 9) - 1;
                            }
                            else { lastRatio = ratio; }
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
        /// For example, width 10 gives 1023.
        /// </summary>
        private static int MaskForLength(int length)
        {
            return (1 << length) - 1;
        }

        /// <summary>
        /// Appends a code MSB-first and emits whole bytes. Starting from 0 bits, a 9-bit code
        /// writes 1 byte and keeps 1 bit. With 7 bits kept, a 12-bit code makes 19 bits, writes 2
        /// bytes and keeps 3. So bitCount stays below 8 between calls.
        /// </summary>
        private void WriteCode(int code)
        {
            bitBuffer = (bitBuffer << codeLength) | code;
            bitCount += codeLength;
            output.versionCache[output.activeTimer] = (byte)(bitBuffer >> bitCount - 8);
            output.activeTimer++;
            bitCount -= 8;
            if (bitCount >= 8)
            {
                output.versionCache[output.activeTimer] = (byte)(bitBuffer >> bitCount - 8);
                output.activeTimer++;
                bitCount -= 8;
            }
            bitsOut += codeLength;
        }

        /// <summary>
        /// Marks all 9001 keys empty, eight at a time. The unrolled loop runs 1125 times and clears
        /// indices 9000 down to 1; remaining ends at -7 and becomes 1 after adding 8, so the tail
        /// loop clears index 0.
        /// </summary>
        private void ClearHashTable()
        {
            int index = 9000;
            int remaining = HashSize - 8;
            do
            {
                remaining -= 8; hashTable[index - 7].key = -1; hashTable[index - 6].key = -1;
                hashTable[index - 5].key = -1; hashTable[index - 4].key = -1;
                hashTable[index - 3].key = -1; hashTable[index - 2].key = -1;
                hashTable[index - 1].key = -1; hashTable[index].key = -1;
                index -= 8;
            } while (remaining >= 0);
            remaining += 8;
            while (remaining > 0) { hashTable[index].key = -1; remaining--; index--; }
        }

        private void ReadCode(out short code, bool lsbFirst)
        {
            // When limited, fewer bits than one code width cause a return of the end code 257, so
            // truncated input ends decoding as if the data had an end code.
            if (limitToInput)
            {
                if (remainingBits < codeLength)
                {
                    code = 257;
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
                remainingBits -= codeLength;
            }
            else
            {
                if (lsbFirst)
                {
                    ReadCodeLsb(out code);
                }
                else
                {
                    ReadCodeMsb(out code);
                }
            }
        }

        /// <summary>
        /// New bytes enter at the bottom and the code is taken from the top of the valid bits. For
        /// example, at width 9 with 0 bits held, two bytes are read, code = (bitBuffer &gt;&gt; 7)
        /// &amp; 511, and 7 bits remain.
        /// </summary>
        private void ReadCodeMsb(out short code)
        {
            bitBuffer = ((bitBuffer << 8) | output.versionCache[output.activeTimer]);
            output.activeTimer++;
            bitCount += 8;
            if (bitCount < codeLength)
            {
                bitBuffer = (bitBuffer << 8) | output.versionCache[output.activeTimer];
                output.activeTimer++;
                bitCount += 8;
            }
            code = (short)((bitBuffer >> (bitCount - codeLength)) & codeMask);
            bitCount -= codeLength;
        }

        /// <summary>
        /// New bytes enter above the held bits and the code is taken from the bottom. For example,
        /// at width 9 with 0 bits held, two bytes give 16 bits, the low 9 bits form the code, and
        /// the buffer shifts right by 9, leaving 7 bits.
        /// </summary>
        private void ReadCodeLsb(out short code)
        {
            bitBuffer |= output.versionCache[output.activeTimer] << bitCount;
            output.activeTimer++;
            bitCount += 8;
            if (bitCount < codeLength)
            {
                bitBuffer |= output.versionCache[output.activeTimer] << bitCount;
                output.activeTimer++;
                bitCount += 8;
            }
            code = (short)(bitBuffer & codeMask);
            bitBuffer >>= codeLength;
            bitCount -= codeLength;
        }

        /// <summary>
        /// Has an empty body, so the calls to it in DeployStore leave all state as it was.
        /// </summary>
        private void SkipIncompleteString() { }
    }
}
