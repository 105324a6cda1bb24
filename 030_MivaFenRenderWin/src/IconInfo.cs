/*
 * Samples an image of three bytes per pixel for a run of destination pixels and writes packed ARGB
 * ints, with alpha from the base-class reason field. Each source position from lastCaption is
 * divided by 256 with flooring, clamped to the image and flipped vertically before three bytes are
 * read from the first strip.
 */
using MivaFen.Content;

namespace MivaFen.Render.Win
{
    internal class IconInfo : AssemblyConverter
    {
        internal IconInfo(PdfVisualImage image, DriveTree transform, byte alpha) : base(image, transform, alpha)
        {
            // Used below as the byte count per pixel in the source index.
            nextQuery = 3;
        }

        internal override void SaveEmulator(int[] destination, int offset, int x, int y, int count)
        {
            int pixelY, index;
            lastCaption.SearchContext(x + queryHeader, y + containerHeader, count);

            byte[] data = (urlCache.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];

            int width = urlCache.Width;
            int height = urlCache.Height;

            // Runs at least once, so a count of 0 still writes one pixel.
            do
            {
                int pixelX;
                int fixedX = 0;
                int fixedY = 0;

                lastCaption.CloseTextFile(ref fixedX, ref fixedY);

                pixelX = (fixedX >> 8);
                pixelY = (fixedY >> 8);

                if (pixelX < 0)
                {
                    pixelX = 0;
                }
                if (pixelX >= width)
                {
                    pixelX = width - 1;
                }

                if (pixelY < 0)
                {
                    pixelY = 0;
                }
                if (pixelY >= height)
                {
                    pixelY = height - 1;
                }

                // Example: width 10, height 4 and pixel (2, 0) read row 3, so index (3 * 10 + 2) *
                // 3 = 96, and bytes 96 to 98 give red, green and blue.
                index = ((urlCache.Height - pixelY - 1) * width + pixelX) * nextQuery;

                destination[offset] = ((reason << 24) + (data[index] << 16) + (data[index + 1] << 8) + (data[index + 2]));

                offset++;
                lastCaption = DriveTree.EnableEmulator(lastCaption);
                count--;
            } while (count > 0);
        }
    }
}
