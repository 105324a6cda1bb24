/*
 * Bilinearly samples a four-byte-per-pixel image, rows stored bottom to top, into ARGB pixels
 * along a TeltanexConverter, and can replace each result's alpha with the output of a second
 * ViewSite used as a mask. Each output pixel blends its four neighbouring source pixels using
 * 8-bit fractional weights. A neighbour whose fourth byte is zero, or that lies outside the strip,
 * adds white to the colour and nothing to alpha. When a mask is set, it renders the same span
 * first into a temporary array, and its low byte per pixel becomes the final alpha, scaled by this
 * site's constant alpha.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    internal class QueueResolver : ViewSite
    {
        private ViewSite maskSite;

        internal QueueResolver(PdfVisualImage image, TeltanexConverter transform, byte alpha, ViewSite mask) : base(image, transform, alpha)
        {
            lockPosition = 4;
            maskSite = mask;
        }

        internal override void DisableTreeNode(int[] pixels, int start, int x, int y, int count)
        {
            previousAddress.HideIcon(x + outputCache, y + fontLength, count);
            byte[] strips = ((PdfImageStream)pathInitialized.ImageStream).Strips[0];
            int width = pathInitialized.Width;
            int height = pathInitialized.Height;
            int[] sum = new int[4];
            int[] maskValues = new int[count];
            int offset;
            // Saved because start advances in the loop, and the mask pass below rewrites from the
            // first pixel.
            int first = start;
            if (maskSite != null)
            {
                // The mask fills a buffer of count values for the same x, y span through its own
                // transform.
                maskSite.DisableTreeNode(maskValues, 0, x, y, count);
            }
            do
            {
                int fractionX = 0;
                int fractionY = 0;
                previousAddress.AllocateTextFile(ref fractionX, ref fractionY);
                // Subtracting lastNode and previousGenerator, each 128 from ViewSite's
                // constructor, aligns positions to pixel centers: a position of 384 becomes 256,
                // which is column 1 with zero fraction.
                fractionX -= lastNode;
                fractionY -= previousGenerator;
                int baseColumn = fractionX >> 8;
                int baseRow = fractionY >> 8;
                // The four weights always total 65536, so 32768 is half a unit and the >> 16 below
                // rounds. For fractions 64 and 192 the weights are 12288 + 4096 + 36864 + 12288 =
                // 65536.
                sum[0] = (sum[1] = (sum[2] = (sum[3] = 32768)));
                fractionX &= 255;
                fractionY &= 255;
                int weight;
                int column = baseColumn;
                if (column < 0)
                {
                    column = 0;
                }
                if (column >= width)
                {
                    column = width - 1;
                }
                int row = baseRow;
                if (row < 0)
                {
                    row = 0;
                }
                if (row >= height)
                {
                    row = height - 1;
                }
                offset = ((pathInitialized.Height - row - 1) * width + column) * lockPosition;
                weight = (256 - fractionX) * (256 - fractionY);
                // Transparent or missing neighbours add white to the colour and zero to alpha, so
                // fully transparent areas blend toward white rather than toward their stored
                // colour.
                if (offset < 0 || offset + 3 >= strips.Length || strips[offset + 3] == 0)
                {
                    sum[0] += weight * 255;
                    sum[1] += weight * 255;
                    sum[2] += weight * 255;
                }
                else
                {
                    sum[0] += weight * strips[offset++];
                    sum[1] += weight * strips[offset++];
                    sum[2] += weight * strips[offset++];
                    sum[3] += weight * strips[offset];
                }
                // The second tap uses the same clamped row and the next column; the third and
                // fourth taps repeat this one row lower.
                column = baseColumn + 1;
                if (column < 0)
                {
                    column = 0;
                }
                if (column >= width)
                {
                    column = width - 1;
                }
                offset = ((pathInitialized.Height - row - 1) * width + column) * lockPosition;
                weight = fractionX * (256 - fractionY);
                if (offset < 0 || offset + 3 >= strips.Length || strips[offset + 3] == 0)
                {
                    sum[0] += weight * 255;
                    sum[1] += weight * 255;
                    sum[2] += weight * 255;
                }
                else
                {
                    sum[0] += weight * strips[offset++];
                    sum[1] += weight * strips[offset++];
                    sum[2] += weight * strips[offset++];
                    sum[3] += weight * strips[offset];
                }
                column = baseColumn;
                if (column < 0)
                {
                    column = 0;
                }
                if (column >= width)
                {
                    column = width - 1;
                }
                row = baseRow + 1;
                if (row < 0)
                {
                    row = 0;
                }
                if (row >= height)
                {
                    row = height - 1;
                }
                offset = ((pathInitialized.Height - row - 1) * width + column) * lockPosition;
                weight = (256 - fractionX) * fractionY;
                if (offset < 0 || offset + 3 >= strips.Length || strips[offset + 3] == 0)
                {
                    sum[0] += weight * 255;
                    sum[1] += weight * 255;
                    sum[2] += weight * 255;
                }
                else
                {
                    sum[0] += weight * strips[offset++];
                    sum[1] += weight * strips[offset++];
                    sum[2] += weight * strips[offset++];
                    sum[3] += weight * strips[offset];
                }
                column = baseColumn + 1;
                if (column < 0)
                {
                    column = 0;
                }
                if (column >= width)
                {
                    column = width - 1;
                }
                offset = ((pathInitialized.Height - row - 1) * width + column) * lockPosition;
                weight = fractionX * fractionY;
                if (offset < 0 || offset + 3 >= strips.Length || strips[offset + 3] == 0)
                {
                    sum[0] += weight * 255;
                    sum[1] += weight * 255;
                    sum[2] += weight * 255;
                }
                else
                {
                    sum[0] += weight * strips[offset++];
                    sum[1] += weight * strips[offset++];
                    sum[2] += weight * strips[offset++];
                    sum[3] += weight * strips[offset];
                }
                // Each channel sum is a 16.16 value. Alpha is also scaled by the constant alpha,
                // so a source alpha of 255 with constant 128 gives 255 * 128 / 255 = 128.
                pixels[start] = ((sum[3] >> 16) * generatorSet / 255 << 24) + ((sum[0] >> 16) << 16) + ((sum[1] >> 16) << 8) + (sum[2] >> 16);
                start++;
                previousAddress = TeltanexConverter.ClosePartition(previousAddress);
                count--;
            }
            while (count > 0);
            if (maskSite != null)
            {
                for (int i = 0; i < maskValues.Length; i++)
                {
                    // Keeps RGB and replaces alpha with the mask's low byte times the constant
                    // alpha, rounded by + 255 >> 8: mask 255 with constant 255 gives (65025 + 255)
                    // >> 8 = 255.
                    pixels[first + i] = (pixels[first + i] & 0xFFFFFF) + ((maskValues[i] & 0xFF) * generatorSet + 255 >> 8 << 24);
                }
            }
        }
    }
}
