/*
 * Samples an image stored as 3 bytes per pixel with nearest-neighbour lookup. Each step reads the
 * fixed-point position from the stepper, truncates it to a pixel, clamps it to the image and reads
 * the bottom-up strip. Every result takes filterSet as alpha. Unlike BitmapInvoker, no offsets are
 * subtracted and no neighbours are blended.
 */
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Content;

namespace SeldaZo
{
    // Sampler - data provider for 8 bits per component RGB sampled 
    internal class WindowInvoker : AddinTable
    {
        internal WindowInvoker(PdfVisualImage image, NodeScope mm, byte alpha)
            : base(image, mm, alpha)
        {
            currentContainer = 3;
        }

        /// <summary>
        /// Writes dx entries starting at resultOffset, and always at least one.
        /// </summary>
        internal override void AttachSymbol(int[] result, int resultOffset, int sx, int sy, int dx)
        {
            previousName.NavigateDialog(sx + syncObjectSet, sy + cancelHeader, dx);

            byte[] pixels = (handlerHeader.ImageStream as PdfImageStream).Strips[0];

            int imageWidth = this.handlerHeader.Width;
            int imageHeight = handlerHeader.Height;

            do
            {
                int frameInfoInt = 0;
                int commandInfo = 0;

                previousName.NavigateSelection(ref frameInfoInt, ref commandInfo);

                // Drops the 8 fraction bits, so the lower pixel is chosen rather than the closest
                // one.
                int u = frameInfoInt >> 8;
                int v = commandInfo >> 8;

                if (u < 0)
                {
                    u = 0;
                }

                if (u >= imageWidth)
                {
                    u = imageWidth - 1;
                }

                if (v < 0)
                {
                    v = 0;
                }

                if (v >= imageHeight)
                {
                    v = imageHeight - 1;
                }

                // Flips the row to the strip's bottom-up order, then scales by 3 bytes per pixel.
                int j = (handlerHeader.Height - v - 1) * imageWidth + u;

                j *= currentContainer;

                // Requires all 3 bytes to exist; otherwise the pixel becomes 0, transparent black.
                if (j >= 0 && j <= pixels.Length - 3)
                {
                    // Packs as ARGB with stored order R, G, B, and filterSet as the alpha byte.
                    result[resultOffset] = (filterSet << 24) + (pixels[j] << 16) + (pixels[j + 1] << 8) + pixels[j + 2];
                }
                else
                {
                    result[resultOffset] = 0;
                }

                resultOffset++;

                previousName = NodeScope.TestGroup(previousName);

                dx--;
            }
            while (dx > 0);
        }
    }
}
