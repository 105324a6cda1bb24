/*
 * Decodes a bitmap file's pixel rows into top-to-bottom scanlines of RGB triples or raw palette
 * indexes and wraps them as a PDF image stream. DisconnectFile must run first: it parses the
 * header, checks that all scanlines fit in the file, loads a palette for 1, 4 and 8 bits per
 * pixel, and fills imageData, plus alphaData for 32 bits per pixel. DisposeMethod then turns these
 * fields into the image dictionary, colour space and optional soft mask. SelectTreeNode is a
 * separate check for the PNG signature and shares no state with the rest.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Imaging.Bmp;

namespace MivaFen.Mono
{
    internal class DriveLayout
    {
        /// <summary>
        /// Image size as read from the header; DisconnectFile makes height positive, so
        /// DisposeMethod always writes a non-negative height.
        /// </summary>
        private int width;
        private int height;
        private int bitsPerPixel;

        /// <summary>
        /// RGB triples, three bytes per entry; only filled for 1, 4 and 8 bits per pixel.
        /// </summary>
        private byte[] palette;

        /// <summary>
        /// Stays null unless a 32-bit image was read; DisposeMethod adds a soft mask only when it
        /// is set.
        /// </summary>
        private PdfBlockStream alphaData = null;

        /// <summary>
        /// Collects the converted scanlines in output order, top row first.
        /// </summary>
        private PdfBlockStream imageData;

        internal DriveLayout()
        {
            this.imageData = new PdfBlockStream();
        }

        // reads a bitmap, assumes correct position in stream
        internal void DisconnectFile(Stream stream)
        {
            BinaryReader bitmapReader = new BinaryReader(stream);

            // The first 16-bit value must match the expected signature, otherwise decoding stops
            // with BmpDecodeException.
            if (bitmapReader.ReadInt16() != 19778)
            {
                throw new BmpDecodeException(ClientSettings.CloneDirectory(28060));
            }

            // skip file size and reserved fields
            bitmapReader.ReadBytes(8);

            // Absolute file position of the pixel data; every row seek below is computed from it.
            int offset = bitmapReader.ReadInt32();
            int headerSize = bitmapReader.ReadInt32();

            this.width = bitmapReader.ReadInt32();
            this.height = bitmapReader.ReadInt32();

            short noOfColourPlanes = bitmapReader.ReadInt16();
            this.bitsPerPixel = (int)bitmapReader.ReadInt16();

            // skip the remaining header fields
            byte[] remainingHeader = bitmapReader.ReadBytes(24);

            // Skips header fields beyond the 40 bytes already consumed, so the palette read starts
            // right after the header.
            if (headerSize > 40)
            {
                stream.Seek(headerSize - 40, SeekOrigin.Current);
            }

            // the scanlines must fit within the pixel data of the file
            long availableBytes = stream.Length - offset;
            // Padded row length in bytes, e.g. width 10 at 24 bits: (240 + 31) / 32 * 4 = 32; bits
            // per pixel is clamped to at least 1 for the check.
            long rowBytes = (((long)this.width * Math.Max(this.bitsPerPixel, 1)) + 31) / 32 * 4;

            // Dividing the available bytes by the row count instead of multiplying avoids
            // overflow; int.MinValue is rejected because Math.Abs on it throws below.
            if (offset < 0 || availableBytes < 0 || this.width < 0 || this.height == int.MinValue ||
                (this.height != 0 && rowBytes > availableBytes / Math.Abs((long)this.height)))
            {
                throw new BmpDecodeException(ClientSettings.CloneDirectory(28060));
            }

            // Maps each output row to the stored row index it is read from.
            int[] skipRow = new int[Math.Abs(this.height)];

            int i, j;

            if (this.height < 0)
            {
                // height is negative, so we need to reverse scanline order
                this.height = -this.height;

                for (i = 0; i < this.height; i++)
                {
                    skipRow[i] = i;
                }
            }
            else
            {
                // Positive height means rows are stored bottom-up, so output row 0 reads stored
                // row height - 1.
                for (j = 0; j < this.height; j++)
                {
	                skipRow[j] = this.height - j - 1;
                }
            }

            // load palette if bpp is <= 8
            if (this.bitsPerPixel == 1 || this.bitsPerPixel == 4 || this.bitsPerPixel == 8)
            {
                // The palette is always read as 2^bpp entries of four bytes in B, G, R, unused
                // order, and stored reordered as R, G, B.
                int colourCount = (int)(Math.Pow(2, this.bitsPerPixel));

                this.palette = new byte[3 * colourCount];

                for (int k = 0; k < colourCount; k++)
                {
                    this.palette[(3 * k) + 2] = bitmapReader.ReadByte();
                    this.palette[(3 * k) + 1] = bitmapReader.ReadByte();
                    this.palette[3 * k] = bitmapReader.ReadByte();

                    // an empty byte..
                    byte emptyByte = bitmapReader.ReadByte();
                }
            }


            // skip to the pixel data
            long displaceValue = stream.Seek(offset, SeekOrigin.Begin);

            int rowSize;

            byte[] pixelRowBuffer;
            byte[] cycleRow;

            // Bit depths other than 1, 4, 8, 16, 24 and 32 match no case and leave imageData
            // empty.
            switch (this.bitsPerPixel)
            {
                case 24:
                    
                    // Example: width 5 gives 15 bytes, padded to 16 so each stored row starts on a
                    // 4-byte boundary.
                    rowSize = 3 * this.width;

                    // round up to multiple of 4 bytes..
                    if ((rowSize % 4) != 0)
                    {
	                    rowSize += 4 - (rowSize % 4);
                    }

                    pixelRowBuffer = new byte[rowSize];

                    cycleRow = new byte[3 * this.width];

                    foreach (int count in skipRow)
                    {
                        // Each row is located by its stored index times the padded row size, so
                        // rows can be read in any order.
                        long skipAmount = stream.Seek(offset + (count * rowSize), SeekOrigin.Begin);

                        int bitmapReadBytes = stream.Read(pixelRowBuffer, 0, rowSize);

                        for (int m = 0; m < this.width; m++)
                        {
                            int pixelRowStart = 3 * m;
                            int cycleRowStart = 3 * m;

                            // Stored pixel bytes are B, G, R; they are reversed into R, G, B.
                            cycleRow[cycleRowStart] = pixelRowBuffer[pixelRowStart + 2];
                            cycleRow[cycleRowStart + 1] = pixelRowBuffer[pixelRowStart + 1];
                            cycleRow[cycleRowStart + 2] = pixelRowBuffer[pixelRowStart];
                        }

                        this.imageData.Write(cycleRow, 0, cycleRow.Length);
                    }

                    break;

                case 16:

                    rowSize = 2 * this.width;

                    // round up to multiple of 4 bytes..
                    if ((rowSize % 4) != 0)
                    {
	                    rowSize += 4 - (rowSize % 4);
                    }

                    pixelRowBuffer = new byte[rowSize];

                    cycleRow = new byte[3 * this.width];

                    foreach (int count in skipRow)
                    {
                        long skipAmount = stream.Seek(offset + (count * rowSize), SeekOrigin.Begin);

                        int bitmapReadBytes = stream.Read(pixelRowBuffer, 0, rowSize);

                        for (int m = 0; m < this.width; m++)
                        {
                            int pixelRowStart = 2 * m;
                            int cycleRowStart = 3 * m;

                            // Two bytes are combined little-endian into one 16-bit pixel value.
                            int value = pixelRowBuffer[pixelRowStart] + (pixelRowBuffer[pixelRowStart + 1] * 256);

                            // Red is bits 10-14, green 5-9, blue 0-4, each scaled from 0..31 to
                            // 0..255; e.g. 16 gives 131 after truncation.
                            cycleRow[cycleRowStart] = (byte)((((value & 31744) >> 10) / 31f) * 255f);
                            cycleRow[cycleRowStart + 1] = (byte)((((value & 31 * 32) >> 5) / 31f) * 255f);
                            cycleRow[cycleRowStart + 2] = (byte)(((value & 31) / 31f) * 255f);
                        }

                        this.imageData.Write(cycleRow, 0, cycleRow.Length);
                    }

                    break;

                case 32:

                    // Created only here, which is what makes DisposeMethod emit a soft mask for
                    // 32-bit images.
                    alphaData = new PdfBlockStream();

                    // Four bytes per pixel is already a multiple of 4, so no padding is added.
                    rowSize = 4 * this.width;

                    pixelRowBuffer = new byte[rowSize];

                    cycleRow = new byte[3 * this.width];

                    byte[] alphaChannelRow = new byte[this.width];

                    foreach (int count in skipRow)
                    {
                        long skipAmount = stream.Seek(offset + (count * rowSize), SeekOrigin.Begin);

                        int bitmapReadBytes = stream.Read(pixelRowBuffer, 0, rowSize);

                        for (int m = 0; m < this.width; m++)
                        {
                            int pixelRowStart = 4 * m;
                            int cycleRowStart = 3 * m;

                            cycleRow[cycleRowStart] = pixelRowBuffer[pixelRowStart + 2];
                            cycleRow[cycleRowStart + 1] = pixelRowBuffer[pixelRowStart + 1];
                            cycleRow[cycleRowStart + 2] = pixelRowBuffer[pixelRowStart];

                            // The fourth byte of each pixel goes to the separate alpha plane.
                            alphaChannelRow[m] = pixelRowBuffer[pixelRowStart + 3];
                        }

                        this.imageData.Write(cycleRow, 0, cycleRow.Length);
                        this.alphaData.Write(alphaChannelRow, 0, alphaChannelRow.Length);
                    }
                    break;


                case 8:
                    
                    rowSize = this.width;

                    // round up to multiple of 4 bytes..
                    if ((rowSize % 4) != 0)
                        rowSize += 4 - (rowSize % 4);

                    pixelRowBuffer = new byte[rowSize];

                    foreach (int count in skipRow)
                    {
                        long skipAmount = stream.Seek(offset + (count * rowSize), SeekOrigin.Begin);

                        int bitmapReadBytes = stream.Read(pixelRowBuffer, 0, rowSize);

                        // Only width index bytes are kept; row padding is dropped.
                        this.imageData.Write(pixelRowBuffer, 0, this.width);
                    }
                    
                    break;


                case 4:
                    
                    // Two pixels per byte, e.g. width 5 needs 3 bytes, padded to 4 in the file.
                    rowSize = (this.width + 1) / 2;

                    // round up to multiple of 4 bytes..
                    if ((rowSize % 4) != 0)
	                    rowSize += 4 - (rowSize % 4);

                    pixelRowBuffer = new byte[rowSize];

                    int bytesWanted = (this.width + 1) / 2;
                    
                    foreach (int count in skipRow)
                    {
                        long skipAmount = stream.Seek(offset + (count * rowSize), SeekOrigin.Begin);

                        int bitmapReadBytes = stream.Read(pixelRowBuffer, 0, rowSize);

                        this.imageData.Write(pixelRowBuffer, 0, bytesWanted);
                    }
                    
                    break;


                case 1:

                    // round up to multiple of 4 bytes..
                    rowSize = (this.width + 7) / 8;

                    // Unpadded byte count kept before rounding, e.g. width 10 needs 2 bytes of
                    // which 2 padding bytes are dropped.
                    int bytesWanted2 = rowSize;

                    if ((rowSize % 4) != 0)
	                    rowSize += 4 - (rowSize % 4);

                    pixelRowBuffer = new byte[rowSize];

                    foreach (int count in skipRow)
                    {
                        long skipAmount = stream.Seek(offset + (count * rowSize), SeekOrigin.Begin);

                        int bitmapReadBytes = stream.Read(pixelRowBuffer, 0, rowSize);

                        this.imageData.Write(pixelRowBuffer, 0, bytesWanted2);

                    }
                    
                    break;
            }
        }

        /// <summary>
        /// Builds the image dictionary from the fields filled by DisconnectFile.
        /// </summary>
        internal PdfCosStream DisposeMethod()
        {
            PdfCosStream result = new PdfCosStream();

            result[PdfNames.Subtype] = PdfNames.Image;
            result[PdfNames.Width] = new PdfCosNumber((double)this.width);
            result[PdfNames.Height] = new PdfCosNumber((double)this.height);

            // 16, 24 and 32-bit input was expanded to 8 bits per channel, so values above 8 become
            // 8.
            result[PdfNames.BitsPerComponent] = new PdfCosNumber((this.bitsPerPixel > 8) ? 8 : this.bitsPerPixel);

            // data is uncompressed, so compress with zlip to make output stream..
            this.imageData.Position = 0;

            // Colour space choice mirrors the layouts written by DisconnectFile: RGB triples for
            // the direct-colour depths, indexes otherwise.
            switch (this.bitsPerPixel)
            {
                case 24:
                case 16:
                case 32:

                    result[PdfNames.ColorSpace] = PdfNames.DeviceRGB;

                    break;

                case 8:
                case 4:

                    PdfIndexedColorSpace indexedColourSpace = new PdfIndexedColorSpace();

                    indexedColourSpace.BaseColorSpace = PdfRgbColorSpace.Instance;
                    // 4 bits per pixel gives 16 colours and 8 gives 256, matching the palette size
                    // read earlier.
                    indexedColourSpace.ColorCount = 1 << (int)this.bitsPerPixel;
                    indexedColourSpace.ColorTable = this.palette;

                    result[PdfNames.ColorSpace] = indexedColourSpace.CosObject;

                    break;

                case 1:

                    PdfCosArray indexedColourSpaceArray = new PdfCosArray();
                    indexedColourSpaceArray.Add(PdfNames.Indexed);
                    indexedColourSpaceArray.Add(PdfNames.DeviceRGB);
                    // Highest index 1 means two colours, so the palette here holds 6 bytes.
                    indexedColourSpaceArray.Add(new PdfCosNumber(1d));
                    indexedColourSpaceArray.Add(new PdfCosBinaryString(this.palette));

                    result[PdfNames.ColorSpace] = indexedColourSpaceArray;

                    break;
            }

            result[PdfNames.Filter] = PdfNames.FlateDecode;
            // The result of Filter.UncheckNode becomes the stream content, declared under the
            // FlateDecode filter set above.
            result.InternalStream = Filter.UncheckNode(this.imageData);

            // The alpha plane becomes a separate 8-bit DeviceGray image with the same size,
            // attached as the soft mask.
            if (alphaData != null)
            {
                PdfCosStream alphaResult = new PdfCosStream();

                alphaResult[PdfNames.Width] = new PdfCosNumber((double)this.width);
                alphaResult[PdfNames.Height] = new PdfCosNumber((double)this.height);
                alphaResult[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                alphaResult[PdfNames.Subtype] = PdfNames.Image;
                alphaResult[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                alphaResult[PdfNames.Filter] = PdfNames.FlateDecode;

                alphaResult.InternalStream = Filter.UncheckNode(alphaData);

                result[PdfNames.SMask] = alphaResult;
            }
            
            return result;
        }

        /// <summary>
        /// Consumes up to 8 bytes from the stream, so callers must reposition it before decoding.
        /// </summary>
        internal static bool SelectTreeNode(Stream stream)
        {
            byte[] pngHeader = new byte[8];
            // A short read leaves zeros in the buffer, which cannot match and yields false.
            stream.Read(pngHeader, 0, 8);

            // "\211PNG\r\n\032\n" decimal 137 = PNG, 13 = CR, 10 = LF, 26 = EOF
            return ((pngHeader[0] == 137 && pngHeader[1] == 80 && pngHeader[2] == 78 && pngHeader[3] == 71 && pngHeader[4] == 13 && pngHeader[5] == 10 && pngHeader[6] == 26 && pngHeader[7] == 10));
        }
    }
}
