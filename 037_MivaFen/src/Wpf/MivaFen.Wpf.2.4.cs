/*
 * Turns a decoded bitmap into PDF sample rows or packed ARGB pixels, runs a variable-width LZW
 * encoder and decoder over a byte buffer held by an OutlineScope, and decodes single bits with an
 * adaptive binary arithmetic decoder whose state lives in a MethodHelper. DeviceTree reads the
 * image dictionary once in its constructor, and the four-component flag it derives there picks the
 * pixel path in DisablePackage. DeploymentManager must be started with CloneLine before decoding
 * or with ExitDrive before JoinRegistry, and DeployDeployment ends an encoding run by writing the
 * last pending code and the end code. SelectionInfo.UncheckActivity builds the decoder state that
 * CloneSelection then updates one bit at a time.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;

namespace MivaFen.Wpf
{
    /// <summary>
    /// Derives the color layout from an image dictionary and converts an encoded image stream into
    /// PDF pixel data; with a null dictionary the derived fields keep their defaults, so isCmyk is
    /// false and colorTransform is -1.
    /// </summary>
    internal class DeviceTree
    {
        private PdfCosDictionary imageDictionary;
        /// <summary>
        /// True when HasFourComponents finds a four-component color space; it sets the samples per
        /// pixel in DisablePackage and sends pixels down the complementing branch.
        /// </summary>
        private bool isCmyk;
        private int imageHeight;
        /// <summary>
        /// Stays -1 when DecodeParms is absent, is not a dictionary, or has no ColorTransform
        /// entry.
        /// </summary>
        private int colorTransform;
        private bool optionEnabled;
        internal DeviceTree(PdfCosDictionary imageDictionary)
        {
            this.imageDictionary = imageDictionary;

            // Set before the null check so that even a missing dictionary leaves the -1 marker.
            this.colorTransform = -1;

            if (this.imageDictionary != null)
            {
                string cctString = this.imageDictionary.SortWindow(FormSerializer.CloseTeltanex(1550), "");
                this.isCmyk = this.HasFourComponents(this.imageDictionary);
                this.imageHeight = this.imageDictionary.AttachRegistry(PdfNames.Height, -1);

                // The as-cast yields null for a missing or non-dictionary DecodeParms, and
                // colorTransform then keeps its -1.
                PdfCosDictionary pdfCosDictionary = this.imageDictionary[PdfNames.DecodeParms] as PdfCosDictionary;

                if (pdfCosDictionary != null)
                {
                    this.colorTransform = pdfCosDictionary.AttachRegistry(PdfNames.ColorTransform, -1);
                }
            }
        }

        internal bool NavigateMemory
        {
            get
            {
                return this.optionEnabled;
            }
            set
            {
                this.optionEnabled = value;
            }
        }

        /// <summary>
        /// A ColorSpace given as a plain name counts when it equals one of two fixed names. An
        /// array counts only when its first element is a third fixed name and its second element is
        /// a stream whose N entry is 4. Any other form, including a missing ColorSpace, gives
        /// false.
        /// </summary>
        private bool HasFourComponents(PdfCosDictionary imageDictionary)
        {
            bool fourComponents = false;

            PdfCosName pdfCosName = imageDictionary[PdfNames.ColorSpace] as PdfCosName;

            if (pdfCosName != null)
            {
                fourComponents = pdfCosName.Value == FormSerializer.CloseTeltanex(14634) || pdfCosName.Value == FormSerializer.CloseTeltanex(34830);
            }
            else
            {
                PdfCosArray pdfCosArray = imageDictionary[PdfNames.ColorSpace] as PdfCosArray;

                if (pdfCosArray != null && pdfCosArray.Length > 0)
                {
                    pdfCosName = pdfCosArray[0] as PdfCosName;

                    if (pdfCosName != null)
                    {
                        if (pdfCosName.Value == FormSerializer.CloseTeltanex(34846))
                        {
                            PdfCosStream pdfCosStream = pdfCosArray[1] as PdfCosStream;

                            if (pdfCosStream != null)
                            {
                                fourComponents = pdfCosStream.AttachRegistry(PdfNames.N, 0) == 4;
                            }
                        }
                    }
                }
            }

            return fourComponents;
        }

        /// <summary>
        /// Collects the pixel data in a new PdfBlockStream and returns it; the block stream is not
        /// a PdfArgbStream, so this overload fits only the writeArgb false case.
        /// </summary>
        internal PdfStream DisablePackage(System.IO.Stream imageStream, bool writeArgb, bool reserved)
        {
            PdfBlockStream pdfBlockStream = new PdfBlockStream();

            this.DisablePackage(imageStream, pdfBlockStream, writeArgb, reserved);

            return pdfBlockStream;
        }

        /// <summary>
        /// Decodes only the first frame of imageStream. It either writes byte rows to output or,
        /// with writeArgb set, fills the Buffer of output with one int per pixel, which requires
        /// output to be a PdfArgbStream whose Buffer has room for every pixel. Samples per pixel
        /// start at 4 for CMYK and 3 otherwise, and drop to 1 for an 8-bit gray frame.
        /// </summary>
        internal void DisablePackage(System.IO.Stream imageStream, PdfStream output, bool writeArgb, bool reserved)
        {
            int samplesPerPixel = this.isCmyk ? 4 : 3;

            // PreservePixelFormat keeps the byte layout the image was stored in, and OnLoad
            // decodes the whole frame at once, so imageStream is not read again afterwards.
            BitmapFrame bitmapFrame = BitmapDecoder.Create(imageStream, BitmapCreateOptions.PreservePixelFormat, BitmapCacheOption.OnLoad).Frames[0];

            if (bitmapFrame.Format == PixelFormats.Gray8)
            {
                samplesPerPixel = 1;
            }

            int pixelWidth = bitmapFrame.PixelWidth;
            int pixelHeight = bitmapFrame.PixelHeight;
            // The stride assumes tightly packed samples with no row padding; a 100-pixel
            // three-sample row, for example, is 300 bytes.
            int rowStride = pixelWidth*samplesPerPixel;

            byte[] pixelBuffer = new byte[pixelHeight * rowStride];

            bitmapFrame.CopyPixels(pixelBuffer, rowStride, 0);

            // Null when output is some other stream type; only the writeArgb paths dereference it.
            PdfArgbStream pdfArgbStream = output as PdfArgbStream;

            if (!this.isCmyk)
            {
                if (writeArgb)
                {
                    if (samplesPerPixel != 1)
                    {
                        // Each three-byte group is read with its first byte as blue and its third
                        // as red, then packed as alpha, red, green, blue with alpha 255; bytes 10,
                        // 20, 30 become 0xFF1E140A at Buffer[i / 3].
                        for (int i = 0; i < pixelBuffer.Length; i += 3)
                        {
                            pdfArgbStream.Buffer[i / 3] = unchecked((int)(0xFF << 24)) + (pixelBuffer[i + 2] << 16) + (pixelBuffer[i + 1] << 8) + pixelBuffer[i];
                        }
                    }
                    else
                    {
                        // A gray sample goes into all three color channels, so a value of 128
                        // becomes 0xFF808080.
                        for (int i = 0; i < pixelBuffer.Length; i++)
                        {
                            pdfArgbStream.Buffer[i] = unchecked((int)(0xFF << 24)) + (pixelBuffer[i] << 16) + (pixelBuffer[i] << 8) + pixelBuffer[i];
                        }
                    }
                }
                else
                {
                    // Each pixel's first and third bytes are swapped in place, reversing the
                    // three-byte order before the row is written.
                    if (samplesPerPixel != 1)
                    {
                        for (int j = 0; j < pixelHeight; j++)
                        {
                            for (int i = 0; i < pixelWidth; i++)
                            {
                                byte temp = pixelBuffer[j * rowStride + samplesPerPixel * i];
                                pixelBuffer[j * rowStride + samplesPerPixel * i] = pixelBuffer[j * rowStride + samplesPerPixel * i + 2];
                                pixelBuffer[j * rowStride + samplesPerPixel * i + 2] = temp;
                            }

                            // Rows are written one at a time, each right after its own swap, so
                            // output receives them in top-to-bottom order.
                            output.Write(pixelBuffer, j * rowStride, pixelWidth * samplesPerPixel);
                        }
                    }
                    else
                    {
                        // Single-sample gray data needs no reordering and goes out in one write.
                        output.Write(pixelBuffer, 0, pixelBuffer.Length);
                    }
                }
            }
            else // inverted
            {
                // Every CMYK sample is complemented as 255 minus the byte before use, then scaled
                // to 0..1, converted to RGB and rounded to the nearest byte by adding 0.5 before
                // truncation; a stored 255 therefore enters the converter as 0.0.
                if (writeArgb)
                {
                    double red = 0;
                    double green = 0;
                    double blue = 0;

                    byte[] rgb = new byte[3];
                    double[] cmyk = new double[4];

                    // Four bytes per pixel, so the ARGB index is i / 4.
                    for (int i = 0; i < pixelBuffer.Length; i += 4)
                    {
                        cmyk[0] = (255 - pixelBuffer[i]) / 255.0;
                        cmyk[1] = (255 - pixelBuffer[i + 1]) / 255.0;
                        cmyk[2] = (255 - pixelBuffer[i + 2]) / 255.0;
                        cmyk[3] = (255 - pixelBuffer[i + 3]) / 255.0;

                        // The converter returns its result through the ref parameters, which is
                        // why red, green and blue are declared outside the loop and reused.
                        PdfColorUtility.ConvertCmykToRgb(cmyk, 0, ref red, ref green, ref blue);

                        rgb[0] = (byte)((red * 255) + 0.5);
                        rgb[1] = (byte)((green * 255) + 0.5);
                        rgb[2] = (byte)((blue * 255) + 0.5);

                        pdfArgbStream.Buffer[i / 4] = unchecked((int)(0xFF << 24)) + (rgb[0] << 16) + (rgb[1] << 8) + rgb[2];
                    }
                }
                else
                {
                    // Without ARGB output the CMYK bytes are only complemented in place and
                    // written as one block, keeping four samples per pixel.
                    for (int i = 0; i < pixelBuffer.Length; i++)
                    {
                        pixelBuffer[i] = (byte)(255 - pixelBuffer[i]);
                    }

                    output.Write(pixelBuffer, 0, pixelBuffer.Length);
                }
            }
        }
    }

    /// <summary>
    /// Plain holder of four arrays with fixed lengths set at construction, three of 17 entries and
    /// one of 256; callers index them directly.
    /// </summary>
    internal class DatabaseLoader
    {
        internal int[] dataPosition = new int[17];

        internal short[] activeNode = new short[17];

        internal short[] previousVersion = new short[17];

        internal int[] firstUserData = new int[256];
    }

    /// <summary>
    /// LZW coding with codes 9 to 12 bits wide, where 256 clears the dictionary, 257 ends the data
    /// and learned strings start at 258. Both directions move bytes through stateBuffer:
    /// dataPosition is the byte array, previousVersion the index of the next byte and firstUserData
    /// a byte count, so the caller must keep these in step with the data.
    /// </summary>
    internal class DeploymentManager
    {
        /// <summary>
        /// One decoded string stored as a back-linked chain: prefix is the code of the string
        /// without its last byte, or -1 for a single byte, suffix is the last byte, firstByte the
        /// first byte and length the byte count. Length 0 marks a slot not yet filled.
        /// </summary>
        private struct DecodeEntry
        {
            internal int prefix;

            internal short length;

            internal byte suffix;

            internal byte firstByte;
        }

        /// <summary>
        /// Encoder dictionary slot whose key packs the appended byte and the prefix code as (byte
        /// &lt;&lt; 12) + prefix; a key of -1 marks the slot empty.
        /// </summary>
        private struct HashEntry
        {
            internal int key;

            internal short code;
        }

        private const short InitialCodeSize = 9;

        private const short MaxCodeSize = 12;

        private const short ClearCode = 256;

        private const short EndOfInformation = 257;

        private const short FirstCode = 258;

        private const short LargestCode = 0xFFF;

        private const short InitialMaxCode = 511;

        /// <summary>
        /// Number of hash slots; probing in JoinRegistry wraps around modulo this value.
        /// </summary>
        private const int HashSize = 9001;

        private const int FlushMargin = 5;

        /// <summary>
        /// Decode table capacity; a new entry index outside 0 to TableSize - 1 makes Decode fail.
        /// </summary>
        private const int TableSize = 5119;

        /// <summary>
        /// Input bytes between compression-ratio checks in JoinRegistry.
        /// </summary>
        private const int CheckInterval = 10000;

        private short codeSize;

        private short maxCode;

        private short nextCode;

        private int bitBuffer;

        private int bitCount;

        private int codeMask;

        /// <summary>
        /// Number of leading bytes of pendingCode's string already written by an earlier Decode
        /// call; 0 means nothing is pending.
        /// </summary>
        private int pendingLength;

        /// <summary>
        /// Bits left to read; once fewer than codeSize remain, ReadCode reports code 257 as if the
        /// data had ended.
        /// </summary>
        private long bitsAvailable;

        /// <summary>
        /// Set when the first two input bytes match the pattern tested in StartDecoding.
        /// </summary>
        private bool oldStyleCodes;

        private int pendingCode;

        private int previousCode;

        private int nextFreeCode;

        /// <summary>
        /// Highest entry index that can be added before the code width grows.
        /// </summary>
        private int codeLimit;

        private DecodeEntry[] decodeTable;

        private int currentPrefix;

        /// <summary>
        /// Value of bytesIn at which the next compression-ratio check runs.
        /// </summary>
        private int checkPoint;

        /// <summary>
        /// Ratio measured at the last check, as input bytes times 256 per output bit; 0 after a
        /// reset, so the first check never resets.
        /// </summary>
        private int compressionRatio;

        private int bytesIn;

        private int bitsOut;

        /// <summary>
        /// Write index above which JoinRegistry hands the buffered bytes to the OutlineScope before
        /// adding more.
        /// </summary>
        private int flushLimit;

        private HashEntry[] hashTable;

        private OutlineScope stateBuffer;

        /// <summary>
        /// When true, ReadCode stops at the counted end of the input instead of reading further
        /// into dataPosition.
        /// </summary>
        private bool limitInput = true;

        internal DeploymentManager(OutlineScope stateBuffer, string name)
        {
            this.stateBuffer = stateBuffer;
        }

        /// <summary>
        /// Drops both tables, so the next start reallocates them, and clears the old-style flag.
        /// </summary>
        internal bool ShowAspect()
        {
            this.decodeTable = null;
            this.oldStyleCodes = false;
            this.hashTable = null;

            return true;
        }

        internal bool CloneLine(short mode)
        {
            return this.StartDecoding(mode);
        }

        /// <summary>
        /// Starts a new encoding run; it must precede JoinRegistry.
        /// </summary>
        internal bool ExitDrive()
        {
            return this.StartEncoding();
        }

        /// <summary>
        /// Ends an encoding run; see FinishEncoding for where the final bytes are left.
        /// </summary>
        internal bool DeployDeployment()
        {
            return this.FinishEncoding();
        }

        /// <summary>
        /// Frees both tables; a later start rebuilds them.
        /// </summary>
        internal void UnregisterBitmap()
        {
            this.ReleaseTables();
        }

        /// <summary>
        /// Allocates the table only once. Entries 0 to 255 become one-byte strings, and entries 256
        /// and 257 are zeroed because the clear and end codes carry no data.
        /// </summary>
        private bool InitializeDecodeTable()
        {
            if (this.decodeTable == null)
            {
                this.decodeTable = new DecodeEntry[TableSize];

                int index = 255;

                // The test follows the body, so the loop covers index 255 down to 0 inclusive.
                do
                {
                    this.decodeTable[index].suffix = (byte)index;
                    this.decodeTable[index].firstByte = (byte)index;
                    this.decodeTable[index].length = 1;
                    this.decodeTable[index].prefix = -1;
                }
                while (index-- != 0);

                Array.Clear(this.decodeTable, 256, 2);
            }

            return true;
        }

        /// <summary>
        /// Resets the bit reader and code width for a new stream, clears all learned strings and
        /// sets the code limits; mode is not read.
        /// </summary>
        private bool StartDecoding(short mode)
        {
            if (this.decodeTable == null)
            {
                this.InitializeDecodeTable();
            }

            // A first input byte of 0 followed by a byte with its low bit set selects old-style
            // codes with maxCode 511; any other start gives 510 and clears the flag.
            if (this.stateBuffer.dataPosition[0] == 0 && (this.stateBuffer.dataPosition[1] & 1) != 0)
            {
                if (!this.oldStyleCodes)
                {
                    this.InitializeDecodeTable();
                    this.oldStyleCodes = true;
                }

                this.maxCode = 511;
            }
            else
            {
                this.maxCode = 510;
                this.oldStyleCodes = false;
            }

            this.codeSize = 9;
            this.bitCount = 0;
            this.bitBuffer = 0;
            this.pendingLength = 0;
            this.codeMask = 511;
            // firstUserData is taken as a byte count and turned into bits, so 100 bytes allow 800
            // bits of codes.
            this.bitsAvailable = (long)this.stateBuffer.firstUserData << 3;
            this.nextFreeCode = 258;
            // 258 + 4861 equals TableSize, so every learned string is wiped while the 256 literals
            // stay.
            Array.Clear(this.decodeTable, this.nextFreeCode, 4861);
            // -1 means no string has been seen yet; a data code arriving before any clear code
            // then fails the prefix range check in Decode.
            this.previousCode = -1;
            // The first width change happens one entry early: with mask 511 the limit is 510.
            this.codeLimit = this.codeMask - 1;

            return true;
        }

        /// <summary>
        /// Reads codes with their most significant bit first.
        /// </summary>
        private bool DecodeMsb(byte[] buffer, int offset, int count)
        {
            return this.Decode(buffer, offset, count, false, FormSerializer.CloseTeltanex(506873));
        }

        /// <summary>
        /// Reads codes with their least significant bit first.
        /// </summary>
        private bool DecodeLsb(byte[] buffer, int offset, int count)
        {
            return this.Decode(buffer, offset, count, true, FormSerializer.CloseTeltanex(506892));
        }

        /// <summary>
        /// Fills count bytes of buffer from offset with decoded data, finishing any string cut off
        /// by the previous call first. Returns true when the request is filled or code 257 ends it,
        /// and 257 is also what ReadCode gives when input runs out. It returns false on a malformed
        /// code or any other early stop.
        /// </summary>
        private bool Decode(byte[] buffer, int offset, int count, bool lsbFirst, string name)
        {
            // Strings are stored backwards, so a partly written string is resumed by walking its
            // chain from the last byte.
            if (this.pendingLength != 0)
            {
                int code = this.pendingCode;
                int remaining = this.decodeTable[code].length - this.pendingLength;

                // Not enough room for the rest: step back from the last byte to the last byte that
                // still fits, then write count bytes backwards. For length 10, pendingLength 3 and
                // count 4, remaining is 7, the walk steps back three links to byte 6, bytes 3 to 6
                // are written and pendingLength becomes 7.
                if (remaining > count)
                {
                    this.pendingLength += count;

                    do
                    {
                        code = this.decodeTable[code].prefix;
                    }
                    while (--remaining > count && code != -1);

                    if (lsbFirst || code != -1)
                    {
                        int position = count;

                        do
                        {
                            position--;

                            buffer[offset + position] = this.decodeTable[code].suffix;

                            code = this.decodeTable[code].prefix;
                        }
                        while (--count != 0 && (lsbFirst || code != -1));
                    }

                    return true;
                }

                // Enough room: offset is advanced first and the tail is written backwards through
                // a negative index, so its last byte lands at the new offset - 1.
                offset += remaining;
                count -= remaining;

                int index = 0;

                do
                {
                    index--;

                    buffer[offset + index] = this.decodeTable[code].suffix;

                    code = this.decodeTable[code].prefix;
                }
                while (--remaining != 0 && (lsbFirst || code != -1));

                this.pendingLength = 0;
            }

            short readCode = 0;

            while (count > 0)
            {
                this.ReadCode(out readCode, lsbFirst);

                // Code 257, read from the data or given at end of input, stops decoding.
                if (readCode == 257)
                {
                    break;
                }

                // A clear code resets the table and width, and repeated clear codes are skipped.
                // The code after them must be a literal byte, since no learned string exists yet.
                if (readCode == 256)
                {
                    do
                    {
                        this.nextFreeCode = 258;

                        Array.Clear(this.decodeTable, this.nextFreeCode, 4861);

                        this.codeSize = 9;
                        this.codeMask = 511;
                        // MSB order grows the width one entry early; LSB order grows it exactly at
                        // the mask.
                        this.codeLimit = this.codeMask - (lsbFirst ? 0 : 1);

                        this.ReadCode(out readCode, lsbFirst);
                    }
                    while (readCode == 256);

                    if (readCode == 257)
                    {
                        break;
                    }

                    // Any code above 256 directly after a clear names a string not yet learned.
                    if (readCode > 256)
                    {
                        return false;
                    }

                    buffer[offset] = (byte)readCode;
                    offset++;
                    count--;
                    this.previousCode = readCode;
                }
                else
                {
                    // Any other code first defines a new entry: the previous string plus the first
                    // byte of the current one.
                    int entry = readCode;

                    if (this.nextFreeCode < 0 || this.nextFreeCode >= TableSize)
                    {
                        return false; 
                    }

                    // With previousCode still -1, because no clear code came first, this range
                    // check rejects the data.
                    this.decodeTable[this.nextFreeCode].prefix = this.previousCode;

                    if (this.decodeTable[this.nextFreeCode].prefix < 0 || this.decodeTable[this.nextFreeCode].prefix >= TableSize)
                    {
                        return false;
                    }

                    this.decodeTable[this.nextFreeCode].firstByte = this.decodeTable[this.decodeTable[this.nextFreeCode].prefix].firstByte;
                    this.decodeTable[this.nextFreeCode].length = (short)(this.decodeTable[this.decodeTable[this.nextFreeCode].prefix].length + 1);
                    // When the code is the entry being defined, its string starts with the
                    // previous string, so the suffix is the previous first byte. With previous
                    // code 65 and code 258 arriving as nextFreeCode, entry 258 gets prefix 65,
                    // length 2 and suffix 65, two bytes of 65.
                    this.decodeTable[this.nextFreeCode].suffix = entry < this.nextFreeCode ? this.decodeTable[entry].firstByte : this.decodeTable[this.nextFreeCode].firstByte;

                    // In MSB mode, adding entry 510 makes nextFreeCode 511, above limit 510, so
                    // the width becomes 10, the mask 1023 and the limit 1022; the width never
                    // exceeds 12.
                    if (++this.nextFreeCode > this.codeLimit)
                    {
                        if (++this.codeSize > 12)
                        {
                            this.codeSize = 12;
                        }

                        this.codeMask = MaxCodeForSize(this.codeSize);
                        this.codeLimit = this.codeMask - (lsbFirst ? 0 : 1);
                    }

                    this.previousCode = readCode;

                    // Codes of 256 and above name learned strings, which are copied out from their
                    // last byte backwards.
                    if (readCode >= 256)
                    {
                        int start = offset;

                        // Length 0 means the code names a slot never filled.
                        if (this.decodeTable[entry].length == 0)
                        {
                            return false;
                        }

                        if (lsbFirst)
                        {
                            // String longer than the space left: remember the code, walk back to
                            // its prefix of exactly count bytes, write that prefix and record
                            // count as already written, so the next call finishes the string.
                            if (this.decodeTable[entry].length > count)
                            {
                                this.pendingCode = readCode;

                                do
                                {
                                    entry = this.decodeTable[entry].prefix;
                                }
                                while (this.decodeTable[entry].length > count);

                                this.pendingLength = count;

                                int position = count;

                                do
                                {
                                    position--;

                                    buffer[offset + position] = this.decodeTable[entry].suffix;

                                    entry = this.decodeTable[entry].prefix;
                                }
                                while (--count != 0);

                                break;
                            }

                            // Enough space: advance first, then fill backwards from the new offset
                            // along the prefix chain until the first byte, whose prefix is -1, has
                            // been written.
                            offset += this.decodeTable[entry].length;
                            count -= this.decodeTable[entry].length;

                            int end = offset;

                            do
                            {
                                end--;

                                buffer[end] = this.decodeTable[entry].suffix;

                                entry = this.decodeTable[entry].prefix;

                                if (entry == -1)
                                {
                                    break;
                                }
                            }
                            while (end > start);
                        }
                        else
                        {
                            // Same split as the LSB path, except that a chain ending at -1 before
                            // the fitting prefix is reached stops decoding with count unfilled.
                            if (this.decodeTable[entry].length > count)
                            {
                                this.pendingCode = readCode;

                                do
                                {
                                    entry = this.decodeTable[entry].prefix;
                                }
                                while (entry != -1 && this.decodeTable[entry].length > count);

                                if (entry == -1)
                                {
                                    break;
                                }

                                this.pendingLength = count;

                                int position = count;

                                do
                                {
                                    position--;

                                    buffer[offset + position] = this.decodeTable[entry].suffix;
                                    entry = this.decodeTable[entry].prefix;
                                }
                                while (--count != 0 && entry != -1);

                                if (entry == -1)
                                {
                                    break;
                                }

                                this.HandleTruncation();
                                break;
                            }

                            // The whole string is written backwards from its last byte; a chain
                            // that has not reached -1 by the time index reaches 0 leaves count
                            // unfilled, so the call returns false.
                            int stringLength = this.decodeTable[entry].length;

                            int index = stringLength;

                            do
                            {
                                index--;

                                int suffix = this.decodeTable[entry].suffix;

                                entry = this.decodeTable[entry].prefix;

                                buffer[offset + index] = (byte)suffix;
                            }
                            while (entry != -1 && index > 0);

                            if (entry != -1)
                            {
                                this.HandleTruncation();
                                break;
                            }

                            offset += stringLength;
                            count -= stringLength;
                        }
                    }
                    else
                    {
                        // Literal code: the code value itself is the output byte.
                        buffer[offset] = (byte)readCode;
                        offset++;
                        count--;
                    }
                }
            }

            // Leftover room is acceptable only when the end code, or the end of input, stopped the
            // loop.
            if (count > 0)
            {
                if (readCode == 257)
                {
                    return true;
                }
                
                return false;
            }
            
            return true;
        }

        /// <summary>
        /// Allocates a fresh table; new slots have key 0, and StartEncoding marks them empty
        /// through ClearHashTable.
        /// </summary>
        internal bool UncheckNode()
        {
            this.hashTable = new HashEntry[HashSize];
            return true;
        }

        /// <summary>
        /// Resets code width, counters and bit buffer, empties the dictionary and makes the next
        /// JoinRegistry call begin with a clear code.
        /// </summary>
        private bool StartEncoding()
        {
            if (this.hashTable == null)
            {
                this.UncheckNode();
            }

            this.codeSize = 9;
            this.maxCode = 511;
            this.nextCode = 258;
            this.bitCount = 0;
            this.bitBuffer = 0;
            this.checkPoint = CheckInterval;
            this.compressionRatio = 0;
            this.bytesIn = 0;
            this.bitsOut = 0;
            // Leaves five bytes of headroom below stateBuffer.activeNode, room for the two codes
            // of at most two bytes each that one input byte can write after the check.
            this.flushLimit = this.stateBuffer.activeNode - 1 - 4;

            this.ClearHashTable();

            // -1 means no byte has been taken yet, so the next JoinRegistry call starts with a
            // clear code.
            this.currentPrefix = -1;

            return true;
        }

        /// <summary>
        /// Writes the last pending string and the end code, then pads the final partial byte.
        /// </summary>
        private bool FinishEncoding()
        {
            // Bytes still buffered from earlier calls are handed over first, so the closing codes
            // start again at index 0.
            if (this.stateBuffer.previousVersion > 0)
            {
                this.stateBuffer.firstUserData = this.stateBuffer.previousVersion;
                this.stateBuffer.NavigateMemory();
                this.stateBuffer.previousVersion = 0;
            }

            if (this.currentPrefix != -1)
            {
                this.WriteCode(this.currentPrefix);
                this.currentPrefix = -1;
            }

            // The end code uses the current width, like every other code.
            this.WriteCode(257);

            // Leftover bits are left-aligned into one last byte with zero padding; three bits 101
            // become 10100000.
            if (this.bitCount > 0)
            {
                this.stateBuffer.dataPosition[this.stateBuffer.previousVersion] = (byte)(this.bitBuffer << 8 - this.bitCount);
                this.stateBuffer.previousVersion++;
            }

            // These closing bytes are not passed to NavigateMemory here; firstUserData only
            // records how many there are.
            this.stateBuffer.firstUserData = this.stateBuffer.previousVersion;

            return true;
        }

        /// <summary>
        /// Encodes count bytes of buffer and keeps the string being extended in currentPrefix
        /// across calls. A code is written only when a string cannot be extended, so the last one
        /// waits for FinishEncoding.
        /// </summary>
        internal bool JoinRegistry(byte[] buffer, int offset, int count)
        {
            while (true)
            {
                // The very first byte of a run writes a clear code and becomes the starting prefix
                // without a lookup.
                if (this.currentPrefix == -1 && count > 0)
                {
                    this.WriteCode(256);

                    this.currentPrefix = buffer[offset];
                    offset++;
                    count--;
                    this.bytesIn++;

                    continue;
                }

                if (count <= 0)
                {
                    break;
                }

                int value = buffer[offset];

                offset++;
                count--;
                this.bytesIn++;

                // Example: byte 65 after prefix 66 gives key 65 * 4096 + 66 = 266306 and slot 2080
                // ^ 66 = 2146.
                int key = (value << 12) + this.currentPrefix;
                int slot = value << 5 ^ this.currentPrefix;

                if (slot >= HashSize)
                {
                    slot -= HashSize;
                }

                // Hit: the string plus this byte is already known, so it becomes the new prefix
                // and nothing is written.
                if (this.hashTable[slot].key == key)
                {
                    this.currentPrefix = this.hashTable[slot].code;
                }
                else
                {
                    bool found = false;

                    // Collision: probe by stepping back HashSize - slot places, or 1 from slot 0,
                    // wrapping below zero, until the key is found or an empty slot ends the
                    // search.
                    if (this.hashTable[slot].key >= 0)
                    {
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

                            if (this.hashTable[slot].key == key)
                            {
                                this.currentPrefix = this.hashTable[slot].code;
                                found = true;
                                break;
                            }
                        }
                        while (this.hashTable[slot].key >= 0);
                    }

                    // New string: write the code for the current prefix, restart from this byte
                    // and store the new code in the empty slot the probe ended on.
                    if (!found)
                    {
                        // Hand the buffered bytes to the OutlineScope and restart writing at index
                        // 0 before this step can run past the buffer.
                        if (this.stateBuffer.previousVersion > this.flushLimit)
                        {
                            this.stateBuffer.firstUserData = this.stateBuffer.previousVersion;
                            this.stateBuffer.NavigateMemory();
                            this.stateBuffer.previousVersion = 0;
                        }

                        this.WriteCode(this.currentPrefix);
                        this.currentPrefix = value;
                        this.hashTable[slot].code = this.nextCode;
                        this.nextCode++;
                        this.hashTable[slot].key = key;

                        // When the next code would reach 4094 the dictionary is reset; the clear
                        // code still goes out at the current 12-bit width before the width drops
                        // back to 9.
                        if (this.nextCode == 0xFFE)
                        {
                            this.ClearHashTable();
                            this.compressionRatio = 0;
                            this.bytesIn = 0;
                            this.bitsOut = 0;
                            this.nextCode = 258;
                            this.WriteCode(256);
                            this.codeSize = 9;
                            this.maxCode = 511;
                        }
                        else if (this.nextCode > this.maxCode)
                        {
                            // Assigning code 511 makes nextCode 512, above maxCode, so the width
                            // becomes 10 and maxCode 1023.
                            this.codeSize++;
                            this.maxCode = (short)MaxCodeForSize(this.codeSize);
                        }
                        else
                        {
                            // Every CheckInterval input bytes, measure compression as bytesIn *
                            // 256 / bitsOut; 10000 bytes in 40000 bits give 64.
                            if (this.bytesIn >= this.checkPoint)
                            {
                                this.checkPoint = this.bytesIn + CheckInterval;

                                int ratio;

                                // Past 8388607, that is 2^23 - 1, bytesIn << 8 would overflow an
                                // int, so bitsOut is scaled down instead; a zero divisor counts as
                                // the best possible ratio.
                                if (this.bytesIn > 8388607)
                                {
                                    ratio = this.bitsOut >> 8;

                                    ratio = (ratio == 0) ? int.MaxValue : this.bytesIn / ratio;
                                }
                                else
                                {
                                    ratio = (this.bytesIn << 8) / this.bitsOut;
                                }

                                // No improvement since the last check resets the dictionary and
                                // writes a clear code; continue resumes with the next byte,
                                // keeping the prefix just set.
                                if (ratio <= this.compressionRatio)
                                {
                                    this.ClearHashTable();
                                    this.compressionRatio = 0;
                                    this.bytesIn = 0;
                                    this.bitsOut = 0;
                                    this.nextCode = 258;
                                    this.WriteCode(256);
                                    this.codeSize = 9;
                                    this.maxCode = 511;
                                    continue;
                                }

                                this.compressionRatio = ratio;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Lets both tables be collected; each start reallocates what it needs.
        /// </summary>
        private void ReleaseTables()
        {
            this.decodeTable = null;
            this.hashTable = null;
        }

        /// <summary>
        /// Largest code value of the given width; 9 gives 511 and 12 gives 4095.
        /// </summary>
        private static int MaxCodeForSize(int size)
        {
            return (1 << size) - 1;
        }

        /// <summary>
        /// Appends code at the current width, most significant bit first, writing each completed
        /// byte at stateBuffer.previousVersion. Fewer than 8 bits wait between calls, so at most
        /// two bytes go out per call, and the byte casts drop older bits still in bitBuffer. With
        /// nothing pending, code 256 at width 9 writes 0x80 and leaves one 0 bit.
        /// </summary>
        private void WriteCode(int code)
        {
            this.bitBuffer = (this.bitBuffer << this.codeSize | code);
            this.bitCount += this.codeSize;
            this.stateBuffer.dataPosition[this.stateBuffer.previousVersion] = (byte)(this.bitBuffer >> this.bitCount - 8);
            this.stateBuffer.previousVersion++;
            this.bitCount -= 8;
            
            if (this.bitCount >= 8)
            {
                this.stateBuffer.dataPosition[this.stateBuffer.previousVersion] = (byte)(this.bitBuffer >> this.bitCount - 8);
                this.stateBuffer.previousVersion++;
                this.bitCount -= 8;
            }
            
            // bitsOut feeds the compression-ratio check in JoinRegistry.
            this.bitsOut += this.codeSize;
        }

        /// <summary>
        /// Marks all 9001 slots empty with key -1: the unrolled loop clears 1125 groups of eight
        /// from index 9000 down to 1, and the tail loop then clears index 0.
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
            } while (remaining >= 0);

            remaining += 8;

            while (remaining > 0)
            {
                this.hashTable[index].key = -1;
                remaining--;
                index--;
            }
        }

        /// <summary>
        /// Reads one code at the current width in the given bit order.
        /// </summary>
        private void ReadCode(out short code, bool lsbFirst)
        {
            if (this.limitInput)
            {
                // Too few bits left for a whole code is treated as the end code, so Decode stops
                // without reading past the counted input.
                if (this.bitsAvailable < this.codeSize)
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

                this.bitsAvailable -= this.codeSize;
            }
            else
            {
                if (lsbFirst)
                {
                    this.ReadCodeLsb(out code);
                }
                else
                {
                    this.ReadCodeMsb(out code);
                }
            }
        }

        /// <summary>
        /// Takes one input byte, and a second if the bits still fall short, then extracts the
        /// codeSize bits just below the unread count; masking with codeMask drops older bits still
        /// in bitBuffer. At width 9 from empty, two bytes give 16 bits, the top 9 become the code
        /// and 7 remain.
        /// </summary>
        private void ReadCodeMsb(out short code)
        {
            this.bitBuffer = (this.bitBuffer << 8 | this.stateBuffer.dataPosition[this.stateBuffer.previousVersion]);
            this.stateBuffer.previousVersion++;
            this.bitCount += 8;

            if (this.bitCount < this.codeSize)
            {
                this.bitBuffer = (this.bitBuffer << 8 | this.stateBuffer.dataPosition[this.stateBuffer.previousVersion]);
                this.stateBuffer.previousVersion++;
                this.bitCount += 8;
            }

            code = (short)(this.bitBuffer >> this.bitCount - this.codeSize & this.codeMask);

            this.bitCount -= this.codeSize;
        }

        /// <summary>
        /// New bytes land above the bits already held; the code is the lowest codeSize bits and is
        /// then shifted out.
        /// </summary>
        private void ReadCodeLsb(out short code)
        {
            this.bitBuffer |= this.stateBuffer.dataPosition[this.stateBuffer.previousVersion] << this.bitCount;
            this.stateBuffer.previousVersion++;
            this.bitCount += 8;

            if (this.bitCount < this.codeSize)
            {
                this.bitBuffer |= this.stateBuffer.dataPosition[this.stateBuffer.previousVersion] << this.bitCount;
                this.stateBuffer.previousVersion++;
                this.bitCount += 8;
            }

            code = (short)(this.bitBuffer & this.codeMask);
            this.bitBuffer >>= this.codeSize;
            this.bitCount -= this.codeSize;
        }

        private void HandleTruncation()
        {
        }
    }

    /// <summary>
    /// Adaptive binary arithmetic decoder whose whole state is a MethodHelper: parentLock is the
    /// input array, firstUserData a four-byte window read at queryCache, and syncObjectHeader the
    /// bytes left in that window. dataPosition holds the input bits being compared, activeNode the
    /// current range, kept with bit 15 set after renormalization, and previousVersion the bits left
    /// before another byte must be fetched.
    /// </summary>
    internal class SelectionInfo
    {
        /// <summary>
        /// Three shorts per state, indexed by 3 * state: the probability subtracted from the range,
        /// then the XOR applied to the context byte on one outcome and on the other.
        /// </summary>
        internal static short[] dataPosition = {22017, 1, 129, 13313, 3, 7, 6145, 1, 11, 2753, 7, 15, 1313, 1, 25, 545, 35, 36, 22017, 1, 128, 21505, 15, 9, 18433, 1, 6, 14337, 3, 7, 12289, 1, 27, 9217, 7, 25, 7169, 1, 24, 5633, 16, 24, 22017, 1, 128, 21505, 31, 1, 20737, 1, 31, 18433, 3, 1, 14337, 1, 3, 13313, 7, 1, 12289, 1, 7, 10241, 3, 6, 9217, 1, 2, 8705, 15, 2, 7169, 1, 14, 6145, 3, 14, 5633, 1, 2, 5121, 7, 2, 4609, 1, 6, 4353, 3, 6, 2753, 1, 2, 2497, 63, 2, 2209, 1, 62, 1313, 3, 62, 1089, 1, 2, 673, 7, 2, 545, 1, 6, 321, 3, 6, 273, 1, 2, 133, 15, 2, 73, 1, 14, 37, 3, 14, 21, 1, 2, 9, 7, 2, 5, 1, 6, 1, 0, 6, 22017, 0, 0};

        /// <summary>
        /// Brings the next input byte into dataPosition and sets how many bits it supplies, with
        /// special handling after a 0xFF byte.
        /// </summary>
        internal static void CloseTeltanex(MethodHelper decoder)
        {
            // The window's top byte is the byte most recently consumed.
            byte currentByte = (byte)(decoder.firstUserData >> 24 & 255u);

            if (currentByte == 255)
            {
                // The 0xFF is the last byte of the window, so the next window is read to see the
                // byte that follows it.
                if (decoder.syncObjectHeader == 1)
                {
                    decoder.firstUserData = (uint)NodeTable.CloseTeltanex(decoder.parentLock, decoder.queryCache);
                    decoder.queryCache += 4;

                    byte nextByte = (byte)(decoder.firstUserData >> 24 & 255u);

                    // A byte above 143 after 0xFF is not consumed: 0xFF00 is added, eight bits are
                    // granted and the window is rebuilt with 0xFF still on top, so every later
                    // call ends up here again.
                    if (nextByte > 143)
                    {
                        decoder.dataPosition += 65280u;
                        decoder.previousVersion = 8;
                        decoder.firstUserData = ((uint)(65280 | nextByte) << 16);
                        decoder.syncObjectHeader = 2;
                    }
                    else
                    {
                        // Otherwise the byte after 0xFF is consumed, added one bit higher, shifted
                        // by 9 instead of 8, and only seven bits are granted.
                        decoder.dataPosition += (uint)nextByte << 9;
                        decoder.previousVersion = 7;
                        decoder.syncObjectHeader = 4;
                    }
                }
                else
                {
                    // Here the byte after 0xFF is already in the window at bits 16 to 23, and the
                    // same two cases apply.
                    byte nextByte = (byte)(decoder.firstUserData >> 16 & 255u);

                    if (nextByte > 143)
                    {
                        decoder.dataPosition += 65280u;
                        decoder.previousVersion = 8;
                    }
                    else
                    {
                        decoder.syncObjectHeader--;
                        decoder.firstUserData <<= 8;
                        decoder.dataPosition += (uint)nextByte << 9;
                        decoder.previousVersion = 7;
                    }
                }
            }
            else
            {
                // Ordinary byte: move to the next byte, reloading four bytes once the window is
                // used up, and add it at bits 8 to 15 with eight bits granted.
                decoder.previousVersion = 8;
                decoder.firstUserData <<= 8;
                decoder.syncObjectHeader--;

                if (decoder.syncObjectHeader == 0)
                {
                    decoder.firstUserData = (uint)NodeTable.CloseTeltanex(decoder.parentLock, decoder.queryCache);
                    decoder.queryCache += 4;
                    decoder.syncObjectHeader = 4;
                }

                currentByte = (byte)(decoder.firstUserData >> 24 & 255u);

                decoder.dataPosition += (uint)currentByte << 8;
            }
        }

        /// <summary>
        /// Builds decoder state for data starting at offset. The first byte goes to bits 16 to 23,
        /// one byte-in step adds the second, and the register is shifted left 7 with those seven
        /// bits taken off the count; the range starts at 0x8000. For input bytes 0x12 and 0x34 the
        /// register is 0x123400 before the shift.
        /// </summary>
        internal static MethodHelper UncheckActivity(byte[] data, int offset)
        {
            MethodHelper result = new MethodHelper
            {
                parentLock = data
            };

            result.firstUserData = (uint)NodeTable.CloseTeltanex(data, offset);
            result.syncObjectHeader = 4;
            result.queryCache = offset + 4;
            result.dataPosition = (result.firstUserData >> 8 & 0xFF0000u);

            CloseTeltanex(result);

            result.dataPosition <<= 7;
            result.previousVersion -= 7;
            result.activeNode = 32768;

            return result;
        }

        /// <summary>
        /// Doubles the range and shifts the register one bit per pass, fetching a byte whenever the
        /// bit count reaches 0, until bit 15 of the range is set again; it always shifts at least
        /// once.
        /// </summary>
        internal static void BatchBuildTemplate(MethodHelper decoder)
        {
            do
            {
                if (decoder.previousVersion == 0)
                {
                    CloseTeltanex(decoder);
                }

                decoder.activeNode <<= 1;
                decoder.dataPosition <<= 1;
                decoder.previousVersion--;
            }
            while ((decoder.activeNode & 32768) == 0);
        }

        /// <summary>
        /// Decodes one bit under the context byte: its low 7 bits select a table state and bit 7 is
        /// the value returned on the more likely path. The XOR values update the context in place
        /// and can flip bit 7 as well as change the state.
        /// </summary>
        internal static int CloneSelection(MethodHelper decoder, ref byte context)
        {
            byte state = context;
            int index = state & 127;
            short probability = dataPosition[3 * index];
            short mpsSwitch = dataPosition[3 * index + 1];
            short lpsSwitch = dataPosition[3 * index + 2];

            // From a range of 0x8000, state 0 with probability 22017 leaves 10751.
            decoder.activeNode -= probability;

            // Upper part: the register is at or above the probability, so that amount is removed
            // from its top half.
            if ((decoder.dataPosition >> 16) >= probability)
            {
                decoder.dataPosition -= (uint)(probability << 16);

                // The range fell below 0x8000: comparing it with the probability picks the outcome
                // and the XOR to apply, then renormalization follows. Continuing the example,
                // 10751 is below 22017, so the result is the inverse of bit 7 and state 0 is XORed
                // with 129.
                if ((decoder.activeNode & 32768) == 0)
                {
                    int result;

                    if (decoder.activeNode < probability)
                    {
                        result = 1 - (state >> 7);
                        context ^= (byte)lpsSwitch;
                    }
                    else
                    {
                        result = state >> 7;
                        context ^= (byte)mpsSwitch;
                    }

                    BatchBuildTemplate(decoder);

                    return result;
                }

                // The range kept bit 15, so bit 7 is returned with no context change and no
                // renormalization.
                return state >> 7;
            }

            // Lower part: the range becomes the probability and the outcomes swap roles compared
            // with the upper branch; renormalization always follows.
            int bit;

            if (decoder.activeNode < probability)
            {
                decoder.activeNode = probability;
                bit = state >> 7;
                context ^= (byte)mpsSwitch;
            }
            else
            {
                decoder.activeNode = probability;
                bit = 1 - (state >> 7);
                context ^= (byte)lpsSwitch;
            }

            BatchBuildTemplate(decoder);

            return bit;
        }
    }

    /// <summary>
    /// Plain data holder with a flag, a number and a list.
    /// </summary>
    internal class Directory
    {
        internal bool dataPosition;

        internal int activeNode;

        internal List<StubFactory> previousVersion;

        /// <summary>
        /// Leaves previousVersion null.
        /// </summary>
        internal Directory()
        {
        }

        /// <summary>
        /// The list is a copy of items, so later changes to the array do not reach it; a null items
        /// array throws ArgumentNullException.
        /// </summary>
        internal Directory(bool flag, int value, StubFactory[] items)
        {
            this.dataPosition = flag;
            this.activeNode = value;
            this.previousVersion = new List<StubFactory>(items);
        }
    }
}
