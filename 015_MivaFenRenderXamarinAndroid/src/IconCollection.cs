/*
 * Writes colors into a byte surface through the ResourceContext held in addressInstance.
 * ResolveClient passes scanline cells. ReplaceServer turns a span of packed ARGB ints into pairs
 * of bytes, gray then alpha. ReduceVector copies rows from another byte surface, two bytes per
 * pixel, under an optional gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Single byte channel transfer.
    /// </summary>
    internal class IconCollection : EditorDesigner
    {
        private PdfByteRenderingSurface surface;
        private byte[] buffer;

        private const int MaxPixels = 16384;
        internal IconCollection(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            // The buffer holds two bytes for each of MaxPixels pixels, so a ReplaceServer span
            // must not exceed 16384 pixels.
            buffer = new byte[32768];
        }

        internal override int DisposeResource(int color)
        {
            byte alpha = (byte)((color >> 24) & 0xff);
            byte red = (byte)((color >> 16) & 0xff);
            byte green = (byte)((color >> 8) & 0xff);
            byte blue = (byte)((color) & 0xff);

            // Gray is the integer mean of the three channels. For 0x80FF0000, alpha 128 and red
            // 255 give gray 85, and the result is 0x8055.
            byte gray = (byte)((red + green + blue) / 3);

            return (alpha << 8) | gray;
        }

        internal override void ResolveClient(StoreManager line)
        {
            int y = line.RemoveQueue;
            int count = line.NavigateTemplate();
            ClientCollection cell;
            // Cells are read from index 1 up to the count that line.NavigateTemplate returns. The
            // offset passed is a pixel index into the surface, measured from Bounds.
            for (int index = 1; index <= count; index++)
            {
                cell = line.firstManager[index];
                this.addressInstance.IncreaseView(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (cell.firstLock - this.surface.Bounds.X1), cell.lastSession, line.lineHandle, line.childPropStore, cell.firstContainer);
            }
        }

        internal override void ReplaceServer(int x, int y, int width, int[] colors, int offset, byte[] covers, int coversOffset)
        {
            for (int index = 0; index < width; index++)
            {
                int alpha = (colors[offset + index] >> 24) & 0xff;

                byte red = (byte)((colors[offset + index] >> 16) & 0xff);
                byte green = (byte)((colors[offset + index] >> 8) & 0xff);
                byte blue = (byte)((colors[offset + index]) & 0xff);
                this.buffer[2 * index] = (byte)((red + green + blue) / 3);
                this.buffer[2 * index + 1] = (byte)alpha;
            }

            this.addressInstance.IncreaseView(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1), width, this.buffer, 0, covers, coversOffset);
        }

        internal override void ReduceVector(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, IMaskRenderingSurface mask, int maskX)
        {
            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
            int maskOffset = sourceX;
            int maskRowStep = source.Width;
            byte[] maskBitmap;
            if (mask == null)
            {
                maskOffset = 0;
                maskRowStep = 0;
                // Without a mask, one row of 255 values serves every row, because the row step and
                // the offset are both 0.
                maskBitmap = new byte[source.Width];
                for (int index = 0; index < source.Width; index++)
                {
                    maskBitmap[index] = 255;
                }
            }
            else
            {
                // A mask is indexed with the source's row width at column sourceX, so it must have
                // the same layout as the source.
                maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                // Source offsets count two bytes per pixel, measured from the source's Bounds.
                this.addressInstance.IncreaseView(this.surface.Bitmap, (row + y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1), width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 2, maskBitmap, row * maskRowStep + maskOffset);
            }
        }
    }
}
