/*
 * Renders a row of pixels from a palette-indexed image using bilinear sampling. For each output
 * pixel, DisablePackage reads an 8.8 fixed-point image position from the ConditionSet and splits
 * it into a top-left texel and two 8-bit fractions. It resolves the four neighbouring texels
 * through the overridable ResolveSelection and blends their palette entries with fixed-point
 * weights. The result is packed with its alpha scaled by opacity. The mapper advances once per
 * pixel, so the stepping set up by ProcessAssistant is consumed in order.
 */
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Core;
namespace SeldaZo
{
    internal class AssistantList : TextFileStream
    {
        private byte[] palette;
        internal AssistantList(PdfVisualImage image, ConditionSet mapper, byte[] palette, byte opacity)
            : base(image, mapper, opacity)
        {
            namesLength = 1;
            this.palette = palette;
        }
        internal virtual int ResolveSelection(int x, int y)
        {
            return 0;
        }
        internal override void DisablePackage(int[] pixels, int offset, int x, int y, int count)
        {
            nameMap.ProcessAssistant(x + activeCaption, y + variableCache, count);
            int width = currentNode.Width;
            int height = currentNode.Height;
            int[] sums = new int[4];
            do
            {
                int index;
                int fx = 0;
                int fy = 0;
                nameMap.SelectControl(ref fx, ref fy);
                // Removing half a texel (128 in 8.8) makes the fraction measure the distance from
                // the left and top texel centres. A position of 3.75 texels (960) becomes 832,
                // which gives left 3 and fraction 64.
                fx -= versionEnabled;
                fy -= variableSet;
                int left = fx >> 8;
                int top = fy >> 8;
                // 32768 is one half in the 16.16 sums, so the final shift by 16 rounds to nearest.
                sums[0] = sums[1] = sums[2] = sums[3] = 32768;
                fx &= 255;
                fy &= 255;
                int weight;
                // Each neighbour is clamped on its own, so at the image border the edge texel is
                // repeated instead of being read out of range.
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
                index = ResolveSelection(column, currentNode.Height - row - 1);
                // The four weights are (256-fx)(256-fy), fx(256-fy), (256-fx)fy and fx*fy, and
                // they always sum to 65536. With fx 64 and fy 0 they are 49152, 16384, 0 and 0.
                weight = (handlerPosition - fx) * (handlerPosition - fy);
                sums[0] += weight * palette[4 * index];
                sums[1] += weight * palette[4 * index + 1];
                sums[2] += weight * palette[4 * index + 2];
                sums[3] += weight * palette[4 * index + 3];
                // The right neighbour reuses the row already clamped for the top pair.
                column = left + 1;
                if (column < 0)
                {
                    column = 0;
                }
                if (column >= width)
                {
                    column = width - 1;
                }
                index = ResolveSelection(column, currentNode.Height - row - 1);
                weight = fx * (handlerPosition - fy);
                sums[0] += weight * palette[4 * index];
                sums[1] += weight * palette[4 * index + 1];
                sums[2] += weight * palette[4 * index + 2];
                sums[3] += weight * palette[4 * index + 3];
                column = left;
                if (column < 0)
                {
                    column = 0;
                }
                if (column >= width)
                {
                    column = width - 1;
                }
                // The bottom pair uses the next row down, clamped so that the last row repeats.
                row = top + 1;
                if (row < 0)
                {
                    row = 0;
                }
                if (row >= height)
                {
                    row = height - 1;
                }
                index = ResolveSelection(column, currentNode.Height - row - 1);
                weight = (handlerPosition - fx) * fy;
                sums[0] += weight * palette[4 * index];
                sums[1] += weight * palette[4 * index + 1];
                sums[2] += weight * palette[4 * index + 2];
                sums[3] += weight * palette[4 * index + 3];
                column = left + 1;
                if (column < 0)
                {
                    column = 0;
                }
                if (column >= width)
                {
                    column = width - 1;
                }
                index = ResolveSelection(column, currentNode.Height - row - 1);
                weight = fx * fy;
                sums[0] += weight * palette[4 * index];
                sums[1] += weight * palette[4 * index + 1];
                sums[2] += weight * palette[4 * index + 2];
                sums[3] += weight * palette[4 * index + 3];
                // Each channel sum is shifted down by 16. With the weights above and entry bytes
                // 100 and 200, 32768 + 49152*100 + 16384*200 gives 125. Alpha is then scaled by
                // opacity through (a*opacity+255)>>8, so alpha 255 at opacity 255 stays 255, and
                // at opacity 128 it becomes 128.
                pixels[offset] = ((((sums[3] >> 16) * queryEnabled + 255) >> 8) << 24) + ((sums[0] >> 16) << 16) + ((sums[1] >> 16) << 8) + (sums[2] >> 16);
                offset++;
                // Advances the mapper in place to the next pixel's position.
                nameMap = ConditionSet.BatchBuildPage(nameMap);
                count--;
            }
            while (count > 0);
        }
    }
}
