/*
 * Does the same two-byte gray work on a surface that stores all rows in one flat byte array. Each
 * call to nextReason.CloseEmulator therefore gets one array plus a computed byte offset, ((row -
 * Bounds.Y1) * Width + (column - Bounds.X1)) * 2. This offset is used for scanline spans,
 * converted pixel runs and surface-to-surface copies alike.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class DeploymentLayout : StreamStack
    {
        PdfByteRenderingSurface surface;
        byte[] buffer;
        /// <summary>
        /// 32768 bytes at two per pixel holds 16384 pixels, and a larger count in
        /// RegisterConnection throws IndexOutOfRangeException.
        /// </summary>
        const int BufferPixels = 16384;

        internal DeploymentLayout(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            buffer = new byte[32768];
        }

        /// <summary>
        /// Same packing as the strip form: 0x80FF0000 gives 255 / 3 = 85, so the result is 0x8055.
        /// </summary>
        internal override int IncreaseStub(int color)
        {
            byte m = (byte)((color >> 24) & 0xFF);
            byte r = (byte)((color >> 16) & 0xFF);
            byte g = (byte)((color >> 8) & 0xFF);
            byte b = (byte)((color) & 0xFF);

            byte gray = (byte)((r + g + b) / 3);

            return (m << 8) | gray;
        }

        internal override void DisposeOutline(DeploymentEventArgs scanline)
        {
            int y = scanline.RebuildSymbol;
            int fillCount = scanline.FreeReference();
            SolutionService fill;

            for (int i = 1; i <= fillCount; i++)
            {
                fill = scanline.reasonPosition[i];
                // For example, with Bounds X1 10 and Y1 20, Width 100, and a span at x 15 on row y
                // 22, the offset is ((2 * 100) + 5) * 2 = 410.
                nextReason.CloseEmulator(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (fill.parentLine - surface.Bounds.X1)) * 2, fill.childLock, scanline.filterHeader, scanline.captionLength, fill.currentUrl);
            }
        }

        internal override void RegisterConnection(int x, int y, int count, int[] pixels, int pixelsOffset, byte[] mask, int maskOffset)
        {
            byte a;
            byte r;
            byte g;
            byte b;

            // Each pixel becomes a gray byte from bits 16-23, 8-15 and 0-7, followed by bits
            // 24-31, filled from buffer index 0.
            for (int i = 0; i < count; i++)
            {
                b = (byte)((pixels[pixelsOffset + i] >> 24) & 0xFF);
                a = (byte)((pixels[pixelsOffset + i] >> 16) & 0xFF);
                r = (byte)((pixels[pixelsOffset + i] >> 8) & 0xFF);
                g = (byte)((pixels[pixelsOffset + i]) & 0xFF);

                buffer[2 * i] = (byte)((a + r + g) / 3);

                buffer[(2 * i) + 1] = b;
            }

            this.nextReason.CloseEmulator(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 2, count, buffer, 0, mask, maskOffset);
        }

        internal override void DetachActivator(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface maskSurface, int maskY)
        {
            byte[] bitmap = (source as PdfByteRenderingSurface).Bitmap;
            int orgstartX = sourceX;
            int maskWidth = source.Width;
            byte[] fillBitmap;

            // Without a mask, maskWidth 0 makes the mask offset i * 0 + 0 = 0 on every row, so the
            // one all-0xFF row serves all rows.
            if (maskSurface == null)
            {
                maskY = 0;
                orgstartX = 0;
                maskWidth = 0;

                fillBitmap = new byte[source.Width];

                for (int i = 0; i < fillBitmap.Length; i++)
                {
                    fillBitmap[i] = 0xFF;
                }
            }
            else
            {
                // A mask is read as a flat array with stride source.Width, at offset i *
                // source.Width + sourceX.
                fillBitmap = (maskSurface as PdfGray8RenderingSurface).Bitmap;
            }

            for (int i = 0; i < height; i++)
            {
                // The source offset uses the source's own Width and Bounds, so the source and
                // destination surfaces may differ in size and origin.
                this.nextReason.CloseEmulator(surface.Bitmap, ((i + destinationY - surface.Bounds.Y1) * surface.Width + (destinationX - surface.Bounds.X1)) * 2, width, bitmap, ((i + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 2, fillBitmap, i * maskWidth + orgstartX);
            }
        }

    }
}
