/*
 * Renders a 1-bit image as opaque gray through the DiskProvider weight table. For each output
 * pixel, CheckForm computes a source window and starting weight offsets. ClearEmulator then copies
 * that window's bits into a scratch buffer with edge replication. CheckForm sums the resulting 0
 * or 255 values, weighted by products of table entries, and divides by the total weight.
 */
using System;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class PathCollection : NetworkCollection
    {
        private Int32 mask;
        private Int32 pixelsPerByte;
        private Int32 bytesPerRow;
        private Byte[] buffer;

        internal PathCollection(PdfVisualImage image, MethodSettings previousMapper, DiskProvider filter, Byte[] palette, Byte alpha) 
            : base(image, previousMapper, filter, palette, alpha)
        {
            format = 1;
            this.pixelsPerByte = 8;
            this.mask = 1;
            this.bytesPerRow = (messageEnabled + 7) >> 3;
            // Scratch window reused for every pixel; the w * h window of a single pixel must fit
            // in 65536 bytes.
            this.buffer = new Byte [65536];
        }

        // Nop.
        internal override Int32 ShowReference(Int32 x, Int32 y)
        {
            return 0;
        }

        /// <summary>
        /// Copies bits for a w by h window, one byte per pixel, clamping rows to the image. Columns
        /// left of the image repeat the row's first bit (shift 7), and columns right of it repeat
        /// the last value read. gray carries over between rows, so a window lying entirely right of
        /// the image repeats the previous row's last value.
        /// </summary>
        internal override void ClearEmulator(Int32 startingX, Int32 startingY, Int32 w, Int32 h, Byte[] pixels)
        {
            Int32 x, y, startOffset, xStartOffset, yStartOffset, xIndex, xSubIndex, shiftPos, xEnd;
            Byte gray = 0;

            for (y = 0; y < h; ++y)
            {
                yStartOffset = startingY + y;
                if (yStartOffset < 0)
                    yStartOffset = 0;
                else if (yStartOffset >= this.sessionCollection)
                    yStartOffset = this.sessionCollection - 1;
                startOffset = yStartOffset * this.bytesPerRow;

                x = 0;
                xStartOffset = startingX + x;
                if (xStartOffset < 0)
                {
                    xStartOffset = 0;
                    xIndex = startOffset;
                    shiftPos = 7;
                    gray = (Byte)(this.fontHeader[xIndex] >> shiftPos);
                    pixels[y * w + x] = gray;
                    ++x;
                    while (startingX + x < 0)
                        pixels[y * w + x++] = gray;
                }
                // xEnd stops at the image's right edge: min(w, width - startingX).
                for (xEnd = System.Math.Min(w, messageEnabled - startingX); x < xEnd; ++x)
                {
                    xStartOffset = startingX + x;
                    xIndex = yStartOffset * this.bytesPerRow + xStartOffset / this.pixelsPerByte;
                    xSubIndex = xStartOffset % this.pixelsPerByte;
                    shiftPos = 7 - xSubIndex;
                    gray = (Byte)((this.fontHeader[xIndex] >> shiftPos) & this.mask);
                    pixels[y * w + x] = gray;
                }
                for (; x < w; ++x)
                    pixels[y * w + x] = gray;
            }
        }

        internal override void CheckForm(Int32[] pixels, Int32 offset, Int32 x, Int32 y, Int32 count)
        {
            nextHandler.CleanAspect(x + nextData, y + rootData, count);

            Int32 accumulator = 0x2000;

            // Weight table geometry: scale = diameter * 256 is the table span, and varisizeX2 and
            // varisizeY2 move the sample start back by half the scaled footprint.
            Int32 diameter   = (Int32)queryID.AttachNetwork;
            Int32 scale      = diameter << 8;
            Int32 varisizeX2 = ((diameter * firstReason) >> 1);
            Int32 varisizeY2 = ((diameter * optionsCache) >> 1);
            Int16[] idx = queryID.SelectPage;

            do
            {
                // x and y are overwritten with the provider's sub-pixel position for this pixel;
                // their incoming values reach only CleanAspect.
                nextHandler.BuildLine(ref x, ref y);
                x += captionMap - varisizeX2;
                y += dataMap - varisizeY2;
                accumulator = 0x2000;
                Int32 yw = y >> 8;
                Int32 yi = ((0xff - (y & 0xff)) * parentId) >> 8;
                Int32 totalWeight = 0;
                Int32 xw = x >> 8;
                // xi is the starting offset into the weight table for the first source column, and
                // previousWindow is the table step per column; parentId plays the same role for
                // rows.
                Int32 xi = ((0xff - (x & 0xff)) * previousWindow) >> 8;

                // w and h equal ceil((scale - xi) / previousWindow) and the row analogue, exactly
                // the number of iterations the loops below run, so the copied window matches the
                // taps read. Example: scale 1024, xi 100 and step 256 give w = 4, for offsets 100,
                // 356, 612 and 868.
                Int32 w = (scale - xi + previousWindow - 1) / previousWindow;
                Int32 h = (scale - yi + parentId - 1) / parentId;
                // The window starts at row height - yw - h, so it covers the h rows ending at
                // height - yw - 1.
                Int32 baseY = sessionCollection - yw - h;

                ClearEmulator(xw, baseY, w, h, this.buffer);

                Int32 row = 0;
                do
                {
                    Int32 iwp = idx[yi];
                    Int32 xiw = xi;
                    Int32 column = 0;
                    do
                    {
                        Int32 value = 255 * this.buffer[row * w + column];
                        // Product of the row and column weights, with 0x2000 added before the
                        // right shift by sessionHandle.
                        Int32 weight = (iwp * idx[xiw] + 0x2000) >> sessionHandle;

                        accumulator += value * weight;
                        totalWeight += weight;

                        xiw += previousWindow;
                        column++;
                    }
                    while (xiw < scale);

                    yi += parentId;
                    row++;
                }
                while (yi < scale);

                // Dividing by the summed weight normalises the result, which is then clamped to
                // 0..255 and written as opaque gray, -16777216 being 0xFF000000.
                accumulator /= totalWeight;
                if (accumulator < 0)
                    accumulator = 0;
                else if (accumulator > 0xff)
                    accumulator = 0xff;

                pixels[offset] = -16777216 + (accumulator << 16) + (accumulator << 8) + accumulator;
                ++offset;

                nextHandler = MethodSettings.ExtractDisk(nextHandler);
                --count;
            }
            while (count > 0);
        }
    }
}
