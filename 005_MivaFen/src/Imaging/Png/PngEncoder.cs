/*
 * Writes raw 8-bit samples as a PNG stream: the signature, a header chunk, an optional chunk
 * holding EmbeddedColorSpaceData, one image data chunk and a closing empty chunk. CreateHeader
 * picks the PNG color mode and reports the channel count, which WriteImageData then uses for the
 * row length. Rows come from either a PdfStream or an IImageDataProvider, depending on the
 * constructor, and are compressed row by row straight into the output. The output must support
 * Position, because the image data chunk length is written only after compression finishes.
 */
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Xamarin.iOS;

namespace MivaFen.Imaging.Png
{
    /// <summary>
    /// Encodes raw image data to PNG. Supports only 8bit per channel images.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PngEncoder : ImageEncoder
    {
        /// <summary>
        /// Byte count of the raw image data; CreateHeader compares it with width × height to tell
        /// grayscale, RGB and RGBA apart.
        /// </summary>
        private long _dataLength;
        /// <summary>
        /// When set, switches the header to indexed color mode and is written as its own chunk
        /// between the header and the image data.
        /// </summary>
        private byte[] _embeddedColorSpaceData;
        private PdfColorSpaceType _colorSpaceType;
        /// <summary>
        /// Fixed eight-byte signature that every PNG stream must start with.
        /// </summary>
        private static readonly byte[] PngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PngEncoder(int width, int height, PdfStream input)
            : base(width, height, input)
        {
            this.bitsPerComponent = 8;
            // The whole stream length is taken as the data size; e.g. 100 × 50 with 20000 bytes
            // later selects RGBA.
            this._dataLength = input.Length;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public PngEncoder(int width, int height, IImageDataProvider imageDataProvider, long imageDataLength)
            : base(width, height, imageDataProvider)
        {
            this.bitsPerComponent = 8;
            // The data size comes from the caller and drives the same color mode choice as the
            // stream length does.
            this._dataLength = imageDataLength;
        }

        /// <summary>
        /// Gets or sets binary encoded color space data.
        /// </summary>
        internal byte[] EmbeddedColorSpaceData
        {
            get
            {
                return this._embeddedColorSpaceData;
            }

            set
            {
                this._embeddedColorSpaceData = value;
            }
        }
		
        /// <summary>
        /// Specifies at which color space Png encoder will operate.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfColorSpaceType ColorSpaceType
        {
            get
            {
                return this._colorSpaceType;
            }

            set
            {
                this._colorSpaceType = value;
            }
        }

        /// <summary>
        /// Encodes image data provided.
        /// </summary>
        /// <param name="outputStream">The output stream.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Encode(Stream outputStream)
        {
            outputStream.Write(PngSignature, 0, PngSignature.Length);
            int compressLength = 1;
            byte[] ihdrData = this.CreateHeader(ref compressLength);
            this.WriteChunk(outputStream, SelectionResolver.NavigateProcess(28066), ihdrData);

            if (this._embeddedColorSpaceData != null)
            {
                this.WriteChunk(outputStream, SelectionResolver.NavigateProcess(28075), this._embeddedColorSpaceData);
            }

            this.WriteImageData(outputStream, compressLength);
            this.WriteChunk(outputStream, SelectionResolver.NavigateProcess(28084), null);
        }

        /// <summary>
        /// Writes one chunk: a four-byte big-endian length, the type bytes, the data, then a
        /// PageConverter checksum over type and data but not the length. A null chunkData gives a
        /// zero-length chunk; e.g. length 13 is written as 00 00 00 0D.
        /// </summary>
        private void WriteChunk(Stream output, string chunkType, byte[] chunkData)
        {
            int length = (chunkData != null) ? chunkData.Length : 0;

            output.WriteByte((byte)((length >> 24) & 0xFF));
            output.WriteByte((byte)((length >> 16) & 0xFF));
            output.WriteByte((byte)((length >> 8) & 0xFF));
            output.WriteByte((byte)(length & 0xFF));

            byte[] typeBytes = ImageInfo.ReduceOutline.ChangeResource(chunkType);
            output.Write(typeBytes, 0, typeBytes.Length);
            if (chunkData != null)
            {
                output.Write(chunkData, 0, chunkData.Length);
            }

            PageConverter crc = new PageConverter();
            crc.UpdateOptions(typeBytes, 0, typeBytes.Length);

            if (chunkData != null)
            {
                crc.UpdateOptions(chunkData, 0, chunkData.Length);
            }
			
            int crcValue = crc.SplitBookmark;

            output.WriteByte((byte)((crcValue >> 24) & 0xFF));
            output.WriteByte((byte)((crcValue >> 16) & 0xFF));
            output.WriteByte((byte)((crcValue >> 8) & 0xFF));
            output.WriteByte((byte)(crcValue & 0xFF));
        }

        /// <summary>
        /// Writes a single image data chunk holding a zlib stream: a two-byte zlib header, the
        /// DeflateStream output and an Adler-32 trailer built from s1 and s2. A four-byte
        /// placeholder stands for the length, which is patched once the compressed size is known.
        /// </summary>
        private void WriteImageData(Stream output, int channels)
        {
            byte[] zeroBuffer = new byte[65536];

            PageConverter crc = new PageConverter();

            // Position of the length placeholder, revisited at the end to write the real length.
            long lengthPosition = output.Position;
            long dataLength = 0;

            output.Write(zeroBuffer, 0, 4); //// chunk len, written later.

            byte[] idat = new byte[] { (byte)'I', (byte)'D', (byte)'A', (byte)'T' };
            output.Write(idat, 0, idat.Length);

            // The checksum covers the type and every data byte but not the length, so it is fed in
            // the same order the bytes are written.
            crc.UpdateOptions(idat, 0, idat.Length);

            // DeflateStream emits raw deflate data without zlib framing, so this header and the
            // Adler-32 trailer below are added by hand.
            byte[] header = new byte[2] { 0x78, 0x9c };//// ZLib DEFLATE 
            output.Write(header, 0, header.Length);
            crc.UpdateOptions(header, 0, header.Length);

            // Adler-32 running sums over the uncompressed rows, starting at 1 and 0.
            uint s1 = 1;
            uint s2 = 0;

            // Bytes per row without the filter byte: e.g. width 100, 3 channels, 8 bits gives
            // (2400 + 7) / 8 = 300. lineBuffer adds one leading byte that is never written, so
            // every row carries filter type 0.
            int lineLen = (this.width * channels * this.bitsPerComponent + 7) / 8;
            byte[] lineBuffer = new byte[lineLen + 1];

            // outBuffer backs a MemoryStream over a fixed array, which cannot grow, so the
            // compressed output of one row, and the last flush plus the four trailer bytes, must
            // fit in it. Its size is eight times the row length, but at least 4 MiB.
            int outLen = lineLen * 8; //// min 4MB
            if (outLen < 4 * 0x100000)
            {
                outLen = 4 * 0x100000;
            }

            byte[] outBuffer = new byte[outLen];
            MemoryStream compressedOutput = new MemoryStream(outBuffer);

            if (this.imageDataProvider != null)
            {
                dataLength = this.CompressProviderData(output, lineBuffer, outBuffer, compressedOutput, crc, ref s1, ref s2);
            }
            else
            {
                dataLength = this.CompressStreamData(output, lineBuffer, outBuffer, compressedOutput, crc, ref s1, ref s2);
            }

            // Counts the two zlib header bytes in the chunk length.
            dataLength += 2;

            // After the compressor is disposed, its final flushed deflate bytes sit at the start
            // of outBuffer. The four Adler-32 bytes are appended big-endian after them, and both
            // go out in one write.
            long currentPos = compressedOutput.Position;
            outBuffer[currentPos++] = (byte)(s2 >> 8);
            outBuffer[currentPos++] = (byte)s2;
            outBuffer[currentPos++] = (byte)(s1 >> 8);
            outBuffer[currentPos++] = (byte)s1;

            output.Write(outBuffer, 0, (int)currentPos);
            dataLength += currentPos;
            crc.UpdateOptions(outBuffer, 0, (int)currentPos);

            // The checksum is written before the length is patched, so the chunk already ends in
            // place and the patch only overwrites the placeholder.
            int crcValue = crc.SplitBookmark;
            output.WriteByte((byte)((crcValue >> 24) & 0xFF));
            output.WriteByte((byte)((crcValue >> 16) & 0xFF));
            output.WriteByte((byte)((crcValue >> 8) & 0xFF));
            output.WriteByte((byte)(crcValue & 0xFF));

            // Returns to the placeholder, writes the length, then restores the position to the
            // chunk's end so the closing chunk follows it.
            currentPos = output.Position;
            output.Position = lengthPosition;

            output.WriteByte((byte)((dataLength >> 24) & 0xFF));
            output.WriteByte((byte)((dataLength >> 16) & 0xFF));
            output.WriteByte((byte)((dataLength >> 8) & 0xFF));
            output.WriteByte((byte)(dataLength & 0xFF));

            output.Position = currentPos;
        }

        /// <summary>
        /// Each row, with the zero filter byte in front, goes to the compressor. Whatever
        /// compressed bytes appeared in compressedOutput are then copied to the output, added to
        /// the checksum and counted, and the MemoryStream is rewound for reuse. leaveOpen is true
        /// so compressedOutput survives the dispose that flushes the last deflate block. The return
        /// value excludes that final flush, which WriteImageData adds.
        /// </summary>
        private long CompressStreamData(Stream output, byte[] lineBuffer, byte[] outBuffer, MemoryStream compressedOutput, PageConverter crc, ref uint s1, ref uint s2)
        {
            long written = 0;
            using (DeflateStream compressor = new DeflateStream(compressedOutput, CompressionMode.Compress, true))
            {
                for (int i = 0; i < this.height; i++)
                {
                    int bytesRead = this.input.Read(lineBuffer, 1, lineBuffer.Length - 1);
                    compressor.Write(lineBuffer, 0, lineBuffer.Length);

                    output.Write(outBuffer, 0, (int)compressedOutput.Position);
                    written += compressedOutput.Position;
                    crc.UpdateOptions(outBuffer, 0, (int)compressedOutput.Position);
                    compressedOutput.Position = 0;

                    // Adler-32 update over exactly the bytes given to the compressor, including
                    // the filter byte; 65521 is the modulus Adler-32 defines.
                    for (int x = 0; x < lineBuffer.Length; x++)
                    {
                        s1 = (s1 + lineBuffer[x]) % ((uint)65521);
                        s2 = (s2 + s1) % ((uint)65521);
                    }
                }
            }

            return written;
        }

        /// <summary>
        /// Works like CompressStreamData, but each row i is filled by the image data provider into
        /// lineBuffer starting at offset 1.
        /// </summary>
        private long CompressProviderData(Stream output, byte[] lineBuffer, byte[] outBuffer, MemoryStream compressedOutput, PageConverter crc, ref uint s1, ref uint s2)
        {
            long written = 0;
            using (DeflateStream compressor = new DeflateStream(compressedOutput, CompressionMode.Compress, true))
            {
                for (int i = 0; i < this.height; i++)
                {
                    this.imageDataProvider.ReadProcessedImageLine(i, lineBuffer, 1, lineBuffer.Length);
                    compressor.Write(lineBuffer, 0, lineBuffer.Length);

                    output.Write(outBuffer, 0, (int)compressedOutput.Position);
                    written += compressedOutput.Position;
                    crc.UpdateOptions(outBuffer, 0, (int)compressedOutput.Position);
                    compressedOutput.Position = 0;

                    for (int x = 0; x < lineBuffer.Length; x++)
                    {
                        s1 = (s1 + lineBuffer[x]) % ((uint)65521);
                        s2 = (s2 + s1) % ((uint)65521);
                    }
                }
            }

            return written;
        }

        /// <summary>
        /// Chooses the PNG color mode and returns the 13-byte header body: width and height
        /// big-endian, bit depth, color mode, and zero bytes for compression, filter and interlace.
        /// Checks run in order: embedded color space data wins, then the gray color space, a
        /// one-byte-per-pixel length or 1-bit depth, then the RGBA test. E.g. 10 × 10 with 400
        /// bytes gives RGBA and 4 channels; with 300 or any other size, RGB and 3.
        /// </summary>
        private byte[] CreateHeader(ref int channels)
        {
            channels = 1;
            byte colorMode = 0;

            if (this._embeddedColorSpaceData != null)
            {
                colorMode = 3; //// indexed
                channels = 1;
            }
            else if (this._colorSpaceType == PdfColorSpaceType.Gray || this._dataLength == this.width * this.height || this.bitsPerComponent == 1)
            {
                colorMode = 0; //// grayscale
                channels = 1;
            }
            else if (this._dataLength == (long)this.width * (long)this.height * 4)
            {
                colorMode = 6; //// rgba
                channels = 4;
            }
            else
            {
                colorMode = 2; //// rgb
                channels = 3;
            }

            byte[] result = new byte[]
                {
                    (byte)((this.width >> 24) & 0xFF),
                    (byte)((this.width >> 16) & 0xFF),
                    (byte)((this.width >> 8) & 0xFF),
                    (byte)(this.width & 0xFF),
                    (byte)((this.height >> 24) & 0xFF),
                    (byte)((this.height >> 16) & 0xFF),
                    (byte)((this.height >> 8) & 0xFF),
                    (byte)(this.height & 0xFF),
                    (byte)this.bitsPerComponent,
                    colorMode, //// color mode (grayscale, alpha etc.)
                    0, //// compression method
                    0, //// filter
                    0, //// interlace
                };

            return result;
        }
    }
}
