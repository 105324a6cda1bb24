/*
 * Resamples a 3-byte-per-pixel RGB image into packed ARGB ints with a separable weighted filter.
 * For each output pixel, the transform yields a source position in 8.8 fixed point. The kernel is
 * centred on that position, and the filter's weight table is walked using PageDictionary's xStep
 * and yStep. Weighted RGB values from edge-clamped rows and columns are summed, divided by the
 * total weight, clamped to 0..255 and packed with a constant alpha.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class PageToken : PageDictionary
    {
        internal PageToken(PdfVisualImage image, PaneInfo transform, DockingPaneStack filter, byte alpha) : base(image, transform, filter, alpha)
        {
            this.rootWrapper = 3;
            this.imageWidth = (int)image.Width;
            this.imageHeight = (int)image.Height;
            // Only the first strip is read, so it must hold every row of the image.
            this.imageData = (image.ImageStream as PdfImageStream).Strips[0];
        }

        internal override void DisableActivator(int[] pixels, int offset, int x, int y, int count)
        {
            // Positions the transform at the start of the span, offset by idInitialized and
            // namesAvailable.
            this.currentOptions.SaveDrive(x + this.idInitialized, y + this.namesAvailable, count);

            int[] sums = new int[3];
            uint radius = this.filter.FindMenu;
            // The radius in the same units as the weight index. Each tap loop stops once its index
            // reaches this limit.
            int limit = (int)radius << 8;
            // Half the kernel width in 8.8 source units, used to start sampling to the left of and
            // above the position. For example, radius 2 with xScale 256 gives 256, which is one
            // source pixel.
            int halfWidthX = ((int)radius * this.xScale) >> 1;
            int halfWidthY = ((int)radius * this.yScale) >> 1;
            short[] weights = this.filter.PublishCommand;
            do
            {
                this.currentOptions.SearchRegistry(ref x, ref y);
                x += this.userDataCount - halfWidthX;
                y += this.valuesEnabled - halfWidthY;
                sums[0] = (sums[1] = (sums[2] = 8192));
                int firstRow = y >> 8;
                // The fractional part of y selects the first row weight. For example, y & 255 = 0
                // with yStep 256 gives index 255.
                int rowWeightIndex = ((255 - (y & byte.MaxValue)) * this.yStep) >> 8;
                int weightTotal = 0;
                int firstColumn = x >> 8;
                int columnWeightStart = ((255 - (x & byte.MaxValue)) * this.xStep) >> 8;
                int column = firstColumn;
                int row = firstRow;
                while (true)
                {
                    // Rows outside the image repeat the edge row.
                    int clampedRow = row;
                    if (clampedRow < 0)
                    {
                        clampedRow = 0;
                    }
                    else if (clampedRow >= this.imageHeight)
                    {
                        clampedRow = this.imageHeight - 1;
                    }
                    int rowWeight = (int)weights[rowWeightIndex];
                    int columnWeightIndex = columnWeightStart;
                    while (true)
                    {
                        int clampedColumn = column;
                        if (clampedColumn < 0)
                        {
                            clampedColumn = 0;
                        }
                        else if (clampedColumn >= this.imageWidth)
                        {
                            clampedColumn = this.imageWidth - 1;
                        }
                        // Rows are stored bottom-up, so row r is read from line imageHeight - r -
                        // 1. Multiplying by rootWrapper (3) lands on the pixel's first byte.
                        int sampleIndex = ((this.imageHeight - clampedRow - 1) * this.imageWidth + clampedColumn) * (int)this.rootWrapper;
                        // The tap weight is the row weight times the column weight, rounded and
                        // shifted down by weightShift.
                        int weight = (rowWeight * (int)weights[columnWeightIndex] + 8192) >> this.weightShift;
                        sums[0] += (int)this.imageData[sampleIndex] * weight;
                        sums[1] += (int)this.imageData[sampleIndex + 1] * weight;
                        sums[2] += (int)this.imageData[sampleIndex + 2] * weight;
                        weightTotal += weight;
                        // Each column moves the weight index by xStep, so the number of taps is
                        // about limit / xStep.
                        columnWeightIndex += this.xStep;
                        if (columnWeightIndex >= limit)
                        {
                            break;
                        }
                        column++;
                    }
                    rowWeightIndex += this.yStep;
                    if (rowWeightIndex >= limit)
                    {
                        break;
                    }
                    // Restarts at the first column for the next row.
                    column = firstColumn;
                    row++;
                }
                // Dividing by the summed weights gives the weighted average. The clamps that
                // follow keep each channel within 0..255.
                sums[0] /= weightTotal;
                sums[1] /= weightTotal;
                sums[2] /= weightTotal;
                if (sums[0] < 0)
                {
                    sums[0] = 0;
                }
                if (sums[1] < 0)
                {
                    sums[1] = 0;
                }
                if (sums[2] < 0)
                {
                    sums[2] = 0;
                }
                if (sums[0] > 255)
                {
                    sums[0] = 255;
                }
                if (sums[1] > 255)
                {
                    sums[1] = 255;
                }
                if (sums[2] > 255)
                {
                    sums[2] = 255;
                }
                // Alpha is (255 * previousGenerator + 255) >> 8 in the top byte, followed by R, G
                // and B. For example, previousGenerator 255 gives alpha 255.
                pixels[offset] = (255 * this.previousGenerator + 255 >> 8 << 24) + (sums[0] << 16) + (sums[1] << 8) + sums[2];
                offset++;
                // Advances the transform to the next output pixel.
                this.currentOptions = PaneInfo.RegisterNetwork(this.currentOptions);
                count--;
            }
            while (count > 0);
        }

        protected byte[] imageData;

        protected int imageWidth;

        protected int imageHeight;

        /// <summary>
        /// The right shift applied to each product of two weights.
        /// </summary>
        protected int weightShift = 14;
    }
}
