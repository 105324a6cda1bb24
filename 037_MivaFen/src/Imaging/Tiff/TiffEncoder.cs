/*
 * Writes a TIFF image, or one frame of a multi-frame TIFF, to a stream. EncodeFrame lays each
 * frame out in a fixed order: the 8-byte header (first frame only), an image file directory whose
 * entry count depends on palette and alpha, the next-directory pointer, the X and Y resolution
 * rationals, the optional color map, and then the pixel data. Offsets to the later blocks are
 * computed up front from that layout, so the entries written must match numEntries.
 * WriteImageDataAndOffsets then writes the pixels uncompressed, as zlib-wrapped Deflate or as LZW,
 * taking them from the input stream or a row provider. For compressed data it seeks back to patch
 * StripByteCounts and the next-directory pointer with the real size, then returns to the end of
 * the data.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.IO.Compression;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Content;
using MivaFen.Wpf;

namespace MivaFen.Imaging.Tiff
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TiffEncoder : ImageEncoder
    {
        #region constants

        /// <summary>
        /// Bit flags combined in EncodeFrame's frameType. The first frame writes the file header,
        /// and the last writes a zero next-directory pointer. Encode passes both flags (3) for a
        /// single image.
        /// </summary>
        private const int FirstFrameFlag = 2;
        private const int LastFrameFlag = 1;
        /// <summary>
        /// Values of EncodeFrame's compression argument: 0 means no compression, 1 means Deflate,
        /// and any other value means LZW.
        /// </summary>
        private const int UncompressedEncoding = 0;
        private const int FlateEncoding = 1;

        #endregion

        #region fields

        /// <summary>
        /// Uncompressed byte size used when pixels come from a provider; only the provider
        /// constructor sets it.
        /// </summary>
        private long _imageDataLength;
        private int _dpiX;
        private int _dpiY;
        /// <summary>
        /// Interleaved RGB triples, one byte per channel. When set, it adds a ColorMap entry and a
        /// block of Length * 2 bytes before the pixel data.
        /// </summary>
        private byte[] _redPalette;
        private bool _includeAlphaChannel;
        /// <summary>
        /// TIFF PhotometricInterpretation code, written as is. It also selects the samples per
        /// pixel and whether 1-bit data is tagged as CCITT Group 4. The default 0 is WhiteIsZero
        /// grey.
        /// </summary>
        private short _photometricInterpretation;

        #endregion

        #region constructors

        [EditorBrowsable(EditorBrowsableState.Never)]
        public TiffEncoder(int width, int height, PdfStream input)
            : base(width, height, input)
        {
            _dpiX = 96;
            _dpiY = 96;
            _photometricInterpretation = 0;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public TiffEncoder(int width, int height, IImageDataProvider imageDataProvider, long imageDataLength)
            : base(width, height, imageDataProvider)
        {
            _dpiX = 96;
            _dpiY = 96;
            _photometricInterpretation = 0;
            // GetStripByteCounts returns this value, truncated to uint, whenever a provider is
            // used.
            _imageDataLength = imageDataLength;
        }

        #endregion

        #region public properties

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int DpiX
        {
            get { return _dpiX; }
            set { _dpiX = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public int DpiY
        {
            get { return _dpiY; }
            set { _dpiY = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public byte[] Palette
        {
            get { return _redPalette; }
            set { _redPalette = value; }
        }

        /// <summary>
        /// Adds an ExtraSamples entry and, for RGB only, a fourth sample per pixel.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool IncludeAlphaChannel
        {
            get { return _includeAlphaChannel; }
            set { _includeAlphaChannel = value; }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public short PhotometricInterpretation
        {
            get { return _photometricInterpretation; }
            set { _photometricInterpretation = value; }
        }
        #endregion

        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Encode(System.IO.Stream outputStream)
        {
            // Encodes frame 0 as both first and last, compressed with Deflate.
            EncodeFrame(outputStream, FirstFrameFlag | LastFrameFlag, FlateEncoding, 0);
        }

        /// <summary>
        /// Writes one complete frame at the stream's current position. For multi-frame output the
        /// caller uses the same stream throughout, passing FirstFrameFlag on the first call and
        /// LastFrameFlag on the last. Compressed frames seek back to patch sizes, so the stream
        /// must support seeking. frameNumber is reported in the exception raised at the 32-bit
        /// offset limit.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void EncodeFrame(Stream outputStream, int frameType, int compression, int frameNumber)
        {
            TiffCompression tiffCompression;
            if (compression == UncompressedEncoding)
            {
                tiffCompression = TiffCompression.Uncompressed;
            }
            else if (compression == FlateEncoding)
            {
                tiffCompression = TiffCompression.Zip;
            }
            else
            {
                tiffCompression = TiffCompression.Lzw;
            }
            BinaryWriter tw = new BinaryWriter(outputStream);
            if ((frameType & FirstFrameFlag) == FirstFrameFlag)
            {
                // 42 is the TIFF magic number. The directory follows directly at offset 8.
                tw.Write((short)0x4949); // byte order
                tw.Write((short)42);
                tw.Write(8); //offset to first IFD
            }
            // For the first frame this is 8. For later frames it is wherever the previous frame's
            // data ended, which is where the previous next-directory pointer aims.
            long startIFDOffset = outputStream.Position;
            // There are 15 base entries, plus one for ColorMap and one for ExtraSamples. This
            // count must equal the WriteIFDEntry calls below, because stripOffsetCandidate is
            // derived from it.
            short numEntries = (short)(_redPalette == null ? 15 : 16);
            if (_includeAlphaChannel)
                numEntries++;

            int rowsPerStrip = GetRowsPerStrip();
            // Ceiling division: height 100 with 32 rows per strip gives (100 + 31) / 32 = 4
            // strips. With the default GetRowsPerStrip the result is 1.
            int stripCount = (this.height + rowsPerStrip - 1) / rowsPerStrip;

            tw.Write(numEntries);
            WriteIFDEntry(tw, (short)TiffTag.ImageWidth, (short)TiffType.Long, width);
            WriteIFDEntry(tw, (short)TiffTag.ImageLength, (short)TiffType.Long, height);
            WriteIFDEntry(tw, (short)TiffTag.BitsPerSample, (short)TiffType.Short, bitsPerComponent);

            // Codes 0 and 1 are the two grey types, WhiteIsZero and BlackIsZero.
            if (_photometricInterpretation == 0 || _photometricInterpretation == 1)
            {
                // 1-bit grey images always declare compression 4: the caller hands them over
                // CCITT G4-encoded, so their data is written as it is.
                if (bitsPerComponent == 1)
                {
                    tiffCompression = TiffCompression.Uncompressed;
                    WriteIFDEntry(tw, (short)TiffTag.Compression, (short)TiffType.Short, 4); // CCITT Group 4
                }
                else
                {
                    WriteIFDEntry(tw, (short)TiffTag.Compression, (short)TiffType.Short, (int)tiffCompression);
                }
            }
            else
            {
                WriteIFDEntry(tw, (short)TiffTag.Compression, (short)TiffType.Short, (int)tiffCompression);
            }

            WriteIFDEntry(tw, (short)TiffTag.PhotometricInterpretation, (short)TiffType.Short, (int)_photometricInterpretation);
            WriteIFDEntry(tw, 266, (short)TiffType.Short, 1); // FillOrder

            int paletteLength = 0;

            if (_redPalette != null)
            {
                paletteLength = _redPalette.Length * 2;
            }

            // Pixel data starts after the 2-byte entry count, 12 bytes per entry, the 4-byte
            // next-directory pointer, two 8-byte rationals and the palette. For a first frame with
            // no palette or alpha: 8 + 2 + 15 * 12 + 4 + 8 + 8 = 210.
            long stripOffsetCandidate = startIFDOffset + 2 + numEntries * 12 + 4 + 8 + 8 + paletteLength;

            // With one strip the value is the data offset itself. With several, it points at the
            // zero-filled strip offset table written there instead.
            WriteIFDEntry(tw, (short)TiffTag.StripOffsets, (short)TiffType.Long, (uint)stripOffsetCandidate, stripCount);

            int samplesPerPixel = GetSamplesPerPixel();

            WriteIFDEntry(tw, (short)TiffTag.SamplesPerPixel, (short)TiffType.Short, samplesPerPixel);

            if (_includeAlphaChannel)
            {
                WriteIFDEntry(tw, (short)TiffTag.ExtraSamples, (short)TiffType.Short, 1);
            }

            WriteIFDEntry(tw, (short)TiffTag.RowsPerStrip, (short)TiffType.Long, rowsPerStrip);

            tw.Flush();
            // Position of the StripByteCounts entry, read after a flush so it matches the base
            // stream. Compressed writes seek back here to overwrite the entry with the real size.
            long relativeStripByteCountOffset = tw.BaseStream.Position;

            if (stripCount == 1)
            {
                WriteIFDEntry(tw, (short)TiffTag.StripByteCounts, (short)TiffType.Long, this.GetStripByteCounts(), 1);
            }
            else
            {
                // With several strips, the byte counts form an array right after the strip offset
                // array, stripCount * 4 bytes further on.
                WriteIFDEntry(tw, (short)TiffTag.StripByteCounts, (short)TiffType.Long, (int)(stripOffsetCandidate + stripCount * sizeof(int)), stripCount);
            }

            // Both rationals sit just before the palette. In the example above, the pointer ends
            // at 194, so XResolution is at 210 - 16 = 194 and YResolution at 202.
            WriteIFDEntry(tw, (short)TiffTag.XResolution, (short)TiffType.Rational, (int)stripOffsetCandidate - paletteLength - 16);
            WriteIFDEntry(tw, (short)TiffTag.YResolution, (short)TiffType.Rational, (int)stripOffsetCandidate - paletteLength - 8);
            WriteIFDEntry(tw, 292, (short)TiffType.Long, 0); // T4Options
            WriteIFDEntry(tw, 293, (short)TiffType.Long, 0); // T6Options
            // ResolutionUnit 2 means inches, so the rationals hold dots per inch.
            WriteIFDEntry(tw, 296, (short)TiffType.Short, 2); // ResolutionUnit

            if (_redPalette != null)
            {
                // The count is 3 * colorCount 16-bit values: all reds, then all greens, then all
                // blues.
                WriteIFDEntry(tw, (short)TiffTag.ColorMap, (short)TiffType.Short, (int)stripOffsetCandidate - paletteLength, _redPalette.Length);
            }

            tw.Flush();

            long tempOffsetToNext = 0;

            bool tiffMultipartRequired = false;

            if ((frameType & LastFrameFlag) == LastFrameFlag)
            {
                tw.Write((int)0);
            }
            else
            {
                // Saved so compressed writes can patch the pointer with the real end of the data.
                tempOffsetToNext = tw.BaseStream.Position;

                // The next frame is predicted to start right after this frame's uncompressed data.
                // If that offset does not fit in 32 bits and the frame is uncompressed, zero is
                // written now, the data is still written, and the exception is raised afterwards.
                // Compressed frames get the same check once their real size is known.
                if (stripOffsetCandidate + GetStripByteCounts() >= UInt32.MaxValue && tiffCompression == TiffCompression.Uncompressed)
                {
                    tw.Write((int)0);
                    tiffMultipartRequired = true;
                }
                else
                {
                    tw.Write((uint)(stripOffsetCandidate + GetStripByteCounts()));
                }
            }
            // Each resolution is written as the rational dpi / 1, for example 96/1.
            tw.Write(_dpiX);
            tw.Write((int)1);
            tw.Write(_dpiY);
            tw.Write((int)1);
            tw.Flush();

            if (_redPalette != null)
            {
                // Each color takes three 16-bit values of two bytes each, so the buffer is Length
                // * 2 bytes.
                byte[] paletteBuffer = new byte[paletteLength];

                int colorCount = _redPalette.Length / 3;

                for (int i = 0; i < colorCount; i++)
                {
                    // Writing the byte into both halves turns an 8-bit level into a 16-bit one:
                    // 0xFF becomes 0xFFFF and 0x80 becomes 0x8080. Reds fill the first third,
                    // greens (offset colorCount) the second, and blues (offset 2 * colorCount) the
                    // last.
                    paletteBuffer[2 * i] = _redPalette[3 * i];
                    paletteBuffer[2 * i + 1] = _redPalette[3 * i];

                    paletteBuffer[2 * (i + colorCount)] = _redPalette[3 * i + 1];
                    paletteBuffer[2 * (i + colorCount) + 1] = _redPalette[3 * i + 1];

                    paletteBuffer[2 * (i + 2 * colorCount)] = _redPalette[3 * i + 2];
                    paletteBuffer[2 * (i + 2 * colorCount) + 1] = _redPalette[3 * i + 2];
                }

                outputStream.Write(paletteBuffer, 0, paletteLength);
            }

            // Room for stripCount offsets and stripCount byte counts, 4 bytes each. It is written
            // only when there is more than one strip.
            byte[] stripsOffsetsBuffer = new byte[stripCount * sizeof(int) * 2];

            if (stripCount > 1)
            {
                tw.Write(stripsOffsetsBuffer);
            }

            tw.Flush();

            this.WriteImageDataAndOffsets(tw, tiffCompression, (uint)stripOffsetCandidate, (uint)relativeStripByteCountOffset, (uint)tempOffsetToNext, stripCount, frameNumber);

            // By this point the uncompressed frame has been written in full with a zero
            // next-directory pointer. Closing the writer also closes the output stream. The
            // exception carries the number the next frame would have had.
            if (tiffMultipartRequired)
            {
                tw.Close();
                throw new TiffEncodeException("Imaging output size exceeded the limit. Multipart encoding required.", frameNumber + 1);
            }
        }

        protected void WriteIFDEntry(BinaryWriter tiffWriter, short tag, short type, int entryValue)
        {
            WriteIFDEntry(tiffWriter, tag, type, entryValue, 1);
        }

        /// <summary>
        /// Writes a 12-byte entry: tag (2 bytes), type (2), count (4), value or offset (4). A Short
        /// value written as a little-endian int lands in the first two bytes of the field, which is
        /// where TIFF reads it.
        /// </summary>
        protected void WriteIFDEntry(BinaryWriter tiffWriter, short tag, short type, int entryValue, int valueCount)
        {
            tiffWriter.Write(tag);
            tiffWriter.Write(type);
            tiffWriter.Write(valueCount);
            tiffWriter.Write(entryValue);
        }

        protected void WriteIFDEntry(BinaryWriter tiffWriter, short tag, short type, uint entryValue, int valueCount)
        {
            tiffWriter.Write(tag);
            tiffWriter.Write(type);
            tiffWriter.Write(valueCount);
            tiffWriter.Write(entryValue);
        }

        /// <summary>
        /// One strip covers the whole image. Subclasses can return fewer rows to get several
        /// strips.
        /// </summary>
        protected virtual int GetRowsPerStrip()
        {
            return this.height;
        }

        /// <summary>
        /// Uncompressed byte count of the pixel data: the input stream's length, or the length
        /// given to the provider constructor.
        /// </summary>
        protected virtual uint GetStripByteCounts()
        {
            return this.imageDataProvider == null ? (uint)input.Length : (uint)_imageDataLength;
        }

        /// <summary>
        /// Grey and palette codes give 1 sample, RGB gives 3 (4 with alpha), and separated (code 5)
        /// gives 4. Any other code falls back to 1.
        /// </summary>
        private int GetSamplesPerPixel()
        {
            int samples = 1;

            if (_photometricInterpretation == 0 || _photometricInterpretation == 1 || _photometricInterpretation == 3)
            {
                samples = 1;
            }
            else if (_photometricInterpretation == 2)
            {
                samples = 3;
                if (_includeAlphaChannel)
                {
                    samples++;
                }
            }
            else if (_photometricInterpretation == 5)
            {
                samples = 4;
            }

            return samples;
        }

        /// <summary>
        /// Compresses the whole input stream in one filter call, then patches StripByteCounts and
        /// the next-directory pointer the same way WriteImageDataAndOffsets does, using int
        /// offsets.
        /// </summary>
        protected virtual void WriteImageDataAndOffsetsOld(BinaryWriter tw, TiffCompression tiffCompression, int stripOffsets, int offsetToStripByteCount, int offsetToNextIFD, int stripCount)
        {
            if (tiffCompression != TiffCompression.Uncompressed)
            {
                long start = tw.BaseStream.Position;
                long bytesWritten = 0;

                // ignore stripCount, images will be always encoded before calling WriteImageDataAndOffsets in two step mode
                if (tiffCompression == TiffCompression.Zip)
                {
                    bytesWritten = Filter.FlateEncode(input, tw.BaseStream);
                }
                else
                {
                    LzwFilter lzwFilter = new LzwFilter(new PdfCosDictionary());
                    lzwFilter.Encode(input, tw.BaseStream);
                    bytesWritten = tw.BaseStream.Position - start;
                }

                tw.Flush();

                start += bytesWritten;

                long seekRes = tw.Seek(offsetToStripByteCount, System.IO.SeekOrigin.Begin);
                WriteIFDEntry(tw, (short)TiffTag.StripByteCounts, (short)TiffType.Long, (int)bytesWritten);

                if (offsetToNextIFD > 0)
                {
                    long res = tw.Seek(offsetToNextIFD, System.IO.SeekOrigin.Begin);
                    tw.Write(stripOffsets + (int)bytesWritten);
                }

                // Returns to the end of the compressed data so later writes append.
                seekRes = tw.BaseStream.Seek((int)start, System.IO.SeekOrigin.Begin);
            }
            else
            {
                input.WriteTo(tw.BaseStream);
            }
        }

        /// <summary>
        /// Uncompressed data is copied straight from the input stream, or row by row from the
        /// provider. Compressed data is written as one block. The StripByteCounts entry and, for
        /// non-last frames, the next-directory pointer are then overwritten with the real size, and
        /// the stream is left at the end of the data.
        /// </summary>
        protected virtual void WriteImageDataAndOffsets(BinaryWriter tw, TiffCompression tiffCompression, uint stripOffsets, uint offsetToStripByteCount, uint offsetToNextIFD, int stripCount, int frameNumber)
        {
            if (tiffCompression != TiffCompression.Uncompressed)
            {
                long start = tw.BaseStream.Position;

                // One packed row rounded up to whole bytes: width 10, 1 sample and 1 bit gives (10
                // + 7) / 8 = 2 bytes.
                byte[] buffer = new byte[(width * GetSamplesPerPixel() * bitsPerComponent + 7) / 8];
              
                // ignore stripCount, images will be always encoded before calling WriteImageDataAndOffsets in two step mode
                long bytesWritten = 0;

                if (tiffCompression == TiffCompression.Zip)
                {
                    byte[] readBuffer = new byte[1024 * 64];
                    // Deflate output collects in this fixed 256 KB buffer. The helpers drain it to
                    // the output after every row, and the remainder is written below.
                    byte[] compressedBuffer = new byte[readBuffer.Length * 4];
                    System.IO.MemoryStream compressedStream = new System.IO.MemoryStream(compressedBuffer);

                    //writing zlib header
                    tw.BaseStream.Write(new byte[] { 0x78, 0x9c }, 0, 2);

                    // Running Adler-32 sums of the uncompressed rows, filled in by the helpers.
                    // The trailer below writes adler2 and then adler1 as 16-bit big-endian values,
                    // which together form the zlib checksum.
                    uint adler1 = 1;
                    uint adler2 = 0;

                    if (this.imageDataProvider == null)
                    {
                        bytesWritten = CompressInputRows(tw.BaseStream, buffer, compressedBuffer, compressedStream, out adler1, out adler2);
                    }
                    else
                    {
                        bytesWritten += CompressProviderRows(tw.BaseStream, buffer, compressedBuffer, compressedStream, out adler1, out adler2);
                    }
                    bytesWritten += 2;

                    // Bytes the DeflateStream emitted when it was disposed at the end of the
                    // helper are still in the buffer and are written here.
                    tw.BaseStream.Write(compressedBuffer, 0, (int)compressedStream.Position);
                    bytesWritten += compressedStream.Position;

                    // writing zlib trailer
                    tw.BaseStream.WriteByte((byte)(adler2 >> 8));
                    tw.BaseStream.WriteByte((byte)(adler2));
                    tw.BaseStream.WriteByte((byte)(adler1 >> 8));
                    tw.BaseStream.WriteByte((byte)(adler1));
                    bytesWritten += 4;
                }
                else
                {
                    // Input stream data goes through the LZW filter in one pass. Provider rows are
                    // fed one at a time to a TIFF LZW writer bracketed by Begin and End.
                    if (this.imageDataProvider == null)
                    {
                        LzwFilter lzwFilter = new LzwFilter(new PdfCosDictionary());
                        lzwFilter.Encode(input, tw.BaseStream);
                    }
                    else
                    {
                        TiffLzwWriter tiffLzw = new TiffLzwWriter(new LzwBitStream(tw.BaseStream), "");
                        tiffLzw.Begin();
                        tiffLzw.Reset();

                        for (int i = 0; i < this.height; i++)
                        {
                            this.imageDataProvider.ReadProcessedImageLine(i, buffer, 0, buffer.Length);
                            tiffLzw.Write(buffer, 0, buffer.Length);
                        }

                        tiffLzw.End();
                    }

                    // The size is measured from the stream position, since the LZW writers return
                    // no count here.
                    bytesWritten = tw.BaseStream.Position - start;
                }

                tw.Flush();

                start += bytesWritten;

                long seekRes = tw.BaseStream.Seek(offsetToStripByteCount, System.IO.SeekOrigin.Begin);
                WriteIFDEntry(tw, (short)TiffTag.StripByteCounts, (short)TiffType.Long, (int)bytesWritten);

                // Zero marks a last frame, whose pointer was already written as 0 and must stay
                // so.
                if (offsetToNextIFD > 0)
                {
                    tw.Flush();
                    tw.BaseStream.Seek(offsetToNextIFD, System.IO.SeekOrigin.Begin);

                    // The next frame would start past the 32-bit offset range. A zero pointer ends
                    // the file here, and the exception tells the caller which frame number comes
                    // next.
                    if (stripOffsets + bytesWritten >= UInt32.MaxValue)
                    {
                        tw.Write((int)0);
                        tw.Flush();
                        tw.Close();
                        throw new TiffEncodeException("Imaging output size exceeded the limit. Multipart encoding required.", frameNumber + 1);
                    }
                    else
                    {
                        tw.Write(stripOffsets + (uint)bytesWritten);
                    }
                }

                seekRes = tw.BaseStream.Seek(start, System.IO.SeekOrigin.Begin);
            }
            else
            {
                // Nothing is patched here, because StripByteCounts and the next-directory pointer
                // were already computed from the uncompressed size.
                if (this.imageDataProvider != null)
                {
                    int samples = GetSamplesPerPixel();
                    // This is one packed row rounded up to whole bytes, for any bit depth.
                    byte[] buffer = new byte[(width * samples * bitsPerComponent + 7) / 8];
                    for (int i = 0; i < height; i++)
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
        /// Deflates height rows read from the input stream. After each row, whatever compressed
        /// bytes the DeflateStream has produced are copied to output and the memory stream is
        /// rewound, so the buffer is reused from the start. Bytes flushed when the DeflateStream is
        /// disposed stay in compressedStream for the caller to write. Returns the count of bytes
        /// copied, plus both Adler-32 sums.
        /// </summary>
        private long CompressInputRows(Stream output, byte[] rowBuffer, byte[] compressedBuffer, MemoryStream compressedStream, out uint adler1Result, out uint adler2Result)
        {
            long bytesWritten = 0;

            uint adler1 = 1;
            uint adler2 = 0;

            // leaveOpen is true so the caller can still read the final compressed bytes after
            // disposal.
            using (DeflateStream dfStream = new DeflateStream(compressedStream, CompressionMode.Compress, true))
            {
                for (int i = 0; i < this.height; i++)
                {
                    int bytesRead = input.Read(rowBuffer, 0, rowBuffer.Length);

                    dfStream.Write(rowBuffer, 0, rowBuffer.Length);
                    output.Write(compressedBuffer, 0, (int)compressedStream.Position);
                    bytesWritten += compressedStream.Position;
                    compressedStream.Position = 0;

                    //calculate adler algorithm concurrently.

                    for (int j = 0; j < rowBuffer.Length; j++)
                    {
                        // Both sums are kept modulo 65521, the largest prime below 65536. They run
                        // over the same uncompressed bytes fed to the DeflateStream.
                        adler1 = (adler1 + rowBuffer[j]) % 65521;
                        adler2 = (adler2 + adler1) % 65521;
                    }

                } // for end.
            }
            adler1Result = adler1;
            adler2Result = adler2;
            return bytesWritten;
        }
        /// <summary>
        /// Works like CompressInputRows, but each row comes from the provider's
        /// ReadProcessedImageLine for rows 0 to height - 1.
        /// </summary>
        private long CompressProviderRows(Stream output, byte[] rowBuffer, byte[] compressedBuffer, MemoryStream compressedStream, out uint adler1Result, out uint adler2Result)
        {
            long bytesWritten = 0;
            uint adler1 = 1;
            uint adler2 = 0;

            using (DeflateStream dfStream = new DeflateStream(compressedStream, CompressionMode.Compress, true))
            {
                for (int i = 0; i < this.height; i++)
                {
                    this.imageDataProvider.ReadProcessedImageLine(i, rowBuffer, 0, rowBuffer.Length);

                    dfStream.Write(rowBuffer, 0, rowBuffer.Length);
                    output.Write(compressedBuffer, 0, (int)compressedStream.Position);
                    bytesWritten += compressedStream.Position;
                    compressedStream.Position = 0;

                    //calculate adler algorithm concurrently.

                    for (int j = 0; j < rowBuffer.Length; j++)
                    {
                        adler1 = (adler1 + rowBuffer[j]) % 65521;
                        adler2 = (adler2 + adler1) % 65521;
                    }

                } // for end.
            }

            adler1Result = adler1;
            adler2Result = adler2;
            return bytesWritten;
        }
    }
}
