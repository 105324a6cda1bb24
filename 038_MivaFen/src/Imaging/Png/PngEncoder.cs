/*
 * Writes image data as a PNG stream: the signature bytes, a header chunk, an optional palette
 * chunk, one image data chunk, and a closing empty chunk. AllocateResource picks the color type
 * and the samples per pixel from Palette, ColorSpaceType and the data length, and that sample
 * count sets the size of every row in PrintActivity. PrintActivity takes one row at a time, from
 * imageDataProvider (ToggleForm) or from the input stream (TestStub), and deflates it into a fixed
 * buffer. Compressed bytes are copied out as they appear, while an Adler-32 sum and the chunk
 * checksum are updated. The output stream must be seekable, because the data chunk's length is
 * patched in after all rows are written.
 */
using System.ComponentModel;
using System.IO;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Xamarin.Mac;
using System.IO.Compression;

namespace MivaFen.Imaging.Png
{
    /// <summary>
    /// Encodes image in PNG format.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class PngEncoder : ImageEncoder
    {
        /// <summary>
        /// Byte count of the source image data. AllocateResource compares it with width*height and
        /// width*height*4 to tell grayscale and RGBA apart from RGB.
        /// </summary>
        private long m_imageDataLength;
        /// <summary>
        /// Written unchanged as the palette chunk's data. A non-null value also forces color type 3
        /// in AllocateResource.
        /// </summary>
        private byte[] m_imagePalette;
        private PdfColorSpaceType m_colorSpaceType;
        private static byte[] m_header = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

        /// <summary>
        /// Initializes an instance of PngEncoder class.
        /// </summary>
        /// <param name="width">Image width in pixels.</param>
        /// <param name="height">Image height in pixels.</param>
        /// <param name="input">The input stream, contains image data.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PngEncoder(int width, int height, PdfStream input)
            : base(width, height, input)
        {
            bitsPerComponent = 8; //Encoded images does not support other values
            m_imageDataLength = input.Length;
        }

        /// <summary>
        /// Initializes an instance of PngEncoder class.
        /// </summary>
        /// <param name="width">Image width in pixels.</param>
        /// <param name="height">Image height in pixels.</param>
        /// <param name="imageDataProvider">The input image data provider.</param>
        /// <param name="imageDataLength">The input image data length.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PngEncoder(int width, int height, IImageDataProvider imageDataProvider, long imageDataLength)
            : base(width, height, imageDataProvider)
        {
            bitsPerComponent = 8;
            m_imageDataLength = imageDataLength;
        }

        internal byte[] Palette
        {
            get { return m_imagePalette; }
            set { m_imagePalette = value; }
        }

        /// <summary>
        /// Gets or sets the image color space type.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public PdfColorSpaceType ColorSpaceType
        {
            get { return m_colorSpaceType; }
            set { m_colorSpaceType = value; }
        }

        /// <summary>
        /// Encodes an instance of ImageEncoder in an PNG format.
        /// </summary>
        /// <param name="outputStream">Output stream which will contain encoded image in an PNG format.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void Encode(Stream outputStream)
        {
            outputStream.Write(m_header, 0, m_header.Length);

            int colorSpace = 1;
            // colorSpace comes back as the number of samples per pixel (1, 3 or 4), not the color
            // type. PrintActivity needs it to size a row.
            byte[] data = AllocateResource(ref colorSpace);
            // The header chunk must come before the palette and data chunks, so the order of these
            // calls is fixed.
            ListDatabase(outputStream, FileCollection.DetachQueue(28066), data);

            if (m_imagePalette != null)
            {
                ListDatabase(outputStream, FileCollection.DetachQueue(28075), m_imagePalette);
            }
            PrintActivity(outputStream, colorSpace);
            // A null payload writes a zero-length chunk with no data bytes.
            ListDatabase(outputStream, FileCollection.DetachQueue(28084), null);
        }

        /// <summary>
        /// Writes one chunk: a 4-byte big-endian length, the type bytes, the payload, then the
        /// writer's value computed over the type and payload but not the length. For example, the
        /// 13-byte header gives the length bytes 00 00 00 0D.
        /// </summary>
        private void ListDatabase(Stream output, string type, byte[] trailer)
        {           
            int length = (trailer != null) ? trailer.Length : 0;          
            output.WriteByte((byte)((length >> 24) & 0xFF));
            output.WriteByte((byte)((length >> 16) & 0xFF));
            output.WriteByte((byte)((length >> 8) & 0xFF));
            output.WriteByte((byte)(length & 0xFF));

            byte[] chunkType = Pdf.Xamarin.Mac.MenuResolver.CheckDatabase.AllocateReference(type);
            output.Write(chunkType, 0, chunkType.Length);

            if (trailer != null)
            {
                output.Write(trailer, 0, trailer.Length);
            }

            QueueTree writer = new QueueTree();
            writer.DisconnectCommand(chunkType, 0, chunkType.Length);
            
            if (trailer != null)
            {
                writer.DisconnectCommand(trailer, 0, trailer.Length);
            }
            
            // The checksum is split into four bytes, most significant first.
            int CRC = writer.ConnectActivity;
            output.WriteByte((byte)((CRC >> 24) & 0xFF));
            output.WriteByte((byte)((CRC >> 16) & 0xFF));
            output.WriteByte((byte)((CRC >> 8) & 0xFF));
            output.WriteByte((byte)(CRC & 0xFF));

        }

        private void PrintActivity(Stream output, int colorSpace )
        {
            byte[] buffer = new byte[1 << 16];

            QueueTree writer = new QueueTree();

            // Four zero bytes reserve the length field. The true length is known only after
            // compression, so the code later seeks back here to fill it in.
            long progressPosition = output.Position;
            output.Write(buffer, 0, 4);
            long totalLen = 0;

            byte[] dataType = new byte[] { 0x49, 0x44, 0x41, 0x54 };
            output.Write(dataType, 0, dataType.Length);
            // The chunk type bytes go into the checksum but not into totalLen, because the length
            // field counts only the data.
            writer.DisconnectCommand(dataType, 0, dataType.Length);

            byte[] dataEncoder = new byte[] { 0x78, 0x9C };
            output.Write(dataEncoder, 0, dataEncoder.Length);
            writer.DisconnectCommand(dataEncoder, 0, dataEncoder.Length);
           
            // Running Adler-32 sums over the uncompressed row bytes. They start at 1 and 0 and are
            // carried across all rows by reference.
            uint s1 = 1;
            uint s2 = 0;
            
            // Row size in bytes: 100 pixels of 3 samples at 8 bits gives (2400 + 7) / 8 = 300. The
            // bytes array gets one extra slot at index 0 for the filter byte, which the shown code
            // leaves at zero.
            int xLeft = (width * colorSpace * bitsPerComponent + 7) / 8;
        
            byte[] bytes = new byte[xLeft + 1];

            // A MemoryStream over a fixed array cannot grow, so raster is made at least 4 MiB, or
            // eight row sizes when that is larger. It must hold the compressed output between
            // copies and the final tail.
            int bytesCount = xLeft * 8;
            if (bytesCount < 1 << 22)
            {
                bytesCount = 1 << 22;
            }
            byte[] raster = new byte[bytesCount];
       
            MemoryStream compressedStream = new MemoryStream(raster);

            if (imageDataProvider != null)
            {
                totalLen = ToggleForm(output, bytes, raster, compressedStream, writer, ref s1, ref s2);
            }
            else
            {
                totalLen = TestStub(output, bytes, raster, compressedStream, writer, ref s1, ref s2);
            }

            // Adds the two header bytes written above.
            totalLen = totalLen + 2;

            int remaining;
            int i;
            // Once the DeflateStream is disposed, raster holds the last flushed compressed bytes
            // up to compressedStream.Position. The four checksum bytes are appended directly after
            // them.
            remaining = (int)compressedStream.Position;
            i = remaining;
            // Adler-32 is stored big-endian, with s2 as the high half.
            raster[i++] = (byte)(s2 >> 8);
            raster[i++] = (byte)s2;
            raster[i++] = (byte)(s1 >> 8);
            raster[i++] = (byte)s1;
           
            output.Write(raster, 0, i);
           
            // i already includes the four checksum bytes, so totalLen now counts the header, all
            // compressed bytes and the checksum.
            totalLen = totalLen + i;
            writer.DisconnectCommand(raster, 0, i);
            int CRC = writer.ConnectActivity;
            output.WriteByte((byte)((CRC >> 24) & 0xFF));
            output.WriteByte((byte)((CRC >> 16) & 0xFF));
            output.WriteByte((byte)((CRC >> 8) & 0xFF));
            output.WriteByte((byte)(CRC & 0xFF));

            // Remembers the end position, writes the real length over the placeholder at
            // progressPosition, then returns to the end so later chunks follow on.
            i = (int)output.Position;
            output.Position = progressPosition;
            output.WriteByte((byte)((totalLen >> 24) & 0xFF));
            output.WriteByte((byte)((totalLen >> 16) & 0xFF));
            output.WriteByte((byte)((totalLen >> 8) & 0xFF));
            output.WriteByte((byte)((totalLen) & 0xFF));
            output.Position = i;
        }

        // assuming condition verified that imageDataProvider == null
        private long TestStub(Stream output, byte[] bytes, byte[] raster, MemoryStream buffer, QueueTree writer, ref uint lastS1,ref uint lastS2)
        {
            long totalLen = 0;
            // leaveOpen true keeps buffer usable after disposal, because PrintActivity reads its
            // Position to collect the bytes flushed when the deflater is disposed.
            using (DeflateStream stream = new DeflateStream(buffer, CompressionMode.Compress, true))
            {
                for (int y = 0; y < height; y++)
                {
                    int count = input.Read(bytes, 1, bytes.Length - 1);  // leave space for filter byte

                    // Compressed bytes reach buffer only when the deflater emits them, so a row
                    // may add none. Whatever is there is copied out, and buffer is rewound so the
                    // next row starts at offset 0.
                    stream.Write(bytes, 0, bytes.Length);
              
                    output.Write(raster, 0, (int)buffer.Position);
                    totalLen += buffer.Position;
                     
                    writer.DisconnectCommand(raster, 0, (int)buffer.Position);
              
                    buffer.Position = 0;
            
                    // The sums include the filter byte, because that byte is part of the
                    // uncompressed stream.
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        // 65521 is the Adler-32 modulus. Applying it after each byte keeps both
                        // sums below it, so the uint never overflows.
                        lastS1 = (lastS1 + bytes[i]) % 65521;
                        lastS2 = (lastS2 + lastS1) % 65521;
                    }
                }
            }
            return totalLen;
        }

        // assuming condition verified that imageDataProvider != null
        private long ToggleForm(Stream output, byte[] bytes, byte[] raster, MemoryStream buffer, QueueTree writer, ref uint lastS1, ref uint lastS2)
        {
            long totalLen = 0;
            using (DeflateStream stream = new DeflateStream(buffer, CompressionMode.Compress, true))
            {
                for (int y = 0; y < height; y++)
                {
                    // Same steps as TestStub, except that each row comes from imageDataProvider by
                    // row index y.
                    imageDataProvider.ReadProcessedImageLine(y, bytes, 1, bytes.Length); // leave space for filter byte

                    stream.Write(bytes, 0, bytes.Length);
                    
                    output.Write(raster, 0, (int)buffer.Position);
                    totalLen += buffer.Position;
                 
                    writer.DisconnectCommand(raster, 0, (int)buffer.Position);
                
                    buffer.Position = 0;
              
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        lastS1 = (lastS1 + bytes[i]) % 65521;
                        lastS2 = (lastS2 + lastS1) % 65521;
                    }
                }
            }
            return totalLen;
        }
             
        private byte[] AllocateResource(ref int samples)
        {
            /*--------------------------- */
            /* compute encoding parameters */
            /*--------------------------- */

            samples = 1;    /* px=1 bytes */
            // This color type is written to the header; samples is the value callers use for row
            // size.
            byte colorSpace = 0;
            
            // The checks run in order: palette, then gray, then exactly four bytes per pixel,
            // otherwise RGB. For a 10x10 image, 400 data bytes gives type 6 with 4 samples, 300
            // bytes gives type 2, and 100 bytes gives type 0.
            if (Palette != null)
            {
                colorSpace = 3;
                samples = 1;
            }
            else if (m_colorSpaceType == PdfColorSpaceType.Gray || 
                    m_imageDataLength == width * height || bitsPerComponent == 1)
            {
                colorSpace = 0;            /* 0:grayscale, 1 sample */
                samples = 1;
            }
            else if (m_imageDataLength == (long)width * height * 4)
            {
                colorSpace = 6;           /* 6:RGB with alpha, 4 samples */
                samples = 4;
            }
            else
            {
                colorSpace = 2;           /* 2:RGB, 3 samples */
                samples = 3;
            }

            // 13 bytes: width and height as big-endian values, bit depth, color type, then three
            // zero method bytes.
            byte[] header = new byte[13];

            header[0] = (byte)((width >> 24) & 0xFF);
            header[1] = (byte)((width >> 16) & 0xFF);
            header[2] = (byte)((width >> 8) & 0xFF);
            header[3] = (byte)(width & 0xFF);


            header[4] = (byte)((height >> 24) & 0xFF);
            header[5] = (byte)((height >> 16) & 0xFF);
            header[6] = (byte)((height >> 8) & 0xFF);
            header[7] = (byte)(height & 0xFF);

            header[8] = (byte)bitsPerComponent;
            header[9] = colorSpace;

            header[10] = 0;           /* compression method: deflate */
            header[11] = 0;           /* filter method */
            header[12] = 0;           /* non interlaced */

            return header;
        }
    }
}
