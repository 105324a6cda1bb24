/*
 * Routes three kinds of drawing requests onto a byte surface that stores three bytes per pixel:
 * scanline segments, a run of packed ARGB colours, and a rectangle copied from another byte
 * surface through an optional gray mask. Each path turns surface coordinates into a byte offset
 * and then hands the span to @lock.CloseView. To get the offset it subtracts Bounds.X1 and
 * Bounds.Y1, multiplies the row by Width, adds the column and multiplies by three.
 */
using MivaFen.Render.Win;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class ActivatorManager : WindowList
    {
        private readonly PdfByteRenderingSurface surface;
        /// <summary>
        /// Scratch space for ExtractOutline at four bytes per pixel, so 65536 bytes hold
        /// BufferPixels (16384) pixels; a run must not be longer than that.
        /// </summary>
        private readonly byte[] buffer;
        private const int BufferPixels = 16384;

        internal ActivatorManager(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            this.buffer = new byte[65536];
        }

        internal override void FindFunction(ServerDesigner scanline)
        {
            int offset;
            int y = scanline.PrintToolbar;
            int count = scanline.DisposeAddin();
            // Segments are read from index 1 through count inclusive, all on the same row y.
            for (int i = 1; i <= count; i++)
            {
                QueueFactory segment = scanline.containerAvailable[i];
                // Example: with Bounds X1 10, Y1 20, Width 100, y 25 and a segment starting at x
                // 15, the offset is (5*100 + 5)*3 = 1515.
                offset = ((y - this.surface.Bounds.Y1) * this.surface.Width + (segment.activeMessage - this.surface.Bounds.X1)) * 3;
                @lock.CloseView(this.surface.Bitmap, offset, segment.nextReason, scanline.nodeDisposed, scanline.childFont, segment.activeLock);
            }
        }

        internal override void ExtractOutline(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                // Each ARGB int is split into bytes laid out red, green, blue, alpha, so alpha
                // goes to the fourth slot of the pixel.
                this.buffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 0x18) & 0xff);
                this.buffer[4 * i] = (byte)((colors[colorOffset + i] >> 0x10) & 0xff);
                this.buffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xff);
                this.buffer[(4 * i) + 2] = (byte)(colors[colorOffset + i] & 0xff);
            }
            int offset = ((y - this.surface.Bounds.Y1) * this.surface.Width + x - this.surface.Bounds.X1) * 3;
            this.@lock.CloseView(this.surface.Bitmap, offset, count, this.buffer, colorOffset << 2, mask, maskOffset);
        }

        internal override void ConnectToolbox(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskRow)
        {
            // The source is read at four bytes per pixel (sourceOffset << 2), while the
            // destination uses three.
            byte[] sourceBitmap = ((PdfByteRenderingSurface)source).Bitmap;
            int maskX = sourceX;
            int maskStride = source.Width;
            byte[] maskBitmap;
            // Without a mask, one row of 0xff is built and the stride and x are zeroed, so every
            // destination row reads that same fully opaque row.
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
                int destOffset = (j + destY - this.surface.Bounds.Y1) * this.surface.Width + destX - this.surface.Bounds.X1;
                int sourceOffset = (j + sourceY - source.Bounds.Y1) * source.Width + sourceX;
                destOffset = destOffset * 3;
                // Mask row j is addressed as j times source.Width plus sourceX, counted from the
                // first mask row rather than from sourceY.
                this.@lock.CloseView(this.surface.Bitmap, destOffset, width, sourceBitmap, sourceOffset << 2, maskBitmap, (j * maskStride) + maskX);
            }
        }
    }
}
