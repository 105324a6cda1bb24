/*
 * Writes an image as a PNG stream in this order: the signature, a header chunk, an optional
 * palette chunk, one image data chunk and an empty closing chunk. Pixel rows come either raw from
 * a PdfStream or from an IImageDataProvider. Each row is prefixed with a zero filter byte,
 * deflated, and copied straight to the output through one reused fixed buffer. CreateImageHeader
 * picks the color type and the number of components per pixel, and that count must reach
 * WriteImageData to size the rows. The image data chunk's length is known only at the end, so a
 * placeholder is written and patched afterwards, which needs a seekable output stream.
 */
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Xml.Serialization;
using MivaFen.Win;

namespace MivaFen.Imaging.Png
{
    using System.ComponentModel;
    using System.IO.Compression;
    using System.IO;
    using Core;
    using Core.Cos;
    using Content;
    using Core.Filters;
    using Graphics;

	[EditorBrowsable(EditorBrowsableState.Never)]
    public class PngEncoder : ImageEncoder
    {
        /// <summary>
        /// Fixed eight-byte signature that every PNG stream starts with; Encode writes it first.
        /// </summary>
        private static byte[] png = new byte[8] { 137, 80, 78, 71, 13, 10, 26, 10 };

        /// <summary>
        /// Byte count of the source data; CreateImageHeader compares it with width * height to
        /// choose the color type.
        /// </summary>
        private long dataLength;
        /// <summary>
        /// Raw palette bytes; when set, the image is written as indexed and these bytes go out
        /// unchanged as a chunk ahead of the image data.
        /// </summary>
        private byte[] palette;
        /// <summary>
        /// Read by CreateImageHeader, where Gray forces a one-component image.
        /// </summary>
        private PdfColorSpaceType colorSpaceType;
        
		/// <summary>
		/// Rows are read raw from input, and the length used for color type detection is taken from
		/// that stream; the bit depth is fixed at 8.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public PngEncoder(int width, int height, PdfStream input) : base(width, height, input)
        {
            this.bitsPerComponent = 8;
            this.dataLength = input.Length;
        }

		/// <summary>
		/// Rows come already processed from the provider; the caller supplies the data length used
		/// for color type detection.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public PngEncoder(int width, int height, IImageDataProvider imageDataProvider, long imageDataLength) : base(width, height, imageDataProvider)
        {
            this.bitsPerComponent = 8;
            this.dataLength = imageDataLength;
        }

        /// <summary>
        /// Gets or sets the palette field; a non-null value makes Encode write an indexed image.
        /// </summary>
        internal byte[] SelectDisk
        {
            get { return this.palette; }
            set { this.palette = value; }
        }

		[EditorBrowsable(EditorBrowsableState.Never)]
        public PdfColorSpaceType ColorSpaceType
        {
            get { return this.colorSpaceType; }
            set { this.colorSpaceType = value; }
        }

		/// <summary>
		/// CreateImageHeader must run before WriteImageData because it sets cpp, which
		/// WriteImageData needs to size each row.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public override void Encode(Stream outputStream)
        {
            outputStream.Write(PngEncoder.png, 0, PngEncoder.png.Length);

            int cpp = 1;

            byte[] imageHeader = CreateImageHeader(ref cpp);
            WriteChunk(outputStream, ActivatorEditor.ConnectActivity(27538), imageHeader);

            if (this.palette != null)
            {
                WriteChunk(outputStream, ActivatorEditor.ConnectActivity(27547), this.palette);
            }

            WriteImageData(outputStream, cpp);
            // The closing chunk has no data, so WriteChunk writes a zero length and a check value
            // computed over the type bytes alone.
            WriteChunk(outputStream, ActivatorEditor.ConnectActivity(27556), null);
        }

        /// <summary>
        /// Writes one chunk: a big-endian four-byte length, the type bytes, the data, and a
        /// four-byte value computed over the type and the data but not the length. Null data gives
        /// a zero-length chunk.
        /// </summary>
        void WriteChunk(Stream m, string chunkType, byte[] data )
        {
            //chunk length.
            int len = (data != null) ? data.Length : 0;
            // Most significant byte first; for example, length 13 is written as 00 00 00 0D.
            m.WriteByte((byte)((len >> 24) & 0xff));
            m.WriteByte((byte)((len >> 16) & 0xff));
            m.WriteByte((byte)((len >> 8) & 0xff));
            m.WriteByte((byte)((len >> 0) & 0xff));

            //chunk type & data
            byte[] cht = MemoryEditor.RemoveAssistant.ChangePlugin(chunkType);
            m.Write(cht, 0, cht.Length);
            if (data != null)
            {
                m.Write(data, 0, data.Length);
            }

            //calculates and writes crc.
            PartitionLayout crc = new PartitionLayout();
            // The type bytes are fed before the data, and the length is left out of the
            // computation.
            crc.ReduceGroup(cht, 0, cht.Length);
            if (data != null)
            {
                crc.ReduceGroup(data, 0, data.Length);
            }

            int crcValue = crc.FindTemplate;
            m.WriteByte((byte)((crcValue >> 24) & 0xff));
            m.WriteByte((byte)((crcValue >> 16) & 0xff));
            m.WriteByte((byte)((crcValue >> 8) & 0xff));
            m.WriteByte((byte)((crcValue >> 0) & 0xff));
        }

        private void WriteImageData(Stream outputStream, int cpp)
        {
            byte[] inputRowBuffer = new byte[65536];
            PartitionLayout crc = new PartitionLayout();
            // Records where the length field goes and writes four zero bytes from the freshly
            // allocated buffer as a placeholder, patched once the compressed size is known.
            long idatLengthPos = outputStream.Position;
            outputStream.Write(inputRowBuffer, 0, 4);
            long length = 0;

            byte[] header = new byte[4] { (byte)'I', (byte)'D', (byte)'A', (byte)'T' };
            outputStream.Write(header, 0, header.Length);
            // The chunk's check value covers the type and the data, so the type bytes are fed
            // first.
            crc.ReduceGroup(header, 0, header.Length);

            // Two-byte zlib header. The row methods don't count it, so length += 2 below adds it.
            byte[] hdr = new byte[] { 0x78, 0x9c };
            outputStream.Write(hdr, 0, hdr.Length);
            crc.ReduceGroup(hdr, 0, hdr.Length);

            // Adler-32 running sums start at s1 = 1 and s2 = 0.
            uint s1 = 1, s2 = 0;
            // Rounds the bits up to whole bytes. For example, width 100, cpp 3 and 8 bits give
            // (2400 + 7) / 8 = 300, and the row buffer gets 301 bytes, with byte 0 as the filter
            // type left at zero.
            int bytesPerRow = ((this.width * cpp * bitsPerComponent) + 7) / 8;
            inputRowBuffer = new byte[bytesPerRow + 1];
            // The compressed buffer is a non-growing MemoryStream over a fixed array, sized to
            // eight rows but never below 4 MiB. The row methods drain it after every row, and the
            // four trailer bytes are later appended into the same array.
            int bufferSize = (bytesPerRow * 8);
            if (bufferSize < 4 * 1024 * 1024)
            {
                bufferSize = 4 * 1024 * 1024;
            }
            byte[] compressedRow = new byte[bufferSize];
            MemoryStream compressedStream = new MemoryStream(compressedRow);
            if (this.imageDataProvider != null)
            {
                length = ReadProcessedImage(outputStream, inputRowBuffer, compressedRow, compressedStream, crc, ref s1, ref s2);
            }
            else
            {
                length = CompressInputRows(outputStream, inputRowBuffer, compressedRow, compressedStream, crc, ref s1, ref s2);
            }
            
            length += 2;

            // When the row method's using block ended, disposing the DeflateStream flushed the
            // last deflate bytes into compressedStream, so its position marks their end. The
            // Adler-32 follows them, high half s2 first.
            long compressedSize = compressedStream.Position;
            compressedRow[compressedSize++] = (byte)(s2 >> 8);
            compressedRow[compressedSize++] = (byte)s2;
            compressedRow[compressedSize++] = (byte)(s1 >> 8);
            compressedRow[compressedSize++] = (byte)s1;
            outputStream.Write(compressedRow, 0, (int)compressedSize);
            length += compressedSize;

            // These final bytes must also feed the chunk check value before it is read out.
            crc.ReduceGroup(compressedRow, 0, (int)compressedSize);
            int crcOut = crc.FindTemplate;
            outputStream.WriteByte((byte)((crcOut >> 24) & 0xff));
            outputStream.WriteByte((byte)((crcOut >> 16) & 0xff));
            outputStream.WriteByte((byte)((crcOut >> 8) & 0xff));
            outputStream.WriteByte((byte)((crcOut >> 0) & 0xff));

            // compressedSize now holds the end position, so writing can resume there after the
            // length is patched.
            compressedSize = outputStream.Position;
            outputStream.Position = idatLengthPos;
            outputStream.WriteByte((byte)((length >> 24) & 0xff));
            outputStream.WriteByte((byte)((length >> 16) & 0xff));
            outputStream.WriteByte((byte)((length >> 8) & 0xff));
            outputStream.WriteByte((byte)((length >> 0) & 0xff));
            outputStream.Position = compressedSize;

        }

        /// <summary>
        /// Reads each row from input, looping over short reads and zero-padding once the stream
        /// ends, then deflates the filter byte plus the row. Whatever the DeflateStream has emitted
        /// so far is written out, counted, fed to crc, and the buffer position is reset to 0. The
        /// DeflateStream leaves compressedStream open so the caller can collect the bytes it
        /// flushes on dispose.
        /// </summary>
        private long CompressInputRows(Stream outputStream, byte[] rawRowBuffer, byte[] compressedRowBuffer, MemoryStream compressedStream, PartitionLayout crc, ref uint s1, ref uint s2)
        {
            long compressedDataLength = 0;
            using (DeflateStream deflateStream = new DeflateStream(compressedStream, CompressionMode.Compress, true))
            {
                for (int y = 0; y < height; y++)
                {
                    int length = 0;
                    int n;
                    // Read may return fewer bytes than asked, so the loop continues until the row
                    // is full or Read returns 0.
                    while (length < rawRowBuffer.Length - 1 && (n = this.input.Read(rawRowBuffer, 1 + length, rawRowBuffer.Length - 1 - length)) > 0)
                    {
                        length += n;
                    }
                    // A source that ends early leaves the rest of the row as zero samples.
                    for (int k = 1 + length; k < rawRowBuffer.Length; k++)
                    {
                        rawRowBuffer[k] = 0;
                    }
                    deflateStream.Write(rawRowBuffer, 0, rawRowBuffer.Length);
                    outputStream.Write(compressedRowBuffer, 0, (int)compressedStream.Position);
                    compressedDataLength += compressedStream.Position;
                    crc.ReduceGroup(compressedRowBuffer, 0, (int)compressedStream.Position);
                    compressedStream.Position = 0;
                    // Adler-32 update, reducing modulo 65521 at each step, over the uncompressed
                    // row including its filter byte.
                    for (int i = 0; i < rawRowBuffer.Length; i++)
                    {
                        s1 = (s1 + rawRowBuffer[i]) % 65521;
                        s2 = (s2 + s1) % 65521;
                    }
                }
            }
            return compressedDataLength;
        }

        /// <summary>
        /// Same flow as CompressInputRows, except the provider fills each row from offset 1, so
        /// byte 0 stays the zero filter byte.
        /// </summary>
        private long ReadProcessedImage(Stream outputStream, byte[] rawRowBuffer, byte[] compressedRowBuffer, MemoryStream compressedStream, PartitionLayout crc, ref uint s1, ref uint s2)
        {
            long compressedDataLength = 0;
            using (DeflateStream deflateStream = new DeflateStream(compressedStream, CompressionMode.Compress, true))
            {
                for (int y = 0; y < height; y++)
                {
                    this.imageDataProvider.ReadProcessedImageLine(y, rawRowBuffer, 1, rawRowBuffer.Length);
                    deflateStream.Write(rawRowBuffer, 0, rawRowBuffer.Length);
                    outputStream.Write(compressedRowBuffer, 0, (int)compressedStream.Position);
                    compressedDataLength += compressedStream.Position;
                    crc.ReduceGroup(compressedRowBuffer, 0, (int)compressedStream.Position);
                    compressedStream.Position = 0;
                    for (int i = 0; i < rawRowBuffer.Length; i++)
                    {
                        s1 = (s1 + rawRowBuffer[i]) % 65521;
                        s2 = (s2 + s1) % 65521;
                    }
                }
            }
            return compressedDataLength;
        }

        /// <summary>
        /// Chooses color type and cpp. A palette gives 3 with one component. Gray, a data length of
        /// width * height, or a 1-bit depth gives 0 with one component. A data length of width *
        /// height * 4 gives 6 with four components, and anything else gives 2 with three. For
        /// example, 10×10 with 400 bytes gives type 6 and cpp 4, while 300 bytes gives type 2 and
        /// cpp 3. Returns the 13-byte header body.
        /// </summary>
        private byte[] CreateImageHeader(ref int cpp)
        {
            cpp = 1;
            byte colorType = 0;

            if (this.palette != null)
            {
                colorType = 3;
                cpp = 1;
            }
            else if (this.colorSpaceType == PdfColorSpaceType.Gray || this.dataLength == width * height || this.bitsPerComponent == 1)
            {
                colorType = 0;
                cpp = 1;
            }
            else if (this.dataLength == ((long)width * (long)height * 4))
            {
                colorType = 6;
                cpp = 4;
            }
            else
            {
                colorType = 2;
                cpp = 3;
            }

            return new byte[]
                                     {
                                         (byte) ((this.width >> 24) & 0xff),
                                         (byte) ((this.width >> 16) & 0xff),
                                         (byte) ((this.width >> 8) & 0xff),
                                         (byte) ((this.width >> 0) & 0xff),
                                         (byte) ((this.height >> 24) & 0xff),
                                         (byte) ((this.height >> 16) & 0xff),
                                         (byte) ((this.height >> 8) & 0xff),
                                         (byte) ((this.height >> 0) & 0xff),
                                         (byte) this.bitsPerComponent,
                                         colorType,//color type
                                         0, //compression
                                         0, //filter method
                                         0, //interlace
                                     };
        }
    }
}
