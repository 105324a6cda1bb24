/*
 * Decodes an uncompressed BMP stream into pixel data and then wraps it as a PDF image stream.
 * OpenPlugin must run first: it parses and checks the headers, and stores width, height, bit depth
 * and any palette in fields. It writes rows into imageData top row first with padding removed,
 * converting 16-, 24- and 32-bit pixels to RGB triples and splitting 32-bit alpha into alphaData.
 * ReplaceToolbar then reads those fields to build the image dictionary, color space and optional
 * soft mask. OpenContext is a separate static check for PNG input.
 */
using System;
using System.IO;
using MivaFen.Imaging.Bmp;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Imaging;
using MivaFen.Graphics;
using MivaFen;


namespace MivaFen.Xamarin.iOS
{
    internal class StreamEventArgs
    {
        private int width;
        private int height;
        /// <summary>
        /// Bit depth as read from the header. It drives the row decoder, the palette size and the
        /// color space chosen later.
        /// </summary>
        private int bitsPerPixel;
        private byte[] palette;
        /// <summary>
        /// Created only for 32-bit input; while it is null, ReplaceToolbar adds no soft mask.
        /// </summary>
        private PdfBlockStream alphaData;
        private PdfBlockStream imageData;
        internal StreamEventArgs()
        {
            imageData = new PdfBlockStream();
        }
        internal void OpenPlugin(Stream stream)
        {
            BinaryReader reader      = new BinaryReader(stream);
            // The two-byte file signature is read as one little-endian 16-bit value, and any other
            // value is rejected.
            if (reader.ReadInt16() != 0x4D42)
            {
                throw new BmpDecodeException(SolutionQueue.TestLine(28191));
            }
            // These 8 bytes, together with the 2 signature bytes and the 4-byte offset that
            // follows, make up the 14-byte file header.
            byte[] fileHeaderRest            = reader.ReadBytes(8);
            int dataOffset               = reader.ReadInt32();
            int infoHeaderSize           = reader.ReadInt32();
            this.width   = reader.ReadInt32();
            height         = reader.ReadInt32();
            // Rejects a width of zero or less, a zero height, int.MinValue (which cannot be
            // negated), and a row count larger than the stream's byte length.
            if (this.width <= 0 || height == 0 || height == int.MinValue || Math.Abs(height) > stream.Length)
            {
                throw new BmpDecodeException(SolutionQueue.TestLine(28191));
            }
            int[] rowOrder             = new int  [Math.Abs(height)];

            int stride;
            int srcIndex;
            int dstIndex;
            // A negative height means the rows are stored top-down, so they are read in order. A
            // positive height means bottom-up storage, so rowOrder reverses it (height 3 gives 2,
            // 1, 0). Either way the output begins with the top row, and height is left positive
            // for later use.
            if (height < 0)
            {
                height = -height;
                for (int i = 0 ; i < height ; i++)
                {
                    rowOrder[i] = i;
                }
            }
            else
            {
                for (int j = 0 ; j < height ; j++)
                {
                    rowOrder[j] = (height - j) - 1;
                }
            }
            // Skips the 16-bit field that comes before the bit depth.
            reader.ReadInt16();
            bitsPerPixel          = reader.ReadInt16();
            if (bitsPerPixel == 1 || bitsPerPixel == 4 || bitsPerPixel == 8 || bitsPerPixel == 16 || bitsPerPixel == 24 || bitsPerPixel == 32)
            {
                // Rows are padded to a multiple of 4 bytes: width 10 at 24 bits gives (240 + 31) /
                // 32 = 8 words, or 32 bytes. The offset plus all rows must then fit in both the
                // stream and the int range; other bit depths skip this check.
                long rowSize = (((long)this.width * bitsPerPixel + 31) / 32) * 4;
                if (dataOffset < 0 || dataOffset + (rowSize * height) > Math.Min(stream.Length, (long)int.MaxValue))
                {
                    throw new BmpDecodeException(SolutionQueue.TestLine(28191));
                }
            }
            // These 24 bytes complete the 40-byte info header after the 16 bytes already read.
            // Longer headers have their extra bytes skipped, so the palette read starts in the
            // right place.
            byte[] infoHeaderRest            = reader.ReadBytes(24);
            if (infoHeaderSize > 40)
            {
                reader.ReadBytes(infoHeaderSize - 40);
            }
            if (bitsPerPixel == 1 || bitsPerPixel == 4 || bitsPerPixel == 8)
            {
                // The palette is always read as a full 2^bits entries. Each four-byte entry is
                // stored with its first three bytes reversed and its fourth byte dropped, so 8
                // bits reads 256 entries into 768 bytes.
                int colorCount   = (int       )Math.Pow(2D, bitsPerPixel);
                palette   = new byte  [3 * colorCount];
                for (int l = 0 ; l < colorCount ; l++)
                {
                    palette[(3 * l) + 2]       = reader.ReadByte();
                    palette[(3 * l) + 1]       = reader.ReadByte();
                    palette[3 * l]           = reader.ReadByte();
                    byte reserved   = reader.ReadByte();
                }
            }
            // Rows are located from dataOffset rather than from the current position, so any gap
            // after the palette is skipped.
            long dataPosition      = stream.Seek(dataOffset, SeekOrigin.Begin);
            switch (bitsPerPixel)
            {
                case 1:
                {
                    // One bit per pixel needs (width + 7) / 8 bytes, padded to 4. Width 20 gives 3
                    // data bytes in a 4-byte stride, and only those 3 are kept.
                    stride = (this.width + 7) / 8;
                    int rowLength   = stride;
                    if (stride % 4 != 0)
                    {
                        stride += 4 - (stride % 4);
                    }
                    byte[] row               = new byte  [stride];
                    foreach (int rowIndex in rowOrder)
                    {
                        stream.Seek(dataOffset + (rowIndex * stride), SeekOrigin.Begin);
                        int bytesRead   = stream.Read(row, 0, stride);
                        imageData.Write(row, 0, rowLength);
                    }
                    return;
                }
                case 4:
                {
                    // Two pixels per byte, so width 5 gives 3 data bytes in a 4-byte stride.
                    stride = (this.width + 1) / 2;
                    if (stride % 4 != 0)
                    {
                        stride += 4 - (stride % 4);
                    }
                    byte[] row               = new byte  [stride];
                    int rowLength   = (this.width + 1) / 2;
                    foreach (int rowIndex in rowOrder)
                    {
                        long rowPosition   = stream.Seek(dataOffset + (rowIndex * stride), SeekOrigin.Begin);
                        stream.Read(row, 0, stride);
                        imageData.Write(row, 0, rowLength);
                    }
                    return;
                }
                case 8:
                {
                    // One palette index per pixel; only width bytes of each padded row are kept.
                    stride = this.width;
                    if (stride % 4 != 0)
                    {
                        stride += 4 - (stride % 4);
                    }
                    byte[] row               = new byte  [stride];
                    foreach (int rowIndex in rowOrder)
                    {
                        stream.Seek(dataOffset + (rowIndex * stride), SeekOrigin.Begin);
                        stream.Read(row, 0, stride);
                        imageData.Write(row, 0, this.width);
                    }
                    return;
                }
                case 16:
                {
                    stride = 2 * this.width;
                    if (stride % 4 != 0)
                    {
                        stride += 4 - (stride % 4);
                    }
                    byte[] row               = new byte  [stride];
                    byte[] rgbRow               = new byte[3 * this.width];
                    foreach (int rowIndex in rowOrder)
                    {
                        stream.Seek(dataOffset + (rowIndex * stride), SeekOrigin.Begin);
                        stream.Read(row, 0, stride);
                        for (int i = 0 ; i < this.width ; i++)
                        {
                            int pixel;
                            srcIndex            = 2 * i;
                            dstIndex            = 3 * i;
                            // Each 16-bit pixel is little-endian with 5 bits per channel and red
                            // in the highest bits. Each channel scales from 0..31 to 0..255, so
                            // 0x7C00 gives 255, 0, 0, and the top bit is ignored.
                            pixel            = row[srcIndex] + (row[srcIndex + 1] * 0x100);
                            rgbRow[dstIndex]       = (byte)((((pixel & 0x7c00) >> 10) / 31F) * 255F);
                            rgbRow[dstIndex + 1]   = (byte)((((pixel & 0x3e0) >> 5) / 31F) * 255F);
                            rgbRow[dstIndex + 2]   = (byte)((((pixel & 0x1f)) / 31F) * 255F);
                        }
                        imageData.Write(rgbRow, 0, rgbRow.Length);
                    }
                    return;
                }
                case 24:
                {
                    stride = 3 * this.width;
                    if (stride % 4 != 0)
                    {
                        stride += 4 - (stride % 4);
                    }
                    byte[] row               = new byte  [stride];
                    byte[] rgbRow               = new byte[3 * this.width];
                    foreach (int rowIndex in rowOrder)
                    {
                        stream.Seek(dataOffset + (rowIndex * stride), SeekOrigin.Begin);
                        int bytesRead   = stream.Read(row, 0, stride);
                        for (int w = 0 ; w < this.width ; w++)
                        {
                            srcIndex          = 3 * w;
                            dstIndex          = 3 * w;
                            // Swaps the first and third byte of each pixel, turning the stored
                            // blue-green-red order into RGB.
                            rgbRow[dstIndex]     = row[srcIndex + 2];
                            rgbRow[dstIndex + 1] = row[srcIndex + 1];
                            rgbRow[dstIndex + 2] = row[srcIndex];
                        }
                        imageData.Write(rgbRow, 0, rgbRow.Length);
                    }
                    return;
                }
                case 32:
                {
                    alphaData   = new PdfBlockStream();
                    // 32-bit rows need no padding, because 4 bytes per pixel is already a multiple
                    // of 4.
                    stride = 4 * this.width;
                    byte[] row               = new byte  [stride];
                    byte[] rgbRow               = new byte[3 * this.width];
                    byte[] alphaRow               = new byte  [this.width];
                    foreach (int rowIndex in rowOrder)
                    {
                        long rowPosition     = stream.Seek(dataOffset + (rowIndex * stride), SeekOrigin.Begin);
                        int bytesRead   = stream.Read(row, 0, stride);
                        for (int u = 0 ; u < this.width ; u++)
                        {
                            srcIndex           = 4 * u;
                            dstIndex           = 3 * u;
                            rgbRow[dstIndex]      = row[srcIndex + 2];
                            rgbRow[dstIndex + 1]  = row[srcIndex + 1];
                            rgbRow[dstIndex + 2]  = row[srcIndex];
                            // The fourth byte of each pixel goes to the separate alpha plane, one
                            // byte per pixel.
                            alphaRow[u]      = row[srcIndex + 3];
                        }
                        imageData.Write(rgbRow, 0, rgbRow.Length);
                        alphaData.Write(alphaRow, 0, alphaRow.Length);
                    }
                    return;
                }
                default:
                {
                    // Any other bit depth returns without an error and leaves imageData empty.
                    return;
                }
            }
        }
        /// <summary>
        /// Builds the image stream from the fields OpenPlugin filled in, so it must be called after
        /// OpenPlugin.
        /// </summary>
        internal PdfCosStream ReplaceToolbar()
        {
            PdfCosStream imageStream                          = new PdfCosStream();
            imageStream[PdfNames.Subtype]         = PdfNames.Image;
            imageStream[PdfNames.Width]           = new PdfCosNumber(width);
            imageStream[PdfNames.Height]          = new PdfCosNumber(height);
            // Depths above 8 were expanded to 8-bit RGB samples, so they report 8 bits per
            // component; 1, 4 and 8 keep their own depth as palette indices.
            imageStream[PdfNames.BitsPerComponent]  = new PdfCosNumber((double)((bitsPerPixel > 8) ? 8 : bitsPerPixel));
            // Rewinds the buffer OpenPlugin wrote to, so it is read from the start.
            imageData.Position = 0;
            switch (bitsPerPixel)
            {
                case 1:
                {
                    // A 1-bit image gets an inline indexed color space whose highest index is 1,
                    // which means two palette colors.
                    PdfCosArray indexedArray                 = new PdfCosArray();
                    indexedArray.Add(PdfNames.Indexed);
                    indexedArray.Add(PdfNames.DeviceRGB);
                    indexedArray.Add(new PdfCosNumber(1));
                    indexedArray.Add(new PdfCosBinaryString(palette));
                    imageStream[PdfNames.ColorSpace]      = indexedArray;
                    break;
                }
                case 4:
                case 8:
                {
                    PdfIndexedColorSpace colorSpace   = new PdfIndexedColorSpace();
                    colorSpace.BaseColorSpace = PdfRgbColorSpace.Instance;
                    // Gives 16 colors for 4 bits and 256 for 8 bits.
                    colorSpace.ColorCount     = 1 << bitsPerPixel;
                    colorSpace.ColorTable     = palette;
                    imageStream[PdfNames.ColorSpace] = (colorSpace.CosObject);
                    break;
                }
                case 16:
                case 24:
                case 32:
                {
                    imageStream[PdfNames.ColorSpace]  = PdfNames.DeviceRGB;
                    break;
                }
            }
            // The stream content is produced by Filter.RemoveDirectory from the pixel buffer and
            // labeled FlateDecode.
            imageStream[PdfNames.Filter]          = PdfNames.FlateDecode;
            imageStream.InternalStream     = Filter.RemoveDirectory(imageData);
            if (alphaData != null)
            {
                // The 32-bit alpha plane becomes an 8-bit grayscale image of the same size,
                // attached as the soft mask.
                PdfCosStream maskStream               = new PdfCosStream();
                maskStream[PdfNames.Width]       = new PdfCosNumber(width);
                maskStream[PdfNames.Height]      = new PdfCosNumber(height);
                maskStream[PdfNames.BitsPerComponent]      = new PdfCosNumber(8D);
                maskStream[PdfNames.Subtype]     = PdfNames.Image;
                maskStream[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                maskStream[PdfNames.Filter]      = PdfNames.FlateDecode;
                maskStream.InternalStream = Filter.RemoveDirectory(alphaData);
                imageStream[PdfNames.SMask] = maskStream;
            }
            return imageStream;
        }
        /// <summary>
        /// Reports whether the stream starts with the eight-byte PNG signature. It reads up to 8
        /// bytes without rewinding. A stream shorter than 8 bytes leaves zeros in the header, which
        /// fail the comparison.
        /// </summary>
        internal static bool OpenContext(Stream stream)
        {
            byte[] header      = new byte  [8];
            int bytesRead         = stream.Read(header, 0, 8);
            if (header[0] == 0x89 && header[1] == 0x50 && header[2] == 0x4E && header[3] == 0x47 && header[4] == 0xD && header[5] == 0xA && header[6] == 0x1A && header[7] == 0xA)
            {
                return true;
            }
            return false;
        }
    }
}
