/*
 * Reads an uncompressed BMP into rows of pixel data ordered top to bottom and wraps them as a PDF
 * image object. BuildPage parses the headers, reads the palette for 1-, 4- and 8-bit images and
 * fills scanLine, plus maskScanLine from the fourth byte of each 32-bit pixel. SplitBookmark must
 * run afterwards, since it uses the dimensions, bit count, palette and buffers BuildPage leaves.
 * ReplaceFile is a separate static test for the PNG file signature.
 */
using System;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Graphics;
using MivaFen.Imaging.Bmp;

namespace MivaFen.Xamarin.iOS
{
    // Generic BMP decoder (for 16, 24, 32 and 1, 4, 8 bits per pixel)
    internal class ResourceStream
    {
        int decodedWidth;
        int decodedHeight;
        int bitCount;
        /// <summary>
        /// Decoded rows, top row first: three RGB bytes per pixel for 16, 24 and 32 bits, otherwise
        /// the stored palette-index bytes with row padding dropped.
        /// </summary>
        PdfBlockStream scanLine;
        private byte[] colorTable;
        /// <summary>
        /// Stays null unless a 32-bit image was decoded; SplitBookmark adds a soft mask only when
        /// it is set.
        /// </summary>
        private PdfBlockStream maskScanLine;

        internal ResourceStream()
        {
            scanLine = new PdfBlockStream();
        }

        internal void BuildPage(Stream stream)
        {
            BinaryReader inStream = new BinaryReader(stream);

            // check BM signature
            if (inStream.ReadInt16() != 0x4D42)
                throw new BmpDecodeException(SelectionResolver.NavigateProcess(28191));

            // skip file size and reserved fields
            inStream.ReadBytes(8);

            // read header
            int dataOffset = inStream.ReadInt32();
            int headerSize = inStream.ReadInt32();

            decodedWidth = inStream.ReadInt32();
            decodedHeight = inStream.ReadInt32();

            // Heights whose row count alone exceeds the stream's byte length are rejected before
            // rowOrder is sized from them; the long cast keeps Math.Abs from overflowing on
            // int.MinValue.
            if (decodedWidth < 0 || Math.Abs((long)decodedHeight) > stream.Length)
                throw new BmpDecodeException(SelectionResolver.NavigateProcess(28191));

            //works with both positive and negative values 

            int[] rowOrder = new int[decodedHeight < 0 ? -decodedHeight : decodedHeight];

            // Controls the order in which we draw rows.
            // If rows are in reverse order we draw them in the reverse order
            // (start from the last row). If they are in proper order we just
            // loop from 0 to height of the image.

            if (decodedHeight < 0)
            {
                // A negative height means rows are stored top to bottom, so row i is read in place
                // and the height is made positive.
                decodedHeight = -decodedHeight;
                for (int i = 0; i < decodedHeight; i++)
                    rowOrder[i] = i;
            }
            else
            {
                // A positive height stores rows bottom to top: for height 3 rowOrder is 2, 1, 0,
                // so the first row written is the last one in the file.
                for (int i = 0; i < decodedHeight; i++)
                    rowOrder[i] = decodedHeight - i - 1;
            }

            int planes = inStream.ReadInt16();

            bitCount = inStream.ReadInt16();

            // The 32-bit branch sizes its row buffer as 4 * decodedWidth in int arithmetic, so
            // that product must fit.
            if (4L * decodedWidth > int.MaxValue)
                throw new BmpDecodeException(SelectionResolver.NavigateProcess(28191));

            // Unpadded bytes per row, rounded up: width 5 at 4 bits gives (20 + 7) / 8 = 3; the
            // image is rejected if rows times this exceeds the stream length, and a zero value
            // skips the check.
            long rowBytes = ((long)decodedWidth * bitCount + 7) / 8;
            if (rowBytes > 0 && rowOrder.Length > stream.Length / rowBytes)
                throw new BmpDecodeException(SelectionResolver.NavigateProcess(28191));

            // we dont use the following 6 fields:
            inStream.ReadBytes(24);
            // Header bytes beyond the 40-byte form are skipped so the palette is read from its
            // right place.
            if (headerSize > 40)
                inStream.ReadBytes(headerSize - 40);

            // Read palette for less than 16-bits per pixel images:

            if (bitCount == 1 || bitCount == 4 || bitCount == 8)
            {
                // Palette entries are stored blue, green, red plus a padding byte and become RGB
                // triples, 2, 16 or 256 of them.
                int size = (int)Math.Pow(2, bitCount);

                colorTable = new byte[3 * size];

                for (int i = 0; i < size; i++)
                {
                    colorTable[3 * i + 2] = inStream.ReadByte();
                    colorTable[3 * i + 1] = inStream.ReadByte();
                    colorTable[3 * i] = inStream.ReadByte();
                    byte _ = inStream.ReadByte(); // filling space
                }
            }
            

            // move to the start of data
            stream.Seek(dataOffset, SeekOrigin.Begin);

            // Every branch seeks to dataOffset + storedRow * paddedLength for each output row, so
            // rows follow rowOrder whatever the stream position; bit counts with no case leave
            // scanLine empty.
            switch (bitCount)
            {
                case 24:
                    {
                        // buffer for reading a single row
                        int length = 3 * decodedWidth;

                        // because windows needs 32 bit align 
                        if (length % 4 != 0)
                            length += 4 - length % 4;

                        // Rows are padded to a multiple of four bytes: width 5 needs 15 bytes and
                        // is read as 16, of which 15 are used.
                        byte[] buffer = new byte[length];
                        byte[] scanLineBuffer = new byte[3 * decodedWidth];

                        foreach (int invertedRow in rowOrder)
                        {
                            stream.Seek(dataOffset + invertedRow * length, SeekOrigin.Begin);

                            int _ = stream.Read(buffer, 0, length);

                            // Reverse the order of the b and r
                            for (int col = 0; col < decodedWidth; col++)
                            {
                                int bufferIndex = 0, scanLineBufferIndex = 0;
                                bufferIndex = 3 * col;
                                scanLineBufferIndex = 3 * col;

                                // Stored order is blue, green, red; the copy writes red, green,
                                // blue.
                                scanLineBuffer[scanLineBufferIndex] = buffer[bufferIndex + 2];
                                scanLineBuffer[scanLineBufferIndex + 1] = buffer[bufferIndex + 1];
                                scanLineBuffer[scanLineBufferIndex + 2] = buffer[bufferIndex];
                            }
                            scanLine.Write(scanLineBuffer, 0, scanLineBuffer.Length);
                        }
                        break;
                    }
                case 16:
                    {

                        // buffer for reading a single row
                        int length = 2 * decodedWidth;

                        // because windows needs 32 bit align 
                        if (length % 4 != 0)
                            length += 4 - length % 4;

                        byte[] buffer = new byte[length];
                        byte[] scanLineBuffer = new byte[3 * decodedWidth];

                        foreach (int invertedRow in rowOrder)
                        {
                            long position = stream.Seek(dataOffset + invertedRow * length, SeekOrigin.Begin);

                            int count = stream.Read(buffer, 0, length);

                            for (int col = 0; col < decodedWidth; col++)
                            {
                                int bufferIndex = 2 * col;
                                int scanLineBufferIndex = 3 * col;

                                // Two bytes per pixel, low byte first, five bits each of red (bits
                                // 10-14), green (5-9) and blue (0-4), bit 15 ignored; each 0..31
                                // value is scaled to 0..255, so 0x7C00 gives 255, 0, 0.
                                int value = (buffer[bufferIndex] + (buffer[bufferIndex + 1] * 256));

                                scanLineBuffer[scanLineBufferIndex] = (byte)((((value & 0x7C00) >> 10) / 31f) * 255);
                                scanLineBuffer[scanLineBufferIndex + 1] = (byte)((((value & 0x03E0) >> 5) / 31f) * 255);
                                scanLineBuffer[scanLineBufferIndex + 2] = (byte)(((value & 0x001F) / 31f) * 255);
                            }
                            scanLine.Write(scanLineBuffer, 0, scanLineBuffer.Length);
                        }

                        break;
                    }
                case 32:
                    {
                        // buffer for reading a single row
                        int length = 4 * decodedWidth;

                        byte[] buffer = new byte[length];
                        byte[] scanLineBuffer = new byte[3 * decodedWidth];
                        // Four bytes per pixel are always a multiple of four, so no padding is
                        // added; the fourth byte of each pixel goes to a separate alpha plane.
                        byte[] maskScanLineBuffer = new byte[decodedWidth];

                        maskScanLine = new PdfBlockStream();

                        foreach (int invertedRow in rowOrder)
                        {
                            stream.Seek(dataOffset + invertedRow * length, SeekOrigin.Begin);

                            int _ = stream.Read(buffer, 0, length);

                            for (int col = 0; col < decodedWidth; col++)
                            {
                                int bufferIndex = 4 * col;
                                int scanLineBufferIndex = 3 * col;

                                scanLineBuffer[scanLineBufferIndex] = buffer[bufferIndex + 2];
                                scanLineBuffer[scanLineBufferIndex + 1] = buffer[bufferIndex + 1];
                                scanLineBuffer[scanLineBufferIndex + 2] = buffer[bufferIndex];
                                maskScanLineBuffer[col] = buffer[bufferIndex + 3];
                            }

                            scanLine.Write(scanLineBuffer, 0, scanLineBuffer.Length);
                            maskScanLine.Write(maskScanLineBuffer, 0, maskScanLineBuffer.Length);
                        }
                        break;
                    }
                case 8:
                    {
                        // buffer for reading a single row
                        int length = decodedWidth;

                        // because windows needs 32 bit align 
                        if (length % 4 != 0)
                            length += 4 - length % 4;

                        byte[] buffer = new byte[length];

                        foreach (int invertedRow in rowOrder)
                        {
                            stream.Seek(dataOffset + invertedRow * length, SeekOrigin.Begin);

                            int _ = stream.Read(buffer, 0, length);

                            // Only decodedWidth index bytes are kept, dropping the row padding.
                            scanLine.Write(buffer, 0, decodedWidth);
                        }
                        break;
                    }
                case 4:
                    {
                        // Two pixels per byte, rounded up: width 5 needs 3 bytes, read as a padded
                        // 4, of which 3 are kept.
                        int size = (decodedWidth + 1) / 2;
                        int length = size;

                        // because windows needs 32 bit align 
                        if (length % 4 != 0)
                            length += 4 - length % 4;

                        byte[] buffer = new byte[length];

                        foreach (int invertedRow in rowOrder)
                        {
                            stream.Seek(dataOffset + invertedRow * length, SeekOrigin.Begin);

                            int _ = stream.Read(buffer, 0, length);

                            this.scanLine.Write(buffer, 0, size);
                        }

                        break;
                    }
                case 1:
                    {
                        // Eight pixels per byte: width 20 needs 3 bytes (sizeL), padded to 4; here
                        // the padded size is what seeking and reading use.
                        int size = (decodedWidth + 7) / 8;
                        int sizeL = size;

                        // because windows needs 32 bit align 
                        if (size % 4 != 0)
                            size += 4 - size % 4;

                        byte[] buffer = new byte[size];

                        foreach (int invertedRow in rowOrder)
                        {
                            stream.Seek(dataOffset + invertedRow * size, SeekOrigin.Begin);

                            int _ = stream.Read(buffer, 0, size);

                            this.scanLine.Write(buffer, 0, sizeL);
                        }

                        break;
                    }
            }
        }

        internal PdfCosStream SplitBookmark()
        {
            PdfCosStream csObject = new PdfCosStream();
            csObject[PdfNames.Subtype] = PdfNames.Image;
            csObject[PdfNames.Width] = new PdfCosNumber(decodedWidth);
            csObject[PdfNames.Height] = new PdfCosNumber(decodedHeight);
            // 16-, 24- and 32-bit input was already expanded to 8-bit RGB, so the value is capped
            // at 8; palette images keep their index width.
            csObject[PdfNames.BitsPerComponent] = new PdfCosNumber(bitCount <= 8 ? bitCount : 8);

            // Rewound because BuildPage left scanLine positioned at its end.
            scanLine.Position = 0;

            switch (bitCount)
            {
                case 16:
                case 24:
                case 32:
                    csObject[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                case 4:
                case 8:
                    // 4- and 8-bit images use an indexed RGB space of 16 or 256 colors built from
                    // the palette read by BuildPage.
                    PdfIndexedColorSpace cs = new PdfIndexedColorSpace();
                    cs.BaseColorSpace = PdfRgbColorSpace.Instance;
                    cs.ColorCount = 1 << bitCount;
                    cs.ColorTable = colorTable;

                    csObject[PdfNames.ColorSpace] = cs.CosObject;
                    break;
                case 1:
                    // 1-bit images get an inline Indexed DeviceRGB array whose highest index, 1,
                    // selects between the two palette entries.
                    PdfCosArray csArray = new PdfCosArray();
                    csArray.Add(PdfNames.Indexed);
                    csArray.Add(PdfNames.DeviceRGB);
                    csArray.Add(new PdfCosNumber(1));
                    csArray.Add(new PdfCosBinaryString(colorTable));

                    csObject[PdfNames.ColorSpace] = csArray;
                    break;
            }

            csObject[PdfNames.Filter] = PdfNames.FlateDecode;
            csObject.InternalStream = Core.Filters.Filter.BatchBuildTreeNode(scanLine);

            // The alpha bytes become an 8-bit DeviceGray soft mask of the same size as the image.
            if (maskScanLine != null)
            {
                PdfCosStream csSMask = new PdfCosStream();
                
                csSMask[PdfNames.Width] = new PdfCosNumber(decodedWidth);
                csSMask[PdfNames.Height] = new PdfCosNumber(decodedHeight);
                csSMask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                csSMask[PdfNames.Subtype] = PdfNames.Image;
                csSMask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                csSMask[PdfNames.Filter] = PdfNames.FlateDecode;
                csSMask.InternalStream = Core.Filters.Filter.BatchBuildTreeNode(maskScanLine);

                csObject[PdfNames.SMask] = csSMask;
            }
            
            return csObject;
        }

        /// <summary>
        /// Reads up to eight bytes and reports whether they are the PNG file signature; a short
        /// read leaves zeros that cannot match, and the stream stays advanced past what was read.
        /// </summary>
        internal static bool ReplaceFile(Stream stream)
        {
            byte[] buffer = new byte[8];

            int count = stream.Read(buffer, 0, 8);

            if (buffer[0] == 137 && buffer[1] == 80 && buffer[2] == 78 && buffer[3] == 71 && buffer[4] == 13 && buffer[5] == 10 && buffer[6] == 26 && buffer[7] == 10)
                return true;

            return false;
        }
    }
}
