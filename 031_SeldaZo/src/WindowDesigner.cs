/*
 * Renders a row of pixels from images with four bytes per pixel in the first strip, using
 * nearest-neighbour sampling. Each position read from the ConditionSet is truncated to a texel,
 * clamped to the image and looked up in bottom-up rows. The mapper advances once per pixel.
 */
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Core;
namespace SeldaZo
{
    internal class WindowDesigner : TextFileStream
    {
        internal WindowDesigner(PdfVisualImage image, ConditionSet mapper, byte opacity)
            : base(image, mapper, opacity)
        {
            namesLength = 4;
        }
        internal override void DisablePackage(int[] pixels, int offset, int x, int y, int count)
        {
            nameMap.ProcessAssistant(x + activeCaption, y + variableCache, count);
            byte[] data = (currentNode.ImageStream as PdfImageStream).Strips[0];
            int width = currentNode.Width;
            int height = currentNode.Height;
            do
            {
                int index;
                int fx = 0;
                int fy = 0;
                nameMap.SelectControl(ref fx, ref fy);
                // The right shift by 8 floors the 8.8 value, including negatives (-1 gives -1),
                // and the clamps below then pull such positions back to the edge.
                int column = fx >> 8;
                int row = fy >> 8;
                if (column < 0)
                {
                    column = 0;
                }
                if (column >= width)
                {
                    column = width - 1;
                }
                if (row < 0)
                {
                    row = 0;
                }
                if (row >= height)
                {
                    row = height - 1;
                }
                // For width 3, height 2, row 0 and column 2, the index is ((2-0-1)*3+2)*4 = 20.
                index = ((currentNode.Height - row - 1) * width + column) * namesLength;
                // Byte 3 becomes bits 24-31, and bytes 0, 1 and 2 become bits 16-23, 8-15 and 0-7.
                pixels[offset] = ((data[index + 3]) << 24) + ((data[index]) << 16) + ((data[index + 1]) << 8) + (data[index + 2]);
                offset++;
                nameMap = ConditionSet.BatchBuildPage(nameMap);
                count--;
            }
            while (count > 0);
        }
    }
}
