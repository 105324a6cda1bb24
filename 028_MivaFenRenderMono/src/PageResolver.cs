/*
 * Fills a run of ARGB pixels by nearest-neighbour sampling of a three-byte-per-pixel image whose
 * rows are stored bottom to top, advancing a TeltanexConverter one output pixel at a time. Every
 * output pixel takes the constant alpha given to the constructor.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
    internal class PageResolver : ViewSite
    {
        internal PageResolver(PdfVisualImage image, TeltanexConverter transform, byte alpha) : base(image, transform, alpha)
        {
            lockPosition = 3;
        }

        internal override void DisableTreeNode(int[] pixels, int start, int x, int y, int count)
        {
            // Starts the transform at the center of the first target pixel; the positions it then
            // yields are read as fixed point with 8 fraction bits, as the >> 8 below treats them.
            previousAddress.HideIcon(x + outputCache, y + fontLength, count);
            byte[] strips = ((PdfImageStream)pathInitialized.ImageStream).Strips[0];
            int width = pathInitialized.Width;
            int height = pathInitialized.Height;
            do
            {
                int sourceX = 0;
                int sourceY = 0;
                previousAddress.AllocateTextFile(ref sourceX, ref sourceY);
                // Coordinates past any edge are clamped to the nearest border pixel rather than
                // skipped.
                int column = sourceX >> 8;
                int row = sourceY >> 8;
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
                // The row is flipped because storage runs bottom to top: with height 10, row 0
                // reads the last stored row.
                int offset = ((pathInitialized.Height - row - 1) * width + column) * lockPosition;
                if (offset >= 0 && offset + 2 < strips.Length)
                {
                    pixels[start] = (generatorSet << 24) + (strips[offset] << 16) + (strips[offset + 1] << 8) + strips[offset + 2];
                }
                else
                {
                    pixels[start] = generatorSet << 24;
                }
                start++;
                previousAddress = TeltanexConverter.ClosePartition(previousAddress);
                count--;
            }
            while (count > 0);
        }
    }
}
