/*
 * Holds one GIF frame and turns it into a PDF image stream. OpenRegistry reads the image
 * descriptor, an optional local palette, the LZW minimum code size and all data sub-blocks into an
 * in-memory stream. DisconnectFile then runs DecodePixels, which LZW-decodes that data into one
 * palette index per pixel and undoes interlacing. It wraps the result in an Indexed DeviceRGB
 * image over the frame's palette. OpenRegistry must succeed before DisconnectFile is called.
 */
using System;
using MivaFen.Core.Cos;
using MivaFen.Core;
using MivaFen.Core.Filters;

namespace MivaFen.Win
{
    internal class ImageCollection
    {
        #region Membres

        private int left;
        private int top;
        private int width;
        private int height;
        /// <summary>
        /// Packed RGB palette; starts as the array passed in and is replaced by a new array when
        /// the frame has its own local table.
        /// </summary>
        private byte[] collectionMap;
        private int blockSize;
        private bool interlaced;
        /// <summary>
        /// LZW minimum code size byte, which sets the clear and end codes in DecodePixels.
        /// </summary>
        private int initSize;
        /// <summary>
        /// Transparent palette index, or -1 for none.
        /// </summary>
        private int mask;
        /// <summary>
        /// Concatenated LZW data from all sub-blocks, without their length bytes.
        /// </summary>
        private PdfBlockStream stream;
        #endregion Membres

        #region Constructeurs

        /// <summary>
        /// The color table is kept as a reference, so frames without a local table share the
        /// decoder's global array.
        /// </summary>
        internal ImageCollection(int bitsPerPixel, int transparentIndex, byte[] colorTable)
        {
            this.blockSize = bitsPerPixel;
            this.mask = transparentIndex;
            this.collectionMap = colorTable;
            this.stream = new PdfBlockStream();
        }

        internal int ReduceGroup
        {
            get
            {
                return this.width;
            }
        }

        internal int BatchBuildDatabase
        {
            get
            {
                return this.height;
            }
        }

        /// <summary>
        /// Returns false on a short read or a missing code-size byte, leaving the frame incomplete.
        /// The caller must not use the frame after a false result.
        /// </summary>
        internal bool OpenRegistry(System.IO.Stream stream)
        {
            BookmarkFactory reader = new BookmarkFactory(stream);
                      
            this.left = reader.OrderDockingPane();
            this.top = reader.OrderDockingPane();
            this.width = reader.OrderDockingPane();
            this.height = reader.OrderDockingPane();
            byte packedByte = (byte)reader.GenerateToolbar();

            bool localPresent = (packedByte & 0x80) == 0x80;
            // The same size rule as the global table: low bits 2 give 2^3 = 8 colors, so 24 bytes.
            int localColorsCount = 1 << ((packedByte & 0x07) + 1);

            if (localPresent == true)
            {
                this.collectionMap = new byte[3 * localColorsCount];
            }
            // Bit 6 marks interlaced row order, which DecodePixels undoes after decoding.
            this.interlaced = (packedByte & 0x40) == 0x40;

            if (localPresent == true)
            {
                int bytes = stream.Read(this.collectionMap, 0, this.collectionMap.Length);
                if (bytes != this.collectionMap.Length)
                    return false;
            }

            // At the end of the stream, ReadByte gives -1 here, so the frame is rejected.
            this.initSize = stream.ReadByte();
            if (this.initSize == -1)
                return false;
            int length = stream.ReadByte();
            // Sub-block lengths come from a single byte, so 255 bytes always hold one block. A
            // length of 0 ends the loop, and so does -1 at the end of the stream.
            byte[] data = new byte[255];
                       
            while (length > 0)
            {
                if (stream.Read(data, 0, length) == length)
                {
                    this.stream.Write(data, 0, length);
                }
                else
                {
                    return false;
                }
                length = stream.ReadByte();
            }

            // force read to start at the beginning of the buffer.
            this.stream.Position = 0;

            return true;
        }

        /// <summary>
        /// Pixels are one byte each, so BitsPerComponent is always 8 whatever the palette size.
        /// </summary>
        internal MivaFen.Core.Cos.PdfCosStream DisconnectFile(bool temporaryFiles)
        {            
            MivaFen.Core.Cos.PdfCosStream cosImage = new MivaFen.Core.Cos.PdfCosStream();
            cosImage[MivaFen.Core.PdfNames.Filter] = MivaFen.Core.PdfNames.FlateDecode;
            cosImage[MivaFen.Core.PdfNames.Subtype] = MivaFen.Core.PdfNames.Image;            
            cosImage[MivaFen.Core.PdfNames.Width] = new MivaFen.Core.Cos.PdfCosNumber(this.ReduceGroup);
            cosImage[MivaFen.Core.PdfNames.Height] = new MivaFen.Core.Cos.PdfCosNumber(this.BatchBuildDatabase);
            cosImage[MivaFen.Core.PdfNames.BitsPerComponent] = new MivaFen.Core.Cos.PdfCosNumber(8);
            cosImage.InternalStream = MivaFen.Core.Filters.Filter.FindComponent(this.DecodePixels());
            MivaFen.Core.Cos.PdfCosArray decodeArray;

            // A two-value array with the same index on both sides is a color-key mask that hides
            // exactly that palette entry.
            if (this.mask != -1)
            {
                decodeArray = new MivaFen.Core.Cos.PdfCosArray();
                decodeArray.Add(new MivaFen.Core.Cos.PdfCosNumber(this.mask));
                decodeArray.Add(new MivaFen.Core.Cos.PdfCosNumber(this.mask));
                cosImage[MivaFen.Core.PdfNames.Mask] = decodeArray;
            }
            
            MivaFen.Core.Cos.PdfCosStream ctstream = new MivaFen.Core.Cos.PdfCosStream();
            ctstream[PdfNames.Filter] = PdfNames.FlateDecode;
            // The palette is stored as its own stream, with its own FlateDecode filter, as the
            // lookup table of the color space.
            ctstream.InternalStream = Filter.FindComponent(new System.IO.MemoryStream(this.collectionMap));

            MivaFen.Core.Cos.PdfCosArray csarray = new MivaFen.Core.Cos.PdfCosArray();
            csarray.Add(MivaFen.Core.PdfNames.Indexed);
            csarray.Add(MivaFen.Core.PdfNames.DeviceRGB);
            // The highest valid index, so a 768-byte palette gives 255.
            csarray.Add(new MivaFen.Core.Cos.PdfCosNumber((this.collectionMap.Length / 3) - 1));
            csarray.Add(ctstream);
            cosImage[MivaFen.Core.PdfNames.ColorSpace] = csarray;

            return cosImage;
        }

        /// <summary>
        /// Variable-width LZW decoder. Codes are read least significant bit first. Each code is
        /// expanded by walking its prefix chain and pushing suffixes onto pixelStack, which is then
        /// popped to emit pixels in the correct order. Output stops at width*height pixels, at the
        /// end code, or at an out-of-range code.
        /// </summary>
        private MivaFen.Core.PdfStream DecodePixels()
        {
        
            MivaFen.Core.PdfMemoryStream memory = new PdfMemoryStream(this.width * this.height);
  
            int count = this.width * this.height;

            // With initSize 8, the clear code is 256, the end code 257, the first new code 258,
            // and codes start 9 bits wide with a mask of 511.
            int codeSize = this.initSize + 1;

            int clearCode = 1 << this.initSize;

            int eoiCode = clearCode + 1;

            int availableCode = eoiCode + 1;

            int code;
            int oldCode = -1;

            int codeMask = (1 << codeSize) - 1;

            int bits = 0;

            // Code tables are capped at 4096 entries, the 12-bit limit. The stack has one extra
            // slot so that a full-length chain plus one more value still fits.
            int[] prefix = new int[4096];
            int[] suffix = new int[4096];

            int[] pixelStack = new int[4097];
            int pixelStackPointer = 0;

            int xpos = 0;
            int pass = 0;
            int first = 0;
            int c;
            int inCode = -1;
            int data = 0;


            // Codes below the clear code stand for themselves, each one a single pixel value.
            for (code = 0; code < clearCode; code++)
            {
                prefix[code] = 0;
                suffix[code] = (byte)code;
            }

            while (xpos < count)
            {
                if (pixelStackPointer == 0)
                {
                    // Pulls whole bytes into data until it holds enough bits for one code.
                    if (bits < codeSize)
                    {
                        data += this.stream.ReadByte() << bits;
                        bits += 8;
                        continue;
                    }

                    code = data & codeMask;
                    data >>= codeSize;
                    bits -= codeSize;

                    // A code beyond the next free slot cannot be decoded, so it ends decoding just
                    // as the end code does.
                    if (code > availableCode || code == eoiCode)
                    {
                        break;
                    }

                    // The clear code restores the starting width and empties the table back to the
                    // root codes.
                    if (code == clearCode)
                    {
                        codeSize = this.initSize + 1;
                        codeMask = (1 << codeSize) - 1;
                        availableCode = clearCode + 2;
                        oldCode = -1;
                        continue;
                    }

                    // The first code after a clear is always a root code; it is emitted as is and
                    // has no table entry to add.
                    if (oldCode == -1)
                    {
                        pixelStack[pixelStackPointer++] = suffix[code];
                        oldCode = code;
                        first = code;
                        continue;
                    }

                    inCode = code;
                    // A code equal to the next free slot is not in the table yet. Its string is
                    // the previous string plus that string's first value, so first is pushed and
                    // oldCode is expanded.
                    if (code == availableCode)
                    {
                        pixelStack[pixelStackPointer++] = (byte)first;
                        code = oldCode;
                    }
                    // Walks back through the prefixes, pushing each suffix, until it reaches a
                    // root code.
                    while (code > clearCode)
                    {
                        pixelStack[pixelStackPointer++] = suffix[code];
                        code = prefix[code];
                    }

                    first = suffix[code];

                    if (availableCode > 4096)
                    {
                        break;
                    }

                    pixelStack[pixelStackPointer++] = suffix[code];
                    // Adds the previous string plus the first value of this one. Once 4096 codes
                    // exist, no more are added until a clear code comes.
                    if (availableCode < 4096)
                    {
                        prefix[availableCode] = oldCode;
                        suffix[availableCode] = first;
                        availableCode++;
                    }
                    // Widens codes by one bit when the next slot reaches the current limit; for
                    // example, code 512 moves 9-bit codes to 10 bits. Codes never grow past 12
                    // bits.
                    if ((availableCode == codeMask + 1) && (availableCode < 4096))
                    {
                        codeSize++;
                        codeMask = (1 << codeSize) - 1;
                    }

                    oldCode = inCode;
                }

                // One stacked value is emitted per loop pass; new codes are read only when the
                // stack is empty.
                pixelStackPointer--;
                memory.WriteByte((byte)pixelStack[pixelStackPointer]);
                xpos++;
            }


            // Interlaced frames store rows in four passes, and this moves each row back to its
            // place.
            if (interlaced == true)
            {
                byte[] data2 = memory.Buffer;
                byte[] temp = new byte[count];

                // Start-row and step pairs for the four passes: rows 0,8,16… then 4,12… then 2,6…
                // then 1,3,5….
                int[] cycle = new int[] { 0, 8, 4, 8, 2, 4, 1, 2 };

                int rows = 0;
                int offset = 0;
                for (int i = 0; i < 4; i++)
                {
                    // Row count of a pass, rounded up. For height 10: pass 1 has rows 0 and 8,
                    // pass 2 has row 4, pass 3 has rows 2 and 6, and pass 4 has rows 1,3,5,7,9,
                    // which makes 10 rows in all.
                    rows = (this.height - cycle[2 * i] + cycle[2 * i + 1] - 1) / cycle[2 * i + 1];

                    for (int j = 0; j < rows; j++)
                    {
                        Buffer.BlockCopy(data2, offset * this.width, temp, (cycle[2 * i] + cycle[2 * i + 1] * j) * this.width, this.width);
                        offset++;
                    }
                }

                // The reordered rows are copied back into the stream's own buffer, so the returned
                // stream carries them.
                Buffer.BlockCopy(temp, 0, data2, 0, count);
            }

            // Rewound so that the caller reads from the first pixel.
            memory.Position = 0;
            return memory;
        }
        #endregion Methodes
    }
}
