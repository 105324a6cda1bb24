/*
 * Reads bitmap pixel data stored as raw rows and turns it into a PDF image stream. BuildAspect
 * parses the header and palette and checks the dimensions against the stream length. It then
 * writes the pixel rows top to bottom into imageData, as packed indices or RGB triples, and splits
 * 32-bit alpha into alphaData. CheckVector must come after it, since it reads width, height, bit
 * depth, palette and both buffers to build the image dictionary with an optional soft mask.
 * NavigateGroup is a separate static check of an eight-byte signature at the stream's position.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Imaging.Bmp;

namespace MivaFen.Xamarin.Mac
{
    internal class TeltanexQueue
    {
        private Int32 width;

        /// <summary>
        /// Never negative after BuildAspect: a negative header height is flipped and recorded as
        /// top-down row order.
        /// </summary>
        private Int32 height;

        private Int32 bitsPerPixel;

        /// <summary>
        /// RGB triples, 3 bytes per entry, filled only for 1, 4 and 8 bits per pixel.
        /// </summary>
        private Byte[] palette;

        /// <summary>
        /// Created only for 32 bits per pixel; when present, CheckVector attaches a soft mask.
        /// </summary>
        private PdfBlockStream alphaData;

        /// <summary>
        /// Pixel rows from top to bottom without row padding: indices for 1, 4 and 8 bits, RGB
        /// bytes otherwise.
        /// </summary>
        private PdfBlockStream imageData;

        internal TeltanexQueue()
        {
            this.imageData = new PdfBlockStream();
        }

        /// <summary>
        /// Stored row size padded to a multiple of 4 bytes, computed in 64 bits so a large width
        /// times bit depth does not wrap Int32. Width 10 at 24 bits gives (240 + 31) / 32 * 4 = 32.
        /// A depth below 1 counts as 1.
        /// </summary>
        private static Int64 RowBytes(Int32 width, Int32 bitsPerPixel)
        {
            return ((Int64)width * Math.Max(1, bitsPerPixel) + 31) / 32 * 4;
        }

        /// <summary>
        /// Rounds a byte count up to a multiple of 4, so 10 becomes 12 and 12 stays 12.
        /// </summary>
        private static Int32 AlignRow(Int32 rowLength)
        {
            if (rowLength % 4 != 0)
            {
                rowLength += 4 - (rowLength % 4);
            }
            return rowLength;
        }

        internal void BuildAspect(Stream stream)
        {
            BinaryReader reader = new BinaryReader(stream);
            // The stream must be positioned at the start of the file, and the first two bytes,
            // read little-endian, must equal a fixed signature value.
            if (reader.ReadInt16() != 19778)
            {
                throw new BmpDecodeException(TreeNodeService.ClearVector(28191));
            }

            // file size and reserved fields
            reader.ReadBytes(8);
            // Byte offset of the pixel data from the stream start; headerSize follows it at byte
            // 14.
            Int32 dataOffset = reader.ReadInt32();
            // header size
            Int32 headerSize = reader.ReadInt32();
            this.width = reader.ReadInt32();
            this.height = reader.ReadInt32();

            Boolean topDown = this.height < 0;
            if (topDown)
            {
                this.height = -this.height;
            }

            // planes
            reader.ReadInt16();
            // Read as a signed 16-bit value; the rest of the code handles only 1, 4, 8, 16, 24 and
            // 32.
            this.bitsPerPixel = reader.ReadInt16();
            // remaining header fields
            reader.ReadBytes(24);

            // Bytes from the pixel data offset to the end of the stream.
            Int64 available = stream.Length - dataOffset;
            Int64 rowBytes = RowBytes(this.width, this.bitsPerPixel);
            // Rejects negative values and requires rowBytes * height to fit in the available
            // bytes. Dividing available by height instead of multiplying keeps the check free of
            // overflow.
            if (dataOffset < 0 || this.width < 0 || this.height < 0 || available < 0
                || rowBytes > available
                || (this.height > 0 && rowBytes > available / this.height))
            {
                throw new BmpDecodeException("Invalid image dimensions");
            }

            // rowOrder[i] is the stored row to emit as output row i. Stored rows run bottom-up
            // unless the height was negative, so the bottom-up case reverses them.
            Int32[] rowOrder = new Int32[this.height];
            if (topDown)
            {
                for (int i = 0; i < this.height; i++)
                {
                    rowOrder[i] = i;
                }
            }
            else
            {
                for (int i = 0; i < this.height; i++)
                {
                    rowOrder[i] = this.height - i - 1;
                }
            }

            if (this.bitsPerPixel == 1 || this.bitsPerPixel == 4 || this.bitsPerPixel == 8)
            {
                // The palette follows the header, so it starts at 14 + headerSize. It always reads
                // 2^bits entries of four bytes, stored blue, green, red, unused, and keeps them as
                // red, green, blue. At 8 bits this gives 256 entries and a 768-byte palette.
                stream.Seek(14 + (Int64)headerSize, SeekOrigin.Begin);
                Int32 colorCount = (Int32)Math.Pow(2, this.bitsPerPixel);
                this.palette = new Byte[3 * colorCount];
                for (int i = 0; i < colorCount; i++)
                {
                    this.palette[3 * i + 2] = reader.ReadByte();
                    this.palette[3 * i + 1] = reader.ReadByte();
                    this.palette[3 * i] = reader.ReadByte();
                    reader.ReadByte();
                }
            }

            stream.Seek(dataOffset, SeekOrigin.Begin);

            // Depths other than 1, 4, 8, 16, 24 and 32 match no case, so no pixel data is written
            // for them.
            switch (this.bitsPerPixel)
            {
                case 1:
                    {
                        // Eight pixels per byte, rounded up. Width 10 gives 2 data bytes in a
                        // 4-byte stored row, and only the 2 data bytes are kept.
                        Int32 dataLength = (this.width + 7) / 8;
                        Int32 stride = AlignRow(dataLength);
                        Byte[] row = new Byte[stride];
                        foreach (Int32 rowIndex in rowOrder)
                        {
                            // Seeks to each row so rows can be taken in rowOrder regardless of
                            // storage direction.
                            stream.Seek(dataOffset + rowIndex * stride, SeekOrigin.Begin);
                            stream.Read(row, 0, stride);
                            this.imageData.Write(row, 0, dataLength);
                        }
                    }
                    break;
                case 4:
                    {
                        // Two pixels per byte, rounded up; width 5 gives 3 data bytes in a 4-byte
                        // stored row.
                        Int32 stride = AlignRow((this.width + 1) / 2);
                        Byte[] row = new Byte[stride];
                        Int32 dataLength = (this.width + 1) / 2;
                        foreach (Int32 rowIndex in rowOrder)
                        {
                            stream.Seek(dataOffset + rowIndex * stride, SeekOrigin.Begin);
                            stream.Read(row, 0, stride);
                            this.imageData.Write(row, 0, dataLength);
                        }
                    }
                    break;
                case 8:
                    {
                        Int32 stride = AlignRow(this.width);
                        Byte[] row = new Byte[stride];
                        foreach (Int32 rowIndex in rowOrder)
                        {
                            stream.Seek(dataOffset + rowIndex * stride, SeekOrigin.Begin);
                            stream.Read(row, 0, stride);
                            this.imageData.Write(row, 0, this.width);
                        }
                    }
                    break;
                case 16:
                    {
                        Int32 stride = AlignRow(2 * this.width);
                        Byte[] row = new Byte[stride];
                        Byte[] rgb = new Byte[3 * this.width];
                        foreach (Int32 rowIndex in rowOrder)
                        {
                            stream.Seek(dataOffset + rowIndex * stride, SeekOrigin.Begin);
                            stream.Read(row, 0, stride);
                            for (int x = 0; x < this.width; x++)
                            {
                                Int32 source = 2 * x;
                                Int32 target = 3 * x;
                                // A little-endian 16-bit pixel with 5 bits per channel, red in
                                // bits 10 to 14. Each 0–31 value is scaled to 0–255 and truncated,
                                // so 31 gives 255 and 16 gives 131.
                                Int32 pixel = row[source] + row[source + 1] * 256;
                                rgb[target] = (Byte)(((pixel & 0x7C00) >> 10) / 31f * 255f);
                                rgb[target + 1] = (Byte)(((pixel & 0x03E0) >> 5) / 31f * 255f);
                                rgb[target + 2] = (Byte)((pixel & 0x001F) / 31f * 255f);
                            }
                            this.imageData.Write(rgb, 0, rgb.Length);
                        }
                    }
                    break;
                case 24:
                    {
                        Int32 stride = AlignRow(3 * this.width);
                        Byte[] row = new Byte[stride];
                        Byte[] rgb = new Byte[3 * this.width];
                        foreach (Int32 rowIndex in rowOrder)
                        {
                            stream.Seek(dataOffset + rowIndex * stride, SeekOrigin.Begin);
                            stream.Read(row, 0, stride);
                            for (int x = 0; x < this.width; x++)
                            {
                                Int32 source = 3 * x;
                                Int32 target = 3 * x;
                                // Stored order is blue, green, red; output order is red, green,
                                // blue.
                                rgb[target] = row[source + 2];
                                rgb[target + 1] = row[source + 1];
                                rgb[target + 2] = row[source];
                            }
                            this.imageData.Write(rgb, 0, rgb.Length);
                        }
                    }
                    break;
                case 32:
                    {
                        this.alphaData = new PdfBlockStream();
                        // Four bytes per pixel is already a multiple of 4, so no AlignRow is
                        // needed.
                        Int32 stride = 4 * this.width;
                        Byte[] row = new Byte[stride];
                        Byte[] rgb = new Byte[3 * this.width];
                        Byte[] alpha = new Byte[this.width];
                        foreach (Int32 rowIndex in rowOrder)
                        {
                            stream.Seek(dataOffset + rowIndex * stride, SeekOrigin.Begin);
                            stream.Read(row, 0, stride);
                            for (int x = 0; x < this.width; x++)
                            {
                                Int32 source = 4 * x;
                                Int32 target = 3 * x;
                                rgb[target] = row[source + 2];
                                rgb[target + 1] = row[source + 1];
                                rgb[target + 2] = row[source];
                                // The fourth byte of each pixel is alpha, kept in a separate
                                // one-byte-per-pixel stream.
                                alpha[x] = row[source + 3];
                            }
                            this.imageData.Write(rgb, 0, rgb.Length);
                            this.alphaData.Write(alpha, 0, alpha.Length);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Call after BuildAspect. Builds the image dictionary with Width, Height, BitsPerComponent
        /// and ColorSpace, with the pixel buffer as its stream.
        /// </summary>
        internal PdfCosStream CheckVector()
        {
            PdfCosStream image = new PdfCosStream();
            image[PdfNames.Subtype] = PdfNames.Image;
            image[PdfNames.Width] = new PdfCosNumber((Double)this.width);
            image[PdfNames.Height] = new PdfCosNumber((Double)this.height);
            // Depths above 8 were expanded to 8-bit channels during reading, so 16, 24 and 32 all
            // report 8, while 1, 4 and 8 report their own depth.
            Int32 bitsPerComponent = this.bitsPerPixel <= 8 ? this.bitsPerPixel : 8;
            image[PdfNames.BitsPerComponent] = new PdfCosNumber((Double)bitsPerComponent);

            // Rewinds the buffer filled by BuildAspect so Filter.FindPane reads it from the start.
            this.imageData.Position = 0;

            switch (this.bitsPerPixel)
            {
                case 16:
                case 24:
                case 32:
                    image[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                case 4:
                case 8:
                    PdfIndexedColorSpace indexedColorSpace = new PdfIndexedColorSpace();
                    indexedColorSpace.BaseColorSpace = PdfRgbColorSpace.Instance;
                    indexedColorSpace.ColorCount = 1 << this.bitsPerPixel;
                    indexedColorSpace.ColorTable = this.palette;
                    image[PdfNames.ColorSpace] = indexedColorSpace.CosObject;
                    break;
                case 1:
                    PdfCosArray colorSpace = new PdfCosArray();
                    colorSpace.Add(PdfNames.Indexed);
                    colorSpace.Add(PdfNames.DeviceRGB);
                    // In an indexed colour space this number is the highest index, so 1 means two
                    // entries, matching the 6-byte palette read for 1 bit.
                    colorSpace.Add(new PdfCosNumber(1d));
                    colorSpace.Add(new PdfCosBinaryString(this.palette));
                    image[PdfNames.ColorSpace] = colorSpace;
                    break;
            }

            // The filter is declared as FlateDecode, and the stream contents come from
            // Filter.FindPane applied to the pixel buffer.
            image[PdfNames.Filter] = PdfNames.FlateDecode;
            image.InternalStream = MivaFen.Core.Filters.Filter.FindPane(this.imageData);

            // Only 32-bit input creates alphaData, so only then does the image get an SMask: an
            // 8-bit gray image of the same size.
            if (this.alphaData != null)
            {
                PdfCosStream softMask = new PdfCosStream();
                softMask[PdfNames.Width] = new PdfCosNumber((Double)this.width);
                softMask[PdfNames.Height] = new PdfCosNumber((Double)this.height);
                softMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8d);
                softMask[PdfNames.Subtype] = PdfNames.Image;
                softMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                softMask[PdfNames.Filter] = PdfNames.FlateDecode;
                softMask.InternalStream = MivaFen.Core.Filters.Filter.FindPane(this.alphaData);
                image[PdfNames.SMask] = softMask;
            }

            return image;
        }

        /// <summary>
        /// Reads up to eight bytes, advancing the stream, and returns true only when all eight
        /// equal a fixed signature. A short read leaves zeros in the buffer, which cannot match
        /// because the first byte must be 137.
        /// </summary>
        internal static Boolean NavigateGroup(Stream stream)
        {
            Byte[] signature = new Byte[8];
            stream.Read(signature, 0, 8);

            if (signature[0] == 137)
            {
                if (signature[1] == 80 && signature[2] == 78 && signature[3] == 71 && signature[4] == 13 && signature[5] == 10 && signature[6] == 26)
                {
                    return signature[7] == 10;
                }
            }

            return false;
        }
    }
}
