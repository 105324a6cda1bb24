/*
 * Samples a palette-indexed image for a run of destination pixels and writes packed ARGB ints. For
 * each pixel the inherited lastCaption yields a source position, which is clamped to the image,
 * flipped vertically, turned into a palette index by ViewMemory and looked up in a
 * four-byte-per-entry palette. Subclasses override ViewMemory for their pixel format; this base
 * version always returns index 0.
 */
using MivaFen.Content;

namespace MivaFen.Render.Win
{
    internal class DiskAttribute : AssemblyConverter
    {
        /// <summary>
        /// Four bytes per entry in R, G, B, A order, so entry i starts at 4 * i.
        /// </summary>
        private byte[] palette;

        internal DiskAttribute(PdfVisualImage image, DriveTree transform, byte[] palette, byte alpha) :
            base(image, transform, alpha)
        {
            nextQuery = 1;
            this.palette = palette;
        }

        internal virtual int ViewMemory(int x, int y)
        {
            return 0;
        }

        internal override void SaveEmulator(int[] destination, int offset, int x, int y, int count)
        {
            byte alpha;
            int paletteIndex;
            int pixelX, fixedX, fixedY, pixelY;
            lastCaption.SearchContext(x + queryHeader, y + containerHeader, count);

            int width = urlCache.Width;
            int height = urlCache.Height;

            // A do-while, so one pixel is written even when count is 0.
            do
            {
                fixedX = 0;
                fixedY = 0;

                lastCaption.CloseTextFile(ref fixedX, ref fixedY);

                // Shifting right by 8 floors the value over 256: 1300 gives 5, and -1 gives -1,
                // which is then clamped to 0.
                pixelX = fixedX >> 8;
                pixelY = fixedY >> 8;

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

                // The row is flipped: with height 4, pixelY 0 reads row 3.
                paletteIndex = this.ViewMemory(pixelX, urlCache.Height - pixelY - 1);

                // Alpha comes from the palette entry, not from the constructor's alpha argument.
                alpha = palette[4 * paletteIndex + 3];

                destination[offset] = ((alpha << 24) + (palette[4 * paletteIndex] << 16) + (palette[4 * paletteIndex + 1] << 8) + (palette[4 * paletteIndex + 2]));

                offset++;
                // lastCaption is replaced by what DriveTree.EnableEmulator returns before the next
                // pixel is read.
                lastCaption = DriveTree.EnableEmulator(lastCaption);
                count--;
            } while (count > 0);
        }
    }
}
