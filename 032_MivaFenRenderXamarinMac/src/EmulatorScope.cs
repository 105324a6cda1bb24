/*
 * Renders pixels by bilinear interpolation, where each texel is a lookup: HideDevice turns a
 * column and a bottom-up row into an entry index, and currentSession supplies four bytes for that
 * entry. Subclasses override HideDevice to read real image data. The base version returns 0, so
 * without an override every texel resolves to the first entry.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class EmulatorScope : TemplateOptions
    {
        /// <summary>
        /// Four bytes per entry; entry i occupies indices 4 * i through 4 * i + 3.
        /// </summary>
        private byte[] currentSession;

        internal EmulatorScope(MivaFen.Content.PdfVisualImage generatorCollection, AspectType previousColor, byte[] lastLog, byte urlLength)
            : base(generatorCollection, previousColor, urlLength)
        {
            lockPosition = 1;
            currentSession = lastLog;
        }

        /// <summary>
        /// Maps a column and a stored-row number to an entry in currentSession; the result must be
        /// below currentSession.Length / 4.
        /// </summary>
        internal virtual int HideDevice(int generatorCollection, int previousColor)
        {
            return 0;
        }

        /// <summary>
        /// Writes rootFilter pixels into generatorCollection from index previousColor, starting at
        /// source position lastLog, urlLength.
        /// </summary>
        internal override void PrintBitmap(int[] generatorCollection, int previousColor, int lastLog, int urlLength, int rootFilter)
        {
            activeKeywords.ChangeServer(lastLog + rootManager, urlLength + windowCount, rootFilter);

            int width = nodeMap.Width;
            int height = nodeMap.Height;
            int[] color = new int[4];

            do
            {
                int fractionX = 0;
                int fractionY = 0;

                activeKeywords.ClearDeployment(ref fractionX, ref fractionY);

                // The source position has 8 fractional bits: the high part picks the top-left
                // texel, and the low byte weighs the four neighbours.
                fractionX -= outputAvailable;
                fractionY -= valuesCollection;

                int left = (fractionX >> 8);
                int top = (fractionY >> 8);

                // 0x8000 makes the final >> 16 round to nearest.
                color[0] = color[1] = color[2] = color[3] = 0x8000;

                fractionX &= 0xff;
                fractionY &= 0xff;

                int index, x = left;

                // Clamping repeats edge texels for positions outside the image.
                if (x < 0)
                {
                    x = 0;
                }

                if (x >= width)
                {
                    x = width - 1;
                }

                int weight, y = top;

                if (y < 0)
                {
                    y = 0;
                }

                if (y >= height)
                {
                    y = height - 1;
                }

                // The row passed is Height - y - 1, so HideDevice works in stored, bottom-up row
                // order.
                index = HideDevice(x, nodeMap.Height - y - 1);

                // Each weight is a product of complementary fractions, so the top-left texel gets
                // all the weight when both fractions are 0.
                weight = ((colorLength - fractionX) * (colorLength - fractionY));

                color[0] += weight * currentSession[4 * index + 0];
                color[1] += weight * currentSession[4 * index + 1];
                color[2] += weight * currentSession[4 * index + 2];
                color[3] += weight * currentSession[4 * index + 3];

                x = left + 1;

                if (x < 0)
                {
                    x = 0;
                }

                if (x >= width)
                {
                    x = width - 1;
                }

                index = HideDevice(x, nodeMap.Height - y - 1);

                weight = (fractionX * (colorLength - fractionY));

                color[0] += weight * currentSession[4 * index + 0];
                color[1] += weight * currentSession[4 * index + 1];
                color[2] += weight * currentSession[4 * index + 2];
                color[3] += weight * currentSession[4 * index + 3];

                x = left;

                if (x < 0)
                {
                    x = 0;
                }

                if (x >= width)
                {
                    x = width - 1;
                }

                y = top + 1;

                if (y < 0)
                {
                    y = 0;
                }

                if (y >= height)
                {
                    y = height - 1;
                }

                if (y >= height)
                {
                    y = height - 1;
                }

                index = HideDevice(x, nodeMap.Height - y - 1);

                weight = ((colorLength - fractionX) * fractionY);

                color[0] += weight * currentSession[4 * index + 0];
                color[1] += weight * currentSession[4 * index + 1];
                color[2] += weight * currentSession[4 * index + 2];
                color[3] += weight * currentSession[4 * index + 3];

                x = left + 1;

                if (x < 0)
                {
                    x = 0;
                }

                if (x >= width)
                {
                    x = width - 1;
                }

                index = HideDevice(x, nodeMap.Height - y - 1);

                weight = (fractionX * fractionY);

                color[0] += weight * currentSession[4 * index + 0];
                color[1] += weight * currentSession[4 * index + 1];
                color[2] += weight * currentSession[4 * index + 2];
                color[3] += weight * currentSession[4 * index + 3];

                // Alpha is scaled by categoryCache with rounding: a channel of 255 with
                // categoryCache 255 gives (255 + 65025) >> 8 = 255. The other three channels drop
                // their 16 weight bits and land in bits 16, 8 and 0.
                generatorCollection[previousColor] = ((255 + (color[3] >> 16) * categoryCache) >> 8 << 24) + ((color[0] >> 16) << 16) + ((color[1] >> 16) << 8) +
                    (color[2] >> 16);

                previousColor++;
                // Each pixel's position comes from the object that GenerateQueue returns.
                activeKeywords = AspectType.GenerateQueue(activeKeywords);
                rootFilter--;

            }
            while (rootFilter > 0);
        }
    }
}
