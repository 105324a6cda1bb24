/*
 * Resamples a three-byte-per-pixel image, rows stored bottom to top, with a weighted kernel read
 * from a lookup table, writing one ARGB pixel per step of a TeltanexConverter. For each output
 * pixel it walks a block of source rows and columns and adds each channel times a separable
 * weight. It then divides each sum by the total weight and clamps the result to 0..255. The
 * image's strip, width and height are captured at construction.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    internal class PartitionConverter : NetworkDictionary
    {
        protected byte[] captionList;

        protected int nextOutput;

        protected int currentOutput;

        /// <summary>
        /// Shift that rescales the product of two table weights; the 8192 added before it is half
        /// of 1 &lt;&lt; 14, so the shift rounds.
        /// </summary>
        protected int uriToken = 14;

        internal PartitionConverter(PdfVisualImage image, TeltanexConverter transform, ConfigLayout layout, byte alpha) : base(image, transform, layout, alpha)
        {
            lockPosition = 3;
            nextOutput = image.Width;
            currentOutput = image.Height;
            captionList = ((PdfImageStream)image.ImageStream).Strips[0];
        }

        internal override void DisableTreeNode(int[] pixels, int start, int x, int y, int count)
        {
            previousAddress.HideIcon(x + outputCache, y + fontLength, count);
            int[] sum = new int[3];
            int offset = 0;
            uint scale = parentOutput.ToggleToolbar;
            // Kernel stepping stops once a weight index reaches scale << 8, which bounds how many
            // taps each axis gets.
            int limit = (int)scale << 8;
            int offsetX = (int)scale * sessionHandle >> 1;
            int offsetY = (int)scale * nodeID >> 1;
            short[] weights = parentOutput.BuildTeltanex;
            do
            {
                // x and y are overwritten with the transform's fixed-point position, then adjusted
                // by lastNode and previousGenerator minus half of scale times sessionHandle or
                // nodeID.
                previousAddress.AllocateTextFile(ref x, ref y);
                x += lastNode - offsetX;
                y += previousGenerator - offsetY;
                // The channel sums restart for each pixel, and weightSum and the kernel start are
                // also recomputed here.
                sum[0] = (sum[1] = (sum[2] = 8192));
                int startRow = y >> 8;
                int weightY = (255 - (y & 255)) * captionHandle >> 8;
                int weightSum = 0;
                int startColumn = x >> 8;
                int startWeightX = (255 - (x & 255)) * nextData >> 8;
                int column = startColumn;
                int row = startRow;
                // Worked case: with scale 2 and step nextData 256, limit is 512. At a zero
                // fraction weightX starts at 255, the next value is 511, and 767 ends the row, so
                // two columns are read.
                while (true)
                {
                    int clampedRow = row;
                    if (clampedRow < 0)
                    {
                        clampedRow = 0;
                    }
                    else if (clampedRow >= currentOutput)
                    {
                        clampedRow = currentOutput - 1;
                    }
                    int rowWeight = weights[weightY];
                    int weightX = startWeightX;
                    while (true)
                    {
                        int clampedColumn = column;
                        if (clampedColumn < 0)
                        {
                            clampedColumn = 0;
                        }
                        else if (clampedColumn >= nextOutput)
                        {
                            clampedColumn = nextOutput - 1;
                        }
                        // Edge pixels repeat through clamping. The offset flips the row for
                        // bottom-to-top storage, and the read is skipped if it falls outside the
                        // strip, while its weight still counts.
                        offset = ((currentOutput - clampedRow - 1) * nextOutput + clampedColumn) * lockPosition;
                        int weight = rowWeight * weights[weightX] + 8192 >> uriToken;
                        if (offset >= 0 && offset + 2 < captionList.Length)
                        {
                            sum[0] += captionList[offset] * weight;
                            sum[1] += captionList[offset + 1] * weight;
                            sum[2] += captionList[offset + 2] * weight;
                        }
                        weightSum += weight;
                        weightX += nextData;
                        if (weightX >= limit)
                        {
                            break;
                        }
                        column++;
                    }
                    weightY += captionHandle;
                    if (weightY >= limit)
                    {
                        break;
                    }
                    column = startColumn;
                    row++;
                }
                sum[0] /= weightSum;
                sum[1] /= weightSum;
                sum[2] /= weightSum;
                if (sum[0] < 0)
                {
                    sum[0] = 0;
                }
                if (sum[1] < 0)
                {
                    sum[1] = 0;
                }
                if (sum[2] < 0)
                {
                    sum[2] = 0;
                }
                if (sum[0] > 255)
                {
                    sum[0] = 255;
                }
                if (sum[1] > 255)
                {
                    sum[1] = 255;
                }
                if (sum[2] > 255)
                {
                    sum[2] = 255;
                }
                // The alpha term (255 * a + 255) >> 8 returns a for every byte value; for example
                // 128 gives 32895 >> 8 = 128.
                pixels[start] = (255 * generatorSet + 255 >> 8 << 24) + (sum[0] << 16) + (sum[1] << 8) + sum[2];
                start++;
                previousAddress = TeltanexConverter.ClosePartition(previousAddress);
                count--;
            }
            while (count > 0);
        }
    }
}
