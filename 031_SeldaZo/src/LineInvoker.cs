/*
 * Renders a row of pixels from images with three bytes per pixel in the first strip, using
 * bilinear sampling. Each output pixel takes its 8.8 fixed-point image position from the
 * ConditionSet and blends the four surrounding texels with weights that sum to 65536. The opacity
 * byte becomes the alpha of every pixel. The mapper advances once per pixel, after the position is
 * read.
 */
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Core;
namespace SeldaZo
{
    internal class LineInvoker : TextFileStream
    {
        internal LineInvoker(PdfVisualImage image, ConditionSet mapper, byte opacity)
            : base(image, mapper, opacity)
        {
            namesLength = 3;
        }
        internal override void DisablePackage(int[] pixels, int offset, int x, int y, int count)
        {
            nameMap.ProcessAssistant(x + activeCaption, y + variableCache, count);
            byte[] data = (currentNode.ImageStream as PdfImageStream).Strips[0];
            int width = currentNode.Width;
            int height = currentNode.Height;
            int[] sums = new int[3];
            do
            {
                int index;
                int fx = 0;
                int fy = 0;
                nameMap.SelectControl(ref fx, ref fy);
                // Subtracting 128, half a texel, makes fx and fy, after masking, the distance from
                // the top-left neighbour's centre. A position of 3.75 texels (960) gives left 3
                // and fraction 64.
                fx -= versionEnabled;
                fy -= variableSet;
                int left = fx >> 8;
                int top = fy >> 8;
                // 32768 is one half of 65536, so the shift right by 16 at the end rounds to
                // nearest.
                sums[0] = sums[1] = sums[2] = 32768;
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
                // Rows are stored bottom-up and namesLength is 3. For width 4, height 2, row 0 and
                // column 1, the index is (1*4+1)*3 = 15.
                index = ((currentNode.Height - row - 1) * width + column) * namesLength;
                // Weights fall as the sample moves away from a texel. With fx 64 and fy 0, this
                // texel gets 192*256 = 49152 and the right one 64*256 = 16384.
                weight = (handlerPosition - fx) * (handlerPosition - fy);
                sums[0] += (weight * data[index++]);
                sums[1] += (weight * data[index++]);
                sums[2] += (weight * data[index]);
                // Neighbours are clamped one at a time, so the edge texel repeats at the image
                // border.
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
                weight = fx * (handlerPosition - fy);
                sums[0] += (weight * data[index++]);
                sums[1] += (weight * data[index++]);
                sums[2] += (weight * data[index]);
                column = left;
                if (column < 0)
                {
                    column = 0;
                }
                if (column >= width)
                {
                    column = width - 1;
                }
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
                sums[0] += (weight * data[index++]);
                sums[1] += (weight * data[index++]);
                sums[2] += (weight * data[index]);
                column = (left + 1);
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
                sums[0] += (weight * data[index++]);
                sums[1] += (weight * data[index++]);
                sums[2] += (weight * data[index]);
                // Each sum lands in one byte. With weights 49152 and 16384 on bytes 100 and 200
                // the channel is 125. Data bytes 0, 1 and 2 go to bits 16-23, 8-15 and 0-7, and
                // opacity goes to bits 24-31.
                pixels[offset] = ((queryEnabled << 24) + ((sums[0] >> 16) << 16) + ((sums[1] >> 16) << 8) + (sums[2] >> 16));
                offset++;
                nameMap = ConditionSet.BatchBuildPage(nameMap);
                count--;
            }
            while (count > 0);
        }
    }
}
