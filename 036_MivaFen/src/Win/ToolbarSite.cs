/*
 * Reads one GIF-style image block and decodes its LZW codes into one palette index per pixel, then
 * wraps the result as an indexed PDF image. The block holds the position, size, packed flags, an
 * optional local palette, the minimum code size and length-prefixed data sub-blocks.
 * BatchBuildWindow must succeed before ClearStub, which calls DecodeImageData. The decoder reads
 * m_data from where BatchBuildWindow rewound it, so decoding consumes the buffer once. The palette
 * and transparent index come from the constructor unless the block carries its own table.
 */
using System;
using System.Linq;
using System.IO;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging;
using MivaFen.Imaging.Bmp;

namespace MivaFen.Win
{
    internal class ToolbarSite
    {
        private int m_left;
        private int m_top;
        private int m_width;
        private int m_height;
        private int m_backgroundColor;
        private byte[] m_colorTable;
        /// <summary>
        /// When set, rows arrive in four-pass order and are reordered after decoding.
        /// </summary>
        private bool m_interlaced;
        /// <summary>
        /// LZW minimum code size; only 0..11 is accepted.
        /// </summary>
        private int m_compression;
        /// <summary>
        /// A value of -1 means no transparent index.
        /// </summary>
        private int m_transparentColor;
        private PdfBlockStream m_data;

        internal ToolbarSite(int backgroundColor, int transparentColor, byte[] colorTable)
        {
            m_backgroundColor = backgroundColor;
            m_transparentColor = transparentColor;
            m_colorTable = colorTable;
            m_data = new PdfBlockStream();
        }

        internal int Width
        {
            get { return m_width; }

        }

        internal int Height
        {
            get { return m_height; }

        }

        /// <summary>
        /// Returns false on a short palette read, an out-of-range code size or a truncated
        /// sub-block. Fields set before the failure keep their new values.
        /// </summary>
        internal bool BatchBuildWindow(System.IO.Stream stream)
        {

            ProcessSet streamReader = new ProcessSet(stream);
            m_left = streamReader.CopyEmulator();
            m_top = streamReader.CopyEmulator();
            m_width = streamReader.CopyEmulator();
            m_height = streamReader.CopyEmulator();
            byte packed;
            packed = (byte)streamReader.RebuildXmlFile();
            // Bit 7 flags a local table. The low three bits n give 2^(n+1) entries, so n = 7 means
            // 256 entries, or 768 bytes.
            bool localColorTableFlag = (byte)(packed & 0x80) == 0x80;
            int colorTableSize = 1 << ((packed & 0x07) + 1);

            if (localColorTableFlag == true)
            {
                m_colorTable = new byte[3 * colorTableSize];
            }

            m_interlaced = (packed & 0x40) == 0x40;

            if (localColorTableFlag == true)
            {
                if (stream.Read(m_colorTable, 0, m_colorTable.Length) != m_colorTable.Length)
                {
                    return false;
                }
            }

            m_compression = stream.ReadByte();

            if (m_compression == -1 || m_compression > 11)
            {
                return false;
            }

            // Data is a chain of sub-blocks, each a length byte followed by that many bytes, ended
            // by a zero length. End of stream returns -1, which also stops the loop. Lengths never
            // exceed 255, so the buffer always fits.
            int blockSize = (int)stream.ReadByte();

            Byte[] data = new Byte[255];

            while (blockSize > 0)
            {
                if (stream.Read(data, 0, blockSize) == blockSize)
                {
                    m_data.Write(data, 0, blockSize);
                }
                else
                {
                    return false;
                }

                blockSize = (int)stream.ReadByte();
            }
            // Rewinds so DecodeImageData reads the codes from the start.
            m_data.Position = 0;

            return true;
        }

        internal MivaFen.Core.Cos.PdfCosStream ClearStub(bool alpha)
        {
            PdfCosStream imageStream = new PdfCosStream();
            imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
            imageStream[PdfNames.Subtype] = PdfNames.Image;
            imageStream[PdfNames.Width] = new PdfCosNumber(this.Width);
            imageStream[PdfNames.Height] = new PdfCosNumber(this.Height);
            imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            imageStream.InternalStream = Filter.QuoteRegistry(this.DecodeImageData());

            // The [n n] range tells a reader to hide pixels whose index equals n.
            if (m_transparentColor != -1)
            {
                PdfCosArray maskingArray = new PdfCosArray();
                maskingArray.Add(new PdfCosNumber(m_transparentColor));
                maskingArray.Add(new PdfCosNumber(m_transparentColor));
                imageStream[PdfNames.Mask] = maskingArray;
            }

            MivaFen.Core.Cos.PdfCosStream index = new MivaFen.Core.Cos.PdfCosStream();
            index[PdfNames.Filter] = PdfNames.FlateDecode;
            // Stores the palette as its own stream. The highest index is entries minus one, so 768
            // bytes gives 255.
            index.InternalStream = Filter.QuoteRegistry(new System.IO.MemoryStream(this.m_colorTable));
            PdfCosArray arr = new PdfCosArray();
            arr.Add(PdfNames.Indexed);
            arr.Add(PdfNames.DeviceRGB);
            arr.Add(new PdfCosNumber(this.m_colorTable.Length / 3 - 1));
            arr.Add(index);
            imageStream[PdfNames.ColorSpace] = arr;

            return imageStream;
        }

        /// <summary>
        /// Variable-width LZW decoder. Codes are assembled least-significant bit first from the
        /// data bytes. Output stops at width*height pixels, the end code, an out-of-range code,
        /// exhausted data or a full 4096-entry table. With a minimum size of 8, clear is 256, end
        /// is 257, the first free code is 258, and codes start at 9 bits.
        /// </summary>
        private MivaFen.Core.PdfStream DecodeImageData()
        {
            int width = this.Width;
            int height = this.Height;

            PdfMemoryStream stream = new PdfMemoryStream(width * height);
            int dataLen = width * height;

            int LZW = m_compression + 1;//current code size
            int clear = 1 << m_compression;// code for clearing dictionary
            int end = clear + 1;//code for the end of LZW stream
            int available = end + 1;// min unused code 
            int old = -1;// old code
            int i = -1;
            int mask = (1 << LZW) - 1;

            int[] prefix = new int[4096];
            byte[] suffix = new byte[4096];
            int[] pixelStack = new int[4097];

            int stackPointer = 0;
            int top = 0;
            int dataPointer = 0;
            int bits = 0;
            int code = -1;
            int first = 0;

            for (i = 0; i < clear; i++)
            {
                prefix[i] = 0;
                suffix[i] = (byte)i;
            }

            while (top < dataLen)
            {
                if (stackPointer == 0)
                {
                    if (bits < LZW)
                    {
                        //read next byte
                        int nextByte = m_data.ReadByte();
                        if (nextByte == -1)
                        {
                            break;
                        }
                        // Each new byte is placed above the bits still pending, keeping the bit
                        // order little-endian.
                        dataPointer += nextByte << bits;
                        bits += 8;
                        continue;
                    }

                    i = dataPointer & mask;
                    dataPointer >>= LZW;
                    bits -= LZW;

                    // A code beyond the next free slot cannot be decoded, so decoding stops.
                    if (i > available || i == end)
                    {
                        break;
                    }

                    if (i == clear)
                    {
                        LZW = m_compression + 1;
                        mask = (1 << LZW) - 1;
                        available = clear + 2;
                        old = -1;
                        continue;
                    }

                    // The first code after a clear is a literal and is output directly, with no
                    // table entry added.
                    if (old == -1)
                    {
                        pixelStack[stackPointer++] = suffix[i];
                        old = i;
                        first = i;
                        continue;
                    }

                    code = i;

                    // A code equal to the next free slot is the previous string plus that string's
                    // first byte.
                    if (i == available)
                    {
                        pixelStack[stackPointer++] = (byte)first;
                        i = old;
                    }

                    // Walks the prefix chain, pushing suffixes in reverse; popping one per pixel
                    // restores their order.
                    while (i > clear)
                    {
                        pixelStack[stackPointer++] = suffix[i];
                        i = prefix[i];
                    }

                    first = suffix[i];

                    if (available > 4095)
                    {
                        break;
                    }

                    pixelStack[stackPointer++] = suffix[i];

                    prefix[available] = old;
                    suffix[available] = (byte)first;
                    available++;

                    // The code width grows once the next code needs another bit, capped at 12
                    // bits.
                    if (available == mask + 1 && available < 4096)
                    {
                        LZW++;
                        mask = (1 << LZW) - 1;
                    }

                    old = code;
                }

                // Each pass through the outer loop emits exactly one pixel from the stack.
                stackPointer--;
                stream.WriteByte((byte)pixelStack[stackPointer]);
                top++;
            }

            if (m_interlaced == true)
            {
                //deinterlace the data
                byte[] source = stream.Buffer;
                byte[] data = new byte[dataLen];
                // Pairs of start row and step for the four passes.
                int[] offsets = new int[] { 0, 8, 4, 8, 2, 4, 1, 2 }; //initial offset - increment values from https://www.w3.org/Graphics/GIF/spec-gif89a.txt

                int columns = 0;
                int pass = 0;

                for (int p = 0; p < 4; p++)
                {
                    // Number of rows in this pass. For a height of 10: pass 0 gives (10-0+7)/8 =
                    // 2, pass 1 gives (10-4+7)/8 = 1, pass 2 gives (10-2+3)/4 = 2, and pass 3
                    // gives (10-1+1)/2 = 5, for 10 rows in total.
                    columns = (height - offsets[2 * p] + (offsets[2 * p + 1] - 1)) / offsets[2 * p + 1];

                    for (int i2 = 0; i2 < columns; i2++)
                    {
                        // pass counts decoded rows in arrival order; each row is copied to its
                        // final position, start + step * i2.
                        System.Buffer.BlockCopy(source, (int)(pass * width), data, (int)((offsets[2 * p] + offsets[2 * p + 1] * i2) * width), width);
                        pass++;
                    }
                }

                // Writes the reordered rows back into the stream's own buffer.
                System.Buffer.BlockCopy(data, 0, source, 0, dataLen);
            }

            stream.Position = 0L;
            return stream;
        }
    }
}
