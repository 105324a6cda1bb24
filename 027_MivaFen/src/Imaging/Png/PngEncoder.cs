/*
 * Writes an image as a PNG stream: the signature, a header chunk built from width, height and the
 * detected color layout, an optional transparency chunk, one image data chunk and an empty closing
 * chunk. Pixel rows come either from a PdfStream or from an IImageDataProvider. Each row is
 * deflated, written and checksummed before the next row is read, so only one row's compressed
 * output is held at a time. The image data chunk's length is unknown until all rows are written,
 * so its length field is patched in afterwards, which needs a seekable output stream.
 */
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Mono;

namespace MivaFen.Imaging.Png
{
    /// <exclude/>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PngEncoder : ImageEncoder
    {
        /// <summary>
        /// Written verbatim at the start of every encoded stream; the array is static, so all
        /// instances share it.
        /// </summary>
        private static byte[] PngSignature = new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 };
        /// <summary>
        /// Total length of the source pixel data; CreateHeader compares it with width times height
        /// to choose how many components each pixel has.
        /// </summary>
        private long imageDataLength;
        /// <summary>
        /// Bytes for the optional transparency chunk; when non-null the header declares color type
        /// 3 with a single component per pixel.
        /// </summary>
        private byte[] transparency;
        /// <summary>
        /// Gray forces a single-component grayscale header, whatever the data length.
        /// </summary>
        private PdfColorSpaceType colorSpaceType;

        /// <summary>
        /// Exposes the transparency bytes; set it before Encode, which reads it both for the header
        /// and for the extra chunk.
        /// </summary>
        internal byte[] DeleteNode
        {
            get
            {
                return this.transparency;
            }
            set
            {
                this.transparency = value;
            }
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfColorSpaceType ColorSpaceType
        {
            get
            {
                return this.colorSpaceType;
            }
            set
            {
                this.colorSpaceType = value;
            }
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PngEncoder(int width, int height, PdfStream input)
            : base(width, height, input)
        {
            // Component depth is 8 for both constructors; this one takes the data length from the
            // input stream itself.
            this.bitsPerComponent = 8;
            this.imageDataLength = input.Length;
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PngEncoder(int width, int height, IImageDataProvider imageDataProvider, long imageDataLength)
            : base(width, height, imageDataProvider)
        {
            // The caller supplies imageDataLength here, and it drives the color type choice in
            // CreateHeader.
            this.bitsPerComponent = 8;
            this.imageDataLength = imageDataLength;
        }

        /// <exclude/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Encode(Stream outputStream)
        {
            outputStream.Write(PngEncoder.PngSignature, 0, PngEncoder.PngSignature.Length);

            int colorComponentsCount = 1;
            // CreateHeader decides the component count, and WriteImageData needs that count to
            // size each row, so the header must be built first.
            byte[] imageHeader = this.CreateHeader(ref colorComponentsCount);

            // Chunk type names are looked up by number through ClientSettings.CloneDirectory; the
            // header chunk comes before all others.
            this.WriteChunk(outputStream, ClientSettings.CloneDirectory(27935), imageHeader);

            // The transparency chunk is written only when bytes were supplied, and it goes between
            // the header and the image data.
            if (this.transparency != null)
            {
                this.WriteChunk(outputStream, ClientSettings.CloneDirectory(27944), this.transparency);
            }

            this.WriteImageData(outputStream, colorComponentsCount);
            // A null payload writes a zero length followed only by the type and the trailing check
            // bytes.
            this.WriteChunk(outputStream, ClientSettings.CloneDirectory(27953), null);
        }

        /// <summary>
        /// Lays out one chunk as a big-endian length, the type bytes, the payload and a four-byte
        /// check value that FormToken accumulates over the type and payload but not the length. For
        /// example, a 13-byte payload writes 00 00 00 0D as its length.
        /// </summary>
        private void WriteChunk(Stream output, string name, byte[] data)
        {
            int chunkLength = (data != null) ? data.Length : 0;
            output.WriteByte((byte)((chunkLength >> 24) & 0xff));
            output.WriteByte((byte)((chunkLength >> 16) & 0xff));
            output.WriteByte((byte)((chunkLength >> 8) & 0xff));
            output.WriteByte((byte)((chunkLength) & 0xff));

            byte[] nameBytes = DatabaseSerializer.AttachConfig.DisableDevice(name);
            output.Write(nameBytes, 0, nameBytes.Length);

            if (data != null)
            {
                output.Write(data, 0, data.Length);
            }

            FormToken crcHolder = new FormToken();
            crcHolder.DeleteNode(nameBytes, 0, nameBytes.Length);
            if (data != null)
            {
                crcHolder.DeleteNode(data, 0, data.Length);
            }
            // DisposeMethod yields the accumulated value, which is written most significant byte
            // first, like the length.
            int crc = crcHolder.DisposeMethod;
            output.WriteByte((byte)((crc >> 24) & 0xff));
            output.WriteByte((byte)((crc >> 16) & 0xff));
            output.WriteByte((byte)((crc >> 8) & 0xff));
            output.WriteByte((byte)((crc) & 0xff));
        }

        /// <summary>
        /// Writes a single image data chunk holding a zlib stream: a two-byte header, the deflated
        /// rows and a big-endian Adler-32 of the uncompressed rows. The check value is fed piece by
        /// piece as each part is written, and the length is patched in at the end.
        /// </summary>
        private void WriteImageData(Stream output, int componentsCount)
        {
            byte[] lengthPlaceholder = new byte[65536];
            FormToken crc = new FormToken();

            // Remembered so the real length can be written here once every row is compressed;
            // output must support Position and seeking.
            long lengthPosition = output.Position;

            // Four zero bytes reserve the length field.
            output.Write(lengthPlaceholder, 0, 4);
            long dataLength = 0;

            // The chunk type bytes count toward the check value but not toward the length.
            byte[] chunkName = { 73, 68, 65, 84 };
            output.Write(chunkName, 0, chunkName.Length);
            crc.DeleteNode(chunkName, 0, chunkName.Length);

            //zlib header
            byte[] cmf = { 0x78, 0x9C }; //deflate
            output.Write(cmf, 0, cmf.Length);
            crc.DeleteNode(cmf, 0, cmf.Length);


            // Adler-32 starts with A at 1 and B at 0; both are updated for every uncompressed
            // byte, modulo 65521.
            uint adlerA = 1;
            uint adlerB = 0;

            // Bytes per row without the leading filter byte; a 100-pixel row with 3 components of
            // 8 bits is (2400 + 7) / 8 = 300 bytes.
            int sourceLength = (this.width * componentsCount * this.bitsPerComponent + 7) / 8;

            // The extra byte at index 0 holds the row filter type; the stream path never writes
            // it, so it stays 0.
            byte[] line = new byte[sourceLength + 1];

            // The buffer backs a fixed-size MemoryStream that receives the deflate output. It is
            // drained after every row, so it only has to hold one row's output plus the final
            // flush and the four checksum bytes. It is sized at eight times a row, with a 4 MiB
            // floor.
            int bufferLength = sourceLength * 8;
            if (bufferLength < 4 * 1024 * 1024) bufferLength = 4 * 1024 * 1024; //minimum 4M buffer

            byte[] buffer = new byte[bufferLength];
            MemoryStream encodedData = new MemoryStream(buffer);

            if (this.imageDataProvider != null)
            {
                dataLength = this.WriteProviderData(output, line, buffer, encodedData, crc, ref adlerA, ref adlerB);
            }
            else
            {
                dataLength = this.WriteStreamData(output, line, buffer, encodedData, crc, ref adlerA, ref adlerB);
            }

            // Counts the two zlib header bytes already written.
            dataLength += 2;

            // When the deflate stream was disposed, its last compressed bytes landed in buffer
            // from position 0. The checksum is appended right after them, and both are written
            // together.
            long cachePosition = encodedData.Position;

            // Adler-32 puts B in the high half and A in the low half, most significant byte first.
            buffer[cachePosition++] = (byte)((adlerB >> 8) & 0xff);
            buffer[cachePosition++] = (byte)((adlerB) & 0xff);

            buffer[cachePosition++] = (byte)((adlerA >> 8) & 0xff);
            buffer[cachePosition++] = (byte)((adlerA) & 0xff);

            //write ADLER 32
            output.Write(buffer, 0, (int)cachePosition);
            // cachePosition now covers the flushed tail plus the four checksum bytes.
            dataLength += cachePosition;

            crc.DeleteNode(buffer, 0, (int)cachePosition);

            //write crc
            int crcValue = crc.DisposeMethod;
            output.WriteByte((byte)((crcValue >> 24) & 0xff));
            output.WriteByte((byte)((crcValue >> 16) & 0xff));
            output.WriteByte((byte)((crcValue >> 8) & 0xff));
            output.WriteByte((byte)((crcValue) & 0xff));

            // Saves the end position so the stream can be returned there after the length is
            // patched.
            cachePosition = output.Position;

            //Write data chunkLength
            output.Position = lengthPosition;
            // The length counts the zlib header, compressed rows, flushed tail and checksum, but
            // not the type or check bytes.
            output.WriteByte((byte)((dataLength >> 24) & 0xff));
            output.WriteByte((byte)((dataLength >> 16) & 0xff));
            output.WriteByte((byte)((dataLength >> 8) & 0xff));
            output.WriteByte((byte)((dataLength) & 0xff));

            output.Position = cachePosition;
        }

        /// <summary>
        /// Reads each row from the input stream into line after its filter byte and deflates it.
        /// Whatever compressed bytes the deflate stream has produced so far go at once to output,
        /// the check value and the running total, and then the buffer is rewound. The deflate
        /// stream leaves encodedData open on dispose, so the caller can still read the final
        /// flushed bytes.
        /// </summary>
        private long WriteStreamData(Stream output, byte[] line, byte[] buffer, MemoryStream encodedData, FormToken crc, ref uint adlerA, ref uint adlerB)
        {
            long compressedLength = 0;
            using (DeflateStream deflate = new DeflateStream(encodedData, CompressionMode.Compress, true))
            {
                for (int i = 0; i < this.height; i++)
                {
                    int readBytes = this.input.Read(line, 1, line.Length - 1);

                    deflate.Write(line, 0, line.Length);

                    output.Write(buffer, 0, (int)encodedData.Position);
                    compressedLength += encodedData.Position;

                    crc.DeleteNode(buffer, 0, (int)encodedData.Position);

                    encodedData.Position = 0;

                    // The Adler sums cover the whole line, filter byte included, because the zlib
                    // checksum is taken over the uncompressed stream.
                    for (int k = 0; k < line.Length; k++)
                    {
                        adlerA = (adlerA + line[k]) % 65521;
                        adlerB = (adlerB + adlerA) % 65521;
                    }
                }
            }
            return compressedLength;
        }

        /// <summary>
        /// Same row loop as WriteStreamData, but row i comes from the image data provider and is
        /// placed at offset 1 of line.
        /// </summary>
        private long WriteProviderData(Stream output, byte[] line, byte[] buffer, MemoryStream encodedData, FormToken crc, ref uint adlerA, ref uint adlerB)
        {
            long compressedLength = 0;
            using (DeflateStream deflate = new DeflateStream(encodedData, CompressionMode.Compress, true))
            {
                for (int i = 0; i < this.height; i++)
                {
                    imageDataProvider.ReadProcessedImageLine(i, line, 1, line.Length);

                    deflate.Write(line, 0, line.Length);

                    output.Write(buffer, 0, (int)encodedData.Position);
                    compressedLength += encodedData.Position;

                    crc.DeleteNode(buffer, 0, (int)encodedData.Position);

                    encodedData.Position = 0;

                    for (int k = 0; k < line.Length; k++)
                    {
                        adlerA = (adlerA + line[k]) % 65521;
                        adlerB = (adlerB + adlerA) % 65521;
                    }
                }
            }
            return compressedLength;
        }

        /// <summary>
        /// Picks the color type and component count, then returns the 13 header bytes. Transparency
        /// wins first (type 3, one component). Otherwise Gray, a data length of width × height, or
        /// a 1-bit depth give type 0; four bytes per pixel give type 6 with 4 components; anything
        /// else gives type 2 with 3. For a 10×5 image, 50 bytes is gray, 200 is type 6 and 150
        /// falls through to type 2.
        /// </summary>
        private byte[] CreateHeader(ref int componentsCount)
        {
            componentsCount = 1;
            byte colorType = 0;
            if (this.transparency != null)
            {
                colorType = 3;
                componentsCount = 1;
            }
            else
            {
                if (this.colorSpaceType == PdfColorSpaceType.Gray || this.imageDataLength == this.width * this.height || this.bitsPerComponent == 1)
                {
                    colorType = 0;
                    componentsCount = 1;
                }
                else if (this.imageDataLength == (long)this.width * (long)this.height * 4L)
                {
                    colorType = 6;
                    componentsCount = 4;
                }
                else//RGB
                {
                    colorType = 2;
                    componentsCount = 3;
                }
            }

            return new byte[]
            {
                (byte)((this.width >>24) & 0xff), // Width:   4 bytes
                (byte)((this.width >>16) & 0xff),
                (byte)((this.width >> 8) & 0xff),
                (byte)(this.width & 0xff),
                (byte)((this.height >>24) & 0xff), // Height:  4 bytes
                (byte)((this.height >>16) & 0xff),
                (byte)((this.height >> 8) & 0xff),
                (byte)(this.height & 0xff),
                (byte)this.bitsPerComponent,
                colorType,
                0, // Compression: 1 byte
                0, // Filter:      1 byte
                0  // Interlace:   1 byte
            };
        }
    }
}
