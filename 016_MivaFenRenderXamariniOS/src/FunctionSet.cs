/*
 * Writes into a PdfStripRenderingSurface<byte> whose rows store four bytes per pixel. Every column
 * offset is the distance from Bounds.X1 times 4, and every row index subtracts Bounds.Y1 before
 * the row goes to childPath.CheckClient. JoinMenu reorders packed ARGB colors into a reused
 * buffer, TestPage sends each span of a MenuService row, and AddMemory copies a block of rows from
 * a surface of the same kind under an optional mask.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.iOS
{
    class FunctionSet : NodeProvider
    {
        MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> bitmap;
        byte[] buffer;
        /// <summary>
        /// buffer is size * 4 bytes, so JoinMenu takes at most 65536 spans per call.
        /// </summary>
        const int size = 65536;

        internal FunctionSet(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> outputBitmap)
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
                childPath.CheckClient(bitmap.Bitmap[pubY - bitmap.Bounds.Y1], (menuItem.wrapperHeader - bitmap.Bounds.X1) * 4, menuItem.syncObjectCollection, currentItem.optionsInitialized, currentItem.variableCount, menuItem.urlCount);
            }
        }

        internal override void JoinMenu(int x, int y, int numSpans, int[] colors, int color_position, byte[] solid_span, int solid_span_position)
        {
            // Each ARGB int is stored as red, green, blue, alpha in byte order: 0xFF102030 becomes
            // 0x10, 0x20, 0x30, 0xFF.
            for (int i = 0; i < numSpans; i++)
            {
                buffer[4 * i + 3] = (byte)((colors[color_position + i] >> 24) & 0xff);
                buffer[4 * i + 0] = (byte)((colors[color_position + i] >> 16) & 0xff);
                buffer[4 * i + 1] = (byte)((colors[color_position + i] >> 8) & 0xff);
                buffer[4 * i + 2] = (byte)((colors[color_position + i]) & 0xff);
            }

            // The buffer was filled from index 0, so the source offset is 0.
            childPath.CheckClient(bitmap.Bitmap[y - bitmap.Bounds.Y1], (x - bitmap.Bounds.X1) * 4, numSpans, buffer, 0, solid_span, solid_span_position);
        }

        internal override void AddMemory(Rendering.RenderingSurfaces.PdfRenderingSurface outputBitmap, int left, int top, int numSpans, int rows, int x, int destTop, Rendering.RenderingSurfaces.IMaskRenderingSurface maskBitmap, int mask_position)
        {
            // The source must be a PdfStripRenderingSurface<byte>; its rows are read from byte
            // offset (left - X1) * 4.
            byte[][] dest_rgba = (outputBitmap as PdfStripRenderingSurface<byte>).Bitmap;

            int dest_position = left;
            int maskStride = 0;

            byte[][] mask_bytes;
            // A null mask becomes one all-0xff row that every y shares through maskStride 0 and
            // offset 0. Otherwise mask row y of a PdfGray8StripRenderingSurface is read from
            // offset left.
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

            for (int y = 0; y < rows; y++)
            {
                childPath.CheckClient(bitmap.Bitmap[y + destTop - bitmap.Bounds.Y1], (x - bitmap.Bounds.X1) * 4, numSpans, dest_rgba[y + top - outputBitmap.Bounds.Y1], (left - outputBitmap.Bounds.X1) * 4, mask_bytes[y * maskStride], dest_position);
            }
        }
    }
}
