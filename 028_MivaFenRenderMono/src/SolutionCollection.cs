/*
 * Resamples a one-bit-per-pixel image into opaque grey ARGB pixels. Source rows are packed eight
 * pixels per byte, most significant bit first, and padded to whole bytes. DisconnectLine unpacks a
 * clamped rectangle of them into m_lineBuffer as 0 or 1 values, and UpdateTextFile weights that
 * rectangle with pathMap's filter table for each output pixel, using the fixed-point step fields.
 */
using System;
using MivaFen.Content;
namespace MivaFen.Render.Mono
{
    internal class SolutionCollection : AssistantEditor
    {
        private int m_sourceImagePtrBitMask;
        private int m_sourceImagePtrByteOffset;
        private int m_sourceImagePtrByteStride;
        private byte[] m_lineBuffer;

        internal SolutionCollection(PdfVisualImage image, DatabaseContext interpolator, FormAttribute filter,
                                  byte[] data, byte options)
            : base(image, interpolator, filter, data, options)
        {
            windowLength = 1;

            m_sourceImagePtrByteOffset = 8;
            m_sourceImagePtrBitMask = 1;

            // Bytes per row: idPosition pixels rounded up to whole bytes, so 10 pixels take 2
            // bytes.
            m_sourceImagePtrByteStride = (idPosition + 7) / 8;
            m_lineBuffer = new byte[65536];
        }

        internal override int EditMethod(int x, int y)
        {
            return 0;
        }

        /// <summary>
        /// Rows outside 0 to versionToken-1 are clamped to the nearest edge row. Columns left of 0
        /// repeat pixel 0 of the row (its top bit), and columns from idPosition on repeat the last
        /// value read.
        /// </summary>
        internal override void DisconnectLine(int x0, int y0, int width, int height, byte[] dest)
        {
            int x;
            int row;
            int ptr;
            int bit;
            int shift;

            byte value = 0;

            for (int i = 0; i < height; i++)
            {
                row = y0 + i;

                if (row < 0)
                {
                    row = 0;
                }
                else if (row >= versionToken) row = versionToken - 1;

                int rowStart = row * m_sourceImagePtrByteStride;
                int j = 0;
                x = x0 + j;
                if (x < 0)
                {
                    shift = 7;
                    value = (byte)(parentMessage[rowStart] >> shift);
                    dest[i * width + j] = value;
                    ++j;

                    while ((x0 + j) < 0)
                    {
                        dest[i * width + j++] = value;
                    }
                }
                int maximum = Math.Min(width, idPosition - x0);
                for (; j < maximum; j++)
                {
                    x = x0 + j;
                    // Pixel x lies in byte x/8 of the row at bit 7 - x%8, so x 10 is bit 5 of byte
                    // 1.
                    ptr = rowStart + (x / m_sourceImagePtrByteOffset);
                    bit = x % m_sourceImagePtrByteOffset;
                    shift = 7 - bit;
                    value = (byte)((parentMessage[ptr] >> shift) & m_sourceImagePtrBitMask);
                    dest[i * width + j] = value;
                }
                for (; j < width; j++)
                {
                    dest[i * width + j] = value;
                }
            }
        }

        /// <summary>
        /// For each of len pixels, this takes the source position from firstPath in 1/256-pixel
        /// units and moves it back by half the scaled filter footprint. It then reads the covered
        /// source rectangle and sums pixel times weight, where each weight is the product of a row
        /// weight and a column weight from pathMap.LoadActivity.
        /// </summary>
        internal override void UpdateTextFile(int[] span, int offset, int x,
                                              int y, int len)
        {
            firstPath.ViewImage(x + lockAvailable,
                                y + cancelHeader,
                                len);

            uint radius = pathMap.AttachPage;
            int diameter = (int)radius << 8;
            // Half the filter footprint in 1/256 pixels, stretched by the fixed-point scale.
            int startX = ((int)radius * propStoreSet) >> 1;
            int startY = ((int)radius * cancelToken) >> 1;
            short[] weights = pathMap.LoadActivity;

            do
            {
                firstPath.DisableAddin(ref x, ref y);
                x += parentVersion - startX;
                y += parentData - startY;

                int sum = 8192;
                int totalWeight = 0;

                int yLow = y >> 8;
                // Starting indices into the weight table, taken from the fractional part of the
                // position and scaled by the reciprocal step.
                int yHr = ((255 - (y & 255)) * keywordsPosition) >> 8;
                int xLow = x >> 8;
                int xHrStart = ((255 - (x & 255)) * generatorInstance) >> 8;

                // Ceiling of the remaining table span divided by the step. Example: diameter 512,
                // step 256 and start 255 give 2 columns, matching the inner loop that stops once
                // the index reaches diameter.
                int columns = (diameter - xHrStart + generatorInstance - 1) / generatorInstance;
                int rows = (diameter - yHr + keywordsPosition - 1) / keywordsPosition;
                DisconnectLine(xLow, versionToken - yLow - rows, columns, rows, m_lineBuffer);

                int row = 0;
                while (true)
                {
                    int weightY = weights[yHr];
                    int xHr = xHrStart;
                    int col = 0;
                    while (true)
                    {
                        // Source values are 0 or 1, so pixel is 0 or 255.
                        int pixel = 255 * m_lineBuffer[row * columns + col];
                        int weight = (weightY * weights[xHr] + 8192) >> idInstance;
                        sum += pixel * weight;
                        totalWeight += weight;
                        xHr += generatorInstance;
                        if (xHr >= diameter) break;
                        col++;
                    }
                    yHr += keywordsPosition;
                    if (yHr >= diameter) break;
                    row++;
                }

                sum /= totalWeight;
                if (sum < 0) sum = 0;
                else if (sum > 255) sum = 255;

                // -16777216 is 0xFF000000, so the result has alpha 255 and the same value in red,
                // green and blue.
                span[offset] = -16777216 + (sum << 16) + (sum << 8) + sum;
                offset++;
                firstPath = DatabaseContext.ToggleGroup(firstPath);
                len--;
            } while (len > 0);
        }
    }
}
