/*
 * Reads a 1-bit image and resamples it into opaque gray pixels. AllocateView copies a block of
 * bits into a byte buffer and extends edge values outside the image. FindDialog walks an
 * interpolator across a run of output pixels and weights each fetched block with the filter table
 * from ControlAttribute. Each output pixel is the weighted average of the samples, scaled to
 * 0..255.
 */
using System;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    internal class StreamTable : XmlFileTree
    {
        /// <summary>
        /// Mask applied to a sample value
        /// </summary>
        private int valueMask;
        /// <summary>
        /// Samples per byte
        /// </summary>
        private int samplesPerByte;
        private int bytesPerRow;
        private byte[] sampleBuffer;

        internal StreamTable(PdfVisualImage pdfVisualImage, ToolboxSet interpolator, ControlAttribute filter, byte[] alphaArray, byte decodeY)
            : base(pdfVisualImage, interpolator, filter, alphaArray, decodeY)
        {
            colorDisposed = 1;

            samplesPerByte = 8; // one byte holds eight samples

            valueMask = 1;

            // Rows are padded to whole bytes, so a width of 10 needs 2.
            bytesPerRow = (previousPath + 7) / 8;

            // Scratch block of 65536 bytes for FindDialog; each filter footprint of fxm × fym
            // samples has to fit in it.
            sampleBuffer = new byte[1 << 16];
        }

        /// <summary>
        /// Get component value color
        /// </summary>
        /// <param name="x">x index</param>
        /// <param name="y">y index</param>
        /// <returns></returns>
        internal override int InsertPartition(int x, int y)
        {
            return 0;
        }

        /// <summary>
        /// Read a block of samples into the buffer, repeating the edge samples outside the image
        /// </summary>
        /// <param name="x">x index</param>
        /// <param name="y">y index</param>
        /// <param name="maskWidth">buffer width</param>
        /// <param name="maskHeight">buffer height</param>
        /// <param name="maskBuffer">buffer</param>
        internal override void AllocateView(int x, int y, int maskWidth, int maskHeight, byte[] maskBuffer)
        {
            // Columns left of the image repeat the row's first bit, and columns past the read
            // range repeat c, the last value written.
            int xi, yi, index, index1, shift, c;

            c = 0;

            for (int row = 0; row < maskHeight; row++)
            {
                yi = y + row;
                if (yi < 0)
                    yi = 0;
                else if (yi >= versionHandle)
                    yi = versionHandle - 1;
                index1 = yi * bytesPerRow;

                int v = 0;

                xi = x + v;

                if (xi < 0)
                {
                    xi = 0;

                    index = index1;
                    shift = 7;
                    // Shift 7 selects the row's first pixel, which is stored in the top bit.
                    c = rootCategory[index] >> shift;
                    maskBuffer[row * maskWidth + v] = (byte)c;

                    v++;

                    while (x + v < 0)
                    {
                        maskBuffer[row * maskWidth + v] = (byte)c;
                        v++;
                    }
                }

                int len = Math.Min(maskWidth, previousPath - x - v);

                while (v < len)
                {
                    xi = x + v;
                    index = index1 + (xi / samplesPerByte);
                    int colorIndex = (xi % samplesPerByte);
                    // Pixel xi is bit 7 - (xi % 8) of its byte, so pixel 10 is bit 5 of byte 1.
                    shift = (7 - colorIndex);
                    c = (rootCategory[index] >> shift) & valueMask;
                    maskBuffer[row * maskWidth + v] = (byte)c;

                    v++;
                }

                while (v < maskWidth)
                {
                    maskBuffer[row * maskWidth + v] = (byte)c;
                    v++;
                }
            }
        }

        /// <summary> 
        /// Resample a run of pixels into the buffer
        /// </summary>
        /// <param name="buffer">target buffer</param>
        /// <param name="index">first target index</param>
        /// <param name="x">x index</param>
        /// <param name="y">y index</param>
        /// <param name="length">number of pixels</param>
        internal override void FindDialog(int[] buffer, int index, int x, int y, int length)
        {
            // Resamples length pixels starting at (x, y) into buffer from index onward; the
            // do-while writes one pixel even when length is 0. The interpolator lastPropStore
            // starts at the offset position and gives each output pixel's coordinates in 1/256
            // units. ToolboxSet.ListRegistry then supplies the interpolator for the next pixel.
            lastPropStore.CopyNetwork(x + reasonPosition, y + activeTimer, length);
            int value = 0, r = 0;

            // Filter footprint: nl taps span fw = nl * 256 table entries, and fw2 and fh2 shift
            // the position back by half the footprint so the filter is centered.
            uint nl = previousOutput.AddOptions;
            int fw = (int)(nl << 8);
            int fw2 = (int)(nl * variableID) >> 1;
            int fh2 = (int)(nl * timerList) >> 1;
            short[] weights = previousOutput.HideNode;

            do
            {
                lastPropStore.UnregisterView(ref x, ref y);

                x = x + rootHandler - fw2;
                y = y + reasonHeader - fh2;
                value = 8192;

                // The integer pixel is in the high bits and the 1/256 fraction in the low 8 bits.
                // rx0 and ry are the first filter-table positions for that fraction, stepped by
                // nextName and fontToken.
                int xl = x >> 8;
                int yl = y >> 8;

                int ry = (255 - (y & 255)) * fontToken >> 8;
                int rx0 = (255 - (x & 255)) * nextName >> 8;
                int total = 0;

                // Number of samples needed across and down: how many steps fit before the end of
                // the table, rounded up.
                int fxm = (fw - rx0 + nextName - 1) / nextName;
                int fym = (fw - ry + fontToken - 1) / fontToken;

                // Rows are fetched starting at versionHandle - yl - fym, so image rows are counted
                // from the bottom.
                AllocateView(xl, versionHandle - yl - fym, fxm, fym, sampleBuffer);

                int fyy = 0;
                while (true)
                {
                    int weightY = weights[ry];
                    int rx = rx0;
                    int fxx = 0;

                    while (true)
                    {
                        // A set bit counts as 255. The product of the two 14-bit weights is
                        // rounded and shifted right by lineInitialized.
                        r = 255 * sampleBuffer[fyy * fxm + fxx];
                        int ra = (weightY * weights[rx] + 8192) >> lineInitialized;
                        value += r * ra;
                        total += ra;
                        rx += nextName;
                        if (rx >= fw)
                            break;
                        fxx++;
                    }

                    ry += fontToken;
                    if (ry >= fw)
                        break;
                    fyy++;
                }

                // Dividing by the summed weights normalizes the average, and the result is clamped
                // to 0..255.
                value /= total;
                if (value < 0)
                    value = 0;
                else if (value > 255)
                    value = 255;

                // -(1 << 24) is 0xFF000000 as an int, so the pixel is opaque gray; 128 gives
                // 0xFF808080.
                buffer[index] = -(1 << 24) + (value << 16) + (value << 8) + value;

                index++;

                lastPropStore = ToolboxSet.ListRegistry(lastPropStore);

                length--;
            } while (length > 0);
        }
    }
}
