/*
 * Draws onto a strip surface whose rows are separate byte arrays at two bytes per pixel: a gray
 * byte, then a second byte. IncreaseStub packs colors into that pair. Scanline spans go straight
 * to nextReason.ConnectView. RegisterConnection first converts int pixels into the two-byte layout
 * in a scratch buffer, and DetachActivator picks a mask row for each output row before making the
 * same call.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class BookmarkSet : StreamStack
    {
        PdfGray8StripRenderingSurface surface;
        byte[] buffer;
        /// <summary>
        /// Matches the buffer: 131072 bytes at two per pixel holds 65536 pixels, and a
        /// RegisterConnection count above that throws IndexOutOfRangeException.
        /// </summary>
        const int BufferPixels = 65536;

        internal BookmarkSet(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
            buffer = new byte[131072];
        }

        /// <summary>
        /// Keeps the top byte as bits 8-15 and puts the truncated mean of the other three bytes in
        /// bits 0-7. For example, 0xFF306090 gives (48 + 96 + 144) / 3 = 96, so the result is
        /// 0xFF60.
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
            byte[][] bitmap = surface.Bitmap;

            // Spans are read from index 1 through fillCount inclusive. Row y becomes
            // strip-relative by subtracting Bounds.Y1, and the span column by subtracting
            // Bounds.X1.
            for (int i = 1; i <= fillCount; i++)
            {
                fill = scanline.reasonPosition[i];
                nextReason.ConnectView(bitmap[y - surface.Bounds.Y1], fill.parentLine - surface.Bounds.X1, fill.childLock, scanline.filterHeader, scanline.captionLength, fill.currentUrl);
            }
        }

        internal override void RegisterConnection(int x, int y, int count, int[] pixels, int pixelsOffset, byte[] mask, int maskOffset)
        {
            byte a;
            byte r;
            byte g;
            byte b;
            byte[][] bitmap;

            // Writes one byte pair per pixel: the mean of bits 16-23, 8-15 and 0-7, then bits
            // 24-31.
            for (int i = 0; i < count; i++)
            {
                b = (byte)((pixels[pixelsOffset + i] >> 24) & 0xFF);
                a = (byte)((pixels[pixelsOffset + i] >> 16) & 0xFF);
                r = (byte)((pixels[pixelsOffset + i] >> 8) & 0xFF);
                g = (byte)((pixels[pixelsOffset + i]) & 0xFF);

                // The buffer is filled from index 0, so it is passed with offset 0.
                buffer[2 * i] = (byte)((a + r + g) / 3);

                buffer[(2 * i) + 1] = b;
            }

            bitmap = surface.Bitmap;
            this.nextReason.ConnectView(bitmap[y - surface.Bounds.Y1], x - surface.Bounds.X1, count, buffer, 0, mask, maskOffset);
        }

        internal override void DetachActivator(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface maskSurface, int maskY)
        {
            byte[][] bitmap = (source as StreamDesigner).Bitmap;
            int orgstartX = sourceX;
            int step = 0;
            byte[][] fillBitmap;

            // With no mask, a single all-0xFF row is built and step stays 0, so every output row
            // reuses mask row 0 from column 0.
            if (maskSurface == null)
            {
                maskY = 0;
                orgstartX = 0;

                fillBitmap = new byte[1][];

                fillBitmap[0] = new byte[source.Width];

                for (int i = 0; i < fillBitmap[0].Length; i++)
                {
                    fillBitmap[0][i] = 0xFF;
                }
            }
            else
            {
                // With a mask, step 1 pairs mask row i with output row i, read from column
                // sourceX.
                step = 1;
                fillBitmap = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
            }

            byte[][] pixelBitmap = surface.Bitmap;

            for (int i = 0; i < height; i++)
            {
                // The source column is doubled into a byte offset at two bytes per pixel, while
                // the destination column is passed unscaled.
                this.nextReason.ConnectView(pixelBitmap[i + destinationY - surface.Bounds.Y1], destinationX - surface.Bounds.X1, width, bitmap[i + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 2, fillBitmap[i * step], orgstartX);
            }
        }

    }
}
