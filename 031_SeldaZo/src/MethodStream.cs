/*
 * Renders a row of pixels from images with four bytes per pixel including alpha, using bilinear
 * sampling, and can replace the alpha with a soft mask. When a mask stream is supplied, it first
 * renders the same span into a temporary buffer. The main loop then blends the four texels around
 * each mapped position, treats fully transparent texels as white with zero alpha, and scales alpha
 * by opacity. A final pass overwrites each pixel's alpha with the mask's lowest byte scaled by
 * opacity.
 */
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Core;
namespace SeldaZo
{
    internal class MethodStream : TextFileStream
    {
        /// <summary>
        /// When this is null, the blended alpha is kept.
        /// </summary>
        private TextFileStream softMask;
        internal MethodStream(PdfVisualImage image, ConditionSet mapper, byte opacity, TextFileStream maskSource)
            : base(image, mapper, opacity)
        {
            namesLength = 4;
            softMask = maskSource;
        }
        internal override void DisablePackage(int[] pixels, int offset, int x, int y, int count)
        {
            nameMap.ProcessAssistant(x + activeCaption, y + variableCache, count);
            byte[] data = (currentNode.ImageStream as PdfImageStream).Strips[0];
            int width = currentNode.Width;
            int height = currentNode.Height;
            int[] sums = new int[4];
            // Sized before the loop decrements count, so it matches the span length. start records
            // where the span begins, before offset advances.
            int[] maskPixels = new int[count];
            int index;
            int start = offset;
            if (softMask != null)
            {
                // The mask renders the same device span into its own buffer, starting at index 0.
                softMask.DisablePackage(maskPixels, 0, x, y, count);
            }
            do
            {
                int fx = 0;
                int fy = 0;
                nameMap.SelectControl(ref fx, ref fy);
                // Removing half a texel (128) makes the masked fractions measure distance from
                // texel centres.
                fx -= versionEnabled;
                fy -= variableSet;
                int left = fx >> 8;
                int top = fy >> 8;
                // 32768 is one half of the 65536 weight total, so the shifts by 16 round to
                // nearest.
                sums[0] = sums[1] = sums[2] = sums[3] = 32768;
                fx &= 255;
                fy &= 255;
                int weight;
                int column = left;
                if (column < 0)
                {
                    column = 0;
                }
                if (column >= width)
                {
                    column = width - 1;
                }
                int row = top;
                if (row < 0)
                {
                    row = 0;
                }
                if (row >= height)
                {
                    row = height - 1;
                }
                index = ((currentNode.Height - row - 1) * width + column) * namesLength;
                weight = (handlerPosition - fx) * (handlerPosition - fy);
                // A texel whose alpha byte is 0 adds white to the colour sums and nothing to
                // alpha. For example, weight 49152 on an opaque black texel with alpha 255 and
                // weight 16384 on a transparent texel give colour 64 and alpha 191.
                if (data[index + 3] == 0)
                {
                    sums[0] += (weight * 255);
                    sums[1] += (weight * 255);
                    sums[2] += (weight * 255);
                }
                else
                {
                    sums[0] += (weight * data[index++]);
                    sums[1] += (weight * data[index++]);
                    sums[2] += (weight * data[index++]);
                    sums[3] += (weight * data[index]);
                }
                column = left + 1;
                if (column < 0)
                {
                    column = 0;
                }
                if (column >= width)
                {
                    column = width - 1;
                }
                index = ((currentNode.Height - row - 1) * width + column) * namesLength;
                // The right neighbour reuses the row clamped for the top pair.
                weight = fx * (handlerPosition - fy);
                if (data[index + 3] == 0)
                {
                    sums[0] += (weight * 255);
                    sums[1] += (weight * 255);
                    sums[2] += (weight * 255);
                }
                else
                {
                    sums[0] += (weight * data[index++]);
                    sums[1] += (weight * data[index++]);
                    sums[2] += (weight * data[index++]);
                    sums[3] += (weight * data[index]);
                }
                column = left;
                if (column < 0)
                {
                    column = 0;
                }
                if (column >= width)
                {
                    column = width - 1;
                }
                // The bottom pair reads the next row, clamped so that the last row repeats.
                row = top + 1;
                if (row < 0)
                {
                    row = 0;
                }
                if (row >= height)
                {
                    row = height - 1;
                }
                index = ((currentNode.Height - row - 1) * width + column) * namesLength;
                weight = (handlerPosition - fx) * fy;
                if (data[index + 3] == 0)
                {
                    sums[0] += (weight * 255);
                    sums[1] += (weight * 255);
                    sums[2] += (weight * 255);
                }
                else
                {
                    sums[0] += (weight * data[index++]);
                    sums[1] += (weight * data[index++]);
                    sums[2] += (weight * data[index++]);
                    sums[3] += (weight * data[index]);
                }
                column = left + 1;
                if (column < 0)
                {
                    column = 0;
                }
                if (column >= width)
                {
                    column = width - 1;
                }
                index = ((currentNode.Height - row - 1) * width + column) * namesLength;
                weight = fx * fy;
                if (data[index + 3] == 0)
                {
                    sums[0] += (weight * 255);
                    sums[1] += (weight * 255);
                    sums[2] += (weight * 255);
                }
                else
                {
                    sums[0] += (weight * data[index++]);
                    sums[1] += (weight * data[index++]);
                    sums[2] += (weight * data[index++]);
                    sums[3] += (weight * data[index]);
                }
                // Alpha here is scaled by opacity/255, so opacity 255 leaves 191 as 191, while the
                // colour channels pass through unscaled.
                pixels[offset] = (((sums[3] >> 16) * queryEnabled / 255) << 24) + ((sums[0] >> 16) << 16) + ((sums[1] >> 16) << 8) + (sums[2] >> 16);
                offset++;
                nameMap = ConditionSet.BatchBuildPage(nameMap);
                count--;
            }
            while (count > 0);
            if (softMask != null)
            {
                for (int i = 0; i < maskPixels.Length; i++)
                {
                    // 16777215 keeps the colour bits. The mask's lowest byte times opacity, plus
                    // 255, shifted right by 8 becomes the new alpha, so mask 255 at opacity 255
                    // gives 255 and mask 0 gives 0.
                    pixels[start + i] = (pixels[start + i] & 16777215) + ((((maskPixels[i] & 255) * queryEnabled) + 255) >> 8 << 24);
                }
            }
        }
    }
}
