/*
 * Provides three stream codecs. ZlibBaseStream moves bytes between a wrapped stream and a
 * ZlibCodec through a 16K working buffer. Jbig2Decoder turns a whole JBIG2 segment stream, plus
 * optional shared globals, into inverted page bitmap bytes. LzwCodec encodes and decodes
 * variable-width LZW codes of 9 to 12 bits, doing all its I/O through one LzwDataBuffer: decoding
 * reads codes from its Data array at Position, limited to Count bytes, while encoding packs codes
 * into Data and flushes them to the buffer's stream. Decoding needs the buffer filled before
 * PreDecode; encoding runs PreEncode, any number of Encode calls, then PostEncode.
 */
using System;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core;

namespace MivaFen.NetCore
{
    /// <summary>
    /// Adapts a Stream to a ZlibCodec. Read pulls bytes from the base stream through the codec into
    /// the caller's array. Write pushes the caller's bytes through the codec into the base stream.
    /// Finish and End close out the codec.
    /// </summary>
    internal class ZlibBaseStream
    {
        ZlibCodec codec;
        /// <summary>
        /// Set once the base stream's Read returns 0; after that Read no longer refills the working
        /// buffer.
        /// </summary>
        bool eof = false;
        FlushType flushMode;
        CompressionMode mode;

        CompressionLevel level;
        byte[] workingBuffer;

        Stream baseStream;
        CompressionStrategy strategy;

        /// <summary>
        /// Size of the working buffer: the chunk read from the base stream in Read and the output
        /// chunk produced per pass in Write and Finish.
        /// </summary>
        int bufferSize = 16384; // 16K

        internal ZlibBaseStream(Stream stream, CompressionMode mode, CompressionLevel level)
        {
            this.flushMode = FlushType.None;
            this.baseStream = stream;
            this.mode = mode;
            this.level = level;
            // Reading Codec here creates and initializes the codec for the chosen direction, which
            // Read relies on because it uses the codec field directly.
            this.Codec.AvailableBytesIn = 0;
        }

        /// <summary>
        /// Creates the codec on first use: mode Decompress initializes inflate, and any other mode
        /// sets the strategy and initializes deflate at the stored level. End clears the field, so
        /// the next access builds a fresh codec.
        /// </summary>
        ZlibCodec Codec
        {
            get
            {
                if (this.codec == null)
                {
                    this.codec = new ZlibCodec();
                    if (this.mode == CompressionMode.Decompress)
                    {
                        int unused = this.codec.InitializeInflate(true);
                    }
                    else
                    {
                        this.codec.Strategy = this.strategy;
                        this.codec.InitializeDeflate(this.level, true);
                    }
                }
                return this.codec;
            }
        }

        byte[] WorkingBuffer
        {
            get
            {
                if (this.workingBuffer == null)
                {
                    this.workingBuffer = new byte[bufferSize];
                }

                return this.workingBuffer;
            }
        }

        /// <summary>
        /// Fills buffer[offset..offset+count) with codec output, refilling the working buffer from
        /// the base stream whenever the codec has consumed it. Returns the number of bytes
        /// produced, count minus the unused output space; 0 stands for no output, end of data or a
        /// codec error alike.
        /// </summary>
        internal int Read(byte[] buffer, int offset, int count)
        {
            if (count == 0)
            {
                return 0;
            }
            // Once input is exhausted in mode 0, the mode that drives Deflate below, further reads
            // return 0.
            if (this.eof && this.mode == 0)
            {
                return 0;
            }

            if (buffer == null)
            {
                throw new ArgumentNullException("buffer");
            }
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count");
            }
            if (offset < buffer.GetLowerBound(0))
            {
                throw new ArgumentOutOfRangeException("offset");
            }
            if (offset + count > buffer.GetLength(0))
            {
                throw new ArgumentOutOfRangeException("count");
            }

            int result = 0;
            // Output goes straight into the caller's array, while input is always taken from the
            // working buffer.
            this.codec.OutputBuffer = buffer;
            this.codec.NextOut = offset;
            this.codec.AvailableBytesOut = count;

            this.codec.InputBuffer = WorkingBuffer;

            do
            {
                // input buffer data get exhausted, Reads more data from input stream
                if (this.codec.AvailableBytesIn == 0 && !this.eof)
                {
                    this.codec.NextIn = 0;

                    // Refill from the start of the working buffer; a 0-byte read marks end of
                    // input.
                    this.codec.AvailableBytesIn = baseStream.Read(workingBuffer, 0, workingBuffer.Length);

                    if (this.codec.AvailableBytesIn == 0)
                    {
                        this.eof = true;
                    }
                }

                // Mode 0 deflates, any other mode inflates, using the stored flush mode, which the
                // constructor sets to None.
                result = this.mode == 0 ? this.codec.Deflate(this.flushMode) : this.codec.Inflate(this.flushMode);

                // After end of input, a -5 result makes Read return 0 at once.
                if (this.eof && result == -5)
                {
                    return 0;
                }

                // Any other result besides 0 or 1 also ends the read with 0.
                if (result != 0 && result != 1)
                {
                    return 0;
                }

                // Stop when nothing has been produced during this call and either input is
                // exhausted or the codec returned 1.
                if ((this.eof || result == 1) && this.codec.AvailableBytesOut == count)
                { // end of data
                    break;
                }

            } while (this.codec.AvailableBytesOut > 0 && (!this.eof && result == 0));

            // The loop ends when the output is full, input is exhausted or the codec returns 1. If
            // space remains after exhaustion in mode 0, a Finish deflate puts the codec's
            // remaining output into that space.
            if (this.codec.AvailableBytesOut > 0)
            {
                if (this.eof && this.mode == 0)
                {
                    result = this.codec.Deflate(FlushType.Finish);
                    if (result != 0 && result != 1)
                    {
                        return 0;
                    }
                }
            }

            // Example: count 100 with 40 bytes of output space left gives 60.
            result = count - this.codec.AvailableBytesOut;

            return result;
        }

        /// <summary>
        /// Feeds buffer[offset..offset+count) to the codec and writes each produced chunk of the
        /// working buffer to the base stream. Returns the codec's unconsumed input count, normally
        /// 0; a codec error also returns 0, so the value alone does not show failure.
        /// </summary>
        internal int Write(byte[] buffer, int offset, int count)
        {
            if (count == 0)
            {
                return 0;
            }

            // Going through the Codec property creates a new codec if End dropped the old one.
            this.Codec.InputBuffer = buffer;
            this.codec.NextIn = offset;
            this.codec.AvailableBytesIn = count;

            bool hasFullyEncoded = false;

            do
            {
                this.codec.OutputBuffer = WorkingBuffer;
                this.codec.NextOut = 0;
                this.codec.AvailableBytesOut = workingBuffer.Length;

                int result = this.mode == 0
                                       ? this.codec.Deflate(this.flushMode)
                                       : this.codec.Inflate(this.flushMode);

                if (result != 0 && result != 1)
                {
                    return 0;
                }

                // Only the filled part of the working buffer, its length minus the unused output
                // space, is written.
                baseStream.Write(workingBuffer, 0, workingBuffer.Length - this.codec.AvailableBytesOut);

                // Done when all input is consumed and the last pass left output space, or when a
                // pass produced no bytes. A pass that fills the whole 16K buffer repeats, since
                // the codec may hold more output.
                hasFullyEncoded = (this.codec.AvailableBytesIn == 0 && this.codec.AvailableBytesOut != 0) || (workingBuffer.Length - this.codec.AvailableBytesOut == 0);

            } while (!hasFullyEncoded);

            return this.codec.AvailableBytesIn;
        }

        /// <summary>
        /// Drains the codec with FlushType.Finish, writing each non-empty output chunk, with the
        /// same stop rule as Write. Does nothing if no codec exists; a codec error stops it without
        /// reporting.
        /// </summary>
        internal void Finish()
        {
            if (this.codec == null)
            {
                return;
            }

            bool hasFullyEncoded = false;

            do
            {
                this.codec.OutputBuffer = WorkingBuffer;
                this.codec.NextOut = 0;
                this.codec.AvailableBytesOut = workingBuffer.Length;

                int result = this.mode == 0 ? this.codec.Deflate(FlushType.Finish) : this.codec.Inflate(FlushType.Finish);

                if (result != 1 && result != 0)
                {
                    return;
                }

                if (workingBuffer.Length - this.codec.AvailableBytesOut > 0)
                {
                    baseStream.Write(workingBuffer, 0, workingBuffer.Length - this.codec.AvailableBytesOut);
                }

                hasFullyEncoded = (this.codec.AvailableBytesIn == 0 && this.codec.AvailableBytesOut != 0) || (workingBuffer.Length - this.codec.AvailableBytesOut == 0);

            } while (!hasFullyEncoded);
        }

        /// <summary>
        /// Releases the codec's deflate or inflate state, chosen by the same mode 0 test as Read
        /// and Write, and drops the codec so a later access creates a new one.
        /// </summary>
        internal void End()
        {
            if (this.Codec == null)
            {
                return;
            }

            if (this.mode == 0)
            {
                this.codec.EndDeflate();
            }
            else
            {
                int unused = this.codec.EndInflate();
            }

            this.codec = null;
        }
    }

    /// <summary>
    /// Decodes embedded JBIG2 data. Shared segments from the JBIG2Globals stream in the decode
    /// parameters are parsed once into a context that each Decode call passes as the globals of its
    /// own page context.
    /// </summary>
    internal class Jbig2Decoder
    {
        Jbig2Context globalsContext;
        internal Jbig2Decoder(PdfCosDictionary decodeParams)
        {
            if (decodeParams != null)
            {
                PdfCosStream globals = decodeParams[PdfNames.JBIG2Globals] as PdfCosStream;
                if (globals != null)
                {
                    byte[] data = (globals.DecodedStream as PdfBlockStream).ToArray();
                    // Globals get their own context with no parent; the field stays null when the
                    // parameters or the globals stream are absent.
                    this.globalsContext = Jbig2Parser.CreateContext(Jbig2Options.Embedded, null);
                    Jbig2Parser.DataIn(this.globalsContext, data);
                }
            }
        }

        /// <summary>
        /// Decodes into a new in-memory block stream and returns it rewound to position 0.
        /// </summary>
        internal PdfBlockStream Decode(Stream encodedStream)
        {
            PdfBlockStream encodedData = new PdfBlockStream();
            this.Decode(encodedStream, encodedData);
            return encodedData;
        }

        /// <summary>
        /// Reads the entire encoded stream into one array sized by its Length, so the stream must
        /// report a length, then feeds it to a fresh context linked to the globals. After the page
        /// is completed and taken out, every bitmap byte is inverted before being written, and
        /// decodedStream is rewound for the caller.
        /// </summary>
        internal void Decode(Stream encodedStream, PdfStream decodedStream)
        {
            byte[] buffer = new byte[encodedStream.Length];
            // A single Read call fills the array; if it returns fewer bytes, the tail stays zero.
            encodedStream.Read(buffer, 0, buffer.Length);

            Jbig2Context jbig2Coder = Jbig2Parser.CreateContext(Jbig2Options.Embedded, this.globalsContext);
            Jbig2Parser.DataIn(jbig2Coder, buffer);
            Jbig2Page.CompletePage(jbig2Coder);
            Jbig2Image image = Jbig2Page.PageOut(jbig2Coder);

            // XOR with 0xFF flips every bit, so 0x0F becomes 0xF0 and each pixel's 0/1 value is
            // reversed.
            for (int i = 0; i < image.Data.Length; i++)
            {
                image.Data[i] = (byte)(image.Data[i] ^ 0xFF);
            }

            decodedStream.Write(image.Data, 0, image.Data.Length);
            decodedStream.Position = 0;
        }
    }

    /// <summary>
    /// Holds one LZW string as a prefix link plus its length and its first and last bytes; all four
    /// are plain get/set properties with no checks.
    /// </summary>
    internal class LzwTableEntry
    {
        int prefix;
        ushort length;
        byte lastByte;
        byte firstByte;

        internal LzwTableEntry() { }

        internal int Prefix
        {
            get
            {
                return this.prefix;
            }
            set
            {
                this.prefix = value;
            }

        }

        internal ushort Length
        {
            get
            {
                return this.length;
            }
            set
            {
                this.length = value;
            }
        }

        internal byte LastByte
        {
            get
            {
                return this.lastByte;
            }
            set
            {
                this.lastByte = value;
            }
        }

        internal byte FirstByte
        {
            get
            {
                return this.firstByte;
            }
            set
            {
                this.firstByte = value;
            }
        }

    }

    /// <summary>
    /// Byte window shared between LzwCodec and a stream: the codec reads or writes Data at
    /// Position, Count marks how many bytes are valid or ready, and Flush hands the first Count
    /// bytes to the stream.
    /// </summary>
    internal class LzwDataBuffer
    {
        internal byte[] Data;

        /// <summary>
        /// Capacity of Data, fixed at 64K; the encoder derives its flush threshold from it.
        /// </summary>
        internal int Size;

        /// <summary>
        /// Position is the codec's cursor in Data; Count is the number of valid bytes, set by the
        /// caller before decoding and by the encoder before each Flush.
        /// </summary>
        internal int Position;
        internal int Count;

        private Stream stream;
        internal LzwDataBuffer(Stream stream)
        {
            this.stream = stream;
            this.Size = 1024 * 64; // 64K
            this.Data = new byte[this.Size];
            this.Position = 0;
            this.Count = 0;
        }

        /// <summary>
        /// Writes Count bytes and resets both Count and Position to 0; with Count 0 it writes
        /// nothing. Always returns true.
        /// </summary>
        internal bool Flush()
        {
            if (this.Count > 0)
            {
                this.stream.Write(Data, 0, this.Count);
                this.Count = 0;
                this.Position = 0;
            }

            return true;
        }
    }

    /// <summary>
    /// LZW codec with code 256 as Clear, 257 as EOD and new strings numbered from 258. Decoding
    /// rebuilds strings as prefix chains in dictionary; encoding finds (prefix code, byte) pairs in
    /// an open-addressed hash table. Code width starts at 9 bits and grows to at most 12.
    /// </summary>
    internal class LzwCodec
    {
        /// <summary>
        /// Codes start 9 bits wide and are capped at 12 bits, so every code stays below 4096.
        /// </summary>
        const short InitialCodeBits = 9;
        const short MaxLZWBits = 12;
        const short ClearCode = 256;
        const short EODCode = 257;
        const short FirstCode = 258;
        const short MaxDictionaryCode = 4095;
        /// <summary>
        /// Largest 9-bit code, 2^9 - 1.
        /// </summary>
        const short InitialMaxCode = 511;
        const int HashTableSize = 9001;
        /// <summary>
        /// Dictionary capacity; decoding rejects any new entry index at or beyond it.
        /// </summary>
        const int MaxDictionaryItems = 5119;
        /// <summary>
        /// The encoder checks its compression ratio after every 10000 input bytes.
        /// </summary>
        const int CheckInterval = 10000;

        short codeBits;
        short encoderMaxCode;
        short nextCode;

        /// <summary>
        /// Bit reservoir used by both encoder and decoder; bitCount is how many of its bits are
        /// still pending.
        /// </summary>
        int bitBuffer;
        int bitCount;
        int codeMask;
        /// <summary>
        /// Decoder carry-over: how many bytes of the string for pendingCode were already emitted
        /// when the output buffer filled.
        /// </summary>
        int pendingLength;
        /// <summary>
        /// Bits of input the decoder may still consume; ReadCode reports EOD once fewer than a
        /// code's width remain.
        /// </summary>
        long remainingBits;
        bool headerFlagSet;
        int pendingCode;
        int previousCode;
        /// <summary>
        /// Next dictionary slot the decoder fills; entryLimit is the slot past which the code width
        /// grows.
        /// </summary>
        int nextEntry;
        int entryLimit;
        DictionaryEntry[] dictionary;

        /// <summary>
        /// Encoder state: prefixCode is the code of the string matched so far, -1 before any input;
        /// bytesIn and bitsOut count input bytes and output bits since the last reset, for the
        /// ratio check.
        /// </summary>
        int prefixCode;
        int nextCheck;
        int lastRatio;
        int bytesIn;
        int bitsOut;
        /// <summary>
        /// Position in dataBuffer past which the encoder flushes before writing more codes.
        /// </summary>
        int flushLimit;
        HashEntry[] hashTable;

        LzwDataBuffer dataBuffer;
        /// <summary>
        /// Set here and never changed, so ReadCode always enforces remainingBits.
        /// </summary>
        bool limitInput = true;

        internal LzwCodec(LzwDataBuffer tempStream, string fileName)
        {
            this.dataBuffer = tempStream;
        }

        /// <summary>
        /// Drops both tables and the header flag, so the next PreDecode or PreEncode allocates them
        /// again.
        /// </summary>
        internal bool Reset()
        {
            this.dictionary = null;
            this.headerFlagSet = false;
            this.hashTable = null;
            return true;
        }

        /// <summary>
        /// Must run after dataBuffer holds the encoded bytes and Count is set, since it inspects
        /// the first two bytes and sizes remainingBits from Count.
        /// </summary>
        internal bool PreDecode(short bits)
        {
            return InitializeDecoder(bits);
        }

        internal bool PreEncode()
        {
            return InitializeEncoder();
        }

        /// <summary>
        /// Writes the pending code, EOD and padding, then flushes; call once after the last Encode.
        /// </summary>
        internal bool PostEncode()
        {
            return FinishEncoding();
        }

        internal void Cleanup()
        {
            this.ReleaseTables();
        }

        /// <summary>
        /// Allocates the dictionary once and seeds codes 0-255 as one-byte strings with prefix -1,
        /// length 1 and first and last equal to the code. Entries 256 and 257 are zeroed, so they
        /// have length 0 and are never valid strings.
        /// </summary>
        bool InitializeDictionary()
        {

            if (this.dictionary == null)
            {
                this.dictionary = new DictionaryEntry[MaxDictionaryItems];
                int i = 255; // symbol
                int current;
                // The loop sets entry i, then stops after the pass in which i was 0, covering 255
                // down to 0.
                do
                {
                    this.dictionary[i].last = (byte)i;
                    this.dictionary[i].first = (byte)i;

                    this.dictionary[i].length = 1;
                    this.dictionary[i].prefix = -1;
                } while ((current = i--) != 0);

                Array.Clear(this.dictionary, ClearCode, EODCode - ClearCode + 1);
            }

            return true;
        }

        /// <summary>
        /// Resets decoder state for a new buffer: 9-bit width, mask 511, an empty bit reservoir and
        /// the dictionary cleared from 258 upward.
        /// </summary>
        bool InitializeDecoder(short bits)
        {
            if (this.dictionary == null)
            {
                bool unused = InitializeDictionary();
            }
            // A first byte of 0 with the low bit of the second byte set sets headerFlagSet and
            // encoderMaxCode 511; any other start sets 510 and clears the flag. These tests read
            // Data directly, whatever Count is.
            if (dataBuffer.Data[0] == 0 && (dataBuffer.Data[1] & 0x1) != 0)
            {
                if (!this.headerFlagSet)
                {
                    bool unused = InitializeDictionary();
                    this.headerFlagSet = true;
                }
                this.encoderMaxCode = InitialMaxCode;
            }
            else
            {
                this.encoderMaxCode = InitialMaxCode - 1;
                this.headerFlagSet = false;
            }
            this.codeBits = InitialCodeBits;

            this.bitCount = 0;
            this.bitBuffer = 0;
            this.pendingLength = 0;
            this.codeMask = InitialMaxCode;

            // Eight bits per byte: a Count of 100 allows 800 bits.
            this.remainingBits = (long)dataBuffer.Count << 3;

            this.nextEntry = FirstCode;
            Array.Clear(this.dictionary, this.nextEntry, MaxDictionaryItems - FirstCode);

            // -1 means no previous code, so a first code other than Clear fails the prefix range
            // check in DecodeCodes.
            this.previousCode = -1;

            // 510 here, so the width grows one code before the 9-bit mask is used up.
            this.entryLimit = this.codeMask - 1;

            return true;
        }

        bool Decode(byte[] inBuf, int index, int bufLen)
        {
            return DecodeCodes(inBuf, index, bufLen, false, "LZWDecode");
        }

        bool DecodeCompatible(byte[] inBuf, int index, int bufLen)
        {
            return DecodeCodes(inBuf, index, bufLen, true, "LZWDecodeCompat");
        }

        /// <summary>
        /// Fills inBuf[index..index+bufLen) with decoded bytes. It first finishes a string left
        /// incomplete by the last call, then reads codes until EOD, a format error or a full
        /// buffer. Each entry holds a string's last byte and its prefix code, so strings are
        /// written right to left by walking prefixes. isTiff selects low-to-high bit order and
        /// width growth at the full mask; otherwise bits run high-to-low and width grows one code
        /// early. Returns true when the buffer filled or EOD was read.
        /// </summary>
        bool DecodeCodes(byte[] inBuf, int index, int bufLen, bool isTiff, string filterName)
        {
            int outputStringIndex, code, availableCodesInStack, lenStack;

            if (this.pendingLength != 0)
            {
                outputStringIndex = this.pendingCode;
                // Bytes of the pending string not yet emitted.
                availableCodesInStack = this.dictionary[outputStringIndex].length - this.pendingLength;
                // Still too long: skip links from the string's end until only the next bufLen
                // unemitted bytes remain, write those, and keep the string pending. Example:
                // length 10, 3 emitted, bufLen 4: 7 remain, three links are skipped, bytes 3 to 6
                // fill the buffer, and pendingLength becomes 7.
                if (availableCodesInStack > bufLen)
                {

                    this.pendingLength += bufLen;
                    do
                    {
                        outputStringIndex = this.dictionary[outputStringIndex].prefix;
                    } while (--availableCodesInStack > bufLen && outputStringIndex != -1);

                    if ((isTiff || outputStringIndex != -1))
                    {
                        lenStack = bufLen;
                        // Copy rest of string
                        do
                        {
                            lenStack--;
                            inBuf[index + lenStack] = this.dictionary[outputStringIndex].last;
                            outputStringIndex = this.dictionary[outputStringIndex].prefix;
                        } while (--bufLen != 0 && (isTiff || outputStringIndex != -1));
                    }

                    return true; // buffer full
                }

                // The rest fits: step index past the remaining bytes and write them backwards from
                // index - 1.
                index += availableCodesInStack; // last byte index of output buffer
                bufLen -= availableCodesInStack; // remaining output buffer

                lenStack = 0;
                do
                {
                    lenStack--;
                    inBuf[index + lenStack] = this.dictionary[outputStringIndex].last;
                    outputStringIndex = this.dictionary[outputStringIndex].prefix; // Point to next
                } while (--availableCodesInStack != 0 && (isTiff || outputStringIndex != -1));

                this.pendingLength = 0;
                // continue processing...
            }

            short inputCode = 0;

            while (bufLen > 0)
            {
                this.ReadCode(out inputCode, isTiff);

                if (inputCode == EODCode)
                {
                    break;
                }

                // Clear resets the dictionary to its 258 fixed codes and the width to 9 bits;
                // repeated Clear codes are skipped. The code after Clear must be a literal byte,
                // which is emitted and becomes previousCode without adding an entry.
                if (inputCode == ClearCode)
                {
                    // Clear Table 
                    do
                    {
                        this.nextEntry = FirstCode; // First available entry in table

                        Array.Clear(this.dictionary, this.nextEntry, MaxDictionaryItems - FirstCode);

                        this.codeBits = InitialCodeBits;
                        this.codeMask = InitialMaxCode;
                        // entryLimit is 511 when isTiff and 510 otherwise.
                        this.entryLimit = this.codeMask - (isTiff ? 0 : 1);

                        this.ReadCode(out inputCode, isTiff);

                    } while (inputCode == ClearCode);

                    if (inputCode == EODCode)
                    { // Clear Table then EOD
                        break;
                    }

                    // EOD was handled above, so any code above 256 right after a Clear names no
                    // defined entry.
                    if (inputCode > ClearCode)
                    {
                        // invalid stream...
                        return false;
                    }

                    inBuf[index] = (byte)inputCode;
                    index++;
                    bufLen--;
                    this.previousCode = inputCode;

                    continue;
                }

                // Every other code adds one entry: previousCode's string plus the first byte of
                // the current code's string.
                code = inputCode;

                //At this point, code may be an explicit output code or
                //a next available code.

                if (this.nextEntry < 0 || this.nextEntry >= MaxDictionaryItems)
                {
                    // invalid stream...
                    return false;
                }

                this.dictionary[this.nextEntry].prefix = this.previousCode;
                if (this.dictionary[this.nextEntry].prefix < 0 || this.dictionary[this.nextEntry].prefix >= MaxDictionaryItems)
                {
                    // invalid stream...
                    return false;
                }

                this.dictionary[this.nextEntry].first = this.dictionary[this.dictionary[this.nextEntry].prefix].first;

                this.dictionary[this.nextEntry].length = (short)(this.dictionary[this.dictionary[this.nextEntry].prefix].length + 1);

                // If code is the entry being defined (code == nextEntry), its first byte is its
                // prefix's first byte. Example: previous string "AB" with code equal to nextEntry
                // defines "ABA".
                this.dictionary[this.nextEntry].last = (code < this.nextEntry ? this.dictionary[code].first : this.dictionary[this.nextEntry].first);

                // Width grows once nextEntry passes entryLimit, capped at 12 bits. Example,
                // non-TIFF: after filling entry 510, nextEntry 511 exceeds 510, so codes become 10
                // bits with mask 1023 and limit 1022.
                if (++this.nextEntry > this.entryLimit)
                {
                    if (++this.codeBits > MaxLZWBits)
                    {
                        this.codeBits = MaxLZWBits;
                    }

                    this.codeMask = GetMaxCode(this.codeBits);
                    this.entryLimit = this.codeMask - (isTiff ? 0 : 1);
                }

                this.previousCode = inputCode;

                // Codes from 258 up are dictionary strings; codes below 256 are single literal
                // bytes written directly.
                if (inputCode >= ClearCode)
                {

                    int position = index;

                    // Length 0 marks an entry not yet defined, so the stream is invalid.
                    if (this.dictionary[code].length == 0)
                    {
                        return false;
                    }

                    if (isTiff)
                    {
                        // String too long for the buffer: walk back to the prefix exactly bufLen
                        // bytes long, write it, and record pendingCode and pendingLength so the
                        // next call emits the rest.
                        if (this.dictionary[code].length > bufLen)
                        {
                            // string not fit in output buffer
                            this.pendingCode = inputCode;
                            do
                            {
                                code = this.dictionary[code].prefix;
                            } while (this.dictionary[code].length > bufLen);

                            this.pendingLength = bufLen;
                            availableCodesInStack = bufLen;
                            do
                            {
                                availableCodesInStack--;
                                inBuf[index + availableCodesInStack] = this.dictionary[code].last;
                                code = this.dictionary[code].prefix; // Point to previous
                            } while (--bufLen != 0);

                            break;
                        }

                        // Reserve the whole string, then write it right to left, stopping at
                        // position or at the chain's -1 end.
                        index += this.dictionary[code].length;
                        bufLen -= this.dictionary[code].length;

                        int currIndex = index;
                        do
                        {
                            currIndex--;
                            inBuf[currIndex] = this.dictionary[code].last;
                            code = this.dictionary[code].prefix; // Point to previous

                            if (code == -1) { break; }

                        } while (currIndex > position);

                    }
                    else
                    {
                        // Same split as the TIFF path, but every prefix step is checked for -1;
                        // reaching the chain's end early stops decoding with the buffer not full.
                        if (this.dictionary[code].length > bufLen)
                        {
                            // string not fit in output buffer
                            this.pendingCode = inputCode;
                            do
                            {
                                code = this.dictionary[code].prefix;
                            } while (code != -1 && this.dictionary[code].length > bufLen);

                            if (code == -1)
                            {
                                break;
                            }

                            this.pendingLength = bufLen;
                            availableCodesInStack = bufLen;
                            do
                            {
                                availableCodesInStack--;
                                inBuf[index + availableCodesInStack] = this.dictionary[code].last;
                                code = this.dictionary[code].prefix; // Point to previous
                            } while (--bufLen != 0 && code != -1);

                            if (code == -1)
                            {
                                break;
                            }

                            this.HandleIncompleteString();

                            break;
                        }

                        // Write length bytes right to left; a chain that does not end at -1
                        // exactly then stops decoding.
                        lenStack = this.dictionary[code].length;
                        int resultStackless = lenStack;
                        do
                        {
                            resultStackless--;
                            int b = this.dictionary[code].last;
                            code = this.dictionary[code].prefix;
                            inBuf[index + resultStackless] = (byte)b;
                        } while (code != -1 && resultStackless > 0);

                        if (code != -1)
                        {
                            this.HandleIncompleteString();
                            break;
                        }

                        index += lenStack;
                        bufLen -= lenStack;

                    }
                }
                else
                {
                    inBuf[index] = (byte)inputCode;
                    index++;
                    bufLen--;
                }


            } //while


            // Unfilled output counts as success only when decoding stopped on EOD, including the
            // EOD ReadCode reports when input bits run out.
            if (bufLen > 0)
            {
                // OutputBuffer not full...

                if (inputCode == EODCode)
                {
                    return true;
                }

                return false;
            }
            return true;
        }

        /// <summary>
        /// Allocates a fresh hash table; its keys are 0 until ClearHashTable marks them empty with
        /// -1.
        /// </summary>
        internal bool SetupEncode()
        {
            this.hashTable = new HashEntry[HashTableSize];
            return true;
        }

        /// <summary>
        /// Resets encoder state: 9-bit codes, next code 258, an empty hash table and no pending
        /// prefix, so the next Encode starts with a Clear code.
        /// </summary>
        bool InitializeEncoder()
        {
            if (this.hashTable == null)
            {
                SetupEncode();
            }

            this.codeBits = InitialCodeBits;

            this.encoderMaxCode = InitialMaxCode;
            this.nextCode = FirstCode;

            this.bitCount = 0;
            this.bitBuffer = 0;

            this.nextCheck = CheckInterval;
            this.lastRatio = 0;
            this.bytesIn = 0;
            this.bitsOut = 0;

            // Leaves room for the most one input byte can add before the next check: two codes of
            // at most two bytes each. With 64K Data the limit is 65531, so writes stay within
            // index 65535.
            this.flushLimit = dataBuffer.Size - 1 - 4;

            ClearHashTable();

            this.prefixCode = -1;

            return true;
        }

        /// <summary>
        /// Flushes buffered bytes, writes the pending prefix code and EOD, pads the last partial
        /// byte with zero bits at the low end, and flushes again.
        /// </summary>
        bool FinishEncoding()
        {

            if (dataBuffer.Position > 0)
            {
                dataBuffer.Count = dataBuffer.Position;
                dataBuffer.Flush();
                dataBuffer.Position = 0;
            }

            if (prefixCode != -1)
            {
                WriteCode(prefixCode);
                prefixCode = -1;
                // The decoder adds an entry after this code, so the end code follows the width it
                // will then expect.
                this.nextCode++;
                // Same thresholds as Encode: at 4094 a Clear is sent and the width returns to 9
                // bits; past encoderMaxCode the width grows by one.
                if (this.nextCode == MaxDictionaryCode - 1)
                {
                    WriteCode(ClearCode);
                    this.codeBits = InitialCodeBits;
                }
                else if (this.nextCode > this.encoderMaxCode)
                {
                    this.codeBits++;
                }
            }

            WriteCode(EODCode);

            if (this.bitCount > 0)
            {
                // Left-aligns the leftover bits: with 3 pending bits they shift up by 5 into the
                // top of the byte.
                dataBuffer.Data[dataBuffer.Position++] = (byte)(this.bitBuffer << (8 - this.bitCount));
            }

            dataBuffer.Count = dataBuffer.Position;
            dataBuffer.Flush();

            return true;
        }

        /// <summary>
        /// Appends count bytes from data to the LZW output. The first byte after PreEncode emits a
        /// Clear code and becomes the initial prefix. Each further byte either extends the current
        /// match through the hash table or emits the prefix code and starts a new string at that
        /// byte, adding the pair as the next code. Always returns true.
        /// </summary>
        internal bool Encode(byte[] data, int offset, int count)
        {
            if (this.prefixCode == -1 && count > 0)
            {
                WriteCode(ClearCode);

                this.prefixCode = data[offset++];
                count--;
                this.bytesIn++;
            }

            while (count > 0)
            {
                int c = data[offset++];
                count--;
                this.bytesIn++;

                // check dict entry
                int key = (c << MaxLZWBits) + this.prefixCode;

                // key puts the byte above the 12-bit prefix code, unique per pair since codes stay
                // below 4096; the primary slot mixes the two with a shift and XOR.
                int i = (c << 5) ^ this.prefixCode;

                if (i >= HashTableSize)
                    i -= HashTableSize;

                if (this.hashTable[i].key == key)
                    this.prefixCode = this.hashTable[i].code;
                else
                {
                    // Secondary hash
                    bool skipTable = false;
                    // Occupied slot with another key: probe by subtracting HashTableSize - i with
                    // wraparound, which steps forward by i. Example: i 100 visits 200, 300 and so
                    // on; slot 0 steps by 1. Probing ends on a match or an empty (-1) slot, which
                    // i then names for a new entry.
                    if (this.hashTable[i].key >= 0)
                    {
                        int o = HashTableSize - i; // disp
                        if (i == 0)
                        {
                            o = 1;
                        }
                        do
                        {
                            if ((i -= o) < 0) // next entry
                                i += HashTableSize;
                            if (this.hashTable[i].key == key)
                            {
                                this.prefixCode = this.hashTable[i].code;
                                skipTable = true;
                                break;
                            }
                        } while (this.hashTable[i].key >= 0);
                    } // skip table

                    // If the table is not full, add char and code to the table
                    if (!skipTable)
                    {
                        // Flush before writing so the up to four bytes below fit in Data.
                        if (dataBuffer.Position > this.flushLimit)
                        {
                            dataBuffer.Count = dataBuffer.Position;
                            bool unused = dataBuffer.Flush();
                            dataBuffer.Position = 0;
                        }

                        WriteCode(this.prefixCode);

                        this.prefixCode = c;

                        // The new pair goes into the empty slot where the probe stopped.
                        this.hashTable[i].code = this.nextCode++;
                        this.hashTable[i].key = key;
                        // At 4094 the table is reset. Clear is written before codeBits drops to 9,
                        // so it uses the width the decoder currently expects; resetting here also
                        // keeps codes within 12 bits.
                        if (this.nextCode == MaxDictionaryCode - 1)
                        {
                            // Dictionary full (empty), send ClearCode
                            this.ClearHashTable();
                            this.lastRatio = 0;
                            this.bytesIn = 0;
                            this.bitsOut = 0;
                            this.nextCode = FirstCode; // skip Clear and EOD code

                            WriteCode(ClearCode);
                            this.codeBits = InitialCodeBits; // 9
                            this.encoderMaxCode = InitialMaxCode;
                        }
                        else if (this.nextCode > this.encoderMaxCode)
                        {
                            // increase number of bits
                            this.codeBits++;
                            // Example: assigning code 511 makes nextCode 512, so the width becomes
                            // 10 bits and the limit 1023.
                            this.encoderMaxCode = (short)GetMaxCode(this.codeBits);
                        }
                        else if (this.bytesIn >= this.nextCheck)
                        {
                            // Check compression
                            this.nextCheck = this.bytesIn + CheckInterval;

                            // cv is input bytes per output bit scaled by 256: 10000 bytes in 40000
                            // bits gives 2560000 / 40000 = 64. Past Int32.MaxValue >> 8 the shift
                            // would overflow, so bitsOut is divided by 256 instead; a zero
                            // quotient gives Int32.MaxValue.
                            int cv;
                            if (this.bytesIn > (Int32.MaxValue >> 8))
                            {
                                // check overflow
                                cv = this.bitsOut >> 8;
                                cv = cv == 0 ? Int32.MaxValue : (this.bytesIn / cv);
                            }
                            else
                                cv = (this.bytesIn << 8) / this.bitsOut;

                            // No gain over the last check resets the dictionary with a Clear code;
                            // otherwise the ratio is kept for the next comparison.
                            if (cv <= this.lastRatio)
                            {
                                // empty dict
                                this.ClearHashTable();
                                this.lastRatio = 0;
                                this.bytesIn = 0;
                                this.bitsOut = 0; // bits
                                this.nextCode = FirstCode;

                                WriteCode(ClearCode);

                                this.codeBits = InitialCodeBits;
                                this.encoderMaxCode = InitialMaxCode;
                            }
                            else
                                this.lastRatio = cv;
                        }
                    }
                } // else !found

            }// while

            return true;
        }

        void ReleaseTables()
        {
            this.dictionary = null;
            this.hashTable = null;
        }

        /// <summary>
        /// All-ones mask for a width: 9 bits gives 511, 12 gives 4095.
        /// </summary>
        static int GetMaxCode(int count)
        {
            return (1 << count) - 1;
        }

        /// <summary>
        /// Appends code high bits first and emits one or two whole bytes from the top of bitBuffer,
        /// leaving fewer than 8 bits pending. Example: 0 pending plus a 9-bit code emits one byte
        /// and leaves 1 bit; the next 9-bit code makes 10, emits one byte and leaves 2. Bits
        /// shifted out of the int were already emitted. bitsOut counts every code at its width.
        /// </summary>
        void WriteCode(int code)
        {
            this.bitBuffer = (this.bitBuffer << this.codeBits) | code;
            this.bitCount += this.codeBits;
            dataBuffer.Data[dataBuffer.Position] = (byte)(this.bitBuffer >> (this.bitCount - 8));
            dataBuffer.Position++;
            this.bitCount -= 8;
            if (this.bitCount >= 8)
            {
                dataBuffer.Data[dataBuffer.Position] = (byte)(this.bitBuffer >> (this.bitCount - 8));
                dataBuffer.Position++;
                this.bitCount -= 8;
            }
            this.bitsOut += this.codeBits;
        }

        /// <summary>
        /// Marks all 9001 hash keys empty: 1125 passes of eight cover indices 9000 down to 1, and
        /// the tail loop clears index 0.
        /// </summary>
        void ClearHashTable()
        {
            // Set hash codes to -1
            int i = HashTableSize - 1; // last entry
            int loopc = HashTableSize - 8;
            do
            {
                loopc -= 8;

                this.hashTable[i - 7].key = -1;
                this.hashTable[i - 6].key = -1;
                this.hashTable[i - 5].key = -1;
                this.hashTable[i - 4].key = -1;
                this.hashTable[i - 3].key = -1;
                this.hashTable[i - 2].key = -1;
                this.hashTable[i - 1].key = -1;
                this.hashTable[i].key = -1;
                i -= 8;
            } while (loopc >= 0);

            loopc += 8;
            while (loopc > 0)
            {
                this.hashTable[i].key = -1;
                loopc--;
                i--;
            }
        }

        /// <summary>
        /// Reads one code at the current width in low-high order when isTiff, else high-low. Fewer
        /// remaining bits than the width yield EOD: 3 bytes give 24 bits, two 9-bit codes leave 6,
        /// so the third read returns EOD.
        /// </summary>
        void ReadCode(out short code, bool isTiff)
        {
            if (this.limitInput)
            {
                if (this.remainingBits < this.codeBits)
                {
                    code = EODCode;
                    return;
                }
                if (isTiff)
                {
                    this.ReadCodeLowHigh(out code); // low-high
                }
                else
                {
                    this.ReadCodeHighLow(out code); // high-low
                }
                this.remainingBits -= this.codeBits;
            }
            else
            {

                if (isTiff)
                {
                    this.ReadCodeLowHigh(out code);
                }
                else
                {
                    this.ReadCodeHighLow(out code);
                }

            }
        }

        /// <summary>
        /// Appends bytes below the pending bits and takes the top codeBits bits. Codes are at least
        /// 9 bits and at most 7 bits stay pending, so each call reads one or two bytes.
        /// </summary>
        void ReadCodeHighLow(out short code)
        {
            this.bitBuffer = (this.bitBuffer << 8) | dataBuffer.Data[dataBuffer.Position++];
            this.bitCount += 8;
            if (this.bitCount < this.codeBits)
            {
                this.bitBuffer = (this.bitBuffer << 8) | dataBuffer.Data[dataBuffer.Position++];
                this.bitCount += 8;
            }
            code = (short)((this.bitBuffer >> (this.bitCount - this.codeBits)) & this.codeMask);
            this.bitCount -= this.codeBits;
        }

        /// <summary>
        /// Places new bytes above the pending bits, takes the lowest codeBits bits, then shifts
        /// them out.
        /// </summary>
        void ReadCodeLowHigh(out short code)
        {
            this.bitBuffer |= (dataBuffer.Data[dataBuffer.Position++] << this.bitCount);
            this.bitCount += 8;
            if (this.bitCount < this.codeBits)
            {
                this.bitBuffer |= (dataBuffer.Data[dataBuffer.Position++] << this.bitCount);
                this.bitCount += 8;
            }
            code = (short)(this.bitBuffer & this.codeMask);
            this.bitBuffer >>= this.codeBits;
            this.bitCount -= this.codeBits;
        }

        void HandleIncompleteString()
        {
        }

        /// <summary>
        /// A decoded string: prefix is the code of the string without its last byte, -1 for a
        /// single byte; length 0 means undefined.
        /// </summary>
        struct DictionaryEntry
        {
            internal int prefix;
            internal short length;
            internal byte last;
            internal byte first;
        }

        /// <summary>
        /// Encoder slot: key -1 when empty, else the packed (byte, prefix) pair and the code
        /// assigned to it.
        /// </summary>
        struct HashEntry
        {
            internal int key;
            internal short code;
        }
    }

}
