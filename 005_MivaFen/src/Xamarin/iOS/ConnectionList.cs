/*
 * Decodes one GIF image descriptor and its LZW-coded data into one palette-index byte per pixel,
 * then wraps them as an indexed-color PDF image. The constructor takes a transparent index (-1 for
 * none) and a fallback color table. BuildFile reads the descriptor, may replace the table, and
 * gathers the data sub-blocks into imageData. UpdateGroup must follow a successful BuildFile,
 * because the ExitGroup call it makes consumes imageData and uses the width, height, codeSize and
 * interlaced values set there.
 */
using System;
using System.Runtime;
using System.IO;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Xamarin.iOS
{
    // GIF decoder
    internal class ConnectionList
    {
        int left;
        int top;
        int width;
        int height;
        int controlValue;
        /// <summary>
        /// RGB triples, three bytes per entry; its length divided by three sets the palette size
        /// written by UpdateGroup.
        /// </summary>
        private byte[] colorTable;
        private bool interlaced;
        private int codeSize;
        int transparentColor;
        PdfBlockStream imageData;

        internal ConnectionList(int controlValue, int transparentColor, byte[] colorTable)
        {
            this.controlValue = controlValue;
            this.transparentColor = transparentColor;
            this.colorTable = colorTable;
            this.imageData = new PdfBlockStream();
        }

        internal int PixelsWidth
        {
            get { return width; }
        }

        internal int PixelsHeight
        {
            get { return height; }
        }

        internal bool BuildFile(Stream stream)
        {
            EditorProvider _in = new EditorProvider(stream);

            left = _in.ResolveServer();
            top = _in.ResolveServer();
            width = _in.ResolveServer();
            height = _in.ResolveServer();

            // The product is taken in long so the check cannot itself overflow, since ExitGroup
            // allocates and counts width * height bytes as an int.
            if (width < 0 || height < 0 || (long)width * height > int.MaxValue)
                return false;

            byte packed = (byte)_in.BuildPage();
            bool gctFlag = (packed & 0x80) == 0x80;
            // The low three bits give the table size as a power of two: a value of 7 gives 1 << 8
            // = 256 entries, so a 768-byte table is read and replaces the constructor's one.
            int gctSize = 1 << ((packed & 0x7) + 1);

            if (gctFlag)
                colorTable = new byte[3 * gctSize];

            interlaced = (packed & 0x40) == 0x40;

            if (gctFlag)
            {
                if (stream.Read(colorTable, 0, colorTable.Length) != colorTable.Length)
                    return false;
            }

            // Capping at 11 keeps the starting code width, codeSize + 1, within 12 bits, matching
            // the 4096-entry tables in ExitGroup; -1 means the stream ended.
            codeSize = stream.ReadByte();
            if (codeSize == -1 || codeSize > 11)
                return false;

            // Each sub-block is a length byte followed by that many bytes; a zero length, or -1 at
            // end of stream, ends the list, while a short read of any block fails the parse.
            int blockSize = stream.ReadByte();
            byte[] block = new byte[255];

            while (blockSize > 0)
            {
                if (stream.Read(block, 0, blockSize) == blockSize)
                    imageData.Write(block, 0, blockSize);
                else
                    return false;

                blockSize = stream.ReadByte();
            }

            imageData.Position = 0;
            return true;
        }

        /// <summary>
        /// Each pixel is one 8-bit index into an Indexed DeviceRGB space whose highest index is
        /// entries - 1, for example 255 for a 768-byte table.
        /// </summary>
        internal PdfCosStream UpdateGroup(bool reverseOrder)
        {
            PdfCosStream stream = new PdfCosStream();
            stream[PdfNames.Filter] = PdfNames.FlateDecode;
            stream[PdfNames.Subtype] = PdfNames.Image;
            stream[PdfNames.Width] = new PdfCosNumber(PixelsWidth);
            stream[PdfNames.Height] = new PdfCosNumber(PixelsHeight);
            stream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            stream.InternalStream = Core.Filters.Filter.BatchBuildTreeNode(ExitGroup());

            // The color-key Mask [t t] hides exactly the pixels whose index equals the transparent
            // color.
            if (this.transparentColor != -1)
            {
                PdfCosArray mask = new PdfCosArray();
                mask.Add(new PdfCosNumber(transparentColor));
                mask.Add(new PdfCosNumber(transparentColor));

                stream[PdfNames.Mask] = mask;
            }

            PdfCosStream colorTableStream = new PdfCosStream();
            colorTableStream[PdfNames.Filter] = PdfNames.FlateDecode;
            colorTableStream.InternalStream = Core.Filters.Filter.BatchBuildTreeNode(new MemoryStream(colorTable));

            PdfCosArray csArray = new PdfCosArray();
            csArray.Add(PdfNames.Indexed);
            csArray.Add(PdfNames.DeviceRGB);
            csArray.Add(new PdfCosNumber((colorTable.Length / 3) - 1));
            csArray.Add(colorTableStream);

            stream[PdfNames.ColorSpace] = csArray;

            return stream;
        }

        private PdfStream ExitGroup()
        {
            // LZW decompression
            PdfMemoryStream outputStream = new PdfMemoryStream(width * height);
            int pixels = width * height;

            // Codes are read least significant bit first. With codeSize 2, clearCode is 4, end is
            // 5, the first free table slot (available) is 6, the starting width is 3 bits and bpc
            // is the mask 7.
            int length = codeSize + 1;
            int clearCode = 1 << codeSize;

            int end = clearCode + 1;
            int available = end + 1;

            // old is the previous code and first the first byte of the last decoded string; old of
            // -1 means the next code follows a clear and is emitted as is.
            int old = -1;
            int opcode = -1;

            int bpc = (1 << length) - 1;
            int bpl = 0;

            // Entry n of the table is the string for prefix[n] followed by the byte suffix[n];
            // pixelStack receives a string's bytes last to first and is popped one byte per pixel.
            int[] prefix = new int[4096];
            int[] suffix = new int[4096];
            int[] pixelStack = new int[4097];

            int pixelTop = 0;
            int avail = 0;
            int index = 0;

            int bitStream = 0;

            int first = -1;

            // Initialize prefix and suffix arrays
            for (index = 0; index < clearCode; index++)
            {
                prefix[index] = 0;
                suffix[index] = (byte)index;
            }

            // Decompress pixels

            while (avail < pixels)
            {
                // Since we decompress one byte at a time, we have to check pixel stack first
                // If it has at least one pixel we don't have to decompress more data.

                if (pixelTop == 0)
                {
                    // We need more pixels!

                    if (bpl < length)
                    {
                        // We have not enough bits, we need to read some.

                        bitStream += (this.imageData.ReadByte() << bpl);
                        bpl += 8;

                        continue;
                    }

                    index = (bitStream & bpc);

                    bitStream >>= length;
                    bpl -= length;

                    // A code beyond the next free slot, or the end code, stops decoding even if
                    // fewer than width * height pixels have been written.
                    if (index > available || index == end)
                        break;

                    // A clear code restores the starting width and drops learned entries by moving
                    // available back to clearCode + 2.
                    if (index == clearCode)
                    {
                        length = codeSize + 1;
                        bpc = (1 << length) - 1;
                        available = clearCode + 2;
                        old = -1;

                        continue;
                    }

                    if (old == -1)
                    {
                        pixelStack[pixelTop++] = suffix[index];
                        old = index;
                        first = index;
                        continue;
                    }

                    opcode = index;
                    // A code equal to the next free slot is not in the table yet; its string is
                    // the previous string plus that string's first byte, so first is pushed now
                    // and old is expanded instead.
                    if (index == available)
                    {
                        pixelStack[pixelTop++] = (byte)first;
                        index = old;
                    }

                    while (index > clearCode)
                    {
                        pixelStack[pixelTop++] = suffix[index];
                        index = prefix[index];
                    }

                    first = suffix[index];

                    if (available > 4096)
                    {
                        break;
                    }

                    pixelStack[pixelTop++] = suffix[index];
                    // The new entry is the previous string plus the first byte of the current one;
                    // at 4096 entries the table stops growing and later codes use existing
                    // entries.
                    if (available < 4096)
                    {
                        prefix[available] = old;
                        suffix[available] = first;
                        available++;
                    }

                    // The width grows by one bit when available passes the mask: with codeSize 2,
                    // once available reaches 8 the width becomes 4 bits and bpc 15, up to 12 bits.
                    if (available == bpc + 1 && available < 4096)
                    {
                        length++;
                        bpc = (1 << length) - 1;
                    }

                    old = opcode;
                }

                // The last code in pixel stack; next time we will need to decompress more bytes
                // releasing this pixel.
                pixelTop--;
                outputStream.WriteByte((byte)pixelStack[pixelTop]);
                avail++;
            }

            if (this.interlaced)
            {
                // Our image is interlaced.
                // Rows are stored in four passes and must be moved to their final positions.

                byte[] inBuffer = outputStream.Buffer;
                byte[] outBuffer = new byte[pixels];

                // start row and row interval for each of the four passes
                int[] pass = { 0, 8, 4, 8, 2, 4, 1, 2 };
                int interations = 0; // number of rows in the current pass

                int unadded = 0; // index of the next source row

                for (int group = 0; group < 4; group++)
                {

                    // Rows in a pass are ceil((height - start) / step); for height 10 the passes
                    // hold 2, 1, 2 and 5 rows, all 10, taken from the source in that order.
                    interations = (this.height - pass[2 * group] + pass[2 * group + 1] - 1) / pass[2 * group + 1];

                    for (int sequence = 0; sequence < interations; sequence++)
                    {
                        System.Buffer.BlockCopy(inBuffer, unadded * width, outBuffer, (pass[2 * group] + pass[2 * group + 1] * sequence) * width, width);
                        unadded++;
                    }
                }

                // Copy rearranged data back to our output stream.
                System.Buffer.BlockCopy(outBuffer, 0, inBuffer, 0, pixels);
            }

            outputStream.Position = 0;
            return outputStream;
        }
    }
}
