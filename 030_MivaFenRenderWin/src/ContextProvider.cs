/*
 * Draws onto a byte surface of two-byte gray-plus-alpha pixels. DisconnectControl and
 * ExtractOutline reduce ARGB ints to gray with an unweighted channel mean and keep alpha.
 * FindFunction and ExtractOutline send spans to @lock.GenerateActivity at a pixel offset of row
 * times Width plus column, both relative to Bounds. ConnectToolbox copies rectangles from another
 * byte surface through an optional gray mask.
 */
using MivaFen.Render.Win;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class ContextProvider : WindowList
    {
        private readonly PdfByteRenderingSurface surface;
        /// <summary>
        /// Two bytes per pixel, so 32768 bytes hold BufferPixels (16384) pixels; an ExtractOutline
        /// run must fit in that.
        /// </summary>
        private readonly byte[] buffer;
        private const int BufferPixels = 16384;

        internal ContextProvider(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            this.buffer = new byte[32768];
        }

        internal override int DisconnectControl(int color)
        {
            byte alpha = (byte)((color >> 0x18) & 0xff);
            byte red = (byte)((color >> 0x10) & 0xff);
            byte green = (byte)((color >> 8) & 0xff);
            byte blue = (byte)(color & 0xff);
            // Integer division truncates: red 255 with green and blue 0 gives 85.
            byte gray = (byte)((((red + green) + blue) / 3));
            // Example: 0x80FF0000 becomes 0x8055, with alpha in the high byte and gray in the low.
            return ((alpha << 8) | gray);
        }

        internal override void FindFunction(ServerDesigner scanline)
        {
            int y = scanline.PrintToolbar;
            int count = scanline.DisposeAddin();
            for (int i = 1; i <= count; i++)
            {
                QueueFactory segment = scanline.containerAvailable[i];
                // The destination offset passed here counts pixels, not bytes.
                @lock.GenerateActivity(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (segment.activeMessage - this.surface.Bounds.X1), segment.nextReason, scanline.nodeDisposed, scanline.childFont, segment.activeLock);
            }
        }

        internal override void ExtractOutline(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            byte blue, red, green, alpha;
            // Each call rewrites the shared buffer, overwriting the previous run.
            for (int i = 0; i < count; i++)
            {
                alpha = (byte)((colors[colorOffset + i] >> 0x18) & 0xff);
                red = (byte)((colors[colorOffset + i] >> 0x10) & 0xff);
                green = (byte)((colors[colorOffset + i] >> 8) & 0xff);
                blue = (byte)(colors[colorOffset + i] & 0xff);
                // Grey is the unweighted channel mean, stored beside the original alpha. The
                // callee reads from the start of the buffer, whatever colorOffset is.
                this.buffer[2 * i] = (byte)(((red + green) + blue) / 3);
                this.buffer[(2 * i) + 1] = alpha;
            }
            this.@lock.GenerateActivity(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1), count, this.buffer, 0, mask, maskOffset);
        }

        internal override void ConnectToolbox(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskRow)
        {
            byte[] sourceBitmap = ((PdfByteRenderingSurface)source).Bitmap;
            int maskX = sourceX;
            int maskStride = source.Width;
            byte[] maskBitmap;
            // With no mask, a single 0xff row with stride 0 is reused for every row.
            if (maskSurface == null)
            {
                maskRow = 0;
                maskX = 0;
                maskStride = 0;
                maskBitmap = new byte[source.Width];
                for (int i = 0; i < source.Width; i++)
                {
                    maskBitmap[i] = 0xff;
                }
            }
            else
            {
                maskBitmap = ((PdfGray8RenderingSurface)maskSurface).Bitmap;
            }
            for (int j = 0; j < height; j++)
            {
                // Source offsets are doubled into bytes at two per pixel; the mask is addressed at
                // row j times source.Width plus sourceX.
                this.@lock.GenerateActivity(this.surface.Bitmap, (j + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1), width, sourceBitmap, ((j + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskBitmap, (j * maskStride) + maskX);
            }
        }
    }
}
