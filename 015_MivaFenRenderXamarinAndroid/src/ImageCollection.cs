/*
 * Writes colors into a strip surface whose Bitmap holds one byte array per row, four bytes per
 * pixel, through the ResourceContext in addressInstance. ResolveClient passes scanline cells.
 * ReplaceServer repacks ARGB ints into a reused buffer. ReduceVector copies rows from another
 * strip surface under an optional strip mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Rgb transfer function.
    /// </summary>
    internal class ImageCollection : EditorDesigner
    {
        private PdfStripRenderingSurface<byte> surface;
        private byte[] buffer;

        private const int MaxPixels = 65536;
        internal ImageCollection(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            // The buffer holds four bytes for each of MaxPixels pixels, so a ReplaceServer span
            // must not exceed 65536 pixels.
            buffer = new byte[262144];
        }

        internal override void ResolveClient(StoreManager line)
        {
            int y = line.RemoveQueue;
            int count = line.NavigateTemplate();
            ClientCollection cell;
            for (int index = 1; index <= count; index++)
            {
                cell = line.firstManager[index];
                // The row is chosen by y relative to Bounds.Y1, and the byte offset within it is
                // four times the column measured from Bounds.X1.
                this.addressInstance.AddMenu(this.surface.Bitmap[y - this.surface.Bounds.Y1], (cell.firstLock - this.surface.Bounds.X1) * 4, cell.lastSession, line.lineHandle, line.childPropStore, cell.firstContainer);
            }
        }

        internal override void ReplaceServer(int x, int y, int width, int[] colors, int offset, byte[] covers, int coversOffset)
        {
            for (int index = 0; index < width; index++)
            {
                // A packed 0xAARRGGBB value is stored as bytes R, G, B, A; for 0x80102030 that is
                // 0x10, 0x20, 0x30, 0x80.
                this.buffer[4 * index + 3] = (byte)((colors[offset + index] >> 24) & 0xff);
                this.buffer[4 * index] = (byte)((colors[offset + index] >> 16) & 0xff);
                this.buffer[4 * index + 1] = (byte)((colors[offset + index] >> 8) & 0xff);
                this.buffer[4 * index + 2] = (byte)((colors[offset + index]) & 0xff);
            }

            // The colour offset was already applied while filling the buffer from index 0, so the
            // buffer is read from its start.
            this.addressInstance.AddMenu(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 4, width, this.buffer, 0, covers, coversOffset);
        }

        internal override void ReduceVector(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y,
            IMaskRenderingSurface mask, int maskX)
        {
            byte[][] sourceRows = (source as PdfStripRenderingSurface<byte>).Bitmap;
            int maskOffset = sourceX;
            int maskRowStep = 0;
            byte[][] maskRows;
            if (mask == null)
            {
                maskOffset = 0;
                // Without a mask, a single row of 255 values is used, and maskRowStep 0 makes
                // every row read it.
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];
                for (int index = 0; index < maskRows[0].Length; index++)
                {
                    maskRows[0][index] = 255;
                }
            }
            else
            {
                // With a mask, row r of the copy reads mask row r, counted from the mask's first
                // row, starting at column sourceX.
                maskRowStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                // The source row is counted from source.Bounds.Y1, and its byte offset is four
                // times the column from source.Bounds.X1.
                this.addressInstance.AddMenu(this.surface.Bitmap[row + y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 4, width, sourceRows[row + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, maskRows[row * maskRowStep], maskOffset);
            }
        }
    }
}
