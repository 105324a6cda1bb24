/*
 * Painter for an 8-bit surface that is fed gray-and-alpha pixel pairs. Colours become the plain
 * average of red, green and blue. Each method turns surface coordinates into an array index
 * through Bounds and the surface width, then hands the data to messagePosition.DeleteDomain, which
 * writes the pixels.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class PaneContext : VectorList
    {
        private PdfByteRenderingSurface surface;
        private byte[] grayBuffer;
        /// <summary>
        /// grayBuffer holds two bytes per pixel, so this many pixels fill its 32768 bytes; one
        /// DisposeView call may pass at most this many.
        /// </summary>
        private const int bufferPixelCount = 16384;
        internal PaneContext(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            grayBuffer = new byte[32768];
        }

        /// <summary>
        /// Returns alpha in the high byte and gray in the low byte; opaque (30, 60, 90) gives gray
        /// 60 and (255 &lt;&lt; 8) | 60 = 65340.
        /// </summary>
        internal override int NavigateDrive(int argb)
        {
            byte a = (byte)(argb >> 24 & 255);
            byte r = (byte)(argb >> 16 & 255);
            byte g = (byte)(argb >> 8 & 255);
            byte b = (byte)(argb & 255);
            byte y = (byte)((r + g + b) / 3);

            return (a << 8) | y;
        }

        internal override void NavigateFunction(ComponentEditor scanline)
        {
            int shift = scanline.SelectPackage;
            int pointsCount = scanline.SearchDialog();
            FormTable subPath;

            for (int p = 1; p <= pointsCount; ++p)
            {
                subPath = scanline.logInitialized[p];

                // The target index is the span's row and column relative to Bounds; with the same
                // row stride used everywhere.
                messagePosition.DeleteDomain(this.surface.Bitmap, (shift - this.surface.Bounds.Y1) * this.surface.node + (subPath.dataSet - this.surface.Bounds.X1), subPath.nextData, scanline.idSet, scanline.nodeCollection, subPath.propStoreInitialized);
            }
        }

        internal override void DisposeView(int x, int y, int count, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
        {
            for (int b = 0; b < count; b++)
            {
                byte a = (byte)(pixels[pixelOffset + b] >> 24 & 255);
                byte r = (byte)(pixels[pixelOffset + b] >> 16 & 255);
                byte g = (byte)(pixels[pixelOffset + b] >> 8 & 255);
                byte bb = (byte)(pixels[pixelOffset + b] & 255);

                // Interleaves gray then alpha for each pixel, the two-byte format the writer
                // expects.
                this.grayBuffer[2 * b] = (byte)((r + g + bb) / 3);
                this.grayBuffer[2 * b + 1] = a;
            }

            this.messagePosition.DeleteDomain(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.node + (x - this.surface.Bounds.X1), count, this.grayBuffer, 0, mask, maskOffset);
        }

        internal override void DisableAssembly(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskOffset)
        {
            var sourceImageData = (source as PdfByteRenderingSurface).Bitmap;
            int maskImageOffset = sourceX;
            int maskImageStride = source.node;
            byte[] maskImageData;

            // Without a mask, a single row of 255s with stride 0 is reused for every row, so all
            // pixels count as fully covered.
            if (mask == null)
            {
                maskOffset = 0;
                maskImageOffset = 0;
                maskImageStride = 0;
                maskImageData = new byte[source.node];

                for (int i = 0; i < source.node; ++i)
                {
                    maskImageData[i] = 255;
                }
            }
            else
            {
                maskImageData = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (int i = 0; i < height; ++i)
            {
                // Source offsets are doubled because the source surface stores two bytes per
                // pixel; mask rows advance by maskImageStride from the source column.
                this.messagePosition.DeleteDomain(this.surface.Bitmap, (i + destinationY - this.surface.Bounds.Y1) * this.surface.node + (destinationX - this.surface.Bounds.X1), width, sourceImageData, ((i + sourceY - source.Bounds.Y1) * source.node + sourceX) * 2, maskImageData, i * maskImageStride + maskImageOffset);
            }
        }
    }
}
