/*
 * Holds one image frame from a GIF-style stream and turns it into a PDF image. ReadImage reads the
 * frame's position, size and flags, an optional local palette, and the concatenated compressed
 * data blocks. CreateImage then runs DecodePixels, which expands the variable-length codes into
 * one palette index per pixel and restores the row order of interlaced frames. The result is
 * wrapped in a FlateDecode stream with an Indexed RGB color space and an optional color-key mask.
 * ReadImage must succeed before CreateImage is called, since the decoder depends on the data, code
 * size and flags it stores.
 */
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Xamarin.Mac
{
    internal class GifImageDecoder
    {
        private int left;

        private int top;

        private int width;

        private int height;

        private int backgroundIndex;

        /// <summary>
        /// Starts as the palette passed to the constructor and is replaced when the frame has its
        /// own palette; CreateImage needs it to be non-null.
        /// </summary>
        private byte[] palette;

        private bool interlaced;

        private int minCodeSize;

        /// <summary>
        /// -1 means no transparent index, and no Mask entry is written.
        /// </summary>
        private int transparentIndex;

        private PdfBlockStream imageData;

        internal GifImageDecoder(int backgroundIndex, int transparentIndex, byte[] globalPalette)
        {
            this.backgroundIndex = backgroundIndex;
            this.transparentIndex = transparentIndex;
            palette = globalPalette;
            imageData = new PdfBlockStream();
        }

        internal int Width
        {
            get
            {
                return width;
            }
        }

        internal int Height
        {
            get
            {
                return height;
            }
        }

        internal bool ReadImage(Stream stream)
        {
            PathResolver reader = new PathResolver(stream);
            left = reader.JoinPlugin();
            top = reader.JoinPlugin();
            width = reader.JoinPlugin();
            height = reader.JoinPlugin();
            byte flags = (byte)reader.PrintServer();
            bool hasLocalPalette = (flags & 128) == 128;
            // + binds tighter than <<, so the size is 1 << ((flags & 7) + 1); for example, a field
            // value of 3 gives 16 entries, or 48 bytes.
            int paletteSize = 1 << (flags & 7) + 1;
            if (hasLocalPalette)
            {
                palette = new byte[3 * paletteSize];
            }

            interlaced = (flags & 64) == 64;
            if (hasLocalPalette)
            {
                if (stream.Read(palette, 0, palette.Length) != palette.Length)
                {
                    return false;
                }
            }

            // This byte sets the initial code width for DecodePixels; -1 means the stream ended.
            minCodeSize = stream.ReadByte();
            if (minCodeSize == -1)
            {
                return false;
            }

            // Blocks are length-prefixed, each at most 255 bytes. A zero length, or -1 at the end
            // of the stream, stops the loop; a short read fails the whole frame.
            int blockSize = stream.ReadByte();
            byte[] block = new byte[255];
            for (; blockSize > 0; blockSize = stream.ReadByte())
            {
                if (stream.Read(block, 0, blockSize) == blockSize)
                {
                    imageData.Write(block, 0, blockSize);
                }
                else
                {
                    return false;
                }
            }

            // Rewinds the buffer so DecodePixels reads from the first code.
            imageData.Position = 0L;
            return true;
        }

        internal PdfCosStream CreateImage(bool flag)
        {
            PdfCosStream image = new PdfCosStream();
            image[PdfNames.Filter] = PdfNames.FlateDecode;
            image[PdfNames.Subtype] = PdfNames.Image;
            image[PdfNames.Width] = new PdfCosNumber((double)Width);
            image[PdfNames.Height] = new PdfCosNumber((double)Height);
            image[PdfNames.BitsPerComponent] = new PdfCosNumber(8.0);
            image.InternalStream = Filter.BuildActivity(DecodePixels());
            PdfCosStream colorTable;
            PdfCosArray colorSpace;
            if (transparentIndex != -1)
            {
                PdfCosArray mask = new PdfCosArray();
                // A [t t] range masks exactly the pixels whose index equals the transparent index.
                mask.Add(new PdfCosNumber((double)transparentIndex));
                mask.Add(new PdfCosNumber((double)transparentIndex));
                image[PdfNames.Mask] = mask;
            }

            colorTable = new PdfCosStream();
            colorTable[PdfNames.Filter] = PdfNames.FlateDecode;
            colorTable.InternalStream = Filter.BuildActivity(new MemoryStream(palette));
            colorSpace = new PdfCosArray();
            colorSpace.Add(PdfNames.Indexed);
            colorSpace.Add(PdfNames.DeviceRGB);
            // The Indexed high value is the entry count minus one: a 48-byte palette gives 15.
            colorSpace.Add(new PdfCosNumber((double)(palette.Length / 3 - 1)));
            colorSpace.Add(colorTable);
            image[PdfNames.ColorSpace] = colorSpace;
            return image;
        }

        private PdfStream DecodePixels()
        {
            PdfMemoryStream pixels = new PdfMemoryStream(width * height);
            int pixelCount = width * height;
            // With minCodeSize 8: clear code 256, end code 257, the first free table slot 258, and
            // 9-bit codes with mask 511.
            int codeSize = minCodeSize + 1;
            int clearCode = 1 << minCodeSize;
            int endCode = clearCode + 1;
            int available = endCode + 1;
            int code = -1;
            int oldCode = -1;
            int codeMask = (1 << codeSize) - 1;
            int bits = 0;
            int[] prefix = new int[4096];
            int[] suffix = new int[4096];
            int[] pixelStack = new int[4097];
            int stackTop = 0;
            int pixelIndex = 0;
            int datum = 0;
            int first = 0;
            int inCode = -1;
            code = 0;
            // Single-value codes map to themselves; longer strings are built as prefix chains
            // above endCode.
            for (; code < clearCode; code++)
            {
                prefix[code] = 0;
                suffix[code] = (byte)code;
            }

            while (pixelIndex < pixelCount)
            {
                if (stackTop == 0)
                {
                    // Bits are collected least significant first, one byte per pass, until a whole
                    // code is available.
                    if (bits < codeSize)
                    {
                        datum += imageData.ReadByte() << bits;
                        bits += 8;
                        continue;
                    }

                    code = datum & codeMask;
                    datum >>= codeSize;
                    bits -= codeSize;
                    // A code beyond the next free slot, or the end code, stops decoding early.
                    if (code > available || code == endCode)
                    {
                        break;
                    }

                    // A clear code resets the code width and the table size, and treats the next
                    // code as the first in a new run.
                    if (code == clearCode)
                    {
                        codeSize = minCodeSize + 1;
                        codeMask = (1 << codeSize) - 1;
                        available = clearCode + 2;
                        oldCode = -1;
                        continue;
                    }

                    if (oldCode == -1)
                    {
                        pixelStack[stackTop++] = suffix[code];
                        oldCode = code;
                        first = code;
                        continue;
                    }

                    inCode = code;
                    // Handles a code that is not yet in the table: it decodes the previous code
                    // and appends that string's first value.
                    if (code == available)
                    {
                        pixelStack[stackTop++] = (byte)first;
                        code = oldCode;
                    }

                    // Walks the prefix chain, pushing values in reverse so they pop out in order.
                    while (code > clearCode)
                    {
                        pixelStack[stackTop++] = suffix[code];
                        code = prefix[code];
                    }

                    first = suffix[code];
                    // Once the table holds 4096 entries, decoding stops here, and the values
                    // already stacked are written to the output.
                    if (available >= 4096)
                    {
                        break;
                    }

                    pixelStack[stackTop++] = suffix[code];
                    // Each new entry is the previous string extended by the first value of the
                    // current one.
                    prefix[available] = oldCode;
                    suffix[available] = first;
                    available++;
                    // Widens codes by one bit when the next slot no longer fits, up to 12 bits.
                    if (available == codeMask + 1 && available < 4096)
                    {
                        codeSize++;
                        codeMask = (1 << codeSize) - 1;
                    }

                    oldCode = inCode;
                }

                // Pops one stacked value per loop pass, so each pass writes exactly one pixel.
                stackTop--;
                pixels.WriteByte((byte)pixelStack[stackTop]);
                pixelIndex++;
            }

            if (interlaced)
            {
                byte[] buffer = pixels.Buffer;
                byte[] reordered = new byte[pixelCount];
                // Holds (start row, step) pairs for the four passes: (0,8), (4,8), (2,4), (1,2).
                int[] passes = new int[] { 0, 8, 4, 8, 2, 4, 1, 2 };
                int passRows = 0;
                int sourceRow = 0;
                for (int pass = 0; pass < 4; pass++)
                {
                    // Counts the rows in the pass, rounding up. For height 10, the passes hold 2,
                    // 1, 2 and 5 rows: 0 and 8; 4; 2 and 6; then 1, 3, 5, 7 and 9.
                    passRows = (height - passes[2 * pass] + passes[2 * pass + 1] - 1) / passes[2 * pass + 1];
                    for (int row = 0; row < passRows; row++)
                    {
                        // Decoded rows arrive in pass order; each one is copied to its display
                        // row, start + step * row.
                        System.Buffer.BlockCopy(buffer, sourceRow * width, reordered, (passes[2 * pass] + passes[2 * pass + 1] * row) * width, width);
                        sourceRow++;
                    }
                }

                // Writes the reordered rows back into the stream's own buffer, so the returned
                // stream is already in display order.
                System.Buffer.BlockCopy(reordered, 0, buffer, 0, pixelCount);
            }

            pixels.Position = 0L;
            return pixels;
        }
    }
}
