/*
 * Filters 1-bit images into opaque grey pixels. For each output pixel, FormatSelection sizes the
 * filter window, and InsertConfig copies that block of bits into sampleBuffer as one byte per
 * sample. Rows are clamped and columns outside the image repeat the nearest edge value. The
 * buffered 0/1 samples are scaled to 0/255, weighted like AspectQueue, averaged and written as
 * grey with full alpha. CloseSymbol is unused by this path and returns 0.
 */
namespace SeldaZo
{
    using MivaFen.Content;
    using MivaFen.Core;

    internal class DockingPaneEventArgs : AspectQueue
    {
        private int bitMask;
        private int pixelsPerByte;
        private int rowStride;
        private byte[] sampleBuffer;
        internal DockingPaneEventArgs(PdfVisualImage image, DomainDesigner designer, NodeFactory filter, byte[] palette, byte alpha) : base(image, designer, filter, palette, alpha)
        {
            messageCache = 1;
            pixelsPerByte = 8;
            bitMask = 1;
            // Bytes per packed row; for example, a width of 10 needs 2 bytes.
            rowStride = (variableHandle + 7) / 8;
            // Holds up to 65536 one-byte samples, so columns * rows of any window must fit within
            // it.
            sampleBuffer = new byte[256 * 256];
        }

        internal override int CloseSymbol(int x, int y)
        {
            return 0;
        }

        internal override void InsertConfig(int x, int y, int width, int height, byte[] buffer)
        {
            int column;
            int row;
            int index;
            int bit;
            int shift;
            byte value = 0;
            for (int line = 0; line < height; line++)
            {
                row = y + line;
                // Rows above or below the image reuse the first or last row.
                if (row < 0)
                {
                    row = 0;
                }
                else if (row >= categoryAvailable)
                {
                    row = categoryAvailable - 1;
                }

                int rowStart = row * rowStride;
                int i = 0;
                column = x + i;
                // Columns left of the image repeat the row's first bit; a byte shifted right by 7
                // is already 0 or 1, so no mask is needed.
                if (column < 0)
                {
                    index = rowStart;
                    shift = 7;
                    value = index >= 0 && index < userDataHeader.Length ? (byte)(userDataHeader[index] >> shift) : (byte)0;
                    buffer[line * width + i] = value;
                    i++;
                    for (; x + i < 0; i++)
                    {
                        buffer[line * width + i] = value;
                    }
                }

                // Stops at the image's right edge; the remaining columns then repeat the last
                // value read.
                int end = System.Math.Min(width, variableHandle - x);
                for (; i < end; i++)
                {
                    column = x + i;
                    index = row * rowStride + (column / pixelsPerByte);
                    bit = column % pixelsPerByte;
                    // Bits are taken most significant first, so column 0 of a byte is bit 7.
                    shift = 7 - bit;
                    value = index >= 0 && index < userDataHeader.Length ? (byte)(userDataHeader[index] >> shift & bitMask) : (byte)0;
                    buffer[line * width + i] = value;
                }

                for (; i < width; i++)
                {
                    buffer[line * width + i] = value;
                }
            }
        }

        internal override void FormatSelection(int[] pixels, int offset, int x, int y, int count)
        {
            keywordsEnabled.DetachTextFile(x + cancelCollection, y + nextCancel, count);
            int sum = 0;
            int sample = 0;
            uint radius = userDataList.DeleteActivator;
            int limit = (int)radius << 8;
            int offsetX = (int)radius * nextLock >> 1;
            int offsetY = (int)radius * messageLength >> 1;
            short[] weights = userDataList.UnregisterDomain;
            do
            {
                keywordsEnabled.RebuildGroup(ref x, ref y);
                x += lastManager - offsetX;
                y += queryInstance - offsetY;
                sum = 0x2000;
                int top = y >> 8;
                int weightY = (255 - (y & 255)) * versionHeader >> 8;
                int total = 0;
                int left = x >> 8;
                int weightX = (255 - (x & 255)) * containerHeader >> 8;
                int startWeightX = weightX;
                // Counts the inner loop's iterations. For example, limit 512, weightX 127 and step
                // 128 give (512 - 127 + 127) / 128 = 4, matching indices 127, 255, 383 and 511.
                int columns
                    = (limit - weightX + containerHeader - 1) / containerHeader;
                int rows
                    = (limit - weightY + versionHeader - 1) / versionHeader;
                // The block starts at stored row categoryAvailable - top - rows and ends at
                // categoryAvailable - top - 1, the mirrored range of rows top to top + rows - 1.
                InsertConfig(left,
                    categoryAvailable - top - rows,
                    columns,
                    rows,
                    sampleBuffer);
                int row = 0;
                while (true)
                {
                    int rowWeight = weights[weightY];
                    weightX = startWeightX;
                    int column = 0;
                    while (true)
                    {
                        // Buffered samples are 0 or 1, so this gives 0 or 255.
                        sample = 255 * sampleBuffer[row * columns + column];
                        int weight = rowWeight * weights[weightX] + 0x2000 >> currentPropStore;
                        sum += sample * weight;
                        total += weight;
                        weightX += containerHeader;
                        if (weightX >= limit)
                        {
                            break;
                        }

                        column++;
                    }

                    weightY += versionHeader;
                    if (weightY >= limit)
                    {
                        break;
                    }

                    row++;
                }

                sum /= total;
                if (sum < 0)
                {
                    sum = 0;
                }
                else if (sum > 255)
                {
                    sum = 255;
                }

                // -16777216 is 0xFF000000 as an int, giving full alpha with the same value in all
                // three colour bytes.
                sum = -16777216 + (sum << 16) + (sum << 8) + sum;
                pixels[offset] = sum;
                offset++;
                keywordsEnabled = DomainDesigner.ProcessBookmark(keywordsEnabled);
                count--;
            } while (count > 0);
        }
    }
}
