/*
 * Writes into a BookmarkOptions surface whose rows hold two bytes per pixel, gray then alpha. Each
 * entry point finds the destination row by subtracting Bounds.Y1 and the byte offset by doubling
 * the distance from Bounds.X1, then hands the row to childPath.LoadConfig. JoinMenu first converts
 * ARGB colors in a reused buffer, TestPage sends each span of a MenuService row, and AddMemory
 * sends each row of a block copied from another surface under an optional mask.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    class ControlCollection : NodeProvider
    {
        BookmarkOptions bitmap;
        byte[] buffer;
        /// <summary>
        /// buffer is twice this many bytes, so JoinMenu handles at most 65536 spans per call.
        /// </summary>
        const int size = 65536;

        internal ControlCollection(BookmarkOptions outputBitmap)
            : base()
        {
            bitmap = outputBitmap;
            buffer = new byte[size * 2];
        }

        /// <summary>
        /// Packs alpha into the high byte and the truncated mean of red, green and blue into the
        /// low byte: 0x80FF0000 gives gray 255/3 = 85 and returns 0x8055.
        /// </summary>
        internal override int ClearDockingPane(int p)
        {
            byte a = (byte)((p >> 24) & 0xff);
            byte r = (byte)((p >> 16) & 0xff);
            byte g = (byte)((p >> 8) & 0xff);
            byte b = (byte)((p) & 0xff);

            byte newGray = (byte)((r + g + b) / 3);

            return (a << 8) | newGray;
        }

        internal override void TestPage(MenuService currentItem)
        {
            int pubY = currentItem.PublishProject;

            int len = currentItem.PublishTemplate();

            // Entries run from index 1 through len inclusive, so propStoreHandle[0] is not read.
            for (int i = 1; i <= len; i++)
            {
                StoreContext menuItem = currentItem.propStoreHandle[i];
                childPath.LoadConfig(bitmap.Bitmap[pubY - bitmap.Bounds.Y1], (menuItem.wrapperHeader - bitmap.Bounds.X1) * 2, menuItem.syncObjectCollection, currentItem.optionsInitialized, currentItem.variableCount, menuItem.urlCount);
            }
        }

        internal override void JoinMenu(int x, int y, int numSpans, int[] colors, int color_position, byte[] solid_span, int solid_span_position)
        {
            byte a, r, g, b;

            for (int i = 0; i < numSpans; i++)
            {
                a = (byte)((colors[color_position + i] >> 24) & 0xff);
                r = (byte)((colors[color_position + i] >> 16) & 0xff);
                g = (byte)((colors[color_position + i] >> 8) & 0xff);
                b = (byte)((colors[color_position + i]) & 0xff);

                buffer[2 * i + 0] = (byte)((r + g + b) / 3);
                buffer[2 * i + 1] = a;
            }

            byte[][] bmp = bitmap.Bitmap;

            // The source offset is 0 because the buffer was filled from index 0.
            childPath.LoadConfig(bmp[y - bitmap.Bounds.Y1], (x - bitmap.Bounds.X1) * 2, numSpans, buffer, 0, solid_span, solid_span_position);
        }

        internal override void AddMemory(Rendering.RenderingSurfaces.PdfRenderingSurface outputBitmap, int left, int top, int numSpans, int rows, int x, int destTop, Rendering.RenderingSurfaces.IMaskRenderingSurface maskBitmap, int mask_position)
        {
            byte[][] dest_rgba = (outputBitmap as BookmarkOptions).Bitmap;

            int dest_position = left;
            int maskStride = 0;

            byte[][] mask_bytes;
            // With no mask, one all-0xff row is built and maskStride stays 0, so every row reuses
            // it from offset 0. Otherwise maskStride 1 picks mask row y and left is the offset in
            // it, and the mask must be a PdfGray8StripRenderingSurface.
            if (maskBitmap == null)
            {
                mask_position = 0;
                dest_position = 0;
                mask_bytes = new byte[1][];
                mask_bytes[0] = new byte[outputBitmap.Width];
                
                for (int j = 0; j < mask_bytes[0].Length; j++)
                {
                    mask_bytes[0][j] = 0xff;
                }
            }
            else
            {
                maskStride = 1;
                mask_bytes = (maskBitmap as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }

            byte[][] bmp = bitmap.Bitmap;

            for (int y = 0; y < rows; y++)
            {
                childPath.LoadConfig(bmp[y + destTop - bitmap.Bounds.Y1], (x - bitmap.Bounds.X1) * 2, numSpans, dest_rgba[y + top - outputBitmap.Bounds.Y1], (left - outputBitmap.Bounds.X1) * 2, mask_bytes[y * maskStride], dest_position);
            }
        }
    }
}
