/*
 * Reads one GIF image descriptor with its optional local colour table and LZW data sub-blocks,
 * then turns it into a PDF indexed-colour image stream. CloneTextFile must run first: it sets
 * size, palette and interlace flag, and buffers the raw LZW bytes in imageData. ReplaceGroup then
 * calls DecodeImageData, which expands the codes into one palette index per pixel, reorders
 * interlaced rows, and returns them for compression. The colour table and an optional colour-key
 * mask come from the palette and transparent index given to the constructor.
 */
using System;
using System.IO;

using MivaFen.Core;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Mono
{
    internal class XmlFileQueue
    {
        private int left;
        private int top;
        private int width;
        private int height;
        private int backgroundIndex;
        /// <summary>
        /// Starts as the global table and is replaced when the descriptor has a local one; three
        /// bytes per colour.
        /// </summary>
        private byte[] palette;
        private bool interlaced;

        private int lzwMinimumCodeSize;
        /// <summary>
        /// -1 means no transparent colour, so no mask is written.
        /// </summary>
        private int transparentIndex;
        /// <summary>
        /// Concatenated LZW bytes with sub-block length bytes removed.
        /// </summary>
        private PdfBlockStream imageData;

        internal XmlFileQueue(int backgroundIndex, int transparentIndex, byte[] globalPalette)
        {
            this.backgroundIndex = backgroundIndex;
            this.transparentIndex = transparentIndex;
            this.palette = globalPalette;
            this.imageData = new PdfBlockStream();
        }

        internal int UncheckNode
        {
            get
            {
                return this.width;
            }
        }

        internal int DeleteNode
        {
            get
            {
                return this.height;
            }
        }

        #region internal methods

        // reads the image descriptor, the local color table and the LZW data blocks
        internal bool CloneTextFile(Stream stream)
        {
            RegistryScope reader = new RegistryScope(stream);

            this.left = reader.DeployDatabase();
            this.top = reader.DeployDatabase();
            this.width = reader.DeployDatabase();
            this.height = reader.DeployDatabase();

            // Bit 128 flags a local colour table, bit 64 interlacing, and the low three bits give
            // its size: e.g. 5 gives 2^6 = 64 colours, 192 bytes.
            byte packedFields = (byte)reader.DisconnectFile();

            bool hasLocalColorTable = (packedFields & 128) == 128;
            int colorCount = 1 << ((packedFields & 7) + 1);

            if (hasLocalColorTable)
            {
                this.palette = new byte[3 * colorCount];
            }

            this.interlaced = (packedFields & 64) == 64;

            if (hasLocalColorTable)
            {
                if (stream.Read(this.palette, 0, this.palette.Length) != this.palette.Length)
                {
                    return false;
                }
            }

            // -1 means the stream ended before the code size byte.
            this.lzwMinimumCodeSize = stream.ReadByte();

            if (this.lzwMinimumCodeSize == -1)
            {
                return false;
            }

            // Data arrives as sub-blocks, each a length byte (at most 255, hence the buffer size)
            // followed by that many bytes; a zero length, or -1 at end of stream, ends the loop.
            int blockSize = stream.ReadByte();
            byte[] block = new byte[255];

            while (blockSize > 0)
            {
                if (stream.Read(block, 0, blockSize) != blockSize)
                {
                    return false;
                }

                this.imageData.Write(block, 0, blockSize);

                blockSize = stream.ReadByte();
            }

            // Rewound so DecodeImageData reads the codes from the first byte.
            this.imageData.Position = 0;

            return true;
        }

        /// <summary>
        /// Eight bits per component, one palette index per pixel, with an indexed RGB colour space
        /// built from the current palette, which must not be null.
        /// </summary>
        internal PdfCosStream ReplaceGroup(bool hasTransparentIndex)
        {
            PdfCosStream result = new PdfCosStream();

            result[PdfNames.Filter] = PdfNames.FlateDecode;
            result[PdfNames.Subtype] = PdfNames.Image;
            result[PdfNames.Width] = new PdfCosNumber(UncheckNode);
            result[PdfNames.Height] = new PdfCosNumber(DeleteNode);
            result[PdfNames.BitsPerComponent] = new PdfCosNumber(8d);

            result.InternalStream = Filter.UncheckNode(DecodeImageData());

            // A colour-key range from the index to itself masks exactly the transparent palette
            // entry.
            if (this.transparentIndex != -1)
            {
                PdfCosArray maskArray = new PdfCosArray();
                maskArray.Add(new PdfCosNumber(this.transparentIndex));
                maskArray.Add(new PdfCosNumber(this.transparentIndex));

                result[PdfNames.Mask] = maskArray;
            }

            // create color table


            PdfCosStream lookup = new PdfCosStream();
            lookup[PdfNames.Filter] = PdfNames.FlateDecode;

            lookup.InternalStream = Filter.UncheckNode(new MemoryStream(palette));

            PdfCosArray indexedColourSpaceArray = new PdfCosArray();
            indexedColourSpaceArray.Add(PdfNames.Indexed);
            indexedColourSpaceArray.Add(PdfNames.DeviceRGB);
            // Highest index is colours minus one, e.g. 256 colours give 255.
            indexedColourSpaceArray.Add(new PdfCosNumber((palette.Length / 3) - 1));
            indexedColourSpaceArray.Add(lookup);

            result[PdfNames.ColorSpace] = indexedColourSpaceArray;

            return result;
        }

        /// <summary>
        /// Decodes exactly width * height indexes, or fewer if an end or invalid code arrives
        /// first.
        /// </summary>
        private PdfStream DecodeImageData()
        {
            PdfMemoryStream memoryStream = new PdfMemoryStream(this.DeleteNode * this.UncheckNode);

            int gifSize = this.DeleteNode * this.UncheckNode;

            // read GIF

            int InitCodeSize = this.lzwMinimumCodeSize + 1;
            // Example with minimum size 2: clear code 4, end code 5, first table slot 6, starting
            // code width 3.
            int ClearCode = 1 << this.lzwMinimumCodeSize;
            int EOFCode = ClearCode + 1;
            int FirstFreeCode = EOFCode + 1;

            // LZW decoding
            int phase = -1;
            int row = -1;
            // Mask for extracting a code of the current width, e.g. 7 for 3 bits.
            int nextCode = (1 << InitCodeSize) - 1;
            int bufferSize = 0;
            // prefix and suffix hold each table entry as a previous code plus its last pixel, up
            // to the 12-bit limit of 4096 entries.
            int[] prefix = new int[4096];
            int[] suffix = new int[4096];
            int[] pixelStack = new int[4096 + 1];
            int index = 0;
            int pixelsWritten = 0;
            int bits = 0;
            byte firstPixel = 0;
            int code = 0;
            int origCode = -1;

            // Codes below the clear code stand for themselves as single pixels.
            for (code = 0; code < ClearCode; code++)
            {
                prefix[code] = 0;
                suffix[code] = (byte)code;
            }

            while (pixelsWritten < gifSize)
            {
                // index counts pixels still on the stack; a new code is decoded only once it is
                // empty.
                if (index == 0)
                {
                    if (bufferSize < InitCodeSize)
                    {
                        // Bytes are appended above the bits already held, so codes are taken
                        // least-significant bit first.
                        bits += this.imageData.ReadByte() << bufferSize;
                        bufferSize += 8;

                        continue;
                    }

                    else
                    {
                        code = bits & nextCode;
                        bits >>= InitCodeSize;
                        bufferSize -= InitCodeSize;

                        // A code beyond the next free slot cannot be valid, so decoding stops like
                        // on the end code.
                        if (code > FirstFreeCode || code == EOFCode)
                        {
                            break;
                        }

                        // A clear code resets the code width and table size; the next code is then
                        // treated as the first.
                        if (code == ClearCode)
                        {
                            InitCodeSize = this.lzwMinimumCodeSize + 1;
                            nextCode = (1 << InitCodeSize) - 1;
                            FirstFreeCode = ClearCode + 2;
                            phase = -1;
                            continue;
                        }
                        // The first code after a reset is output directly and becomes the previous
                        // code.
                        if (phase == -1)
                        {
                            pixelStack[index++] = suffix[code];
                            phase = code;
                            firstPixel = (byte)code;
                            continue;
                        }
                        origCode = code;

                        // A code equal to the next free slot is not yet defined; its string is the
                        // previous string plus that string's first pixel.
                        if (code == FirstFreeCode)
                        {
                            pixelStack[index++] = (byte)firstPixel;
                            code = phase;
                        }
                        // Expands the code back to front through the prefix chain, so pixels are
                        // pushed last first.
                        while (code > ClearCode)
                        {
                            pixelStack[index++] = suffix[code];
                            code = prefix[code];
                        }
                        firstPixel = (byte)suffix[code];

                        pixelStack[index++] = suffix[code];
                        // Adds previous string plus first pixel as a new entry; once the table is
                        // full, entries are no longer added.
                        if (FirstFreeCode < 4096)
                        {
                            prefix[FirstFreeCode] = phase;
                            suffix[FirstFreeCode] = firstPixel;
                            FirstFreeCode++;
                        }

                        /* Check for overflow of code_mask. */
                        if (FirstFreeCode == nextCode + 1 && FirstFreeCode < 4096)
                        {
                            // Code width grows when the next slot exceeds the current mask, and
                            // never beyond 12 bits.
                            InitCodeSize++;
                            nextCode = (1 << InitCodeSize) - 1;
                        }
                        phase = origCode;
                    }
                }

                // Pops one pixel per loop pass, which restores the left-to-right order.
                index--;

                memoryStream.WriteByte((byte)pixelStack[index]);
            }

            // Interlaced images store rows in four passes; they are copied back to their display
            // positions.
            if (this.interlaced) // if its interlaced
            {
                byte[] tempBuffer = memoryStream.Buffer; // need to do the interlacing

                byte[] temp = new byte[gifSize];

                // Start row and step for each pass: (0, 8), (4, 8), (2, 4), (1, 2).
                int[] istart = { 0, 8, 4, 8, 2, 4, 1, 2 };
                int rowStart;
                int numberOfRows = 0;

                rowStart = 0;
                for (int pass = 0; pass < 4; pass++)
                {
                    // Rows in this pass, rounded up; e.g. height 10 gives 2, 1, 2 and 5 rows.
                    numberOfRows = (this.height - istart[2 * pass] + istart[2 * pass + 1] - 1) / istart[2 * pass + 1];

                    for (row = 0; row < numberOfRows; row++)
                    {
                        Buffer.BlockCopy(tempBuffer, rowStart * this.UncheckNode, temp,
                            (istart[2 * pass] + istart[2 * pass + 1] * row) * this.UncheckNode,
                            this.UncheckNode);

                        rowStart++;
                    }
                }

                // The reordered rows overwrite the decoded buffer in place.
                Buffer.BlockCopy(temp, 0, tempBuffer, 0, gifSize);
            }

            // reset position to zero. Make ready for reading.
            memoryStream.Position = 0;

            return memoryStream;
        }


        #endregion
    }
}
