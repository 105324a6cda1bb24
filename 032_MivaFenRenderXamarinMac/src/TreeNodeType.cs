/*
 * Resamples a four-byte-per-pixel strip through a separable filter. For each output pixel it sums
 * every source texel under the kernel, weighting each one by the product of a row entry and a
 * column entry from childCategory's table. The kernel extent comes from
 * childCategory.UnregisterEditor, and the step through the table from previousLock and previousId.
 * An optional TemplateOptions mask can supply the alpha byte.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class TreeNodeType : TreeNodeSettings
    {
        private TemplateOptions rootUri;
        protected byte[] addressEnabled;
        protected int lockEnabled;
        protected int cancelInitialized;
        /// <summary>
        /// Number of fractional bits dropped from each product of two table weights.
        /// </summary>
        protected int addressInstance = 14;
        internal TreeNodeType(MivaFen.Content.PdfVisualImage generatorCollection, AspectType previousColor, AspectQueue lastLog, byte urlLength, TemplateOptions rootFilter)
            : base(generatorCollection, previousColor, lastLog, urlLength)
        {
            lockPosition = 4;
            lockEnabled = generatorCollection.Width;
            cancelInitialized = generatorCollection.Height;
            rootUri = rootFilter;
            // Caches the width, height and raw strip bytes used by the sampling loop.
            addressEnabled = (generatorCollection.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
        }

        internal override void PrintBitmap(int[] generatorCollection, int previousColor, int lastLog, int urlLength, int rootFilter)
        {
            activeKeywords.ChangeServer(lastLog + rootManager, urlLength + windowCount, rootFilter);
            int[] color = new int[4];

            int offset = 0;

            int start = previousColor;

            uint radius = childCategory.UnregisterEditor;

            // limit bounds the running table positions. shiftX and shiftY move the source position
            // back by half of radius times categoryMap or reasonToken.
            int limit = (int)radius << 8;
            int shiftX = ((int)radius * categoryMap) >> 1;
            int shiftY = ((int)radius * reasonToken) >> 1;

            short[] weights = childCategory.UnregisterWindow;

            int[] alpha = new int[rootFilter];

            if (rootUri != null)
            {
                // Must run before the loop, which reuses lastLog and urlLength as scratch for each
                // pixel's source position.
                rootUri.PrintBitmap(alpha, 0, lastLog, urlLength, rootFilter);
            }

            do
            {
                activeKeywords.ClearDeployment(ref lastLog, ref urlLength);

                lastLog += outputAvailable - shiftX;
                urlLength += valuesCollection - shiftY;

                color[0] = color[1] = color[2] = color[3] = 0x2000;

                int startRow = (urlLength >> 8);
                int weightY = ((0xff - (urlLength & 0xff)) * previousId) >> 8;

                int total = 0;
                int startColumn = (lastLog >> 8);
                // Table positions start from the complement of the fractional byte. For example,
                // with previousLock 256 and fraction 0, weightX starts at 255 and the next tap
                // reads 511; with limit 512, the following step to 767 ends the row after two
                // taps.
                int weightX = ((0xff - (lastLog & 0xff)) * previousLock) >> 8;

                int firstWeightX = weightX;
                int column = startColumn;
                int row = startRow;

                while (true)
                {
                    int y = row;
                    if (y < 0)
                    {
                        y = 0;
                    }
                    else if (y >= cancelInitialized)
                    {
                        y = cancelInitialized - 1;
                    }

                    int rowWeight = weights[weightY];

                    weightX = firstWeightX;

                    while (true)
                    {
                        int x = column;
                        if (x < 0)
                        {
                            x = 0;
                        }
                        else if (x >= lockEnabled)
                        {
                            x = lockEnabled - 1;
                        }

                        // Clamped coordinates repeat edge texels; stored rows are bottom-up.
                        offset = ((cancelInitialized - y - 1) * lockEnabled + x) * lockPosition;

                        // Adding 0x2000, half of 1 << 14, rounds the shifted product to nearest
                        // while addressInstance keeps its initial value of 14.
                        int weight = ((rowWeight * weights[weightX] + 0x2000) >> addressInstance);

                        color[0] += addressEnabled[offset] * weight;
                        color[1] += addressEnabled[offset + 1] * weight;
                        color[2] += addressEnabled[offset + 2] * weight;
                        color[3] += addressEnabled[offset + 3] * weight;
                        total += weight;

                        weightX += previousLock;
                        if (weightX >= limit)
                        {
                            break;
                        }

                        column++;
                    }

                    weightY += previousId;
                    if (weightY >= limit)
                    {
                        break;
                    }

                    column = startColumn;
                    row++;
                }

                // Dividing by the summed weights normalises each channel. A signed short table can
                // still push a channel outside 0..255, hence the clamps that follow.
                color[0] /= total;
                color[1] /= total;
                color[2] /= total;
                color[3] /= total;

                if (color[0] < 0)
                {
                    color[0] = 0;
                }

                if (color[1] < 0)
                {
                    color[1] = 0;
                }

                if (color[2] < 0)
                {
                    color[2] = 0;
                }

                if (color[3] < 0)
                {
                    color[3] = 0;
                }

                if (color[3] > (int)0xff)
                {
                    color[3] = (int)0xff;
                }

                if (color[0] > (int)0xff)
                {
                    color[0] = (int)0xff;
                }

                if (color[1] > (int)0xff)
                {
                    color[1] = (int)0xff;
                }

                if (color[2] > (int)0xff)
                {
                    color[2] = (int)0xff;
                }

                // Alpha is scaled by categoryCache with rounding, and bytes 0, 1 and 2 go to bits
                // 16, 8 and 0.
                generatorCollection[previousColor] = ((((color[3] * categoryCache + 0xff) >> 8)) << 24) + ((color[0]) << 16) + ((color[1]) << 8) +
                    (color[2]);
                previousColor++;
                activeKeywords = AspectType.GenerateQueue(activeKeywords);
                rootFilter--;
            }
            while (rootFilter > 0);

            if (rootUri != null)
            {
                for (int index = 0; index < alpha.Length; index++)
                {
                    // Only the alpha byte is replaced, using the mask's low byte scaled by
                    // categoryCache.
                    generatorCollection[start + index] = (generatorCollection[start + index] & 0xffffff) + (((alpha[index] & 0xff) * categoryCache + 0xff) >> 8 << 24);
                }
            }
        }
    }
}
