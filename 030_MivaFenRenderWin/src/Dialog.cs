/*
 * Draws onto a two-byte gray-plus-alpha byte surface and converts every destination position to a
 * byte offset by doubling it before calling @lock.HideConnection. Colours are reduced to the
 * unweighted mean of red, green and blue, stored next to the original alpha. Rectangle copies read
 * a two-byte source through an optional one-byte gray mask.
 */
using MivaFen.Render.Win;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class Dialog : WindowList
    {
        private readonly PdfByteRenderingSurface surface;
        /// <summary>
        /// Scratch run of gray and alpha pairs; 32768 bytes cover BufferPixels (16384) pixels.
        /// </summary>
        private readonly byte[] buffer;
        private const int BufferPixels = 16384;

        internal Dialog(PdfByteRenderingSurface surface)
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
            byte gray = (byte)((((red + green) + blue) / 3));
            // Example: 0xFF306090 has channels 48, 96 and 144, whose mean is 96 (0x60), giving
            // 0xFF60.
            return ((alpha << 8) | gray);
        }

        internal override void FindFunction(ServerDesigner scanline)
        {
            int offset;
            int y = scanline.PrintToolbar;
            int count = scanline.DisposeAddin();
            for (int i = 1; i <= count; i++)
            {
                QueueFactory segment = scanline.containerAvailable[i];
                offset = (y - this.surface.Bounds.Y1) * this.surface.Width + segment.activeMessage - this.surface.Bounds.X1;
                // Doubling turns the pixel index into a byte index; pixel 505 becomes byte 1010.
                offset = offset + offset;
                @lock.HideConnection(this.surface.Bitmap, offset, segment.nextReason, scanline.nodeDisposed, scanline.childFont, segment.activeLock);
            }
        }

        internal override void ExtractOutline(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            byte blue, red, green, alpha;
            for (int i = 0; i < count; i++)
            {
                alpha = (byte)((colors[colorOffset + i] >> 0x18) & 0xff);
                red = (byte)((colors[colorOffset + i] >> 0x10) & 0xff);
                green = (byte)((colors[colorOffset + i] >> 8) & 0xff);
                blue = (byte)(colors[colorOffset + i] & 0xff);
                // Gray is written first and alpha second for each pixel.
                this.buffer[2 * i] = (byte)(((red + green) + blue) / 3);
                this.buffer[(2 * i) + 1] = alpha;
            }
            int offset = (y - this.surface.Bounds.Y1) * this.surface.Width + x - this.surface.Bounds.X1;
            // The destination offset is doubled into bytes, and colorOffset << 1 is passed as the
            // buffer start.
            this.@lock.HideConnection(this.surface.Bitmap, (offset + offset), count, this.buffer, colorOffset << 1, mask, maskOffset);
        }

        internal override void ConnectToolbox(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskRow)
        {
            byte[] sourceBitmap = ((PdfByteRenderingSurface)source).Bitmap;
            int maskX = sourceX;
            int maskStride = source.Width;
            byte[] maskBitmap;
            // No mask means one opaque 0xff row, reused by every destination row because the
            // stride is 0.
            if (maskSurface == null)
            {
                maskRow = 0;
                maskX = 0;
                maskStride = 0;
                maskBitmap = new byte[source.Width];
                for (int i = 0; i < maskBitmap.Length; i++)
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
                destOffset = destOffset + destOffset;
                // Source and destination offsets are both doubled into bytes; the mask index is j
                // * maskStride + maskX.
                this.@lock.HideConnection(this.surface.Bitmap, destOffset, width, sourceBitmap, (sourceOffset + sourceOffset), maskBitmap, (j * maskStride) + maskX);
            }
        }
    }
}
