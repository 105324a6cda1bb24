/*
 * Streams data through a lazily created ActivityStream codec (QueueOptions) and implements a
 * variable-width code dictionary coder in the LZW style (OutlineSerializer), alongside two plain
 * state holders (Selection, ResourceSettings). QueueOptions feeds the codec in both directions.
 * ConnectDrive pulls bytes from the base stream into its work buffer and lets the codec fill the
 * caller's array. ShowBuilder pushes the caller's bytes through the codec and writes the output to
 * the base stream. EnableDirectory drains what is left, and ViewOutline ends and drops the codec.
 * OutlineSerializer decodes 9 to 12 bit codes from a WindowInvoker's byte array in either bit
 * order and encodes bytes into MSB-first codes, sharing bit-buffer fields between both directions.
 */
using System;
using System.IO;
using System.IO.Compression;
using MivaFen;

namespace MivaFen.Mono
{
    /// <summary>
    /// Wraps a base stream around one codec and one work buffer; the codec's field pairs
    /// nextWrapper/queryHandle/messageMap (output array, offset, space left) and
    /// rootPath/captionCollection/addressHeader (input array, offset, bytes left) are rewired on
    /// every call, so calls must not interleave.
    /// </summary>
    internal class QueueOptions
    {
        /// <summary>
        /// Created on first access through Codec; ViewOutline sets it back to null so the next
        /// access builds a fresh one.
        /// </summary>
        private ActivityStream codec;
        /// <summary>
        /// Set once a base-stream Read returns 0; after that, ConnectDrive stops refilling input.
        /// </summary>
        private bool endOfInput;
        private EditorScope flushMode;
        private DriveStack mode;
        private byte[] workBuffer;
        private Stream baseStream;
        /// <summary>
        /// Size of the lazily allocated work buffer that stages data between the codec and the base
        /// stream.
        /// </summary>
        private int bufferSize = 16384;
        private TextFileHelper level;
        private FileFactory strategy;
        /// <summary>
        /// Reading Codec here forces the codec to exist before any other call and marks its input
        /// as empty, so the first ConnectDrive refills from the stream.
        /// </summary>
        internal QueueOptions(Stream stream, DriveStack mode, TextFileHelper level)
        {
            flushMode = EditorScope.rootPath;
            baseStream = stream;
            this.mode = mode;
            this.level = level;
            Codec.addressHeader = 0;
        }
        /// <summary>
        /// Builds the codec on demand: the captionCollection mode calls ReduceReference(true); any
        /// other mode hands over strategy and level through colorSet and DeleteConfig before first
        /// use.
        /// </summary>
        private ActivityStream Codec
        {
            get
            {
                if (codec == null)
                {
                    codec = new ActivityStream();
                    if (mode == DriveStack.captionCollection)
                    {
                        codec.ReduceReference(true);
                    }
                    else
                    {
                        codec.colorSet = strategy;
                        codec.DeleteConfig(level, true);
                    }
                }
                return codec;
            }
        }
        /// <summary>
        /// Allocated once at bufferSize bytes and reused by every read, write and drain loop.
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
        /// <summary>
        /// Fills buffer[offset..offset+count) with codec output produced from bytes read off the
        /// base stream and returns how many bytes were written, which is count minus the output
        /// space the codec leaves unused.
        /// </summary>
        internal int ConnectDrive(byte[] buffer, int offset, int count)
        {
            if (count == 0)
            {
                return 0;
            }
            // In mode 0, a stream that has already hit its end yields 0 at once, before the
            // argument checks run.
            if (endOfInput && mode == 0)
            {
                return 0;
            }
            if (buffer == null)
            {
                throw new ArgumentNullException(ResourceList.FindBuilder(73027));
            }
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException(ResourceList.FindBuilder(506757));
            }
            if (offset < buffer.GetLowerBound(0))
            {
                throw new ArgumentOutOfRangeException(ResourceList.FindBuilder(84850));
            }
            // With offset 10, count 20 and a 25-byte array, 30 is greater than 25, so the call
            // throws.
            if (offset + count > buffer.GetLength(0))
            {
                throw new ArgumentOutOfRangeException(ResourceList.FindBuilder(506757));
            }
            int result = 0;
            // Output goes straight into the caller's array; input comes from the shared work
            // buffer, which keeps any unconsumed bytes and their offset from the previous call.
            codec.nextWrapper = buffer;
            codec.queryHandle = offset;
            codec.messageMap = count;
            codec.rootPath = WorkBuffer;
            do
            {
                // Refills only when the codec has used up all staged input, resetting the input
                // offset to 0 so the codec reads from the start of the fresh block.
                if (codec.addressHeader == 0 && !endOfInput)
                {
                    codec.captionCollection = 0;
                    codec.addressHeader = baseStream.Read(workBuffer, 0, workBuffer.Length);
                    if (codec.addressHeader == 0)
                    {
                        endOfInput = true;
                    }
                }
                // Mode 0 steps the codec with DisposeNetwork and other modes with PrintFile, both
                // at the current flushMode; 0 and 1 count as success.
                result = mode == 0 ? codec.DisposeNetwork(flushMode) : codec.PrintFile(flushMode);
                // At end of input, a -5 result ends the read with 0 bytes.
                if (endOfInput && result == -5)
                {
                    return 0;
                }
                // Any other failing result returns whatever output was already produced instead of
                // throwing.
                if (result != 0 && result != 1)
                {
                    return count - codec.messageMap;
                }
                // Stops when input has ended or the codec returned 1 and nothing was produced, so
                // the loop cannot spin without progress.
                if ((endOfInput || result == 1) && codec.messageMap == count)
                {
                    break;
                }
            }
            while (codec.messageMap > 0 && (!endOfInput && result == 0));
            // If the loop ended with space left and input exhausted in mode 0, one last
            // DisposeNetwork with EditorScope.nextWrapper gets the codec's remaining output.
            if (codec.messageMap > 0)
            {
                if (endOfInput && mode == 0)
                {
                    result = codec.DisposeNetwork(EditorScope.nextWrapper);
                    if (result != 0 && result != 1)
                    {
                        return 0;
                    }
                }
            }
            // For example, count 100 with 40 bytes of space left gives 60 bytes returned.
            result = count - codec.messageMap;
            return result;
        }
        /// <summary>
        /// Runs the caller's bytes through the codec, writing each produced block of the work
        /// buffer to the base stream, and returns the number of input bytes the codec did not
        /// consume.
        /// </summary>
        internal int ShowBuilder(byte[] buffer, int offset, int count)
        {
            if (count == 0)
            {
                return 0;
            }
            Codec.rootPath = buffer;
            codec.captionCollection = offset;
            codec.addressHeader = count;
            bool done = false;
            do
            {
                // Each pass restarts output at the beginning of the work buffer, so everything
                // produced in the previous pass must already have been written.
                codec.nextWrapper = WorkBuffer;
                codec.queryHandle = 0;
                codec.messageMap = workBuffer.Length;
                int result = mode == 0 ? codec.DisposeNetwork(flushMode) : codec.PrintFile(flushMode);
                if (result != 0 && result != 1)
                {
                    return 0;
                }
                // Writes exactly the produced bytes: with 16384 bytes of space and 1000 left,
                // 15384 bytes are written.
                baseStream.Write(workBuffer, 0, workBuffer.Length - codec.messageMap);
                // Stops once all input is consumed and the output block was not full, or when a
                // pass produced nothing; a full block means the codec may still hold output, so it
                // loops again.
                done = codec.addressHeader == 0 && codec.messageMap != 0 || workBuffer.Length - codec.messageMap == 0;
            }
            while (!done);
            return codec.addressHeader;
        }
        /// <summary>
        /// Drains the codec with the EditorScope.nextWrapper flush value until it produces no full
        /// block, writing every non-empty block to the base stream; returns quietly on a failing
        /// result or when no codec exists.
        /// </summary>
        internal void EnableDirectory()
        {
            if (codec == null)
            {
                return;
            }
            bool done = false;
            do
            {
                codec.nextWrapper = WorkBuffer;
                codec.queryHandle = 0;
                codec.messageMap = workBuffer.Length;
                int result = mode == 0 ? codec.DisposeNetwork(EditorScope.nextWrapper) : codec.PrintFile(EditorScope.nextWrapper);
                if (result != 1 && result != 0)
                {
                    return;
                }
                if (workBuffer.Length - codec.messageMap > 0)
                {
                    baseStream.Write(workBuffer, 0, workBuffer.Length - codec.messageMap);
                }
                done = codec.addressHeader == 0 && codec.messageMap != 0 || workBuffer.Length - codec.messageMap == 0;
            }
            while (!done);
        }
        /// <summary>
        /// Ends the codec with CleanIcon in mode 0 or UpdateNetwork otherwise, then releases it.
        /// </summary>
        internal void ViewOutline()
        {
            if (Codec == null)
            {
                return;
            }
            if (mode == 0)
            {
                codec.CleanIcon();
            }
            else
            {
                codec.UpdateNetwork();
            }
            // Setting the field to null makes the Codec property build a new codec on the next
            // access.
            codec = null;
        }
    }
    /// <summary>
    /// Plain holder for an int, a ushort and two bytes with no behaviour; ResourceSettings keeps an
    /// array of these.
    /// </summary>
    internal class Selection
    {
        internal Selection()
        {
        }
        private int prefix;
        private ushort length;
        private byte firstByte;
        private byte suffix;
        internal int DisposeDomain
        {
            get
            {
                return prefix;
            }
            set
            {
                prefix = value;
            }
        }
        internal ushort CheckTemplate
        {
            get
            {
                return length;
            }
            set
            {
                length = value;
            }
        }
        internal byte CloneView
        {
            get
            {
                return firstByte;
            }
            set
            {
                firstByte = value;
            }
        }
        internal byte NavigateImage
        {
            get
            {
                return suffix;
            }
            set
            {
                suffix = value;
            }
        }
    }
    /// <summary>
    /// Decodes and encodes 9 to 12 bit codes through a WindowInvoker. Decoding rebuilds strings
    /// from a prefix-chained table. Encoding finds (prefix, byte) pairs in an open-addressed hash
    /// table. Because codeBits, bitBuffer and bitCount are shared, a decode and an encode must not
    /// run at the same time on one instance.
    /// </summary>
    internal class OutlineSerializer
    {
        private const short MinCodeBits = 9;
        private const short MaxCodeBits = 12;
        /// <summary>
        /// Code 256 resets the dictionary, 257 ends the data, and 258 is the first code a new
        /// string can receive.
        /// </summary>
        private const short ClearCode = 256;
        private const short EndCode = 257;
        private const short FirstCode = 258;
        private const short MaxCode = 4095;
        private const short InitialMask = 511;
        /// <summary>
        /// Number of encoder hash slots; slot indices are reduced into 0..9000.
        /// </summary>
        private const int HashSize = 9001;
        private const int HashShift = 5;
        /// <summary>
        /// Decode table capacity, which bounds nextCode; the first 256 entries are the single-byte
        /// strings.
        /// </summary>
        private const int TableSize = 5119;
        /// <summary>
        /// Number of input bytes between compression-ratio checks in the encoder.
        /// </summary>
        private const int CheckInterval = 10000;
        /// <summary>
        /// While true, ReadCode counts the bits it consumes against bitsLeft and reports EndCode
        /// when too few remain.
        /// </summary>
        private bool limitInput = true;
        private short codeBits;
        private short maxCodeForBits;
        private short freeCode;
        private int bitBuffer;
        private int bitCount;
        private int codeMask;
        private int pendingLength;
        private long bitsLeft;
        private bool alternateStart;
        private int pendingCode;
        private int previousCode;
        private int nextCode;
        private int nextCodeLimit;
        private DecodeEntry[] decodeTable;
        private int currentPrefix;
        private int nextCheckpoint;
        private int lastRatio;
        private int bytesIn;
        private int bitsOut;
        /// <summary>
        /// Output position past which the encoder hands its buffer to WindowInvoker.CheckTemplate
        /// before writing the next code.
        /// </summary>
        private int flushThreshold;
        private HashEntry[] hashTable;
        private WindowInvoker buffer;
        /// <summary>
        /// The name argument is not stored.
        /// </summary>
        internal OutlineSerializer(WindowInvoker buffer, string name)
        {
            this.buffer = buffer;
        }
        /// <summary>
        /// Drops both tables and the alternate-start flag; the next StartDecoding or StartEncoding
        /// reallocates what it needs.
        /// </summary>
        internal bool OpenQueue()
        {
            decodeTable = null;
            alternateStart = false;
            hashTable = null;
            return true;
        }
        internal bool EditBitmap(short codeSize)
        {
            return StartDecoding(codeSize);
        }
        internal bool ClearMethod()
        {
            return StartEncoding();
        }
        internal bool DisableMenuItem()
        {
            return FinishEncoding();
        }
        internal void CopySymbol()
        {
            ReleaseTables();
        }
        /// <summary>
        /// Creates the table only when missing: entries 0 to 255 become one-byte strings ending
        /// their chain with prefix -1, and the clear and end codes are zeroed.
        /// </summary>
        private bool InitializeTable()
        {
            if (decodeTable == null)
            {
                decodeTable = new DecodeEntry[TableSize];
                for (int index = 255; index >= 0; index--)
                {
                    decodeTable[index].suffix = (byte)index;
                    decodeTable[index].firstByte = (byte)index;
                    decodeTable[index].length = 1;
                    decodeTable[index].prefix = -1;
                }
                Array.Clear(decodeTable, ClearCode, 2);
            }
            return true;
        }
        /// <summary>
        /// Resets all decoder state for a new block held in buffer.rootPath, whose readable length
        /// is buffer.lockHandle bytes.
        /// </summary>
        private bool StartDecoding(short codeSize)
        {
            if (decodeTable == null)
            {
                InitializeTable();
            }
            // When the first byte is 0 and the second has its low bit set, the table is rebuilt
            // once per run of such blocks and maxCodeForBits becomes 511; otherwise it is 510 and
            // the flag is cleared.
            if (buffer.rootPath[0] == 0 && ((int)buffer.rootPath[1] & 1) != 0)
            {
                if (!alternateStart)
                {
                    InitializeTable();
                    alternateStart = true;
                }
                maxCodeForBits = InitialMask;
            }
            else
            {
                maxCodeForBits = (short)(InitialMask - 1);
                alternateStart = false;
            }
            codeBits = MinCodeBits;
            bitCount = 0;
            bitBuffer = 0;
            pendingLength = 0;
            codeMask = InitialMask;
            // Bytes to bits: a 100-byte block gives 800 readable bits.
            bitsLeft = (long)buffer.lockHandle << 3;
            nextCode = FirstCode;
            Array.Clear(decodeTable, nextCode, TableSize - FirstCode);
            previousCode = -1;
            // With codeMask 511 this is 510, so the first widening happens after code 510 has been
            // assigned.
            nextCodeLimit = codeMask - 1;
            return true;
        }
        private bool DecodeMsbFirst(byte[] output, int offset, int count)
        {
            return Decode(output, offset, count, false, ResourceList.FindBuilder(506954));
        }
        private bool DecodeLsbFirst(byte[] output, int offset, int count)
        {
            return Decode(output, offset, count, true, ResourceList.FindBuilder(506973));
        }
        /// <summary>
        /// Writes up to count decoded bytes at offset and returns true when the request is filled
        /// or the data ends on EndCode. Strings are rebuilt from their last byte backwards by
        /// following prefix links, so output is written right to left within each string.
        /// </summary>
        private bool Decode(byte[] output, int offset, int count, bool lsbFirst, string errorMessage)
        {
            short code;
            // Resumes a string that did not fit in the previous call: pendingCode names the whole
            // string and pendingLength says how many of its leading bytes were already written.
            if (pendingLength != 0)
            {
                int entry = pendingCode;
                int length = decodeTable[entry].length - pendingLength;
                // Still too long: walking prefixes drops tail bytes until the chain ends at byte
                // pendingLength+count of the string, and those count bytes are written. For
                // example, a 10-byte string with 3 written and count 4 writes bytes 4 to 7 and
                // leaves pendingLength at 7.
                if (length > count)
                {
                    pendingLength += count;
                    do
                    {
                        entry = decodeTable[entry].prefix;
                        length--;
                    }
                    while (length > count && entry != -1);
                    if (lsbFirst || entry != -1)
                    {
                        int position = count;
                        do
                        {
                            position--;
                            output[offset + position] = decodeTable[entry].suffix;
                            entry = decodeTable[entry].prefix;
                            count--;
                        }
                        while (count != 0 && (lsbFirst || entry != -1));
                    }
                    return true;
                }
                // The rest fits: the remaining tail bytes are written backwards from the new
                // offset, and decoding then continues with fresh codes.
                offset += length;
                count -= length;
                int back = 0;
                do
                {
                    back--;
                    output[offset + back] = decodeTable[entry].suffix;
                    entry = decodeTable[entry].prefix;
                    length--;
                }
                while (length != 0 && (lsbFirst || entry != -1));
                pendingLength = 0;
            }
            // Decoding continues until the request is filled, an EndCode arrives, or the data runs
            // out (ReadCode then returns EndCode).
            code = 0;
            while (count > 0)
            {
                ReadCode(out code, lsbFirst);
                if (code == EndCode)
                {
                    break;
                }
                // A clear code resets the table and code width; repeated clear codes are skipped,
                // and the first code after them must be a single byte, which then becomes
                // previousCode.
                if (code == ClearCode)
                {
                    do
                    {
                        nextCode = FirstCode;
                        Array.Clear(decodeTable, nextCode, TableSize - FirstCode);
                        codeBits = MinCodeBits;
                        codeMask = InitialMask;
                        nextCodeLimit = codeMask - (!lsbFirst ? 1 : 0);
                        ReadCode(out code, lsbFirst);
                    }
                    while (code == ClearCode);
                    if (code == EndCode)
                    {
                        break;
                    }
                    // A string code right after a clear has no defined meaning, so decoding fails.
                    if (code > ClearCode)
                    {
                        return false;
                    }
                    output[offset] = (byte)code;
                    offset++;
                    count--;
                    previousCode = code;
                }
                else
                {
                    // Every non-clear code adds one table entry: the previous string plus the
                    // first byte of the current string.
                    int entry = code;
                    if (nextCode < 0 || nextCode >= TableSize)
                    {
                        return false;
                    }
                    decodeTable[nextCode].prefix = previousCode;
                    // previousCode starts at -1 after StartDecoding, so data whose first code is
                    // not a clear code fails here.
                    if (decodeTable[nextCode].prefix < 0 || decodeTable[nextCode].prefix >= TableSize)
                    {
                        return false;
                    }
                    decodeTable[nextCode].firstByte = decodeTable[decodeTable[nextCode].prefix].firstByte;
                    decodeTable[nextCode].length = (short)(decodeTable[decodeTable[nextCode].prefix].length + 1);
                    // When the code is the one being defined (entry equals nextCode), its first
                    // byte is taken from the previous string, because the new entry has no suffix
                    // yet.
                    decodeTable[nextCode].suffix = entry < nextCode ? decodeTable[entry].firstByte : decodeTable[nextCode].firstByte;
                    nextCode++;
                    // The width grows once the next code would pass the limit, capped at 12 bits.
                    // MSB order widens one code earlier (limit mask-1): at 9 bits it widens when
                    // nextCode reaches 511, while LSB order waits until 512.
                    if (nextCode > nextCodeLimit)
                    {
                        codeBits++;
                        if (codeBits > MaxCodeBits)
                        {
                            codeBits = MaxCodeBits;
                        }
                        codeMask = MaskForBits(codeBits);
                        nextCodeLimit = codeMask - (!lsbFirst ? 1 : 0);
                    }
                    previousCode = code;
                    // Codes below 256 are literal bytes; codes from 258 up are table strings; an
                    // entry with length 0 was never defined and fails the decode.
                    if (code >= ClearCode)
                    {
                        int start = offset;
                        if (decodeTable[entry].length == 0)
                        {
                            return false;
                        }
                        if (lsbFirst)
                        {
                            // LSB: when the string is longer than the space left, pendingCode and
                            // pendingLength record it and only its first count bytes are written,
                            // found by walking the prefix chain back.
                            if (decodeTable[entry].length > count)
                            {
                                pendingCode = code;
                                do
                                {
                                    entry = decodeTable[entry].prefix;
                                }
                                while (decodeTable[entry].length > count);
                                pendingLength = count;
                                int index = count;
                                do
                                {
                                    index--;
                                    output[offset + index] = decodeTable[entry].suffix;
                                    entry = decodeTable[entry].prefix;
                                    count--;
                                }
                                while (count != 0);
                                break;
                            }
                            // Advances offset past the whole string first, then fills it from its
                            // last byte back to start.
                            offset += decodeTable[entry].length;
                            count -= decodeTable[entry].length;
                            int end = offset;
                            do
                            {
                                end--;
                                output[end] = decodeTable[entry].suffix;
                                entry = decodeTable[entry].prefix;
                                if (entry == -1)
                                {
                                    break;
                                }
                            }
                            while (end > start);
                        }
                        else
                        {
                            // MSB: the same partial-write logic, but the walk also stops if the
                            // chain ends early; writing a partial string calls OnTruncated and
                            // ends this call.
                            if (decodeTable[entry].length > count)
                            {
                                pendingCode = code;
                                do
                                {
                                    entry = decodeTable[entry].prefix;
                                }
                                while (entry != -1 && decodeTable[entry].length > count);
                                if (entry == -1)
                                {
                                    break;
                                }
                                pendingLength = count;
                                int index = count;
                                do
                                {
                                    index--;
                                    output[offset + index] = decodeTable[entry].suffix;
                                    entry = decodeTable[entry].prefix;
                                    count--;
                                }
                                while (count != 0 && entry != -1);
                                if (entry == -1)
                                {
                                    break;
                                }
                                OnTruncated();
                                break;
                            }
                            // Writes the full string backwards; if the chain is still not
                            // exhausted once length bytes are written, the stored length is
                            // shorter than the chain and decoding stops via OnTruncated.
                            int length = decodeTable[entry].length;
                            int position = length;
                            do
                            {
                                position--;
                                int value = decodeTable[entry].suffix;
                                entry = decodeTable[entry].prefix;
                                output[offset + position] = (byte)value;
                            }
                            while (entry != -1 && position > 0);
                            if (entry != -1)
                            {
                                OnTruncated();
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
            // Output left unfilled counts as success only when decoding stopped on EndCode.
            if (count > 0)
            {
                if (code == EndCode)
                {
                    return true;
                }
                return false;
            }
            return true;
        }
        /// <summary>
        /// Allocates an empty-content hash table of 9001 slots; StartEncoding marks every slot free
        /// before use.
        /// </summary>
        internal bool FindToolbar()
        {
            hashTable = new HashEntry[HashSize];
            return true;
        }
        /// <summary>
        /// Resets the encoder to 9-bit codes, first free code 258, empty bit buffer and fresh ratio
        /// counters; currentPrefix -1 means no string is pending, so the next input emits a clear
        /// code first.
        /// </summary>
        private bool StartEncoding()
        {
            if (hashTable == null)
            {
                FindToolbar();
            }
            codeBits = MinCodeBits;
            maxCodeForBits = InitialMask;
            freeCode = FirstCode;
            bitCount = 0;
            bitBuffer = 0;
            nextCheckpoint = CheckInterval;
            lastRatio = 0;
            bytesIn = 0;
            bitsOut = 0;
            // Leaves five bytes of headroom below buffer.captionCollection; a single WriteCode
            // adds at most two bytes.
            flushThreshold = buffer.captionCollection - 1 - 4;
            ClearHashTable();
            currentPrefix = -1;
            return true;
        }
        /// <summary>
        /// Flushes any buffered output, writes the pending string and EndCode, pads the last
        /// partial byte and sets buffer.lockHandle to the number of bytes left in the buffer.
        /// </summary>
        private bool FinishEncoding()
        {
            if (buffer.addressHeader > 0)
            {
                buffer.lockHandle = buffer.addressHeader;
                buffer.CheckTemplate();
                buffer.addressHeader = 0;
            }
            if (currentPrefix != -1)
            {
                WriteCode(currentPrefix);
                currentPrefix = -1;
            }
            WriteCode(EndCode);
            if (bitCount > 0)
            {
                // Left-aligns the leftover bits: 3 pending bits are shifted up by 5 so they fill
                // the byte's high end.
                buffer.rootPath[buffer.addressHeader] = (byte)(bitBuffer << (8 - bitCount));
                buffer.addressHeader++;
            }
            buffer.lockHandle = buffer.addressHeader;
            return true;
        }
        /// <summary>
        /// Encodes count bytes from input, extending the current string while (prefix, byte) is
        /// known and emitting the prefix code when it is not; the last string stays pending in
        /// currentPrefix until the next call or FinishEncoding.
        /// </summary>
        internal bool DetachReference(byte[] input, int offset, int count)
        {
            // The first byte of a run emits ClearCode and becomes the current string without a
            // table lookup.
            if (currentPrefix == -1 && count > 0)
            {
                WriteCode(ClearCode);
                currentPrefix = input[offset];
                offset++;
                count--;
                bytesIn++;
            }
            while (count > 0)
            {
                int value = input[offset];
                offset++;
                count--;
                bytesIn++;
                // Because prefixes stay below 4096, shifting the byte by 12 makes each (prefix,
                // byte) pair a distinct key.
                int key = (value << MaxCodeBits) + currentPrefix;
                // For byte 65 and prefix 66, slot = 2080 ^ 66 = 2146; values of 9001 or more are
                // reduced by one subtraction.
                int slot = (value << HashShift) ^ currentPrefix;
                if (slot >= HashSize)
                {
                    slot -= HashSize;
                }
                if (hashTable[slot].key == key)
                {
                    currentPrefix = hashTable[slot].code;
                }
                else
                {
                    bool found = false;
                    if (hashTable[slot].key >= 0)
                    {
                        // Collisions probe backwards by HashSize - slot with wraparound (step 1
                        // from slot 0) until a match or a free slot with key -1.
                        int step = HashSize - slot;
                        if (slot == 0)
                        {
                            step = 1;
                        }
                        do
                        {
                            slot -= step;
                            if (slot < 0)
                            {
                                slot += HashSize;
                            }
                            if (hashTable[slot].key == key)
                            {
                                currentPrefix = hashTable[slot].code;
                                found = true;
                                break;
                            }
                        }
                        while (hashTable[slot].key >= 0);
                    }
                    // A new pair: the prefix code is written, the byte starts the next string and
                    // the pair is stored in the last slot probed, which is free.
                    if (!found)
                    {
                        if (buffer.addressHeader > flushThreshold)
                        {
                            buffer.lockHandle = buffer.addressHeader;
                            buffer.CheckTemplate();
                            buffer.addressHeader = 0;
                        }
                        WriteCode(currentPrefix);
                        currentPrefix = value;
                        hashTable[slot].code = freeCode;
                        freeCode++;
                        hashTable[slot].key = key;
                        // When free codes reach 4094, the table is reset and ClearCode is written
                        // at the current width before the width returns to 9 bits.
                        if (freeCode == MaxCode - 1)
                        {
                            ClearHashTable();
                            lastRatio = 0;
                            bytesIn = 0;
                            bitsOut = 0;
                            freeCode = FirstCode;
                            WriteCode(ClearCode);
                            codeBits = MinCodeBits;
                            maxCodeForBits = InitialMask;
                        }
                        else if (freeCode > maxCodeForBits)
                        {
                            // Widens the code once freeCode passes the current maximum: at 9 bits,
                            // assigning code 511 moves freeCode to 512 and the width to 10.
                            codeBits++;
                            maxCodeForBits = (short)MaskForBits(codeBits);
                        }
                        else if (bytesIn >= nextCheckpoint)
                        {
                            // Every 10000 input bytes (checked only when no reset or widening
                            // happened), the ratio of input bytes to output bits, scaled by 256,
                            // is compared with the last value; no improvement resets the
                            // dictionary.
                            nextCheckpoint = bytesIn + CheckInterval;
                            int ratio;
                            // Above 8388607 bytes, bytesIn << 8 could overflow an int, so bitsOut
                            // is scaled down instead; a zero result counts as an unbeatable ratio.
                            if (bytesIn > 8388607)
                            {
                                ratio = bitsOut >> 8;
                                ratio = ratio == 0 ? int.MaxValue : bytesIn / ratio;
                            }
                            else
                            {
                                // For example, 10000 bytes in and 40000 bits out give 2560000 /
                                // 40000 = 64.
                                ratio = (bytesIn << 8) / bitsOut;
                            }
                            if (ratio <= lastRatio)
                            {
                                ClearHashTable();
                                lastRatio = 0;
                                bytesIn = 0;
                                bitsOut = 0;
                                freeCode = FirstCode;
                                WriteCode(ClearCode);
                                codeBits = MinCodeBits;
                                maxCodeForBits = InitialMask;
                            }
                            else
                            {
                                lastRatio = ratio;
                            }
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Drops both tables; a later StartDecoding or StartEncoding allocates them again.
        /// </summary>
        private void ReleaseTables()
        {
            decodeTable = null;
            hashTable = null;
        }
        /// <summary>
        /// For 10 bits this gives 1023.
        /// </summary>
        private static int MaskForBits(int bits)
        {
            return (1 << bits) - 1;
        }
        /// <summary>
        /// Packs a code MSB-first: with fewer than 8 bits buffered and codes of 9 to 12 bits, each
        /// call writes one or two bytes. For example, starting from 0 bits, a 9-bit code writes its
        /// top 8 bits and keeps 1.
        /// </summary>
        private void WriteCode(int code)
        {
            // Only the low bitCount bits of bitBuffer matter; higher bits left over from earlier
            // codes are cut off by the byte casts.
            bitBuffer = (int)((long)bitBuffer << codeBits) | code;
            bitCount += codeBits;
            buffer.rootPath[buffer.addressHeader] = (byte)(bitBuffer >> (bitCount - 8));
            buffer.addressHeader++;
            bitCount -= 8;
            if (bitCount >= 8)
            {
                buffer.rootPath[buffer.addressHeader] = (byte)(bitBuffer >> (bitCount - 8));
                buffer.addressHeader++;
                bitCount -= 8;
            }
            // Counts output bits for the encoder's ratio check.
            bitsOut += codeBits;
        }
        /// <summary>
        /// Marks all 9001 slots free in unrolled groups of eight from the top. Starting with index
        /// 9000 and remaining 8993, 1125 passes clear slots 9000 down to 1, and the tail loop
        /// clears slot 0.
        /// </summary>
        private void ClearHashTable()
        {
            int index = HashSize - 1;
            int remaining = index - 7;
            do
            {
                remaining -= 8;
                hashTable[index - 7].key = -1;
                hashTable[index - 6].key = -1;
                hashTable[index - 5].key = -1;
                hashTable[index - 4].key = -1;
                hashTable[index - 3].key = -1;
                hashTable[index - 2].key = -1;
                hashTable[index - 1].key = -1;
                hashTable[index].key = -1;
                index -= 8;
            }
            while (remaining >= 0);
            remaining += 8;
            while (remaining > 0)
            {
                hashTable[index].key = -1;
                remaining--;
                index--;
            }
        }
        /// <summary>
        /// Reads one code in the requested bit order, returning EndCode instead of reading past the
        /// block while limitInput is set.
        /// </summary>
        private void ReadCode(out short code, bool lsbFirst)
        {
            if (limitInput)
            {
                if (bitsLeft < codeBits)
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
                bitsLeft -= codeBits;
                return;
            }
            if (lsbFirst)
            {
                ReadCodeLsb(out code);
                return;
            }
            ReadCodeMsb(out code);
        }
        /// <summary>
        /// Appends input bytes below the buffered bits, one per call or two when one is not enough
        /// for the width, and takes the code from the top; fewer than 8 bits stay buffered
        /// afterwards.
        /// </summary>
        private void ReadCodeMsb(out short code)
        {
            bitBuffer = (int)((long)bitBuffer << 8) | buffer.rootPath[buffer.addressHeader];
            buffer.addressHeader++;
            bitCount += 8;
            if (bitCount < codeBits)
            {
                bitBuffer = (int)((long)bitBuffer << 8) | buffer.rootPath[buffer.addressHeader];
                buffer.addressHeader++;
                bitCount += 8;
            }
            // With 16 bits buffered and a 9-bit width, the code is bits 15 to 7 and 7 bits remain.
            code = (short)((bitBuffer >> bitCount - codeBits) & codeMask);
            bitCount -= codeBits;
        }
        /// <summary>
        /// LSB order: each byte is placed above the bits already buffered, the code is taken from
        /// the low end, and those bits are shifted out.
        /// </summary>
        private void ReadCodeLsb(out short code)
        {
            bitBuffer |= (int)buffer.rootPath[buffer.addressHeader] << bitCount;
            buffer.addressHeader++;
            bitCount += 8;
            if (bitCount < codeBits)
            {
                bitBuffer |= (int)buffer.rootPath[buffer.addressHeader] << bitCount;
                buffer.addressHeader++;
                bitCount += 8;
            }
            code = (short)(bitBuffer & codeMask);
            bitBuffer >>= codeBits;
            bitCount -= codeBits;
        }
        /// <summary>
        /// Called when an MSB string cannot be fully written; it does nothing.
        /// </summary>
        private void OnTruncated()
        {
        }
        /// <summary>
        /// One decoded string: its last byte, its first byte, its length and the code of the string
        /// without its last byte (-1 for single bytes).
        /// </summary>
        private struct DecodeEntry
        {
            internal int prefix;
            internal short length;
            internal byte suffix;
            internal byte firstByte;
        }
        /// <summary>
        /// A stored (prefix, byte) pair and its assigned code; key -1 marks a free slot.
        /// </summary>
        private struct HashEntry
        {
            internal int key;
            internal short code;
        }
    }
    /// <summary>
    /// Plain state holder exposing a flag, several ints, an array of Selection entries and a byte
    /// array with an index, all through properties.
    /// </summary>
    internal class ResourceSettings
    {
        private bool finished;
        private int codeLength;
        private int nextCode;
        private int previousCode;
        private int bitBuffer;
        private int bitCount;
        private Selection[] entries;
        private byte[] stack;
        private int stackTop;
        private int firstByte;
        internal ResourceSettings()
        {
            // All 8192 entries are created up front, so the array returned by ReduceReference
            // never holds null.
            entries = new Selection[8192];
            for (int index = 0; index < entries.Length; ++index)
            {
                entries[index] = new Selection();
            }
            // 4097-byte array returned by PrintFile; UpdateNetwork holds an index into it.
            stack = new byte[4097];
        }
        internal bool ReplacePane
        {
            get
            {
                return finished;
            }
            set
            {
                finished = value;
            }
        }
        internal int ConnectDrive
        {
            get
            {
                return codeLength;
            }
            set
            {
                codeLength = value;
            }
        }
        internal int ShowBuilder
        {
            get
            {
                return nextCode;
            }
            set
            {
                nextCode = value;
            }
        }
        internal int EnableDirectory
        {
            get
            {
                return previousCode;
            }
            set
            {
                previousCode = value;
            }
        }
        internal int ViewOutline
        {
            get
            {
                return bitBuffer;
            }
            set
            {
                bitBuffer = value;
            }
        }
        internal int DeleteActivator
        {
            get
            {
                return bitCount;
            }
            set
            {
                bitCount = value;
            }
        }
        internal Selection[] ReduceReference
        {
            get
            {
                return entries;
            }
        }
        internal byte[] PrintFile
        {
            get
            {
                return stack;
            }
        }
        internal int UpdateNetwork
        {
            get
            {
                return stackTop;
            }
            set
            {
                stackTop = value;
            }
        }
        internal int InsertTeltanex
        {
            get
            {
                return firstByte;
            }
            set
            {
                firstByte = value;
            }
        }
    }
}
