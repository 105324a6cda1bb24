/*
 * Writes into a PdfByteRenderingSurface stored as one flat byte array with four bytes per pixel.
 * Each target position is ((row - Bounds.Y1) * Width + (column - Bounds.X1)) * 4, for example 820
 * for row 2, column 5, width 100 and zero bounds. JoinMenu, TestPage and AddMemory pass that
 * offset and the flat array to childPath.CheckClient, following the same steps as FunctionSet.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.iOS
{
    class MenuEditor : NodeProvider
    {
        MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface bitmap;
        byte[] buffer;
        /// <summary>
        /// buffer is size * 4 bytes, so JoinMenu takes at most 32768 spans per call.
        /// </summary>
        const int size = 32768;

        internal MenuEditor(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface outputBitmap)
            : base()
        {
            bitmap = outputBitmap;
            buffer = new byte[size * 4];
        }

        internal override void TestPage(MenuService currentItem)
        {
            int pubY = currentItem.PublishProject;

            int len = currentItem.PublishTemplate();

            for (int i = 1; i <= len; i++)
            {
                StoreContext menuItem = currentItem.propStoreHandle[i];
                childPath.CheckClient(bitmap.Bitmap, ((pubY - bitmap.Bounds.Y1) * bitmap.Width + (menuItem.wrapperHeader - bitmap.Bounds.X1)) * 4, menuItem.syncObjectCollection, currentItem.optionsInitialized, currentItem.variableCount, menuItem.urlCount);
            }
        }

        internal override void JoinMenu(int x, int y, int numSpans, int[] colors, int color_position, byte[] solid_span, int solid_span_position)
        {
            // Bytes are laid out red, green, blue, alpha for each packed ARGB color.
            for (int i = 0; i < numSpans; i++)
            {
                buffer[4 * i + 3] = (byte)((colors[color_position + i] >> 24) & 0xff);
                buffer[4 * i + 0] = (byte)((colors[color_position + i] >> 16) & 0xff);
                buffer[4 * i + 1] = (byte)((colors[color_position + i] >> 8) & 0xff);
                buffer[4 * i + 2] = (byte)((colors[color_position + i]) & 0xff);
            }

            childPath.CheckClient(bitmap.Bitmap, ((y - bitmap.Bounds.Y1) * bitmap.Width + (x - bitmap.Bounds.X1)) * 4, numSpans, buffer, 0, solid_span, solid_span_position);
        }

        internal override void AddMemory(Rendering.RenderingSurfaces.PdfRenderingSurface outputBitmap, int left, int top, int numSpans, int rows, int x, int destTop, Rendering.RenderingSurfaces.IMaskRenderingSurface maskBitmap, int mask_position)
        {
            byte[] dest_rgba = (outputBitmap as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;

            int dest_position = left;
            // The mask is flat too, so its row stride is outputBitmap.Width and row y starts at y
            // * maskStride + left. Without a mask, stride and offset drop to 0, so every row
            // reuses one all-0xff row.
            int maskStride = outputBitmap.Width;

            byte[] mask_bytes;
            if (maskBitmap == null)
            {
                mask_position = 0;
                dest_position = 0;
                maskStride = 0;
                mask_bytes = new byte[outputBitmap.Width];
                
                for (int j = 0; j < mask_bytes.Length; j++)
                {
                    mask_bytes[j] = 0xff;
                }
            }
            else
            {
                // A non-null mask must be a PdfGray8RenderingSurface.
                mask_bytes = (maskBitmap as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
            }

            for (int y = 0; y < rows; y++)
            {
                // The source offset uses outputBitmap.Width as its row width, and the destination
                // offset uses bitmap.Width.
                childPath.CheckClient(bitmap.Bitmap, ((y + destTop - bitmap.Bounds.Y1) * bitmap.Width + (x - bitmap.Bounds.X1)) * 4, numSpans, dest_rgba, ((y + top - outputBitmap.Bounds.Y1) * outputBitmap.Width + (left - outputBitmap.Bounds.X1)) * 4, mask_bytes, y * maskStride + dest_position);
            }
        }
    }
}
