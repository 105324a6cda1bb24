/*
 * Reads one image block laid out as in GIF (four position and size values, a flags byte, an
 * optional color table, an LZW code size and length-prefixed data sub-blocks) and turns it into a
 * PDF indexed-color image stream. ResolveReference must run first and succeed. It fills the size
 * fields, the palette and pixelCache, then rewinds pixelCache so decoding starts at its first
 * byte. AttachConfig then builds the image dictionary, calling DetachMenuItem to LZW-decode
 * pixelCache into one palette index per pixel and to undo interlacing. The constructor's palette
 * is kept only when the block carries no color table of its own.
 */
using System;
using MivaFen;
using MivaFen.Core;
using System.IO;
using MivaFen.Core.Cos;
using MivaFen.Core.Filters;

namespace MivaFen.Xamarin.iOS
{
    class ActionDictionary
    {
        private int left;
        private int top;
        /// <summary>
        /// Third value read by ResolveReference; it is used as the row length in pixels and is
        /// written as the PDF Width.
        /// </summary>
        private int bitmapHeight;
        /// <summary>
        /// Fourth value read by ResolveReference; it is used as the row count and is written as the
        /// PDF Height.
        /// </summary>
        private int bitmapWidth;
        private int graphicControl;
        private byte[] paletteData;
        private bool isInterlaced;
        private int codeSize;
        /// <summary>
        /// A value of -1 means no color key mask is added to the image.
        /// </summary>
        private int transparentIndex;
        /// <summary>
        /// Holds the data sub-block payloads joined end to end, without their length bytes.
        /// </summary>
        private PdfBlockStream pixelCache;

        internal ActionDictionary(int graphicControl, int transparentIndex, byte[] paletteData)
        {
            this.graphicControl = graphicControl;
            this.transparentIndex = transparentIndex;
            this.paletteData = paletteData;
            this.pixelCache = new PdfBlockStream();
        }

        internal int FreeDisk
        {
            get
            {
                return this.bitmapHeight;
            }
        }
        
        internal int BatchBuildMethod
        {
            get
            {
                return this.bitmapWidth;
            }
        }

        internal bool ResolveReference(Stream stream)
        {
            DiskTree reader = new DiskTree(stream);
            this.left = reader.NavigateTemplate();
            this.top = reader.NavigateTemplate();
            this.bitmapHeight = reader.NavigateTemplate();
            this.bitmapWidth = reader.NavigateTemplate();
            // Rejects negative sizes and any pixel count above int.MaxValue. The product is
            // computed in long so it cannot overflow itself, and DetachMenuItem allocates that
            // many bytes.
            if (this.bitmapHeight < 0 || this.bitmapWidth < 0 || (long)this.bitmapHeight * this.bitmapWidth > int.MaxValue)
                return false;

            byte type = (byte)reader.ShowQueue();
            bool isIndexedImage = (type & 128) == 128;
            // The low three bits give the table size as a power of two: 7 gives 1 << 8 = 256
            // colors, so a 768-byte RGB palette.
            int colorCount = 1 << ((type & 7) + 1);
            if (isIndexedImage)
            {
                this.paletteData = new byte[3 * colorCount];
            }
            this.isInterlaced = (type & 64) == 64;

            if (isIndexedImage)
            {
                if (stream.Read(this.paletteData, 0, this.paletteData.Length) != this.paletteData.Length)
                    return false;
            }

            // Code sizes above 11 are refused because the decoder's tables stop at 4096 codes and
            // the first code width is one bit more than this value.
            this.codeSize = stream.ReadByte();
            if (this.codeSize == -1 || this.codeSize > 11)
                return false;
            int blockSize = stream.ReadByte();
            byte[] buffer = new byte[255];
            // Each sub-block is a length byte followed by that many bytes. A zero length, or -1 at
            // the end of the stream, ends the loop, and a short read fails the whole parse.
            while (blockSize > 0)
            {
                if (stream.Read(buffer, 0, blockSize) == blockSize)
                {
                    this.pixelCache.Write(buffer, 0, blockSize);                    
                }
                else
                {
                    return false;
                }
                blockSize = stream.ReadByte();
            }
            this.pixelCache.Position = 0;
            return true;
        }

        /// <summary>
        /// Width and Height come from the two properties, and BitsPerComponent 8 means one palette
        /// index per byte. When present, the Mask entry is a color key range [i i], so pixels with
        /// that index are left unpainted.
        /// </summary>
        internal PdfCosStream AttachConfig(bool useMask)
        {
            PdfCosStream colorSpace;
            PdfCosArray colorSpecification;
            PdfCosStream imageStream = new PdfCosStream();
            imageStream[PdfNames.Filter] = PdfNames.FlateDecode;
            imageStream[PdfNames.Subtype] = PdfNames.Image;
            imageStream[PdfNames.Width] = new PdfCosNumber(this.FreeDisk);
            imageStream[PdfNames.Height] = new PdfCosNumber(this.BatchBuildMethod);
            imageStream[PdfNames.BitsPerComponent] = new PdfCosNumber(8);
            imageStream.InternalStream = Filter.RegisterAssembly(this.DetachMenuItem());

            if (this.transparentIndex != -1)
            {
                PdfCosArray mask = new PdfCosArray();
                mask.Add(new PdfCosNumber(this.transparentIndex));
                mask.Add(new PdfCosNumber(this.transparentIndex));
                imageStream[PdfNames.Mask] = mask;
            }

            colorSpace = new PdfCosStream();
            colorSpace[PdfNames.Filter] = PdfNames.FlateDecode;
            colorSpace.InternalStream = Filter.RegisterAssembly(new MemoryStream(this.paletteData));
            colorSpecification = new PdfCosArray();
            colorSpecification.Add(PdfNames.Indexed);
            colorSpecification.Add(PdfNames.DeviceRGB);
            // The Indexed high value is the last palette index: a 768-byte palette gives 768 / 3 -
            // 1 = 255.
            colorSpecification.Add(new PdfCosNumber((this.paletteData.Length / 3) - 1));
            colorSpecification.Add(colorSpace);
            imageStream[PdfNames.ColorSpace] = colorSpecification;
            return imageStream;
        }

        /// <summary>
        /// Variable-width LZW decode, least significant bit first: bits collects input bytes, and
        /// each code is cut off with mask. A code's string is pushed onto pixelstack in reverse by
        /// following prefix links back to a root, then popped one pixel per loop pass. With
        /// codeSize 8, clear is 256, the end code 257, the first free code 258, and codes start 9
        /// bits wide.
        /// </summary>
        private PdfStream DetachMenuItem()
        {
            PdfMemoryStream imageData = new PdfMemoryStream(this.bitmapHeight * this.bitmapWidth);
            int datasize = this.bitmapHeight * this.bitmapWidth;
            int csize = this.codeSize + 1;
            int clear = 1 << this.codeSize;
            int eoi = clear + 1;
            int available = eoi + 1;
            int old_code = -1;
            int code = -1;
            int mask = (1 << csize) - 1;
            int stackindex = 0;
            int bits = 0;
            int first = 0;
            int[] prefix = new int[4096];
            int[] suffix = new int[4096];
            int[] pixelstack = new int[4096 + 1];
            int i = 0;
            int ipos = 0;
            int newcode = -1;
            // Initialize prefix
            code = 0;
            // Codes below clear are single-pixel roots whose suffix is the code itself.
            while (code < clear)
            {
                prefix[code] = 0;
                suffix[code] = (byte)code;
                code++;
            }
            while (ipos < datasize)
            {
                // New input is read only once the stack of pending pixels is empty; otherwise the
                // pass just pops the next pixel.
                if (stackindex == 0)
                {
                    if (i < csize)
                    {
                        bits = bits + (this.pixelCache.ReadByte() << i);
                        i = i + 8;
                        continue;
                    }
                    else
                    {
                        code = bits & mask;
                        bits = bits >> csize;
                        i = i - csize;
                        // A code past the next free slot, or the end code, stops decoding; the
                        // padding loop below fills the rest with index 0.
                        if (code > available || code == eoi)
                            break;
                        // A clear code resets the width and the free slot and forgets the previous
                        // code, so the next code is emitted as a root.
                        if (code == clear)
                        {
                            csize = this.codeSize + 1;
                            mask = (1 << csize) - 1;
                            available = clear + 2;
                            old_code = -1;
                            continue;
                        }
                        if (old_code == -1)
                        {
                            pixelstack[stackindex++] = (int)suffix[code];
                            old_code = code;
                            first = code;
                            continue;
                        }
                        newcode = code;
                        // A code equal to the next free slot is not in the table yet. Its string
                        // is the previous code's string followed by that string's first pixel, and
                        // that pixel is pushed first because the stack is reversed.
                        if (code == available)
                        {
                            pixelstack[stackindex++] = (byte)first;
                            code = old_code;
                        }
                        while (code > clear)
                        {
                            pixelstack[stackindex++] = (int)suffix[code];
                            code = prefix[code];
                        }
                        first = suffix[code];
                        pixelstack[stackindex++] = (int)suffix[code];
                        // New entries stop at 4096. When the free slot reaches mask + 1, for
                        // example 512 with 9-bit codes, the width grows to 10 bits and the mask to
                        // 1023.
                        if (available < 4096)
                        {
                            prefix[available] = old_code;
                            suffix[available] = first;
                            available++;
                            if ((available == (mask + 1)) && (available < 4096))
                            {
                                csize++;
                                mask = (1 << (csize)) - 1;
                            }
                        }
                        old_code = newcode;
                    }
                }
                stackindex--;
                imageData.WriteByte((byte)pixelstack[stackindex]);
                ipos++;
            }
            // Pads short or truncated data so the buffer always holds bitmapHeight * bitmapWidth
            // bytes.
            while (ipos < datasize)
            {
                imageData.WriteByte(0);
                ipos++;
            }
            // Rows arrive in four passes starting at rows 0, 4, 2 and 1 with steps 8, 8, 4 and 2.
            // Each pass's row count is a ceiling division, so 10 rows split into 2, 1, 2 and 5.
            // Each decoded row of bitmapHeight bytes is copied to its final position.
            if (this.isInterlaced)
            {
                byte[] source = imageData.Buffer;
                byte[] interlaced = new byte[datasize];
                int[] offset = new int[8] { 0, 8, 4, 8, 2, 4, 1, 2 };
                int counter = 0;
                int rows = 0;
                for (int index1 = 0; index1 < 4; index1++)
                {
                    rows = (this.bitmapWidth - offset[2 * index1] + offset[(2 * index1) + 1] - 1) / offset[(2 * index1) + 1];
                    for (ipos = 0; ipos < rows; ipos++)
                    {
                        System.Buffer.BlockCopy(source, (counter * this.bitmapHeight), interlaced, (offset[2 * index1] + (offset[(2 * index1) + 1] * ipos)) * this.bitmapHeight, this.bitmapHeight);
                        counter++;
                    }
                }
                // The reordered rows are written back into the array that imageData.Buffer returns
                // before the stream is rewound and handed back.
                System.Buffer.BlockCopy(interlaced, 0, source, 0, datasize);
            }
            imageData.Position = 0;
            return imageData;
        }
    }
}
