/*
 * Renders a run of pixels by nearest-neighbour sampling of a four-byte-per-pixel strip. Each
 * fixed-point source position from activeKeywords is truncated to a texel, clamped to the image
 * and copied straight into the output.
 */
namespace MivaFen.Render.Xamarin.Mac
{
    internal class PackageFactory : TemplateOptions
    {
        internal PackageFactory(MivaFen.Content.PdfVisualImage generatorCollection, AspectType previousColor, byte lastLog)
            : base(generatorCollection, previousColor, lastLog)
        {
            lockPosition = 4;
        }

        /// <summary>
        /// Fills rootFilter entries of generatorCollection from index previousColor. No offset is
        /// subtracted, and neither categoryCache scaling nor zero-alpha handling is applied.
        /// </summary>
        internal override void PrintBitmap(int[] generatorCollection, int previousColor, int lastLog, int urlLength, int rootFilter)
        {
            activeKeywords.ChangeServer(lastLog + rootManager, urlLength + windowCount, rootFilter);

            byte[] data = (nodeMap.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];

            int width = nodeMap.Width, height = nodeMap.Height;

            do
            {
                int offset;
                int sourceX = 0;
                int sourceY = 0;

                activeKeywords.ClearDeployment(ref sourceX, ref sourceY);

                // >> 8 drops the 8 fractional bits, e.g. 0x2FF maps to column 2.
                int x = (sourceX >> 8);
                int y = (sourceY >> 8);

                if (x < 0)
                {
                    x = 0;
                }

                if (x >= width)
                {
                    x = width - 1;
                }

                if (y < 0)
                {
                    y = 0;
                }

                if (y >= height)
                {
                    y = height - 1;
                }

                offset = ((nodeMap.Height - y - 1) * width + x) * lockPosition;

                // Byte 3 becomes the top (alpha) byte and bytes 0, 1 and 2 fill bits 16, 8 and 0.
                // Rows are read bottom-up.
                generatorCollection[previousColor] = (data[offset + 3] << 24) + (data[offset] << 16) + (data[offset + 1] << 8) + data[offset + 2];

                previousColor++;
                activeKeywords = AspectType.GenerateQueue(activeKeywords);
                rootFilter--;
            }
            while (rootFilter > 0);
        }
    }
}
