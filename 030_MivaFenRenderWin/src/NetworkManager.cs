/*
 * Draws into a byte surface addressed one byte per pixel, at row times optionsID plus column, both
 * rebased by the surface bounds. Colours become gray-plus-alpha: ExtractTeltanex packs one colour,
 * ClearCommand converts a span of ARGB pixels into a reusable pair buffer, and InsertMenuItem
 * copies rows from a source whose offsets count two bytes per pixel. Every write goes through
 * ExitOptions on the inherited propStoreAvailable, which must be set before any drawing call.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Win
{
    internal class NetworkManager : PackageEventArgs
    {
        private PdfByteRenderingSurface surface;
        private byte[] grayBuffer;
        private const int MaxRunPixels = 16384;
        internal NetworkManager(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            // Two bytes per pixel, so a span holds at most 16384 pixels; a larger count in
            // ClearCommand throws IndexOutOfRangeException.
            grayBuffer = new byte[32768];
        }
        internal override int ExtractTeltanex(int color)
        {
            byte alpha = (byte)(color >> 24 & 255);
            byte red = (byte)(color >> 16 & 255);
            byte green = (byte)(color >> 8 & 255);
            byte blue = (byte)(color & 255);
            // Gray is the truncated mean of red, green and blue: 0x80FF0000 gives (255 + 0 + 0) /
            // 3 = 85, returned as 0x8055.
            byte gray = (byte)((red + green + blue) / 3);
            return alpha << 8 | gray;
        }
        internal override void PublishDialog(DiskType scanline)
        {
            int y = scanline.DisposeReference;
            for (int count = scanline.AddProcess(), i = 1; i <= count; i++)
            {
                AspectProvider run = scanline.windowHeader[i];
                // Passes the rebased start pixel and run length together with the scanline's
                // keywordsMap and captionDisposed arrays, using run.firstLock as the offset into
                // them.
                propStoreAvailable.ExitOptions(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.optionsID + (run.nextPropStore - this.surface.Bounds.X1), run.currentNames, scanline.keywordsMap, scanline.captionDisposed, run.firstLock);
            }
        }
        internal override void ClearCommand(int x, int y, int count, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
        {
            {
                byte red, green, blue, alpha;
                int i = 0;
                for (; i < count; i++)
                {
                    alpha = (byte)(pixels[pixelOffset + i] >> 24 & 255);
                    red = (byte)(pixels[pixelOffset + i] >> 16 & 255);
                    green = (byte)(pixels[pixelOffset + i] >> 8 & 255);
                    blue = (byte)(pixels[pixelOffset + i] & 255);
                    this.grayBuffer[2 * i] = (byte)((red + green + blue) / 3);
                    this.grayBuffer[2 * i + 1] = alpha;
                }
            }
            // The source offset starts at the first gray and alpha pair of the buffer, but the
            // destination offset counts single bytes.
            this.propStoreAvailable.ExitOptions(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.optionsID + (x - this.surface.Bounds.X1), count, this.grayBuffer, 0, mask, maskOffset);
        }
        internal override void InsertMenuItem(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskStart)
        {
            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
            int maskX = sourceX;
            int maskStride = source.optionsID;
            byte[] maskBitmap;
            // With no mask, maskStride and maskX are zero, so one row of 255s serves every row;
            // width must not exceed source.optionsID.
            if (mask == null)
            {
                maskX = 0;
                maskStride = 0;
                maskBitmap = new byte[source.optionsID];
                for (int i = 0; i < source.optionsID; i++)
                {
                    maskBitmap[i] = 255;
                }
            }
            else
            {
                maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
            }
            for (int row = 0; row < height; row++)
            {
                // Source offsets are doubled for two-byte pixels: row 0 with sourceY equal to
                // source.Bounds.Y1 and sourceX 3 starts at byte 6; sourceX is used without
                // subtracting source.Bounds.X1.
                this.propStoreAvailable.ExitOptions(this.surface.Bitmap, (row + destY - this.surface.Bounds.Y1) * this.surface.optionsID + (destX - this.surface.Bounds.X1), width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.optionsID + sourceX) * 2, maskBitmap, row * maskStride + maskX);
            }
        }
    }
}
