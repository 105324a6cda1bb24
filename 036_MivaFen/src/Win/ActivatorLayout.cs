/*
 * Decodes an uncompressed bitmap stream into top-to-bottom pixel rows and wraps them as a PDF
 * image object. It also provides two byte encoders derived from DiskScope. ActivatorLayout needs
 * RebuildXmlFile called before RemoveContext, because RemoveContext reads the size, bit depth,
 * color table and buffered pixels that RebuildXmlFile fills. BuildSelection is a separate check of
 * an eight-byte signature. ActivityType and AssemblyManager each pair an encoder (RebuildEmulator)
 * with a size function (ReplaceReference) that predicts the encoder's output length without
 * building it, so each pair must stay in step.
 */
using System;
using System.Linq;
using System.IO;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging.Bmp;

namespace MivaFen.Win
{
    internal class ActivatorLayout
    {
        private int m_width;
        private int m_height;
        private int m_bitsPerPixel;
        /// <summary>
        /// Palette as R,G,B triplets, three bytes per entry, reordered from the file's four-byte
        /// entries; only filled for 1, 4 and 8 bits per pixel.
        /// </summary>
        private byte[] m_colorTable;
        /// <summary>
        /// Created only for 32-bit input; RemoveContext attaches a soft mask exactly when this is
        /// non-null.
        /// </summary>
        private PdfBlockStream m_alphaChannel;
        /// <summary>
        /// Receives output rows top to bottom: three bytes per pixel for 16, 24 and 32 bits, and
        /// packed palette indices with row padding removed for 1, 4 and 8 bits.
        /// </summary>
        private PdfBlockStream m_bmpData;

        internal ActivatorLayout()
        {
            m_bmpData = new PdfBlockStream();
        }

        /// <summary>
        /// Parses the header, reads the palette and then fetches every row by seeking to an
        /// absolute position, so the stream must support Seek. Bit depths other than 1, 4, 8, 16,
        /// 24 and 32 leave m_bmpData empty.
        /// </summary>
        internal void RebuildXmlFile(Stream stream)
        {
            BinaryReader bmpStreamReader = new BinaryReader(stream);

            if (bmpStreamReader.ReadInt16() != 0x4D42)
            {
                throw new BmpDecodeException(TreeNodeStream.RebuildEmulator(28202));
            }

            // Skips the eight bytes after the marker, so that the next Int32 is the offset of the
            // pixel data.
            byte[] fileSize = bmpStreamReader.ReadBytes(8);
            int offset = bmpStreamReader.ReadInt32();
            int headerSize = bmpStreamReader.ReadInt32();
            m_width = bmpStreamReader.ReadInt32();
            m_height = bmpStreamReader.ReadInt32();
            int[] scanlines;

            // scanlines maps each output row to its stored row. With a height of 3, rows are
            // stored bottom-up and the map is {2,1,0}. With a height of -3 the map is {0,1,2}, and
            // m_height is made positive so RemoveContext reports a valid size.
            int rows = m_height;

            if (rows < 0)
            {
                rows = -rows;
                m_height = rows;
                scanlines = new int[rows];
                for(int i = 0; i < rows; i++)
                {
                    scanlines[i] = i;
                }
            }
            else
            {
                scanlines = new int[rows];
                for (int i = 0; i < rows; i++)
                {
                    scanlines[i] = rows - i - 1;
                }
            }
                  
            
            short planes = bmpStreamReader.ReadInt16();

            m_bitsPerPixel = bmpStreamReader.ReadInt16();
            byte[] compression = bmpStreamReader.ReadBytes(4 * 6); //compression, imagesize, resolutionx, resolutiony, colors used, important colors

            if (m_bitsPerPixel == 1 || m_bitsPerPixel == 4 || m_bitsPerPixel == 8)
            {
                // The palette starts after the 14-byte file header and the info header of
                // headerSize bytes, so seeking is needed when the info header is longer than the
                // fields read above.
                stream.Seek(14 + headerSize, SeekOrigin.Begin);
                // Always reads 2, 16 or 256 entries, whatever the colors-used field says.
                int colorTableSize = (int)Math.Pow(2, m_bitsPerPixel);
                m_colorTable = new byte[3 * colorTableSize];
                for (int i = 0; i < colorTableSize; i++)
                {
                    // Entries are stored blue, green, red, reserved; this swaps them into red,
                    // green, blue.
                    m_colorTable[3 * i + 2] = bmpStreamReader.ReadByte();
                    m_colorTable[3 * i + 1] = bmpStreamReader.ReadByte();
                    m_colorTable[3 * i] = bmpStreamReader.ReadByte();
                    byte reserved = bmpStreamReader.ReadByte();
                }
            }

            stream.Seek(offset, SeekOrigin.Begin);

            switch (m_bitsPerPixel)
            {
                #region 24 bit per pixel

                case 24:

                    // Stored rows are padded to a multiple of four bytes. For a width of 5, 15
                    // bytes becomes 15 + 4 - 3 = 16.
                    int rowWidth = 3 * m_width;

                    if (rowWidth % 4 != 0)
                    {
                        rowWidth = rowWidth + 4 - rowWidth % 4;
                    }

                    byte[] rowData = new byte[rowWidth];

                    byte[] bmpRow = new byte[3 * m_width];

                    foreach (int scanline in scanlines)
                    {
                        // Each stored row lies at offset plus its index times the padded width, so
                        // rows can be read in any order.
                        long pos = stream.Seek(offset + scanline * rowWidth, SeekOrigin.Begin);
                        stream.Read(rowData, 0, rowWidth);

                        for (int x = 0; x < m_width; x++)
                        {
                            int i1 = 3 * x;
                            int i2 = 3 * x;
                            // Swaps the first and third byte of each pixel, turning stored B,G,R
                            // into R,G,B.
                            bmpRow[i2] = rowData[i1 + 2];
                            bmpRow[i2 + 1] = rowData[i1 + 1];
                            bmpRow[i2 + 2] = rowData[i1 + 0];
                        }

                        m_bmpData.Write(bmpRow, 0, bmpRow.Length);
                    }

                    break;

                #endregion 24 bit per pixel

                #region 16 bit per pixel

                case 16:

                    // For a width of 3, 6 bytes is padded to 8.
                    rowWidth = 2 * m_width;
                    if (rowWidth % 4 != 0)
                    {
                        rowWidth = rowWidth + 4 - rowWidth % 4;
                    }

                    rowData = new byte[rowWidth];
                    bmpRow = new byte[3 * m_width];

                    foreach (int scanline in scanlines)
                    {
                        long pos = stream.Seek(offset + scanline * rowWidth, SeekOrigin.Begin);
                        int read = stream.Read(rowData, 0, rowWidth);

                        for (int x = 0; x < m_width; x++)
                        {
                            int i1 = 2 * x;
                            int i2 = 3 * x;
                            // Builds the little-endian 16-bit pixel value from two bytes.
                            int colorValue = rowData[i1] + rowData[i1 + 1] * 256;
                            // Takes three 5-bit fields (bits 10-14, 5-9 and 0-4) and scales each
                            // to 0..255. For example, 31 gives 255, and 16 gives 16/31*255 =
                            // 131.6, truncated to 131.
                            bmpRow[i2] = (byte)((((colorValue & 0x7C00) >> 10) / 31.0f) * 255);
                            bmpRow[i2 + 1] = (byte)((((colorValue & 0x03E0) >> 5) / 31.0f) * 255);
                            bmpRow[i2 + 2] = (byte)(((colorValue & 0x001F) / 31.0f) * 255);
                        }

                        m_bmpData.Write(bmpRow, 0, bmpRow.Length);
                    }
                    break;

                #endregion 16 bit per pixel

                #region 32 bit per pixel

                case 32:

                    m_alphaChannel = new PdfBlockStream();
                    // Four bytes per pixel is always a multiple of four, so no padding is added.
                    rowWidth = 4 * m_width;

                    rowData = new byte[rowWidth];
                    bmpRow = new byte[3 * m_width];
                    byte[] alphaRow = new byte[m_width];

                    foreach (int scanline in scanlines)
                    {
                        stream.Seek(offset + scanline * rowWidth, SeekOrigin.Begin);
                        int read = stream.Read(rowData, 0, rowWidth);

                        for (int x = 0; x < m_width; x++)
                        {
                            int i1 = 4 * x;
                            int i2 = 3 * x;
                            bmpRow[i2] = rowData[i1 + 2];
                            bmpRow[i2 + 1] = rowData[i1 + 1];
                            bmpRow[i2 + 2] = rowData[i1]; 
                            // The fourth byte of each pixel goes to the separate alpha row.
                            alphaRow[x] = rowData[i1 + 3];
                        }

                        m_bmpData.Write(bmpRow, 0, bmpRow.Length);
                        m_alphaChannel.Write(alphaRow, 0, alphaRow.Length);
                    }
                    break;
                #endregion 32 bit per pixel

                #region 8 bit per pixel indexed

                case 8:

                    rowWidth = 1 * m_width;
                    if (rowWidth % 4 != 0)
                    {
                        rowWidth = rowWidth + 4 - rowWidth % 4;
                    }

                    rowData = new byte[rowWidth];

                    foreach (int scanline in scanlines)
                    {
                        long pos = stream.Seek(offset + scanline * rowWidth, SeekOrigin.Begin);
                        int read = stream.Read(rowData, 0, rowWidth);

                        // Writes only m_width bytes, dropping the row padding.
                        m_bmpData.Write(rowData, 0, m_width);

                    }
                    break;

                #endregion 8 bit per pixel indexed

                #region 4 bit per pixel indexed

                case 4:

                    // Two pixels share a byte. A width of 5 needs 3 bytes, padded to 4, and only
                    // dataLength = 3 bytes are kept.
                    rowWidth = (m_width + 1) / 2;
                    if (rowWidth % 4 != 0)
                    {
                        rowWidth = rowWidth + 4 - rowWidth % 4;
                    }

                    rowData = new byte[rowWidth];
                    int dataLength = (m_width + 1) / 2;

                    foreach (int scanline in scanlines)
                    {
                        stream.Seek(offset + scanline * rowWidth, SeekOrigin.Begin);
                        int read = stream.Read(rowData, 0, rowWidth);

                        m_bmpData.Write(rowData, 0, dataLength);
                    }
                    break;

                #endregion 4 bit per pixel indexed

                #region 1 bit per pixel indexed

                case 1:

                    // Eight pixels share a byte. A width of 10 needs 2 bytes, padded to 4, and
                    // only the 2 data bytes are written.
                    int rawRowWidth = (this.m_width + 7) / 8;
                    int rowDataWidth = rawRowWidth;

                    if (rawRowWidth % 4 != 0)
                    {
                        rawRowWidth = rawRowWidth + 4 - rawRowWidth % 4;
                    }

                    rowData = new byte[rawRowWidth];

                    foreach (int scanline in scanlines)
                    {
                        stream.Seek(offset + scanline * rawRowWidth, SeekOrigin.Begin);
                        stream.Read(rowData, 0, rawRowWidth);
                        m_bmpData.Write(rowData, 0, rowDataWidth);
                    }

                    break;

                #endregion 1 bit per pixel indexed
            }
        }

        /// <summary>
        /// Builds the PDF image dictionary from the state RebuildXmlFile left. BitsPerComponent is
        /// 8 for 16, 24 and 32 bits because those rows were expanded to one byte per channel;
        /// otherwise it equals the index size.
        /// </summary>
        internal MivaFen.Core.Cos.PdfCosStream RemoveContext()
        {
            PdfCosStream imageStream = new PdfCosStream();
            imageStream[PdfNames.Subtype] = PdfNames.Image;
            imageStream[PdfNames.Width] = new PdfCosNumber(m_width);
            imageStream[PdfNames.Height] = new PdfCosNumber(m_height);
            imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(m_bitsPerPixel > 8 ? 8 : m_bitsPerPixel);
            // Rewinds the buffered pixels so the filter reads them from the start.
            m_bmpData.Position = 0L;

            switch (m_bitsPerPixel)
            {
                case 16:
                case 24:
                case 32:

                    imageStream[PdfNames.ColorSpace] = PdfNames.DeviceRGB;

                    break;

                case 4:
                case 8:

                    PdfIndexedColorSpace indexedColorSpace = new PdfIndexedColorSpace();
                    indexedColorSpace.BaseColorSpace = PdfRgbColorSpace.Instance;
                    // 1 << 4 = 16 and 1 << 8 = 256 entries, matching the table that RebuildXmlFile
                    // read.
                    indexedColorSpace.ColorCount = 1 << m_bitsPerPixel;
                    indexedColorSpace.ColorTable = m_colorTable;
                    imageStream[PdfNames.ColorSpace] = indexedColorSpace.CosObject;

                    break;

                case 1:

                    // The 1-bit case writes the indexed color space as a raw array with a highest
                    // index of 1, so only two palette entries are addressable.
                    PdfCosArray array = new PdfCosArray();
                    array.Add(PdfNames.Indexed);
                    array.Add(PdfNames.DeviceRGB);
                    array.Add(new PdfCosNumber(1));
                    array.Add(new PdfCosBinaryString(m_colorTable));
                    imageStream[PdfNames.ColorSpace] = array;

                    break;
            }

            // The dictionary declares FlateDecode for the stream that Filter.QuoteRegistry builds
            // from m_bmpData.
            imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
            imageStream.InternalStream = Filter.QuoteRegistry(m_bmpData);

            // Only 32-bit input has an alpha channel. It becomes an 8-bit DeviceGray image of the
            // same size, with one byte per pixel, linked as SMask.
            if (m_alphaChannel != null)
            {
                PdfCosStream softMask = new PdfCosStream();
                softMask[PdfNames.Width] = new PdfCosNumber(m_width);
                softMask[PdfNames.Height] = new PdfCosNumber(m_height);
                softMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                softMask[PdfNames.Subtype] = PdfNames.Image;
                softMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                softMask[PdfNames.Filter] = PdfNames.FlateDecode;
                softMask.InternalStream = Filter.QuoteRegistry(m_alphaChannel);
                imageStream[PdfNames.SMask] = softMask;
            }

            return imageStream;
        }

        /// <summary>
        /// Reads up to eight bytes, advancing the stream, and returns true only when all eight
        /// equal the fixed signature. A shorter stream leaves zero bytes in the buffer, which fail
        /// the comparison.
        /// </summary>
        internal static bool BuildSelection(System.IO.Stream stream)
        {
            byte[] signature = new byte[8];
            int bytesRead = stream.Read(signature, 0, 8);

            if (signature[0] == 137 && signature[1] == 80 && signature[2] == 78 && signature[3] == 71 && signature[4] == 13 &&
                signature[5] == 10 && signature[6] == 26 && signature[7] == 10)
            {
                return true;
            }

            return false;
        }
    }

    internal class ActivityType : DiskScope
    {
        internal ActivityType()
            : base()
        {
        }

        /// <summary>
        /// Encodes byte by byte. A pair of ASCII digits becomes one byte, 130 plus the two-digit
        /// value, so "42" gives 172. Any other byte below 127 becomes its value plus one, so 65
        /// gives 66. A byte of 127 or more becomes 235 followed by the value minus 127, so 200
        /// gives 235, 73. Null input returns null.
        /// </summary>
        internal override byte[] RebuildEmulator(byte[] data)
        {
            if (data == null)
            {
                return null;
            }

            MemoryStream stream = new MemoryStream();

            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] < 127)
                {
                    bool storedChar = false;
                    if (data[i] >= 48 && data[i] <= 57)
                    {
                        if (i + 1 < data.Length)
                        {
                            // A lone trailing digit, or a digit followed by a non-digit, takes the
                            // plus-one path: "7A" gives 56, 66.
                            if (data[i + 1] >= 48 && data[i + 1] <= 57)
                            {
                                byte ch = (byte)(130 + (data[i] - 48) * 10 + (data[i + 1] - 48));
                                stream.WriteByte(ch);
                                // Skips the second digit, which has already been folded into the
                                // pair byte.
                                i++;
                                storedChar = true;
                            }
                        }
                    }

                    if (!storedChar)
                    {
                        stream.WriteByte((byte)(data[i] + 1));
                    }
                }
                else
                {
                    stream.WriteByte((byte)(235));
                    stream.WriteByte((byte)(data[i] - 128 + 1));
                }
            }

            return stream.ToArray();
        }

        /// <summary>
        /// Mirrors RebuildEmulator branch for branch: a digit pair counts 1, another byte below 127
        /// counts 1, and any other byte counts 2. For "12A" followed by byte 200 that is 1 + 1 + 2
        /// = 4. Null defers to the base class.
        /// </summary>
        internal override int ReplaceReference(byte[] data)
        {
            if (data == null)
            {
                return base.ReplaceReference(data);
            }

            int size = 0;

            for (int i = 0; i < data.Length; i++)
            {
                if (data[i] < 127)
                {
                    bool storedChar = false;
                    if (data[i] >= 48 && data[i] <= 57)
                    {
                        if (i + 1 < data.Length)
                        {
                            if (data[i + 1] >= 48 && data[i + 1] <= 57)
                            {
                                size++;
                                i++;
                                storedChar = true;
                            }
                        }
                    }

                    if (!storedChar)
                    {
                        size++;
                    }
                }
                else
                {
                    size = size + 2;
                }
            }

            return size;
        }

    }

    /// <summary>
    /// Output layout: marker byte 231, then one or two length bytes, then the data. Every byte
    /// after the marker is scrambled by RandomizeByte.
    /// </summary>
    internal class AssemblyManager : DiskScope
    {
        internal AssemblyManager()
            : base()
        {
        }

        /// <summary>
        /// Adds a key in the range 1..255 that depends on the position, wrapping modulo 256. At
        /// index 1 the key is (149*2)%255 + 1 = 44, so a value of 250 gives 294 - 256 = 38.
        /// </summary>
        private byte RandomizeByte(int value, int index)
        {
            int key = (149 * (index + 1)) % 255 + 1;
            int enc = value + key;
            if (enc <= 255)
            {
                return (byte)enc;
            }
            else
            {
                return (byte)(enc - 256);
            }
        }

        internal override byte[] RebuildEmulator(byte[] data)
        {
            if (data == null)
            {
                return null;
            }

            // Lengths up to 249 take one length byte. Longer lengths take two: 249 + length/250,
            // then length%250. For 600 bytes that gives 251, 100.
            int lengthBytesNum = 1;

            if (data.Length > 249)
            {
                lengthBytesNum++;
            }

            byte[] buffer = new byte[1 + lengthBytesNum + data.Length];
            buffer[0] = 231;

            if (data.Length <= 249)
            {
                buffer[1] = (byte)data.Length;
            }
            else
            {
                buffer[1] = (byte)(249 + data.Length / 250);
                buffer[2] = (byte)(data.Length % 250);
            }

            System.Array.Copy(data, 0, buffer, 1 + lengthBytesNum, data.Length);

            // Starts at 1 so the marker stays unscrambled. The key uses the buffer position, so
            // the length bytes shift the key applied to each data byte.
            for (int i = 1; i < buffer.Length; i++)
            {
                buffer[i] = RandomizeByte(buffer[i], i);
            }

            return buffer;
        }

        /// <summary>
        /// Must match RebuildEmulator's layout: one marker byte, the length bytes and the data. For
        /// example, 300 data bytes give 303.
        /// </summary>
        internal override int ReplaceReference(byte[] streamBytes)
        {
            if (streamBytes == null)
            {
                return base.ReplaceReference(streamBytes);
            }

            int lengthBytesNum = 1;

            if (streamBytes.Length > 249)
            {
                lengthBytesNum++;
            }

            return 1 + lengthBytesNum + streamBytes.Length;
        }
    }
}
