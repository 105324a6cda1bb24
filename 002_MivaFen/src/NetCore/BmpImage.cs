/*
 * Decodes a BMP file into uncompressed pixel rows and packages them as a PDF image stream. Load
 * checks the headers and reads the palette of 1-, 4- and 8-bit images. It expands RLE data, then
 * reads the stored rows in top-to-bottom order into imageStream, converting 16-, 24- and 32-bit
 * pixels to RGB and moving 32-bit alpha into alphaStream. CreateImageStream must follow Load: it
 * turns width, height, bitCount, the palette and both streams into an image dictionary with
 * Flate-compressed data and an optional soft mask. IsPng is a separate static signature test.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

using MivaFen.Graphics;
using MivaFen.Imaging.Bmp;

using MivaFen.NetCore;

namespace MivaFen.NetCore
{
    internal class BmpImage
    { 
        /// <summary>
        /// Pixel width from the info header; Load throws unless it is positive.
        /// </summary>
        private int width;

        /// <summary>
        /// Row count; Load keeps the absolute value of the header height, whose sign only picks the
        /// row order.
        /// </summary>
        private int height;

        /// <summary>
        /// Bits per pixel from the header; Load converts 1, 4, 8, 16, 24 and 32.
        /// </summary>
        private int bitCount;

        /// <summary>
        /// Palette as packed RGB triplets, 3 bytes per entry, filled only for 1-, 4- and 8-bit
        /// images.
        /// </summary>
        private byte[] colorTable;

        /// <summary>
        /// One alpha byte per pixel in output row order, created only for 32-bit images and set
        /// back to null when every alpha byte is zero; CreateImageStream adds a soft mask only when
        /// it is not null.
        /// </summary>
        private PdfBlockStream alphaStream;

        /// <summary>
        /// Decoded rows, top row first and without the 4-byte row padding of the file; Load appends
        /// to it and CreateImageStream rewinds and compresses it.
        /// </summary>
        private PdfBlockStream imageStream;

        /// <summary>
        /// Only the pixel stream is made here; the alpha stream waits until Load meets a 32-bit
        /// image.
        /// </summary>
        internal BmpImage()
        {
            this.imageStream = new PdfBlockStream();
        }

        /// <summary>
        /// Reads headers from the current position but later seeks to absolute offsets, so the
        /// bitmap must start at position 0 of a seekable stream. Header values out of range throw
        /// BmpDecodeException.
        /// </summary>
        internal void Load(Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream);

            //Check whether this file is BMP indeed
            if (reader.ReadInt16() != 0x4D42)
            {
                throw new BmpDecodeException("Invalid bitmap image.");
            }

            // Skips the file size and the two reserved fields of the 14-byte file header; the next
            // field is the offset of the pixel data.
            byte[] fileHeaderRest = reader.ReadBytes(8);

            int offset = reader.ReadInt32();

            // Size of the info header; the palette begins right after it, at 14 + headerSize.
            int headerSize = reader.ReadInt32();

            this.width = reader.ReadInt32();

            height = reader.ReadInt32();

            // int.MinValue is rejected because negating it below would overflow, and the absolute
            // height is capped by the stream length so a large header value cannot allocate a huge
            // row-order array.
            if ((this.width <= 0) || (height == 0) || (height == int.MinValue) || (offset < 0) || (offset > stream.Length) || (Math.Abs((long)height) > stream.Length))
            {
                throw new BmpDecodeException("Invalid bitmap image.");
            }

            // yOrder[h] is the stored row that becomes output row h.
            int[] yOrder = new int[Math.Abs(height)];

            // A negative height means rows are stored top to bottom, so output row h is stored row
            // h.
            if (height < 0)
            {
                height = -height;

                for (int h = 0; h < height; h++)
                {
                    yOrder[h] = h;
                }
            } 
            else 
            {
                // A positive height means rows are stored bottom-up; with height 3 the order is 2,
                // 1, 0, so the top row is written first.
                for (int h = 0; h < height; h++)
                {
                    yOrder[h] = height - h - 1;
                }
            }

            short planes = reader.ReadInt16();

            bitCount = reader.ReadInt16();

            // The remaining 24 bytes of a 40-byte info header: compression at byte 0, colors used
            // at byte 16.
            byte[] infoHeaderRest = reader.ReadBytes(24);

            int compression = BitConverter.ToInt32(infoHeaderRest, 0);

            bool is565 = false;

            // Compression 3 at 16 bits stores channel masks after a 40-byte info header, at file
            // offset 54 (14 + 40). Only the second mask, green, is tested: a green mask of 0x07E0
            // selects 5-6-5 pixels, any other value 5-5-5.
            if ((compression == 3) && (bitCount == 16))
            {
                stream.Seek(54, SeekOrigin.Begin);

                int redMask = reader.ReadInt32();

                is565 = reader.ReadInt32() == 0x07E0;
            }

            if ((bitCount == 1) || (bitCount == 4) || (bitCount == 8))
            {
                // Palette entries follow the info header, 4 bytes each.
                stream.Seek(14 + (long)headerSize, SeekOrigin.Begin);

                // Full palette size, e.g. 16 entries at 4 bits; the whole table is allocated, so
                // indices past a shorter stored palette read as black (zero).
                int numOfColors = (int)Math.Pow(2.0, bitCount);

                colorTable = new byte[numOfColors * 3];

                // A header may declare a shorter palette (colors used); only that many entries are stored.
                int colorsUsed = BitConverter.ToInt32(infoHeaderRest, 16);
                if (colorsUsed > 0 && colorsUsed < numOfColors)
                {
                    numOfColors = colorsUsed;
                }

                // Entries are stored blue, green, red, reserved and written back as red, green,
                // blue.
                for (int h = 0; h < numOfColors; h++)
                {
                    colorTable[3 * h + 2] = reader.ReadByte();

                    colorTable[3 * h + 1] = reader.ReadByte();

                    colorTable[3 * h] = reader.ReadByte();

                    byte reserved = reader.ReadByte();
                }
            }

            if ((bitCount == 1) || (bitCount == 4) || (bitCount == 8) || (bitCount == 16) || (bitCount == 24) || (bitCount == 32))
            {
                // Bytes per row rounded up to whole bytes, then to a multiple of 4: width 10 at 24
                // bits gives 30 bytes, padded to 32. At 32 bits every row is already a multiple of
                // 4.
                long rowBytes = ((long)this.width * bitCount + 7) / 8;

                long paddedRowBytes = (bitCount == 32) ? rowBytes : (rowBytes + 3) / 4 * 4;

                // At least one padded row must fit after the offset, and the 3-bytes-per-pixel
                // output buffers must stay within int range.
                if ((3L * this.width > int.MaxValue) || (paddedRowBytes > int.MaxValue) || (paddedRowBytes > stream.Length - offset))
                {
                    throw new BmpDecodeException("Invalid bitmap image.");
                }
            }

            //RLE8 and RLE4 pixel data is expanded to uncompressed rows first
            if ((compression == 1) || (compression == 2))
            {
                // The expanded stream holds uncompressed rows from position 0, so the row reading
                // below works unchanged with offset 0.
                stream = ExpandRunLength(stream, offset);

                offset = 0;
            }
                        
            stream.Seek(offset, SeekOrigin.Begin);

            // Each case seeks to offset + yOrder[h] * rowSize for every row, so rows come out top
            // row first whatever the stored order.
            switch(bitCount)
            {
                case 1:
                    {
                        // Eight pixels per byte: width 10 needs 2 bytes, stored in 4; only the 2
                        // data bytes are written, since the output has no row padding.
                        int rowWidth = (this.width + 7) / 8;
                        int rowSize = rowWidth;
                        if ((rowSize % 4) != 0)
                        {
                            rowSize += (4 - (rowSize % 4));
                        }

                        byte[] rowBuffer = new byte[rowSize];

                        for (int h1 = 0; h1 < height; h1++)
                        {
                            int readBytesCount = (int)stream.Seek(offset + (long)yOrder[h1] * rowSize, SeekOrigin.Begin);
                            
                            readBytesCount = stream.Read(rowBuffer, 0, rowSize);

                            this.imageStream.Write(rowBuffer, 0, rowWidth);
                        }

                        break;
                    }
                case 4:
                    {
                        // Two pixels per byte, rounded up: width 5 needs 3 bytes, stored in 4.
                        int rowWidth = (this.width + 1) / 2;
                        int rowSize = rowWidth;
                        if ((rowSize % 4) != 0)
                        {
                            rowSize += (4 - (rowSize % 4));
                        }

                        byte[] rowBuffer = new byte[rowSize];;

                        for (int h = 0; h < height; h++)
                        {
                            int readBytesCount = (int)stream.Seek(offset + (long)yOrder[h] * rowSize, SeekOrigin.Begin);
                            
                            readBytesCount = stream.Read(rowBuffer, 0, rowSize);

                            imageStream.Write(rowBuffer, 0, rowWidth);
                        }

                        break;
                    }
                
                case 8:
                    {
                        // One palette index per pixel; the padding bytes after width are dropped.
                        int rowWidth = this.width;
                        int rowSize = rowWidth;
                        if ((rowSize % 4) != 0)
                        {
                            rowSize += (4 - (rowSize % 4));
                        }

                        byte[] rowBuffer = new byte[rowSize];;

                        for (int h = 0; h < height; h++)
                        {
                            int readBytesCount = (int)stream.Seek(offset + (long)yOrder[h] * rowSize, SeekOrigin.Begin);

                            readBytesCount = stream.Read(rowBuffer, 0, rowSize);

                            imageStream.Write(rowBuffer, 0, this.width);
                        }

                        break;
                    }

                case 16:
                    {
                        // Two bytes per pixel in and three out, so each output row is unpadded
                        // RGB.
                        int rowWidth = this.width * 2;
                        int rowSize = rowWidth;
                        if ((rowSize % 4) != 0)
                        {
                            rowSize += (4 - (rowSize % 4));
                        }

                        byte[] rowBuffer = new byte[rowSize];;
                        byte[] outputBuffer = new byte[3 * this.width];

                        for (int h = 0; h < height; h++)
                        {
                            int readBytesCount = (int)stream.Seek(offset + (long)yOrder[h] * rowSize, SeekOrigin.Begin);

                            readBytesCount = stream.Read(rowBuffer, 0, rowSize);

                            //Convert X1R5G5B5 or R5G6B5 16-bit little-endian input to 24-bit RGB output
                            for (int x = 0; x < this.width; x ++)
                            {
                                int k = 2 * x;

                                int j = 3 * x;

                                // Little-endian 16-bit pixel value from two bytes.
                                int tempValue = rowBuffer[k] + ((int)rowBuffer[k + 1]) * 256;
                                
                                // Each channel is scaled from its bit range to 0..255 and
                                // truncated: a 5-bit value 31 gives 255, and 16 gives 131 (16 / 31
                                // * 255 = 131.6).
                                if (is565)
                                {
                                    outputBuffer[j] = (byte)(((int)(tempValue & 0xF800) >> 11) / 31.0 * 255.0);
                                    outputBuffer[j + 1] = (byte)(((int)(tempValue & 0x7E0) >> 5) / 63.0 * 255.0);
                                    outputBuffer[j + 2] = (byte)(((int)(tempValue & 0x1F)) / 31.0 * 255.0);
                                }
                                else
                                {
                                    outputBuffer[j] = (byte)(((int)(tempValue & 0x7C00) >> 10) / 31.0 * 255.0);
                                    outputBuffer[j + 1] = (byte)(((int)(tempValue & 0x3E0) >> 5) / 31.0 * 255.0);
                                    outputBuffer[j + 2] = (byte)(((int)(tempValue & 0x1F)) / 31.0 * 255.0);
                                }
                            }

                            imageStream.Write(outputBuffer, 0, outputBuffer.Length);
                        }

                        break;
                    }

                case 24:
                    {
                        // Three bytes per pixel: width 10 gives 30 bytes, stored as 32.
                        int rowWidth = this.width * 3;
                        int rowSize = rowWidth;
                        if ((rowSize % 4) != 0)
                        {
                            rowSize += (4 - (rowSize % 4));
                        }

                        byte[] rowBuffer = new byte[rowSize];;
                        byte[] outputBuffer = new byte[3 * this.width];

                        for (int h = 0; h < height; h++)
                        {
                            int readBytesCount = (int)stream.Seek(offset + (long)yOrder[h] * rowSize, SeekOrigin.Begin);

                            readBytesCount = stream.Read(rowBuffer, 0, rowSize);

                            //Write BGR input to RGB output inverting color bytes order
                            for (int x = 0; x < this.width; x ++)
                            {
                                int k = 3 * x;

                                int j = 3 * x;

                                outputBuffer[j] = rowBuffer[k + 2];
                                outputBuffer[j + 1] = rowBuffer[k + 1];
                                outputBuffer[j + 2] = rowBuffer[k];
                            }

                            imageStream.Write(outputBuffer, 0, outputBuffer.Length);
                        }

                        break;
                    }

                case 32:
                    {
                        // RGB goes to imageStream and one alpha byte per pixel goes to this
                        // stream.
                        this.alphaStream = new PdfBlockStream();

                        // Four bytes per pixel is always a multiple of 4, so stored rows have no
                        // padding.
                        int rowWidth = this.width * 4;
                        int rowSize = rowWidth;

                        byte[] rowBuffer = new byte[rowSize];;
                        byte[] outputBuffer = new byte[3 * this.width];
                        byte[] alphaBuffer = new byte[this.width];
                        bool hasAlpha = false;
                        
                        for (int h = 0; h < height; h++)
                        {
                            long location = stream.Seek(offset + (long)yOrder[h] * rowSize, SeekOrigin.Begin);

                            int readBytesCount = stream.Read(rowBuffer, 0, rowSize);

                            //Convert 32-bit BGRA input to RGB output plus alpha channel
                            for (int x = 0; x < this.width; x ++)
                            {
                                int k = 4 * x;

                                int j = 3 * x;

                                outputBuffer[j] = rowBuffer[k + 2];
                                outputBuffer[j + 1] = rowBuffer[k + 1];
                                outputBuffer[j + 2] = rowBuffer[k];

                                alphaBuffer[x] = rowBuffer[k + 3];
                                // A single nonzero alpha byte anywhere keeps the alpha stream.
                                if (alphaBuffer[x] != 0)
                                {
                                    hasAlpha = true;
                                }
                            }

                            imageStream.Write(outputBuffer, 0, outputBuffer.Length);

                            alphaStream.Write(alphaBuffer, 0, alphaBuffer.Length);
                        }

                        // The fourth byte is unused when it is zero for every pixel.
                        if (!hasAlpha)
                        {
                            this.alphaStream = null;
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Expands RLE8 or RLE4 pixel data into rows padded to 4 bytes, bottom row first, as an
        /// uncompressed bitmap stores them. Pixels that a delta skips keep index 0.
        /// </summary>
        private MemoryStream ExpandRunLength(Stream stream, int offset)
        {
            // The same padded row size the uncompressed cases use: width 5 at 4 bits gives (20 +
            // 31) / 32 * 4 = 4 bytes.
            int rowSize = (int)(((long)this.width * bitCount + 31) / 32 * 4);

            // Zero-filled buffer for every row, row y at y * rowSize.
            byte[] pixels = new byte[(long)rowSize * height];

            stream.Seek(offset, SeekOrigin.Begin);

            // x is the pixel column and y the stored row, counted from 0 in file order, the order
            // Load later indexes with yOrder.
            int x = 0;
            int y = 0;
            int count = 0;
            int value = 0;

            // Codes are read two bytes at a time; the loop stops at end of stream, at the
            // end-of-bitmap escape, or once y reaches height.
            while ((y < height) && ((count = stream.ReadByte()) >= 0) && ((value = stream.ReadByte()) >= 0))
            {
                //Escapes: 0 ends the line, 1 ends the bitmap, 2 moves right and up by the next two bytes
                if ((count == 0) && (value < 3))
                {
                    if (value == 1)
                    {
                        break;
                    }

                    // End of line returns to column 0 of the next row; a delta adds the next two
                    // bytes to x and y.
                    x = (value == 0) ? 0 : x + stream.ReadByte();
                    y = (value == 0) ? y + 1 : y + stream.ReadByte();
                    continue;
                }

                //A run repeats value count times; an absolute block copies the next value pixels, padded
                //to a 2-byte boundary. A 4-bit byte holds two pixels, high nibble first
                int length = (count > 0) ? count : value;
                // For a run, data stays the repeated byte; in absolute mode it is replaced by each
                // byte read.
                int data = value;

                for (int i = 0; i < length; i++, x++)
                {
                    // In absolute mode a new byte is read for every 8-bit pixel and for every
                    // second 4-bit pixel.
                    if ((count == 0) && ((bitCount == 8) || (i % 2 == 0)))
                    {
                        data = stream.ReadByte();
                    }

                    // At 4 bits even i takes the high nibble and odd i the low one, so a run of 5
                    // with byte 0x12 gives indices 1, 2, 1, 2, 1.
                    int index = (bitCount == 8) ? data : ((i % 2 == 0) ? data >> 4 : data & 0x0F);

                    // Pixels past the row width are dropped, and a negative index, which comes
                    // from the end-of-stream result of ReadByte, is skipped.
                    if ((x < this.width) && (index >= 0))
                    {
                        // Byte within the expanded row; at 4 bits two pixels share one byte.
                        int k = y * rowSize + ((bitCount == 8) ? x : x / 2);

                        // An even x fills the high nibble and an odd x the low one, keeping the
                        // other half of the byte.
                        pixels[k] = (byte)((bitCount == 8) ? index : ((x % 2 == 0) ? (pixels[k] & 0x0F) | (index << 4) : (pixels[k] & 0xF0) | index));
                    }
                }

                // Absolute blocks end on a 2-byte boundary: 5 four-bit pixels use 3 bytes, so one
                // pad byte is skipped.
                if ((count == 0) && ((((bitCount == 8) ? length : (length + 1) / 2) % 2) != 0))
                {
                    stream.ReadByte();
                }
            }

            // Rows stay in stored order; Load applies yOrder to them.
            return new MemoryStream(pixels);
        }

        /// <summary>
        /// Reads the state Load leaves behind: width, height, bitCount, the palette and both pixel
        /// streams.
        /// </summary>
        internal PdfCosStream CreateImageStream()
        {
            PdfCosStream result = new PdfCosStream();

            result[PdfNames.Subtype] = PdfNames.Image;

            result[PdfNames.Width] = new PdfCosNumber(this.width);

            result[PdfNames.Height] = new PdfCosNumber(height);

            // Palette images keep their index bits; 16-, 24- and 32-bit images were turned into 8
            // bits per RGB channel by Load.
            result[PdfNames.BitsPerComponent] = new PdfCosNumber(bitCount <= 8 ? bitCount : 8);
            
            // Writing left the position at the end, so it is rewound before compression.
            this.imageStream.Position = 0;
            
            switch (bitCount)
            {
                case 16:
                case 24:
                case 32:
                    result[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                case 4:
                case 8:
                    // 4- and 8-bit images use an indexed space over RGB with the full 2^bitCount
                    // table, e.g. 256 entries at 8 bits.
                    PdfIndexedColorSpace palette = new PdfIndexedColorSpace();
                    
                    palette.BaseColorSpace = new PdfRgbColorSpace();

                    palette.ColorCount = 1 << bitCount;

                    palette.ColorTable = colorTable;

                    result[PdfNames.ColorSpace] = palette.CosObject;
                    break;
                case 1:
                    // 1-bit images build the indexed array directly: Indexed, DeviceRGB, highest
                    // index 1, then the 6-byte two-entry RGB table.
                    PdfCosArray monochromeBitmapColorSpace = new PdfCosArray();

                    monochromeBitmapColorSpace.Add(PdfNames.Indexed);

                    monochromeBitmapColorSpace.Add(PdfNames.DeviceRGB);

                    monochromeBitmapColorSpace.Add(new PdfCosNumber(1));

                    monochromeBitmapColorSpace.Add(new PdfCosBinaryString(colorTable));

                    result[PdfNames.ColorSpace] = monochromeBitmapColorSpace;
                    break;
            }

            // The filter name and the data both come from Flate, so the dictionary matches the
            // encoded bytes.
            result[PdfNames.Filter] = PdfNames.FlateDecode;
                        
            result.InternalStream = StreamFilters.FlateEncode(this.imageStream);

            // The soft mask is an 8-bit gray image of the same width and height that the main
            // image references through SMask.
            if (this.alphaStream != null)
            {
                PdfCosStream smask = new PdfCosStream();
                
                smask[PdfNames.Width] = new PdfCosNumber(this.width);

                smask[PdfNames.Height] = new PdfCosNumber(height);
                
                smask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);

                smask[PdfNames.Subtype] = PdfNames.Image;

                smask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                
                smask[PdfNames.Filter] = PdfNames.FlateDecode;

                smask.InternalStream = StreamFilters.FlateEncode(this.alphaStream);

                result[PdfNames.SMask] = smask;
            }

            return result;
        }

        /// <summary>
        /// Compares the first eight bytes with the standard PNG file signature. The stream moves
        /// forward by the bytes read, so callers must reposition it before decoding. A stream
        /// shorter than 8 bytes leaves zeros in the buffer and returns false.
        /// </summary>
        internal static bool IsPng(Stream stream)
        {
            byte[] signature = new byte[8];

            int readBytesCount = stream.Read(signature, 0, 8);

            if (signature[0] == 0x89)
            {
                if ((signature[1] == 0x50) && 
                    (signature[2] == 0x4E) &&
                    (signature[3] == 0x47) &&
                    (signature[4] == 0x0D) &&
                    (signature[5] == 0x0A) &&
                    (signature[6] == 0x1A) &&
                    (signature[7] == 0x0A))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
