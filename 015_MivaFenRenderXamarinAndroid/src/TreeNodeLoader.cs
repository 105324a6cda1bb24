/*
 * Writes colors into a byte surface held as one flat array with four bytes per pixel, through the
 * ResourceContext in addressInstance. ResolveClient passes scanline cells. ReplaceServer repacks a
 * span of ARGB ints. ReduceVector copies rows from another flat byte surface under an optional
 * gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// Image row transfer function.
    /// </summary>
    internal class TreeNodeLoader : EditorDesigner
    {
        private PdfByteRenderingSurface surface;
        private byte[] buffer;
        private const int MaxPixels = 32768;
        internal TreeNodeLoader(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            // The buffer holds four bytes for each of MaxPixels pixels, so a span must not exceed
            // 32768 pixels.
            buffer = new byte[131072];
        }

        internal override void ResolveClient(StoreManager line)
        {
            int y = line.RemoveQueue;
            int count = line.NavigateTemplate();
            ClientCollection cell;
            for (int index = 1; index <= count; index++)
            {
                cell = line.firstManager[index];
                // The byte offset is the pixel index relative to Bounds times four. For Width 100,
                // row 2 and column 3, it is (2 * 100 + 3) * 4 = 812.
                this.addressInstance.AddMenu(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (cell.firstLock - this.surface.Bounds.X1)) * 4, cell.lastSession, line.lineHandle, line.childPropStore, cell.firstContainer);
            }
        }

        internal override void ReplaceServer(int x, int y, int width, int[] colors, int offset, byte[] covers, int coversOffset)
        {
            for (int index = 0; index < width; index++)
            {
                // A packed 0xAARRGGBB value becomes bytes R, G, B, A, with alpha last.
                this.buffer[4 * index + 3] = (byte)((colors[offset + index] >> 24) & 0xff);
                this.buffer[4 * index] = (byte)((colors[offset + index] >> 16) & 0xff);
                this.buffer[4 * index + 1] = (byte)((colors[offset + index] >> 8) & 0xff);
                this.buffer[4 * index + 2] = (byte)((colors[offset + index]) & 0xff);
            }

            this.addressInstance.AddMenu(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 4, width, this.buffer, 0, covers, coversOffset);
        }

        internal override void ReduceVector(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y,
            IMaskRenderingSurface mask, int maskX)
        {
            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
            int maskOffset = sourceX;
            int maskRowStep = source.Width;
            byte[] maskBitmap;
            if (mask == null)
            {
                maskOffset = 0;
                maskRowStep = 0;
                // Without a mask, one row of 255 values stands for every row, since the row step
                // and the offset are both 0.
                maskBitmap = new byte[source.Width];

                for (int index = 0; index < maskBitmap.Length; index++)
                {
                    maskBitmap[index] = 255;
                }
            }
            else
            {
                // The mask is indexed by row * source.Width + sourceX, so it must have the
                // source's width.
                maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                this.addressInstance.AddMenu(this.surface.Bitmap, ((row + y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 4, width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 4, maskBitmap, row * maskRowStep + maskOffset);
            }
        }
    }
}
