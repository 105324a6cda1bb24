/*
 * Turns a bitmap's pixel data, read from a stream, into a PDF image object. ReadFrom parses and
 * checks the header and reads the palette for 1, 4 and 8 bits per pixel. It then walks the pixel
 * rows top to bottom, converting each into encodedRows, and for 32-bit input it writes alpha bytes
 * into alphaRows. CreateCosStream must be called after ReadFrom: it uses the stored width, height,
 * depth and palette to build the image dictionary, picks an RGB or indexed color space, and
 * attaches the row data plus a grayscale soft mask when alpha exists. IsBmpStream is a separate
 * static check of a stream's first eight bytes.
 */
using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;
using MivaFen.Graphics;
using MivaFen.Imaging.Bmp;
using System;
using System.IO;

namespace MivaFen.Xamarin.Mac
{
    /// <summary>
    /// Reads a BMP image and converts it to a PDF image stream.
    /// </summary>
    internal class FunctionSettings
    {
        /// <summary>
        /// Set by ReadFrom from the header; once the header check passes, width is non-negative and
        /// at most int.MaxValue / 4.
        /// </summary>
        private int width;
        /// <summary>
        /// After ReadFrom this is the row count as a positive number, because a negative (top-down)
        /// header value is negated.
        /// </summary>
        private int height;
        /// <summary>
        /// Bits per pixel from the header; only 1, 4, 8, 16, 24 and 32 produce row data.
        /// </summary>
        private int bitPerPixel;
        /// <summary>
        /// Palette as R,G,B triples, 3 × 2^bitPerPixel bytes, filled only for 1, 4 and 8 bits per
        /// pixel and null otherwise.
        /// </summary>
        private byte[] colorSpace;
        /// <summary>
        /// Created only when ReadFrom handles 32-bit pixels; CreateCosStream adds a soft mask
        /// exactly when this is non-null.
        /// </summary>
        private PdfBlockStream alphaRows;
        /// <summary>
        /// Converted pixel rows, top row first; it is created once in the constructor, so a second
        /// ReadFrom call appends to the rows of the first.
        /// </summary>
        private PdfBlockStream encodedRows;

        /// <summary>
        /// Initializes a new instance of the <see cref="FunctionSettings"/> class.
        /// </summary>
        internal FunctionSettings()
        {
            encodedRows = new PdfBlockStream();
        }

        /// <summary>
        /// Expects the bitmap to start at position 0 of a seekable stream, since every Seek uses
        /// SeekOrigin.Begin with file-relative offsets and the size check reads stream.Length.
        /// </summary>
        internal void ReadFrom(Stream stream)
        {
            // BinaryReader reads little-endian values, matching the byte order of bitmap headers;
            // it is never disposed, so the stream is left open.
            BinaryReader reader = new BinaryReader(stream);

            // A mismatched first 16-bit value throws before any other field is read.
            if (reader.ReadInt16() != 19778)
            {
                throw new BmpDecodeException(ActionProvider.InsertToolbox(27875));
            }

            // Skips the file size and reserved fields of the 14-byte file header; the next four
            // bytes give the offset of the pixel data.
            byte[] reserved = reader.ReadBytes(8);
            int imageOffset = reader.ReadInt32();
            int headerLength = reader.ReadInt32();
            width = reader.ReadInt32();
            height = reader.ReadInt32();
            short planes = reader.ReadInt16();
            bitPerPixel = reader.ReadInt16();
            // Skips the rest of the base 40-byte info header.
            byte[] unused = reader.ReadBytes(24);

            // Rejects values the later arithmetic can't handle: int.MinValue would stay negative
            // when negated below, and width * 4 must fit in an int because the 32-bit case
            // allocates rowLength = 4 * width.
            if (width < 0 || height == int.MinValue || imageOffset < 0 || (long)width * 4 > int.MaxValue)
            {
                throw new BmpDecodeException(ActionProvider.InsertToolbox(27875));
            }

            long rowCount = Math.Abs((long)height);
            // Bytes per stored row, padded to a multiple of four: for width 10 at 24 bits, (240 +
            // 31) / 32 = 8 words, so 32 bytes.
            long rowStride = (bitPerPixel > 0) ? ((((long)width * bitPerPixel) + 31) / 32) * 4 : 0;

            // Rejects headers whose rows can't fit between imageOffset and the end of the stream;
            // Math.Max makes a zero stride still count one byte per row, and widening to long
            // keeps the product from overflowing.
            if (rowCount * Math.Max(rowStride, 1) > stream.Length - imageOffset)
            {
                throw new BmpDecodeException(ActionProvider.InsertToolbox(27875));
            }

            int[] order;

            // A negative height marks rows stored top to bottom, so output row i is file row i;
            // for height -3 the order is 0, 1, 2 and height becomes 3.
            if (height < 0)
            {
                height = -height;
                order = new int[height];

                for (int i = 0; i < height; i++)
                {
                    order[i] = i;
                }
            }
            else
            {
                // A positive height means rows are stored bottom up, so the order is reversed:
                // height 3 gives 2, 1, 0, making the first output row the image's top row.
                order = new int[height];

                for (int i = 0; i < height; i++)
                {
                    order[i] = height - i - 1;
                }
            }

            #region extract palette

            if ((bitPerPixel == 1) || (bitPerPixel == 4) || (bitPerPixel == 8))
            {
                // Palette entries start right after the info header, whose size is headerLength.
                stream.Seek(14 + (long)headerLength, SeekOrigin.Begin);
                // A fixed 2^bitPerPixel entries are read: 2, 16 or 256, so 6, 48 or 768 palette
                // bytes.
                int colors = (int)Math.Pow(2, bitPerPixel);
                colorSpace = new byte[3 * colors];

                for (int i = 0; i < colors; i++)
                {
                    // Each entry is stored as blue, green, red, reserved; writing offset +2 first
                    // reorders it to red, green, blue.
                    colorSpace[(3 * i) + 2] = reader.ReadByte();
                    colorSpace[(3 * i) + 1] = reader.ReadByte();
                    colorSpace[3 * i] = reader.ReadByte();
                    reader.ReadByte(); // reserved
                }
            }

            #endregion

            stream.Seek(imageOffset, SeekOrigin.Begin);

            #region extracting image

            int rowLength;
            int filler;
            byte[] bmpRow;
            byte[] pdfRow;
            int tmpCvt;
            // Only the listed depths are converted; any other value leaves encodedRows empty, and
            // CreateCosStream then sets no color space.
            switch (bitPerPixel)
            {
                case 32:
                    alphaRows = new PdfBlockStream();
                    // Four bytes per pixel need no padding, since every row is already a multiple
                    // of four bytes.
                    rowLength = 4 * width;
                    bmpRow = new byte[rowLength];
                    pdfRow = new byte[3 * width];
                    byte[] alphaRow = new byte[width];

                    foreach (int rowNumber in order)
                    {
                        // Seeking to each row's own offset lets rows be read in the order of the
                        // order array rather than in file order.
                        stream.Seek(imageOffset + (long)rowNumber * rowLength, SeekOrigin.Begin);
                        int readed = (stream.Read(bmpRow, 0, rowLength));

                        for (int i = 0; i < width; i++)
                        {
                            var bmpIndex = 4 * i;
                            var pdfIndex = 3 * i;
                            // Pixels are stored blue, green, red, alpha; the first three go out as
                            // red, green, blue and the fourth goes to the separate alpha row.
                            pdfRow[pdfIndex] = bmpRow[bmpIndex + 2];
                            pdfRow[pdfIndex + 1] = bmpRow[bmpIndex + 1];
                            pdfRow[pdfIndex + 2] = bmpRow[bmpIndex];
                            alphaRow[i] = bmpRow[bmpIndex + 3];
                        }

                        encodedRows.Write(pdfRow, 0, pdfRow.Length);
                        this.alphaRows.Write(alphaRow, 0, alphaRow.Length);
                    }
                    break;
                case 24:
                    // Three bytes per pixel, padded to a multiple of four: width 5 gives 15,
                    // rounded up to 16.
                    filler = 3 * width;

                    if ((filler % 4) != 0)
                    {
                        filler = filler + (4 - (filler % 4));
                    }

                    bmpRow = new byte[filler];
                    pdfRow = new byte[3 * width];

                    foreach (int rowNumber in order)
                    {
                        stream.Seek(imageOffset + (long)rowNumber * filler, SeekOrigin.Begin);
                        var bytesC24 = stream.Read(bmpRow, 0, filler);

                        for (int i = 0; i < width; i++)
                        {
                            var bmpIndex = 3 * i;
                            var pdfIndex = 3 * i;
                            pdfRow[pdfIndex] = bmpRow[bmpIndex + 2];
                            pdfRow[pdfIndex + 1] = bmpRow[bmpIndex + 1];
                            pdfRow[pdfIndex + 2] = bmpRow[bmpIndex];
                        }

                        encodedRows.Write(pdfRow, 0, pdfRow.Length);
                    }
                    break;
                case 16:
                    filler = 2 * width;

                    if ((filler % 4) != 0)
                    {
                        filler = filler + (4 - (filler % 4));
                    }

                    bmpRow = new byte[filler];
                    pdfRow = new byte[3 * width];

                    foreach (int rowNumber in order)
                    {
                        stream.Seek(imageOffset + (long)rowNumber * filler, SeekOrigin.Begin);
                        int readed = stream.Read(bmpRow, 0, filler);

                        for (int i = 0; i < width; i++)
                        {
                            var bmpIndex = 2 * i;
                            var pdfIndex = 3 * i;
                            // Combines two little-endian bytes into one 16-bit pixel: the low byte
                            // plus the high byte times 256.
                            tmpCvt = (bmpRow[bmpIndex] + (bmpRow[bmpIndex + 1] * 256));
                            // Takes three 5-bit fields (bits 10-14, 5-9 and 0-4, top bit ignored)
                            // and scales 0-31 to 0-255 with truncation: 31 gives 255, 16 gives
                            // 131.
                            pdfRow[pdfIndex] = (byte)(((float)((tmpCvt & 0x7C00) >> 10) / 31) * 255);
                            pdfRow[pdfIndex + 1] = (byte)(((float)((tmpCvt & 0x03E0) >> 5) / 31) * 255);
                            pdfRow[pdfIndex + 2] = (byte)(((float)((tmpCvt & 0x001F)) / 31) * 255);
                        }

                        encodedRows.Write(pdfRow, 0, pdfRow.Length);
                    }
                    break;
                case 8:
                    filler = width;

                    if ((filler % 4) != 0)
                    {
                        filler = filler + (4 - (filler % 4));
                    }

                    bmpRow = new byte[filler];

                    foreach (int rowNumber in order)
                    {
                        stream.Seek(imageOffset + (long)rowNumber * filler, SeekOrigin.Begin);
                        stream.Read(bmpRow, 0, filler);
                        // Palette indices are copied unchanged and the row's padding bytes are
                        // dropped; the palette maps the indices to colors later.
                        encodedRows.Write(bmpRow, 0, width);
                    }
                    break;
                case 4:
                    // Two 4-bit pixels per byte: width 5 needs 3 bytes, padded to 4 in the file,
                    // but only the 3 are kept.
                    filler = (width + 1) / 2;

                    if ((filler % 4) != 0)
                    {
                        filler = filler + (4 - (filler % 4));
                    }

                    bmpRow = new byte[filler];
                    int copyingWidth = (width + 1) / 2;

                    foreach (int rowNumber in order)
                    {
                        var pos = stream.Seek(imageOffset + (long)rowNumber * filler, SeekOrigin.Begin);
                        var bytes = stream.Read(bmpRow, 0, filler);
                        encodedRows.Write(bmpRow, 0, copyingWidth);
                    }
                    break;
                case 1:
                    // Eight pixels per byte: width 10 needs 2 bytes, stored as 4 with padding, and
                    // copyWidth keeps the unpadded 2.
                    rowLength = (width + 7) / 8;
                    int copyWidth = rowLength;

                    if ((rowLength % 4) != 0)
                    {
                        rowLength = rowLength + (4 - (rowLength % 4));
                    }

                    bmpRow = new byte[rowLength];

                    foreach (int rowNumber in order)
                    {
                        stream.Seek(imageOffset + (long)rowNumber * rowLength, SeekOrigin.Begin);
                        stream.Read(bmpRow, 0, rowLength);
                        encodedRows.Write(bmpRow, 0, copyWidth);
                    }
                    break;
            }

            #endregion
        }

        /// <summary>
        /// Call after ReadFrom, since every entry comes from the fields it fills; before that,
        /// width, height and depth are 0 and encodedRows is empty.
        /// </summary>
        internal PdfCosStream CreateCosStream()
        {
            PdfCosStream result = new PdfCosStream();

            result[PdfNames.Subtype] = PdfNames.Image;
            result[PdfNames.Width] = new PdfCosNumber(width);
            result[PdfNames.Height] = new PdfCosNumber((double)height);
            // Depths above 8 were expanded to one byte per RGB component, so 16, 24 and 32 all
            // report 8; palette depths report their own bits.
            result[PdfNames.BitsPerComponent] = new PdfCosNumber((bitPerPixel <= 8) ? bitPerPixel : 8);
            // Rewinds the rows written by ReadFrom so the stream passed to Filter.InsertPlugin
            // starts at the first row instead of at its end.
            encodedRows.Position = 0;

            switch (bitPerPixel)
            {
                case 32:
                case 24:
                case 16:
                    result[PdfNames.ColorSpace] = PdfNames.DeviceRGB;
                    break;
                case 8:
                case 4:
                    // Palette depths index into colorSpace; 1 << bitPerPixel gives 256 entries for
                    // 8 bits and 16 for 4.
                    PdfIndexedColorSpace indexedColorSpace = new PdfIndexedColorSpace();
                    indexedColorSpace.BaseColorSpace = new PdfRgbColorSpace();
                    indexedColorSpace.ColorCount = (1 << bitPerPixel);
                    indexedColorSpace.ColorTable = colorSpace;
                    result[PdfNames.ColorSpace] = indexedColorSpace.CosObject;
                    break;
                case 1:
                    // The 1-bit color space is built as the array Indexed, DeviceRGB, 1, table;
                    // under the PDF rule the 1 is the highest index, so the 6-byte table holds two
                    // colors.
                    PdfCosArray colorArray = new PdfCosArray();
                    colorArray.Add(PdfNames.Indexed);
                    colorArray.Add(PdfNames.DeviceRGB);
                    colorArray.Add(new PdfCosNumber(1));
                    colorArray.Add(new PdfCosBinaryString(colorSpace));
                    result[PdfNames.ColorSpace] = colorArray;
                    break;
            }

            // The Filter entry declares FlateDecode, so the stream from Filter.InsertPlugin must
            // hold data in that form for readers to decode it.
            result[PdfNames.Filter] = PdfNames.FlateDecode;

            result.InternalStream = Filter.InsertPlugin(encodedRows);

            // Only 32-bit input creates alphaRows, so only then is an 8-bit DeviceGray soft mask
            // of the same size attached under SMask.
            if (alphaRows != null)
            {
                PdfCosStream smask = new PdfCosStream();
                smask[PdfNames.Width] = new PdfCosNumber(width);
                smask[PdfNames.Height] = new PdfCosNumber((double)height);
                smask[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
                smask[PdfNames.Subtype] = PdfNames.Image;
                smask[PdfNames.ColorSpace] = PdfNames.DeviceGray;
                smask[PdfNames.Filter] = PdfNames.FlateDecode;
                smask.InternalStream = Filter.InsertPlugin(alphaRows);
                result[PdfNames.SMask] = smask;
            }

            return result;
        }

        /// <summary>
        /// Reads up to eight bytes without seeking back, so callers must rewind before reading the
        /// stream again; a short read leaves zeros that fail the comparison and returns false.
        /// </summary>
        internal static bool IsBmpStream(Stream stream)
        {
            byte[] buffer = new byte[8];
            int bytesRead = stream.Read(buffer, 0, 8);

            if (buffer[0] != 137)
                return false;

            if (buffer[1] != 80 ||
                buffer[2] != 78 ||
                buffer[3] != 71 ||
                buffer[4] != 13 ||
                buffer[5] != 10 ||
                buffer[6] != 26 ||
                buffer[7] != 10)
                return false;
            return true;
        }
    }
}
