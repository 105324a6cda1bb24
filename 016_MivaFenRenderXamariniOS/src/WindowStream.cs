/*
 * Writes into a byte surface that stores two bytes per pixel, gray then alpha. Spans, pixel runs
 * and surface copies each turn a pixel position into a byte offset, the pixel index times 2. They
 * then pass the destination, source and mask to windowCache.IncreaseDatabase for the actual write.
 * RemoveControl first converts ARGB ints into lineBuffer, which every call reuses.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class WindowStream : ComponentInvoker
    {
        private PdfByteRenderingSurface surface;
        private byte[] lineBuffer;

        /// <summary>
        /// lineBuffer holds 16384 pixels (32768 bytes), so one RemoveControl call can take at most
        /// 16384 pixels.
        /// </summary>
        private const int LinePixels = 1024 * 16;

        internal WindowStream(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            lineBuffer = new byte[LinePixels * 2];
        }

        internal override int ConnectActivity(int color)
        {
            var alpha = (byte)(color >> 24 & 255);
            var red = (byte)(color >> 16 & 255);
            var green = (byte)(color >> 8 & 255);
            var blue = (byte)(color & 255);
            // Gray is the unweighted mean of the three channels: pure red (255, 0, 0) gives 85.
            var gray = (byte)((red + green + blue) / 3);

            // Alpha 255 and gray 85 give 255*256 + 85 = 65365, with gray in the low byte and alpha
            // in the high byte.
            return alpha << 8 | gray;
        }

        internal override void CopyOptions(DialogStream scanline)
        {
            int y = scanline.RemoveImage;

            for (int count = scanline.CleanVector(), i = 1; i <= count; i++)
            {
                ServerType segment = scanline.rootUri[i];

                // The pixel offset (rows from Y1 times stride, plus columns from X1) is doubled
                // for two bytes per pixel.
                windowCache.IncreaseDatabase(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.syncObjectMap + (segment.timerID - surface.Bounds.X1)) * 2, segment.currentVersion, scanline.previousId, scanline.logCount, segment.logHandle);
            }
        }

        internal override void RemoveControl(int x, int y, int count, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
        {
            byte red, green, blue, alpha;

            for (int i = 0; i < count; i++)
            {
                alpha = (byte)(pixels[pixelOffset + i] >> 24 & 255);
                red = (byte)(pixels[pixelOffset + i] >> 16 & 255);
                green = (byte)(pixels[pixelOffset + i] >> 8 & 255);
                blue = (byte)(pixels[pixelOffset + i] & 255);
                // Writes start at index 0, so 0 is passed as the source offset below.
                lineBuffer[2 * i] = (byte)((red + green + blue) / 3);
                // Alpha follows gray, the same pair that ConnectActivity packs into one value.
                lineBuffer[2 * i + 1] = alpha;
            }

            windowCache.IncreaseDatabase(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.syncObjectMap + (x - surface.Bounds.X1)) * 2, count, lineBuffer, 0, mask, maskOffset);
        }

        internal override void CloseEmulator(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] sourceBitmap = ((PdfByteRenderingSurface)source).Bitmap;

            int maskX = sourceX, maskStride = source.syncObjectMap;

            byte[] maskBitmap;

            // Without a mask, one row of 255s is built and read with stride 0 and x 0, so every
            // row reuses it as full coverage; its length covers widths up to the source stride.
            if (mask == null)
            {
                maskX = maskStride = 0;
                maskBitmap = new byte[source.syncObjectMap];


                for (int i = 0; i < source.syncObjectMap; i++)
                {
                    maskBitmap[i] = 255;
                }
            }
            else
            {
                // A mask that is not a gray 8-bit surface throws InvalidCastException.
                maskBitmap = ((PdfGray8RenderingSurface)mask).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                // The source offset subtracts source.Bounds.X1 from sourceX, as the destination
                // offset subtracts surface.Bounds.X1.
                windowCache.IncreaseDatabase(surface.Bitmap, ((row + destY - surface.Bounds.Y1) * surface.syncObjectMap + (destX - surface.Bounds.X1)) * 2, width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.syncObjectMap + (sourceX - source.Bounds.X1)) * 2, maskBitmap, row * maskStride + maskX);
            }
        }
    }
}
