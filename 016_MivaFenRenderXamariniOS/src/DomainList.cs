/*
 * Writes into a PdfGray8StripRenderingSurface that has one byte per pixel in each row. The sources
 * it passes, the JoinMenu buffer and the BookmarkOptions rows in AddMemory, keep two bytes per
 * pixel, gray then alpha. Every row goes to childPath.AttachDevice, with the row index found by
 * subtracting Bounds.Y1 and the column taken as the plain distance from Bounds.X1. The methods
 * follow the same steps as ControlCollection; only the target surface and the call differ.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    class DomainList : NodeProvider
    {
        MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface bitmap;
        byte[] buffer;
        /// <summary>
        /// buffer holds size * 2 bytes, so numSpans must not exceed 65536.
        /// </summary>
        const int size = 65536;

        internal DomainList(MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface outputBitmap)
            : base()
        {
            bitmap = outputBitmap;
            buffer = new byte[size * 2];
        }

        /// <summary>
        /// Returns (alpha &lt;&lt; 8) | gray, where gray is the truncated channel mean. For
        /// 0xFF0A141F the channels 10, 20 and 31 give 61/3 = 20, so the result is 0xFF14.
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

            // Spans are taken from indices 1 through len inclusive.
            for (int i = 1; i <= len; i++)
            {
                StoreContext menuItem = currentItem.propStoreHandle[i];
                childPath.AttachDevice(bitmap.Bitmap[pubY - bitmap.Bounds.Y1], menuItem.wrapperHeader - bitmap.Bounds.X1, menuItem.syncObjectCollection, currentItem.optionsInitialized, currentItem.variableCount, menuItem.urlCount);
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

            // The destination offset is x - X1 unscaled, and the source offset is zero because the
            // buffer is filled from its start.
            childPath.AttachDevice(bmp[y - bitmap.Bounds.Y1], x - bitmap.Bounds.X1, numSpans, buffer, 0, solid_span, solid_span_position);
        }

        internal override void AddMemory(Rendering.RenderingSurfaces.PdfRenderingSurface outputBitmap, int left, int top, int numSpans, int rows, int x, int destTop, Rendering.RenderingSurfaces.IMaskRenderingSurface maskBitmap, int mask_position)
        {
            byte[][] dest_rgba = (outputBitmap as BookmarkOptions).Bitmap;

            int dest_position = left;
            int maskStride = 0;

            byte[][] mask_bytes;
            // A null mask is replaced by one opaque row that every y reuses through maskStride 0
            // and offset 0. A real mask must be a PdfGray8StripRenderingSurface and is read row by
            // row from offset left.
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
                // Source rows come from a BookmarkOptions surface at (left - X1) * 2, two bytes
                // per pixel, while the destination column x - X1 counts single bytes.
                childPath.AttachDevice(bmp[y + destTop - bitmap.Bounds.Y1], x - bitmap.Bounds.X1, numSpans, dest_rgba[y + top - outputBitmap.Bounds.Y1], (left - outputBitmap.Bounds.X1) * 2, mask_bytes[y * maskStride], dest_position);
            }
        }
    }
}
