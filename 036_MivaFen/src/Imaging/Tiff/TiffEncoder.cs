/*
 * Writes image data as a little-endian TIFF image file directory, one frame per EncodeFrame call,
 * taking pixels either from a PdfStream or row by row from an image data provider. EncodeFrame
 * lays out the header, the directory entries, the next-directory field, the two resolution
 * rationals and any colour map, then leaves WriteImageDataAndOffsets to append the strip. The
 * final size is not known beforehand, so the StripByteCounts entry and the next-directory field
 * are first written from the source length and later rewritten by seeking back to positions
 * EncodeFrame records. Frames are appended one after another on the same stream, so a multi-frame
 * file needs calls in order, with the header bit set only on the first frame and the last-frame
 * bit only on the final one.
 */
using System;
using System.Linq;
using System.IO;
using System.IO.Compression;
using System.ComponentModel;
namespace MivaFen.Imaging.Tiff
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public class TiffEncoder : ImageEncoder
    {
        /// <summary>
        /// Byte length of the provider's image data, set only by the provider constructor;
        /// GetStripByteCounts reports it in place of input.Length.
        /// </summary>
        private long streamLength;
        private int dpiX;
        private int dpiY;
        /// <summary>
        /// RGB triplets, one per colour; when set, a ColorMap entry is added and the map is written
        /// after the resolution values, widened to 16-bit planes.
        /// </summary>
        private byte[] palette;
        /// <summary>
        /// Adds an ExtraSamples entry and, for RGB only, a fourth sample per pixel.
        /// </summary>
        private bool includeAlphaChannel;
        /// <summary>
        /// Starts as 0 (WhiteIsZero); decides the sample count and whether the Compression entry is
        /// forced to CCITT Group 4.
        /// </summary>
        private short photometricInterpretation;

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public TiffEncoder(int width, int height, Core.PdfStream input) : base(width, height, input)
        {
            // Resolution defaults to 96 per inch in both directions, written as rationals over 1
            // with ResolutionUnit 2.
            dpiX = 96;
            dpiY = 96;
            photometricInterpretation = 0;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public TiffEncoder(int width, int height, Content.IImageDataProvider imageDataProvider, long imageDataLength) : base(width, height, imageDataProvider)
        {
            dpiX = 96;
            dpiY = 96;
            photometricInterpretation = 0;
            // A provider exposes no length, so the caller supplies it; it becomes the initial
            // strip byte count.
            this.streamLength = imageDataLength;
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public int DpiX
        {
            set { dpiX = value; }
            get { return dpiX; }
        }
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public int DpiY
        {
            set { dpiY = value; }
            get { return dpiY; }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public Byte[] Palette
        {
            set { palette = value; }
            get { return palette; }
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public Boolean IncludeAlphaChannel
        {
            set { includeAlphaChannel = value; }
            get { return includeAlphaChannel; }
        }

        // 0 - WhiteIsZero
        // 1 - BlackIsZero
        // 2 - RGB
        // 3 - Palette
        // 5 - Separated (CMYK)
        // 8 - CIELab
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public short PhotometricInterpretation
        {
            set { photometricInterpretation = value; }
            get { return photometricInterpretation; }
        }
 
        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public override void Encode(Stream outputStream)
        {
            // Frame type 0x3 sets both bits: the file header is written and this is the last
            // frame, so the next-directory offset is 0. Compression 1 selects Deflate.
            EncodeFrame(outputStream, 0x3, 1, 0);
        }

        [EditorBrowsableAttribute(EditorBrowsableState.Never)]
        public void EncodeFrame(Stream outputStream, int frameType, int compression, int frameNumber)
        {
            // Maps the caller's code to the TIFF Compression value: 0 gives 1 (none), 1 gives
            // 32946 (Deflate), any other value gives 5 (LZW).
            TiffCompression tiffCompression = (TiffCompression)(compression == (int)0 ? 1 : compression == (int)1 ? 32946 : 5);
            BinaryWriter tiffWriter = new BinaryWriter(outputStream);
            // Bit 0x2 marks the first frame: writes the "II" byte-order mark (BinaryWriter is
            // little-endian), magic number 42 and first directory offset 8, the byte right after
            // this 8-byte header.
            if ((frameType & 0x2) == 0x2)
            {
                tiffWriter.Write((short)0x4949);
                tiffWriter.Write((short)42);
                tiffWriter.Write(8);
            }
            // Every later offset is computed from this position, so nothing may be written between
            // the header and the entry count.
            long ifdOffset = outputStream.Position;
            // Fifteen fixed entries, plus ColorMap when a palette is set and ExtraSamples with
            // alpha; the count must match the entries written below or every computed offset
            // shifts.
            short entryCount = (short)(this.palette != null ? 16 : 15);
            if (this.includeAlphaChannel)
                entryCount += 1;
            int rowsPerStrip = GetRowsPerStrip();
            // Ceiling division: with the base GetRowsPerStrip returning height this is 1; height
            // 100 with 32 rows per strip would give 4.
            int stripCount = (height + rowsPerStrip - 1) / rowsPerStrip;
            tiffWriter.Write(entryCount);
            this.WriteIFDEntry(tiffWriter, 256, 4, width);
            this.WriteIFDEntry(tiffWriter, 257, 4, height);
            this.WriteIFDEntry(tiffWriter, 258, 3, this.bitsPerComponent);
            // Colour, palette and CMYK images use the requested compression. Bilevel WhiteIsZero
            // or BlackIsZero images are tagged 4 (CCITT Group 4) instead: the caller hands them
            // over G4-encoded, so their data is written as it is.
            if (photometricInterpretation != 0 && photometricInterpretation != 1)
                this.WriteIFDEntry(tiffWriter, 259, 3, (int)tiffCompression);
            else if (bitsPerComponent == 1)
            {
                tiffCompression = TiffCompression.Uncompressed;
                this.WriteIFDEntry(tiffWriter, 259, 3, 4);
            }
            else
                this.WriteIFDEntry(tiffWriter, 259, 3, (int)tiffCompression);
            this.WriteIFDEntry(tiffWriter, 262, 3, this.photometricInterpretation);
            this.WriteIFDEntry(tiffWriter, 266, 3, 1);
            int paletteSize = this.palette != null ? this.palette.Length * 2 : 0;
            // The strip follows the directory (2-byte count, 12 bytes per entry, 4-byte next
            // offset), the two 8-byte rationals and the 16-bit colour map. Example: no palette or
            // alpha, directory at 8: 8 + 2 + 15*12 + 4 + 8 + 8 = 210.
            long stripOffsets = ifdOffset + 2 + entryCount * 12 + 4 + sizeof(long) + sizeof(long) + paletteSize;
            // For one strip the offset sits in the entry itself; the uint overload keeps offsets
            // up to 4 GB from turning negative.
            this.WriteIFDEntry(tiffWriter, 273, 4, (uint)stripOffsets, stripCount);
            int samplesPerPixel = GetSamplesPerPixel();
            this.WriteIFDEntry(tiffWriter, 277, 3, samplesPerPixel);
            // ExtraSamples value 1 declares the extra channel as associated alpha.
            if (this.includeAlphaChannel)
                this.WriteIFDEntry(tiffWriter, 338, 3, 1);
            this.WriteIFDEntry(tiffWriter, 278, 4, rowsPerStrip);
            // Flushed so BaseStream.Position counts every byte written; that position is where the
            // StripByteCounts entry begins, kept so the entry can be rewritten once the final size
            // is known.
            tiffWriter.Flush();
            long stripByteCountsFieldOffset = tiffWriter.BaseStream.Position;
            // A single strip's byte count fits in the entry; with several, the entry points to a
            // count array placed after the stripCount offsets.
            if (stripCount == 1)
                this.WriteIFDEntry(tiffWriter, 279, 4, GetStripByteCounts(), 1);
            else
                this.WriteIFDEntry(tiffWriter, 279, 4, (int)(stripOffsets + stripCount * 4), stripCount);
            // XResolution and YResolution point back to the 16 bytes written right after the
            // next-directory field: 194 and 202 in the example above.
            this.WriteIFDEntry(tiffWriter, 282, 5, (int)stripOffsets - paletteSize - 16);
            this.WriteIFDEntry(tiffWriter, 283, 5, (int)stripOffsets - paletteSize - 8);
            // T4Options and T6Options are 0; ResolutionUnit 2 means inches.
            this.WriteIFDEntry(tiffWriter, 292, 4, 0);
            this.WriteIFDEntry(tiffWriter, 293, 4, 0);
            this.WriteIFDEntry(tiffWriter, 296, 3, 2);
            // ColorMap sits between the resolution values and the strip; its count is
            // palette.Length, three values per colour.
            if (this.palette != null)
                this.WriteIFDEntry(tiffWriter, 320, 3, (int)stripOffsets - paletteSize, this.palette.Length);
            tiffWriter.Flush();
            var nextIFDOffset = (long)0;
            bool b4gbPlusOffset = false;
            // Bit 0x1 marks the last frame, whose next-directory offset is 0. Otherwise the field
            // provisionally points just past this frame's strip, where the next frame's directory
            // will be appended, and its position is kept for rewriting.
            if ((frameType & 0x1) == 0x1)
            {
                tiffWriter.Write(0);
            }
            else
            {
                nextIFDOffset = tiffWriter.BaseStream.Position;
                // Uncompressed data reaching 4 GB cannot be addressed by a 32-bit offset: 0 is
                // written and the exception is raised only after the data has been written.
                // Compressed sizes are checked in WriteImageDataAndOffsets.
                if (stripOffsets + (long)GetStripByteCounts() >= uint.MaxValue && tiffCompression == TiffCompression.Uncompressed)
                {
                    tiffWriter.Write(0);
                    b4gbPlusOffset = true;
                }
                else
                    tiffWriter.Write((uint)(stripOffsets + GetStripByteCounts()));
            }
            // Two rationals, each a numerator followed by a denominator of 1, e.g. 96/1.
            tiffWriter.Write(dpiX);
            tiffWriter.Write(1);
            tiffWriter.Write(dpiY);
            tiffWriter.Write(1);
            tiffWriter.Flush();
            if (this.palette != null)
            {
                byte[] paletteBytes = new byte[paletteSize];
                // The colour map holds all red values, then all green, then all blue, each 16-bit;
                // copying a byte into both halves scales it, so 0xFF becomes 0xFFFF and 0x80
                // becomes 0x8080.
                int paletteCount = this.palette.Length / 3;
                for (var i = 0; i < paletteCount; i++)
                {
                    paletteBytes[i * 2] = this.palette[i * 3];
                    paletteBytes[i * 2 + 1] = this.palette[i * 3];
                    paletteBytes[(i + paletteCount) * 2] = this.palette[i * 3 + 1];
                    paletteBytes[(i + paletteCount) * 2 + 1] = this.palette[i * 3 + 1];
                    paletteBytes[(i + paletteCount * 2) * 2] = this.palette[i * 3 + 2];
                    paletteBytes[(i + paletteCount * 2) * 2 + 1] = this.palette[i * 3 + 2];
                }
                outputStream.Write(paletteBytes, 0, paletteSize);
            }
            var stripByteCounts = new byte[stripCount * 4 * 2];
            if (stripCount > 1)
                tiffWriter.Write(stripByteCounts);
            tiffWriter.Flush();
            // A next-directory position of 0 tells the writer this is the last frame, so nothing
            // past the strip is patched.
            WriteImageDataAndOffsets(tiffWriter, tiffCompression, (uint)stripOffsets, (uint)stripByteCountsFieldOffset, (uint)nextIFDOffset, stripCount, frameNumber);
            // Raised after the data is written and the writer closed; the frame number is reported
            // 1-based.
            if (b4gbPlusOffset)
            {
                tiffWriter.Close();
                throw new TiffEncodeException(PdfExceptionMessages.CompressedImageSizeIsExceed4GbLimit, frameNumber + 1);
            }
        }

        protected void WriteIFDEntry(BinaryWriter tiffWriter, short tag, short type, int entryValue)
        {
            WriteIFDEntry(tiffWriter, tag, type, entryValue, 1);
        }

        /// <summary>
        /// Writes one 12-byte entry: tag, type (3 SHORT, 4 LONG, 5 RATIONAL), count and a 4-byte
        /// value or offset. A SHORT value written as int lands in the low two bytes, which in
        /// little-endian order come first, where TIFF expects it.
        /// </summary>
        protected void WriteIFDEntry(BinaryWriter tiffWriter, short tag, short type, int entryValue, int valueCount)
        {
            tiffWriter.Write(tag);      // tag
            tiffWriter.Write(type);     // field type
            tiffWriter.Write(valueCount);// value count
            tiffWriter.Write(entryValue);// value or offset
        }

        /// <summary>
        /// Same layout, but an unsigned value keeps offsets between 2 GB and 4 GB from turning
        /// negative.
        /// </summary>
        protected void WriteIFDEntry(BinaryWriter tiffWriter, short tag, short type, uint entryValue, int valueCount)
        {
            tiffWriter.Write(tag);      // tag
            tiffWriter.Write(type);     // field type
            tiffWriter.Write(valueCount);// value count
            tiffWriter.Write(entryValue);// value or offset
        }

        /// <summary>
        /// One strip holding every row; an override splits the image and so changes stripCount in
        /// EncodeFrame.
        /// </summary>
        protected virtual Int32 GetRowsPerStrip() { return height; }

        /// <summary>
        /// Source byte length, used as the initial strip byte count and for the 4 GB check in
        /// EncodeFrame.
        /// </summary>
        protected virtual uint GetStripByteCounts()
        {
            if (imageDataProvider != null)
            {
                return (uint)streamLength;
            }
            return (uint)input.Length;
        }

        /// <summary>
        /// Palette and both grey types carry one sample, RGB three or four with alpha, CMYK four;
        /// any other value, such as 8 (CIELab), falls back to one.
        /// </summary>
        private int GetSamplesPerPixel()
        {
            int samplesPerPixel = 1;
            if (photometricInterpretation == 0 ||
                photometricInterpretation == 1 ||
                photometricInterpretation == 3)
                samplesPerPixel = 1;
            else if (photometricInterpretation == 2)
            {
                samplesPerPixel = 3;
                if (includeAlphaChannel)
                    samplesPerPixel++;
            }
            else if (photometricInterpretation == 5)
                samplesPerPixel = 4;
            return samplesPerPixel;
        }

        /// <summary>
        /// Compresses the whole input stream in one pass, via FlateEncode for Zip or an LzwFilter
        /// otherwise, then rewrites StripByteCounts and the next-directory offset with int offsets
        /// and seeks to the end of the data; uncompressed input is copied as it is.
        /// </summary>
        protected virtual void WriteImageDataAndOffsetsOld(BinaryWriter tw, TiffCompression tiffCompression, int stripOffsets,
            int offsetToStripByteCount, int offsetToNextIFD, int stripCount)
        {
            if (tiffCompression != TiffCompression.Uncompressed)
            {
                Stream output = tw.BaseStream;
                long dataStart = output.Position;
                long streamLength = 0;
                if (tiffCompression == TiffCompression.Zip)
                {
                    streamLength = Core.Filters.Filter.FlateEncode(input, output);
                }
                else
                {
                    Core.Filters.LzwFilter filter = new Core.Filters.LzwFilter(new Core.Cos.PdfCosDictionary());
                    filter.Encode(input, output);
                    streamLength = output.Position - dataStart;
                }
                tw.Flush();
                dataStart += streamLength;
                tw.Seek(offsetToStripByteCount, SeekOrigin.Begin);
                WriteIFDEntry(tw, 279, 4, (int)streamLength);
                if (offsetToNextIFD > 0)
                {
                    tw.Seek(offsetToNextIFD, SeekOrigin.Begin);
                    tw.Write(stripOffsets + (int)streamLength);
                }
                tw.BaseStream.Seek((int)dataStart, SeekOrigin.Begin);
            }
            else
            {
                input.WriteTo(tw.BaseStream);
            }
        }

        /// <summary>
        /// Appends the strip at the current position and patches what EncodeFrame left behind: for
        /// compressed data it writes the strip, seeks back to rewrite StripByteCounts and, unless
        /// this is the last frame, the next-directory field, then seeks to the end so another frame
        /// can follow.
        /// </summary>
        protected virtual void WriteImageDataAndOffsets(BinaryWriter tw, TiffCompression tiffCompression, uint stripOffsets,
            uint offsetToStripByteCount, uint offsetToNextIFD, int stripCount, int frameNumber)
        {
            if (tiffCompression != TiffCompression.Uncompressed)
            {

                Stream output = tw.BaseStream;
                long dataStart = output.Position;
                // One packed row: width 100, RGB, 8 bits gives (2400 + 7) / 8 = 300 bytes.
                byte[] buffer = new byte[(width * GetSamplesPerPixel() * bitsPerComponent + 7) / 8];
                long streamLength = 0;
                if (tiffCompression == TiffCompression.Zip)
                {
                    // A 256 KiB scratch buffer: the deflate stream writes into it, and after each
                    // row its contents are moved to the output and its position reset to 0.
                    byte[] outbuffer = new byte[65536 * 4];
                    MemoryStream outputStream = new MemoryStream(outbuffer);
                    // Zlib header 0x78 0x9C; DeflateStream produces raw deflate data, so the zlib
                    // wrapper and its Adler-32 trailer are added by hand.
                    tw.BaseStream.Write(new byte[2] { 0x78, 0x9C }, 0, 2);
                    // Adler-32 starts with the low sum at 1 and the high sum at 0.
                    uint s1 = 1, s2 = 0;
                    if (imageDataProvider != null)
                        streamLength = this.DeflateProviderLines(output, buffer, outbuffer, outputStream, ref s1, ref s2);
                    else
                        streamLength = this.DeflateInputLines(output, buffer, outbuffer, outputStream, ref s1, ref s2);
                    streamLength += 2;
                    // Bytes flushed into the scratch buffer when the deflate stream was disposed
                    // at the end of the row loop.
                    tw.BaseStream.Write(outbuffer, 0, (int)outputStream.Position);
                    streamLength += outputStream.Position;
                    // Adler-32 trailer, big-endian: high sum then low sum, two bytes each.
                    tw.BaseStream.WriteByte((byte)(s2 >> 8));
                    tw.BaseStream.WriteByte((byte)s2);
                    tw.BaseStream.WriteByte((byte)(s1 >> 8));
                    tw.BaseStream.WriteByte((byte)s1);
                    streamLength += 4;
                }
                else
                {
                    // Each processed row goes to the encoder built on the output stream, between
                    // the calls made before and after the loop; the length is taken from how far
                    // the stream advanced.
                    if (this.imageDataProvider != null)
                    {
                        var encoder = new Win.ActivatorService(new Win.DatabaseSerializer(tw.BaseStream), "");
                        bool started = encoder.SelectToolbar();
                        bool headerWritten = encoder.DeployEmulator();
                        for (int i = 0; i < height; ++i)
                        {
                            this.imageDataProvider.ReadProcessedImageLine(i, buffer, 0, buffer.Length);
                            bool lineWritten = encoder.DisableSelection(buffer, 0, buffer.Length);
                        }
                        bool finished = encoder.DeleteOptions();
                    }
                    else
                    {
                        Core.Filters.LzwFilter filter = new Core.Filters.LzwFilter(new Core.Cos.PdfCosDictionary());
                        filter.Encode(input, output);
                    }
                    streamLength = output.Position - dataStart;
                }
                tw.Flush();
                dataStart += streamLength;
                // Rewrites the whole StripByteCounts entry at the recorded position with the real
                // byte count and a count of 1.
                tw.BaseStream.Seek(offsetToStripByteCount, SeekOrigin.Begin);
                WriteIFDEntry(tw, 279, 4, (int)streamLength);
                if (offsetToNextIFD > 0)
                {
                    tw.Flush();
                    tw.BaseStream.Seek(offsetToNextIFD, SeekOrigin.Begin);
                    // The next frame's directory would start beyond the 32-bit offset range: 0 is
                    // written, the writer closed and the frame reported 1-based.
                    if (stripOffsets + streamLength >= uint.MaxValue)
                    {
                        tw.Write(0);
                        tw.Flush();
                        tw.Close();
                        throw new TiffEncodeException(PdfExceptionMessages.CompressedImageSizeIsExceed4GbLimit, frameNumber + 1);
                    }
                    else
                        tw.Write(stripOffsets + (uint)streamLength);
                }
                // Back to the end of the strip so a following frame is appended after it.
                tw.BaseStream.Seek(dataStart, SeekOrigin.Begin);
            }
            else
            {
                // Uncompressed provider rows are written one after another; stream input is copied
                // as it is.
                if (this.imageDataProvider != null)
                {
                    int samplesPerPixel = GetSamplesPerPixel();
                    // One row is packed to whole bytes, taking the bit depth into account.
                    byte[] buffer = new byte[(width * samplesPerPixel * bitsPerComponent + 7) / 8];
                    for (int i = 0; i < height; ++i)
                    {
                        this.imageDataProvider.ReadProcessedImageLine(i, buffer, 0, buffer.Length);
                        tw.BaseStream.Write(buffer, 0, buffer.Length);
                    }
                }
                else
                {
                    input.WriteTo(tw.BaseStream);
                }
            }
        }

        /// <summary>
        /// Reads height rows from the input into lineBuffer, deflates each, copies the compressed
        /// bytes produced so far to output and updates the Adler-32 sums over the uncompressed
        /// bytes. Returns the bytes copied inside the loop; what disposal flushes at the end stays
        /// in compressedBuffer for the caller.
        /// </summary>
        private long DeflateInputLines(Stream output, byte[] lineBuffer, byte[] compressedBuffer, MemoryStream compressedStream, ref uint adlerLow, ref uint adlerHigh)
        {
            long result = 0;
            // leaveOpen true keeps compressedStream usable after disposal, so the caller can read
            // the final flushed bytes.
            using (DeflateStream deflateStream = new DeflateStream(compressedStream, System.IO.Compression.CompressionMode.Compress, true))
            {
                for (int i = 0; i < height; ++i)
                {
                    // Each row is read into the whole line buffer.
                    input.Read(lineBuffer, 0, lineBuffer.Length);
                    deflateStream.Write(lineBuffer, 0, lineBuffer.Length);
                    output.Write(compressedBuffer, 0, (int)compressedStream.Position);
                    result += compressedStream.Position;
                    compressedStream.Position = 0;
                    for (int j = 0; j < lineBuffer.Length; ++j)
                    {
                        adlerLow = (adlerLow + lineBuffer[j]) % 65521;	// 65521 = 2^16-15 (largest prime lower than 2^16) 
                        adlerHigh = (adlerHigh + adlerLow) % 65521;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Works like DeflateInputLines, but each row comes from the provider by its index.
        /// </summary>
        private long DeflateProviderLines(Stream output, byte[] lineBuffer, byte[] compressedBuffer, MemoryStream compressedStream, ref uint adlerLow, ref uint adlerHigh)
        {
            long result = 0;
            using (DeflateStream deflateStream = new DeflateStream(compressedStream, System.IO.Compression.CompressionMode.Compress, true))
            {
                for (int i = 0; i < height; ++i)
                {
                    this.imageDataProvider.ReadProcessedImageLine(i, lineBuffer, 0, lineBuffer.Length);
                    deflateStream.Write(lineBuffer, 0, lineBuffer.Length);
                    output.Write(compressedBuffer, 0, (int)compressedStream.Position);
                    result += compressedStream.Position;
                    compressedStream.Position = 0;
                    for (int j = 0; j < lineBuffer.Length; ++j)
                    {
                        adlerLow = (adlerLow + lineBuffer[j]) % 65521;	// 65521 = 2^16-15 (largest prime lower than 2^16) 
                        adlerHigh = (adlerHigh + adlerLow) % 65521;
                    }
                }
            }
            return result;
        }
    }
}
