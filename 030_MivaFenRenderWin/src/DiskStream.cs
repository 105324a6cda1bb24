/*
 * Converts ARGB colors into two-byte gray-and-alpha pixels and writes spans, image rows and
 * rectangles into a ToolboxToken surface whose Bitmap is an array of byte rows. A row is picked by
 * subtracting surface.Bounds.Y1 from y. An x position relative to Bounds.X1 is doubled into a byte
 * offset, because each pixel takes two bytes. All three write paths hand the row work to
 * parentCancel.OrderCondition.
 */
namespace MivaFen.Render.Win
{
    internal class DiskStream : DomainService
    {
        /// <summary>
        /// Two bytes per pixel for up to MaxWidth pixels, so a ViewImage count above 65536 would
        /// run past lineBuffer.
        /// </summary>
        const int MaxWidth = 65536, BufferLength = MaxWidth << 1;

        ToolboxToken surface;
        byte[] lineBuffer;

        internal DiskStream(ToolboxToken surface)
        {
            this.surface = surface;
            lineBuffer = new byte[BufferLength];
        }

        internal override int ReduceProcess(int color)
        {
            // Gray is the plain average of red, green and blue. For 0x80FF0000, a is 128 and gray
            // is 255/3 = 85, so the result is 0x8055, with gray in the low byte and alpha in the
            // high byte.
            byte a = (byte)((color >> 24) & 0xff),
                 r = (byte)((color >> 16) & 0xff),
                 g = (byte)((color >> 8) & 0xff),
                 b = (byte)((color) & 0xff),
                 grayscale = (byte)((r + g + b) / 3);
            return ((a << 8) | grayscale);
        }

        internal override void DetachProcess(ControlAttribute scanline)
        {
            int y = scanline.SelectProject,
                count = scanline.BuildPackage();

            // Spans are read from slot 1 through the count returned by BuildPackage, so slot 0 of
            // childOutput is never used.
            for(int i = 1; i <= count; i++)
            {
                AssistantHelper selector = scanline.childOutput[i];
                parentCancel.OrderCondition(surface.Bitmap[y - surface.Bounds.Y1], (selector.outputAvailable - surface.Bounds.X1) * 2, selector.lastId, scanline.windowDisposed, scanline.categoryLength, selector.lastFilter);
            }
        }

        internal override void ViewImage(int x, int y, int count, int[] pixels, int offset, byte[] mask, int maskOffset)
        {
            byte alpha, red, green, blue;
            byte[][] rows;

            for(int i = 0; i < count; i++)
            {
                alpha = (byte)((pixels[offset + i] >> 24) & 0xff);
                red = (byte)((pixels[offset + i] >> 16) & 0xff);
                green = (byte)((pixels[offset + i] >> 8) & 0xff);
                blue = (byte)((pixels[offset + i]) & 0xff);
                // Pixel i fills byte 2i with gray and byte 2i+1 with alpha, the same order as the
                // low and high bytes of ReduceProcess.
                lineBuffer[2 * i] = (byte)((red + green + blue) / 3);
                lineBuffer[2 * i + 1] = alpha;
            }

            rows = surface.Bitmap;
            parentCancel.OrderCondition(rows[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 2, count, lineBuffer, 0, mask, maskOffset);
        }

        internal override void CleanActivator(Pdf.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, Pdf.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskX)
        {
            byte[][] lineCollection = (source as ToolboxToken).Bitmap, backgroundBuffer, rootReasonCache;

            int bufferCollection = sourceX,
                sizeRule = 0;

            // Without a mask, one row of 255 bytes as wide as the source serves every line:
            // sizeRule 0 keeps backgroundBuffer[i * sizeRule] on that row, and its offset starts
            // at 0. With a mask, sizeRule 1 picks mask row i and the offset starts at sourceX.
            if (mask == null)
            {
                bufferCollection = 0;
                backgroundBuffer = new byte[1][];
                backgroundBuffer[0] = new byte[source.parentTimer];
                for(int i = 0; i < source.parentTimer; i++)
                {
                    backgroundBuffer[0][i] = 255;
                }
            }
            else
            {
                sizeRule = 1;
                backgroundBuffer = (mask as Pdf.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }

            rootReasonCache = surface.Bitmap;

            for(int i = 0; i < height; i++)
            {
                parentCancel.OrderCondition(rootReasonCache[i + destinationY - surface.Bounds.Y1], (destinationX - surface.Bounds.X1) * 2, width, lineCollection[i + sourceY - source.Bounds.Y1],
                sourceX * 2, backgroundBuffer[i * sizeRule], bufferCollection);
            }
        }
    }
}
