/*
 * Shades runs of pixels from a palette image: for each pixel it steps the inherited handlerLength
 * through fixed-point image coordinates, clamps them to the image, asks UpdateDatabase for a
 * palette index and packs that palette entry into an int colour. UpdateDatabase returns 0 here, so
 * subclasses such as BookmarkOptions supply the real indices.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class NodeAttribute :
        DatabaseScope
    {
        private byte[] palette;

        internal NodeAttribute(
            MivaFen.Content.PdfVisualImage
                image,
            BitmapOptions options,
            byte[] palette, byte mode)
            : base(image, options,
                   mode)
        {
            rootHandler = 1;
            this.palette = palette;
        }

        internal virtual int
            UpdateDatabase(int x,
                              int y)
        {
            return 0;
        }

        internal override void EditPane(
            int[] pixels,
            int offset,
            int x, int y,
            int count)
        {
            // The run starts at the pixel shifted by currentQuery and logSet.
            handlerLength.QuoteVector(
                x + currentQuery,
                y + logSet,
                count);

            int width = previousPropStore.Width;
            int height = previousPropStore.Height;

            // The do-while writes one pixel even when count is 0.
            do
            {
                int index;
                int fixedX = 0; int fixedY = 0;
                handlerLength
                    .AllocateDirectory(ref
                                                fixedX,
                                            ref
                                                fixedY);

                // Coordinates carry 8 fractional bits, so fixedX 773 gives column 3; positions
                // outside the image are clamped to the nearest edge pixel.
                int column = fixedX >> 8;
                int row = fixedY >>
                         8;

                if (column < 0) column = 0;
                if (column >= width) column = width - 1;

                if (row < 0) row = 0;
                if (row >= height) row = height - 1;

                // Rows are flipped: with Height 100, row 0 reads image row 99.
                index =
                    UpdateDatabase(column, previousPropStore.Height - row - 1);

                // Each palette entry is 4 bytes; byte 3 becomes bits 24-31 and bytes 0, 1 and 2
                // bits 16-23, 8-15 and 0-7, so index 5 reads palette[20] to palette[23].
                pixels[offset] =
                    (palette[(index << 2) + 3] << 24) +
                    (palette[(index << 2)] << 16) +
                    (palette[(index << 2) + 1] << 8) +
                    palette[(index << 2) + 2];
                offset++;
                handlerLength =
                    BitmapOptions.
                        BatchBuild(
                            handlerLength);
            } while (--count > 0);
        }
    }
}
