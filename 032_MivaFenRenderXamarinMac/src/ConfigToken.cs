/*
 * Resamples a 4-byte-per-pixel image with a weight table: for each output pixel it walks a block
 * of source texels around the fixed-point position, weights each by the product of a row entry and
 * a column entry from the table, divides by the total weight and clamps each channel to 0..255.
 * The table, its radius and the steps through it come from reasonLength and base fields. When a
 * mask sampler is given, it samples the same span first and its low byte later replaces each
 * output alpha.
 */
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Xamarin.Mac
{
    /// <summary>
    /// Resamples a 4-channel image with a weighted filter kernel, optionally taking the alpha channel from a mask sampler.
    /// </summary>
    internal class ConfigToken : MenuList
    {
        protected int pathAvailable;
        protected int syncObjectList;
        TemplateResolver alphaSampler;
        protected byte[] optionsCount;

        /// <summary>
        /// Right shift for each product of two table weights: (a * b + 8192) &gt;&gt; 14 divides by
        /// 16384 rounding to nearest.
        /// </summary>
        protected int line = 14;

        internal ConfigToken(PdfVisualImage image, BuilderHelper interpolator, PackageQueue filter, byte alpha, TemplateResolver maskSampler)
        : base(image, interpolator, filter, alpha)
        {
            this.previousCategory = 4;

            pathAvailable = image.Width;
            syncObjectList = image.Height;
            this.alphaSampler = maskSampler;

            optionsCount = (image.ImageStream as Core.PdfImageStream).Strips[0];
        }

        internal override void EditActivator(int[] pixels, int offset, int x, int y, int count)
        {
            this.parentOutput.ConnectStub((x + containerCount), (y + versionPosition), (count + 0));

            int[] sum = new int[4] { 0, 0, 0, 0 };

            int index = 0;
            int startOffset = offset;

            uint kernelRadius = this.reasonLength.ClonePartition;
            // Table index at which a row or column of taps stops; e.g. radius 2 gives 512.
            int weightLimit = (int)kernelRadius << 8;
            int shiftX = (int)kernelRadius * this.lineID >> 1;
            int shiftY = (int)kernelRadius * this.keywordsSet >> 1;

            short[] weights = this.reasonLength.DisposeGroup;
            int[] maskPixels = new int[count];

            // The mask must be sampled here, before the loop overwrites x and y with fixed-point
            // positions.
            if (this.alphaSampler != null)
            {
                this.alphaSampler.EditActivator(maskPixels, 0, x, y, count);
            }

            do
            {
                this.parentOutput.CloseAspect(ref x, ref y);

                x += this.previousFilter - shiftX;
                y += this.syncObjectDisposed - shiftY;

                // Each channel starts at 8192, which is divided by weightTotal along with the
                // weighted bytes.
                sum[0] = sum[1] = sum[2] = sum[3] = 8192;

                int firstRow = y >> 8;
                // Start index into the weight table from the fractional part; e.g. fraction 64
                // with step wrapperHeader 256 gives (191 * 256) >> 8 = 191.
                int weightY = ((255 - (y & 255)) * this.wrapperHeader) >> 8;

                int weightTotal = 0;

                int firstColumn = x >> 8;
                int startWeightX = ((255 - (x & 255)) * this.namesID) >> 8;

                int column;
                for (int weightX = startWeightX, sourceX = firstColumn, sourceY = firstRow; ;)
                {

                    // Rows and columns outside the image reuse the nearest edge texel.
                    int row; if ((row = sourceY) < 0) row = 0; else if (row >= this.syncObjectList) row = this.syncObjectList - 1;

                    int rowWeight = weights[weightY];
                    weightX = startWeightX;
                    for (sourceX = firstColumn; ;)
                    {
                        if ((column = sourceX) < 0) column = 0; else if (column >= this.pathAvailable) column = this.pathAvailable - 1;

                        // Stored rows are flipped, so source row r is read from row height - r -
                        // 1.
                        index = (((this.syncObjectList - row - 1) * this.pathAvailable + column) * this.previousCategory);
                        int weight = (((rowWeight * weights[weightX]) + 8192) >> line);
                        if (index >= 0 && index + 3 < optionsCount.Length)
                        {
                            sum[0] += (optionsCount[index + 0] * weight);
                            sum[1] += (optionsCount[index + 1] * weight);
                            sum[2] += (optionsCount[index + 2] * weight);
                            sum[3] += (optionsCount[index + 3] * weight);
                        }
                        // weightTotal counts every tap, including one the index check skipped.
                        weightTotal += weight;
                        weightX += this.namesID;
                        // Taps end once the table index reaches weightLimit; e.g. start 191, step
                        // 256, limit 512 gives taps at 191 and 447, so two columns.
                        if (weightX >= weightLimit)
                        {
                            break;
                        }
                        sourceX++;
                    }
                    weightY += this.wrapperHeader;
                    if (weightY >= weightLimit)
                    {
                        break;
                    }
                    sourceX = firstColumn;
                    sourceY++;
                }

                // weightTotal must be nonzero here, or the integer division throws.
                sum[0] /= weightTotal;
                sum[1] /= weightTotal;
                sum[2] /= weightTotal;
                sum[3] /= weightTotal;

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

                if (sum[3] < 0)
                {
                    sum[3] = 0;
                }

                if (sum[3] > 255)
                {
                    sum[3] = 255;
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


                // Alpha is scaled by nextLine, rounding up: sum 255 with nextLine 128 gives (32640
                // + 255) >> 8 = 128.
                pixels[offset] = ((int)(((((sum[3] * nextLine) + 255) >> 8)) << 24)) +
                    (sum[0] << 16) +
                    (sum[1] << 8) +
                    (sum[2] << 0);
                offset++;

                this.parentOutput = BuilderHelper.FreeAssistant(this.parentOutput);

            } while (--count > 0);

            if (alphaSampler != null)
            {
                // maskPixels.Length is the original count, since the loop has counted count down
                // to zero.
                for (int i = 0; i < maskPixels.Length; i++)
                {
                    // Keeps the colour bytes and sets alpha from the mask pixel's low byte, scaled
                    // by nextLine the same way.
                    pixels[startOffset + i] = (pixels[startOffset + i] & 0x00FFFFFF) + ((int)(((((maskPixels[i] & 0xFF) * nextLine) + 255) >> 8)) << 24);
                }
            }
        }
    }
}
