/*
 * Resamples a 3-byte-per-pixel image into packed 32-bit ARGB pixels, one output pixel per step.
 * The constructor caches the image's width, height and first data strip. ExtractToolbar then asks
 * rootManager for each pixel's source position, sums the surrounding source samples under a
 * separable weight table and writes the normalised result. Between pixels rootManager is replaced
 * by AssistantSerializer.DetachAssembly, so the next position is read from that new value.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace SeldaZo
{
    internal class ConditionEventArgs : AssemblyDictionary
    {
        /// <summary>
        /// Raw sample bytes of the image's first strip; every offset computed below indexes into
        /// this one array.
        /// </summary>
        protected byte[] nextNode;

        protected int currentData;
        protected int parentId;

        /// <summary>
        /// Right shift applied to the product of a row weight and a column weight; 8192 is half of
        /// 1 &lt;&lt; 14, so that product is rounded before the shift.
        /// </summary>
        protected int syncObjectCache = 14;

        internal ConditionEventArgs(PdfVisualImage image, AssistantSerializer mapper, ConfigLoader filter, byte alpha)
            : base(image, mapper, filter, alpha)
        {
            this.namesInstance = 3;
            this.currentData = image.Width;
            this.parentId = image.Height;
            // The cast requires the image's stream to be a PdfImageStream and throws
            // InvalidCastException otherwise.
            this.nextNode = ((PdfImageStream)image.ImageStream).Strips[0];
        }

        /// <summary>
        /// Writes count consecutive ARGB values into pixels starting at pixelIndex; positionX and
        /// positionY are overwritten by ChangeWindow at each step, so the values passed in only
        /// feed the ConnectNode call.
        /// </summary>
        internal override void ExtractToolbar(int[] pixels, int pixelIndex, int positionX, int positionY, int count)
        {
            // ConnectNode receives the first pixel's coordinates offset by handlerToken and
            // lastWindow, plus the count, before any ChangeWindow call reads positions back.
            this.rootManager.ConnectNode(positionX + this.handlerToken, positionY + this.lastWindow, count);

            int[] sums = new int[3];
            int offset = 0;

            var scale = urlPosition.DeleteAssembly;
            // Both weight indexes are compared against scale << 8, so each loop stops once its
            // running index passes that bound.
            var limit = (int)scale << 8;
            // Half of scale times nameHandle (and currentKeywords for Y) is subtracted from each
            // position, so sampling starts that far before it.
            var shiftX = ((int)scale * nameHandle) >> 1;
            var shiftY = ((int)scale * currentKeywords) >> 1;

            var weights = urlPosition.FormatTreeNode;

            do
            {
                this.rootManager.ChangeWindow(ref positionX, ref positionY);

                positionX += nodeCount - shiftX;
                positionY += activeWindow - shiftY;

                // Each channel starts at 8192 before the weighted samples are added; the total is
                // divided by weightSum afterwards.
                sums[0] = sums[1] = sums[2] = 8192;

                var startRow = (positionY >> 8);
                // Positions carry 8 fractional bits: positionY >> 8 is the source row and the low
                // byte picks the first weight index. For example, a fraction of 64 gives (reasonID
                // * 191) >> 8.
                var weightRow = ((reasonID) * (255 - (positionY & 255)) >> 8);
                var weightSum = 0;

                var startColumn = (positionX >> 8);
                var weightColumn = (pathList) * (255 - (positionX & 255)) >> 8;
                var initialWeightColumn = weightColumn;

                var column = startColumn;
                var row = startRow;

                var sampleRow = row;
                var sampleColumn = column;

                do
                {
                    sampleRow = row;

                    // Rows outside the image reuse the nearest edge row, so kernels that overlap
                    // the border still read valid bytes; columns are clamped the same way below.
                    if (sampleRow < 0)
                    {
                        sampleRow = 0;
                    }
                    else if (sampleRow >= this.parentId)
                    {
                        sampleRow = this.parentId - 1;
                    }

                    var rowWeight = weights[weightRow];

                    weightColumn = initialWeightColumn;
                    do
                    {
                        sampleColumn = column;

                        if (sampleColumn < 0)
                        {
                            sampleColumn = 0;
                        }
                        else if (sampleColumn >= this.currentData)
                        {
                            sampleColumn = this.currentData - 1;
                        }

                        // Rows are stored bottom-up: with a height of 10, sampleRow 0 reads stored
                        // row 9. Each pixel takes namesInstance (3) bytes, read as three channels
                        // in stored order.
                        offset = (((this.parentId - sampleRow - 1) * this.currentData) + sampleColumn) * this.namesInstance;
                        var weight = (rowWeight * weights[weightColumn] + 8192) >> this.syncObjectCache;
                        sums[0] += this.nextNode[offset] * weight;
                        sums[1] += this.nextNode[offset + 1] * weight;
                        sums[2] += this.nextNode[offset + 2] * weight;
                        weightSum += weight;

                        // Breaking before column++ leaves column on the last sample read; the
                        // outer loop resets it to startColumn for the next row.
                        weightColumn += pathList;
                        if (weightColumn >= limit)
                        {
                            break;
                        }

                        column++;
                    }
                    while (weightColumn < limit);

                    weightRow += reasonID;

                    if (weightRow >= limit)
                    {
                        break;
                    }

                    column = startColumn;
                    row++;
                }
                while (weightRow < limit);

                // weightSum is the total of the integer weights actually used; if every weight
                // rounded to zero, this integer division throws DivideByZeroException.
                sums[0] /= weightSum;
                sums[1] /= weightSum;
                sums[2] /= weightSum;

                // Clamping to 0..255 keeps each channel inside its own 8-bit slot of the packed
                // pixel.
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

                // Alpha is (255 * urlInitialized + 255) >> 8, so 255 gives 255 and 0 gives 0;
                // channel 0 goes to bits 16-23, channel 1 to bits 8-15 and channel 2 to bits 0-7.
                pixels[pixelIndex] = ((((255 * urlInitialized + 255) >> 8) << 24) + (sums[0] << 16) + (sums[1] << 8) + sums[2]);

                pixelIndex++;

                this.rootManager = AssistantSerializer.DetachAssembly(this.rootManager);
                // Because this is a do-while, the loop writes at least one pixel even when count
                // is zero or negative.
                count--;
            }
            while (count > 0);
        }
    }
}
