/*
 * Reads a one-bit-per-pixel image packed most-significant bit first and filters it into gray ARGB
 * pixels. IncreaseReference copies a block of bits, with edges clamped, into a byte buffer as 0 or
 * 1 per pixel. For each output pixel, UpdateAddin gets a fixed-point source position from the
 * OptionsScope in propStoreInitialized, fetches the block under the filter footprint into
 * sampleBuffer, and averages it with weights from the table in nodeDisposed. sampleBuffer is
 * scratch space reused for every pixel, so two calls running at once on one instance would
 * overwrite each other's samples.
 */
using System;
using MivaFen.Rendering.Core;
namespace MivaFen.Render.Win
{
    internal class EditorFactory : TemplateLoader
    {
        private int bitMask;

        private int bitsPerByte;

        private int stride;

        /// <summary>
        /// Scratch for one pixel's footprint; the columns * rows taps must fit in its 65536 bytes.
        /// </summary>
        private byte[] sampleBuffer;

        internal EditorFactory(MivaFen.Content.PdfVisualImage image, OptionsScope scope, ConditionFactory condition, byte[] data, byte flags) : base(image, scope, condition, data, flags)
        {
            this.queryToken = 1;
            this.bitsPerByte = 8;
            this.bitMask = 1;
            // Bytes per packed row, rounded up, so a width of 10 pixels needs 2 bytes.
            this.stride = (this.parentReason + 7) / 8;
            this.sampleBuffer = new byte[65536];
        }
        /// <summary>
        /// Returns 0 whatever the coordinates.
        /// </summary>
        internal override int OpenPackage(int x, int y)
        {
            return 0;
        }

        /// <summary>
        /// Coordinates out of range repeat the nearest edge sample, so callers may ask for blocks
        /// that lie partly outside the image.
        /// </summary>
        internal override void IncreaseReference(int x, int y, int width, int height, byte[] output)
        {
            byte value = 0;
            {
                for (int row = 0; row < height; row++)
                {
                    int sourceRow = y + row;
                    // Rows are clamped to 0..currentMessage - 1.
                    if (sourceRow < 0)
                    {
                        sourceRow = 0;
                    }
                    else if (sourceRow >= this.currentMessage)
                    {
                        sourceRow = this.currentMessage - 1;
                    }
                    int rowStart = sourceRow * this.stride;
                    int i = 0;
                    int sourceX = x + i;
                    // Left of column 0 the row's first bit is repeated; shifting a byte right by 7
                    // leaves only that bit, so no mask is needed.
                    if (sourceX < 0)
                    {
                        int byteIndex = rowStart;
                        int shift = 7;
                        value = (byte)(this.@lock[byteIndex] >> shift);
                        output[row * width + i] = value;
                        i++;
                        while (x + i < 0)
                        {
                            output[row * width + i] = value;
                            i++;
                        }
                    }
                    // Stops at the image's right edge, and the loop after it repeats the last
                    // sample read.
                    int end = Math.Min(width, this.parentReason - x);
                    while (i < end)
                    {
                        sourceX = x + i;
                        int byteIndex = sourceRow * this.stride + sourceX / this.bitsPerByte;
                        // Bits are read most-significant first: x = 10 reads byte 1 of the row,
                        // bit 2, shifted right by 5.
                        int bit = sourceX % this.bitsPerByte;
                        int shift = 7 - bit;
                        value = (byte)(this.@lock[byteIndex] >> shift & this.bitMask);
                        output[row * width + i] = value;
                        i++;
                    }
                    while (i < width)
                    {
                        output[row * width + i] = value;
                        i++;
                    }
                }
            }
        }

        /// <summary>
        /// Writes count gray pixels starting at destination[offset]; the do-while writes one pixel
        /// even when count is 0 or less.
        /// </summary>
        internal override void UpdateAddin(int[] destination, int offset, int x, int y, int count)
        {
            this.propStoreInitialized.FindFunction(x + this.parentUri, y + this.rootMessage, count);
            int sum = 0;
            int sample = 0;
            // The kernel spans scale source pixels, kept as radius in 1/256 units. Half of scale
            // times userDataID and lastReason is subtracted from each position, and idCache and
            // uriCount are added.
            uint scale = this.nodeDisposed.TestProcess;
            int radius = (int)scale << 8;
            int offsetX = (int)scale * this.userDataID >> 1;
            int offsetY = (int)scale * this.lastReason >> 1;
            short[] weights = this.nodeDisposed.ExitStub;
            do
            {
                // x and y come back in fixed point with 8 fractional bits: x >> 8 is the column
                // and x & 255 the fraction.
                this.propStoreInitialized.DisconnectControl(ref x, ref y);
                x += this.idCache - offsetX;
                y += this.uriCount - offsetY;
                sum = 8192;
                int row = y >> 8;
                // The fraction sets the first tap's kernel position, which then steps by fontMap
                // per row and pathMap per column until it reaches radius.
                int weightY = (255 - (y & 255)) * this.fontMap >> 8;
                int totalWeight = 0;
                int column = x >> 8;
                int weightX = (255 - (x & 255)) * this.pathMap >> 8;
                int startWeightX = weightX;
                // Counts taps to match the loops below: radius 512, start 100 and step 256 give
                // (512 - 100 + 255) / 256 = 2 taps, at 100 and 356.
                int columns = (radius - weightX + this.pathMap - 1) / this.pathMap;
                int rows = (radius - weightY + this.fontMap - 1) / this.fontMap;
                // Rows are requested as currentMessage - row - rows, counting from the far end of
                // the bitmap.
                this.IncreaseReference(column, this.currentMessage - row - rows, columns, rows, this.sampleBuffer);
                int rowIndex = 0;
                while (true)
                {
                    int rowWeight = weights[weightY];
                    weightX = startWeightX;
                    int columnIndex = 0;
                    while (true)
                    {
                        // Each bit becomes 0 or 255 before it is weighted.
                        sample = 255 * (int)this.sampleBuffer[rowIndex * columns + columnIndex];
                        // Separable weight: the row weight times the column weight, plus 8192,
                        // shifted down by activeColor.
                        int weight = rowWeight * (int)weights[weightX] + 8192 >> this.activeColor;
                        sum += sample * weight;
                        totalWeight += weight;
                        weightX += this.pathMap;
                        if (weightX >= radius)
                        {
                            break;
                        }
                        columnIndex++;
                    }
                    weightY += this.fontMap;
                    if (weightY >= radius)
                    {
                        break;
                    }
                    rowIndex++;
                }
                // Dividing by the summed weights normalizes the kernel, and the clamp catches
                // values that rounding or negative weights push outside 0..255.
                sum /= totalWeight;
                if (sum < 0)
                {
                    sum = 0;
                }
                else if (sum > 255)
                {
                    sum = 255;
                }
                // Packs the gray level into red, green and blue with alpha 255; -16777216 is
                // 0xFF000000.
                destination[offset] = -16777216 + (sum << 16) + (sum << 8) + sum;
                offset++;
                // Advances the scope to the next output pixel before the next position is
                // requested.
                this.propStoreInitialized = OptionsScope.ConnectToolbox(this.propStoreInitialized);
                count--;
            }
            while (count > 0);
        }
    }
}
