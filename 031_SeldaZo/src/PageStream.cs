/*
 * Writes into a byte surface whose target offsets use three bytes per pixel. Each color span is
 * unpacked from ARGB into a buffer holding four bytes per color (red, green, blue, alpha) and
 * passed with coverage to versionDisposed.CloseIcon. Scanline spans pass the scanline's own data,
 * and block copies read the source at four bytes per pixel.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class PageStream : DatabaseResolver
    {
        PdfByteRenderingSurface surface;

        /// <summary>
        /// Temporary buffer holding the converted color components of a span.
        /// </summary>
        byte[] buffer;
        const int MaxSpanLength = 1024 * 64 / 4;

        internal PageStream(PdfByteRenderingSurface surface)
        {
            this.surface = surface;

            // 16384 colors at four bytes each, so 65536 bytes.
            buffer = new byte[MaxSpanLength * 4];
        }


        internal override void GenerateTeltanex(DockingPaneContext scanline)
        {
            int y = scanline.SelectConnection;
            int count = scanline.DeleteFile();
            for (int i = 1; i <= count; i++)
            {
                ResourceEditor resourceEditor = scanline.parentLog[i];
                // With Bounds at (0,0), queryCount 100, y 2 and x 10, the offset is (200+10)*3 =
                // 630.
                versionDisposed.CloseIcon(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.queryCount + (resourceEditor.addressDisposed - this.surface.Bounds.X1)) * 3, resourceEditor.parentSession, scanline.managerHeader, scanline.dataInstance, resourceEditor.urlDisposed);
            }
        }

        internal override void ChangeVector(int x, int y, int length, int[] colors, int colorsOffset, byte[] coverage, int coverageOffset)
        {
            for (int i = 0; i < length; i++)
            {
                // Alpha goes into the fourth byte of each group, while red, green and blue fill
                // the first three.
                this.buffer[4 * i + 3] = (byte)(colors[colorsOffset + i] >> 24 & 255);
                this.buffer[4 * i] = (byte)(colors[colorsOffset + i] >> 16 & 255);
                this.buffer[4 * i + 1] = (byte)(colors[colorsOffset + i] >> 8 & 255);
                this.buffer[4 * i + 2] = (byte)(colors[colorsOffset + i] & 255);
            }
            // The buffer is read from its start, where the span was converted, while the target
            // offset is times three.
            this.versionDisposed.CloseIcon(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.queryCount + (x - this.surface.Bounds.X1)) * 3, length, this.buffer, 0, coverage, coverageOffset);
        }


        internal override void ReduceBuilder(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
        {
            // source must be a PdfByteRenderingSurface, otherwise the as-cast yields null and
            // reading Bitmap throws.
            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
            int maskX = sourceX;
            int maskStride = source.queryCount;
            byte[] maskBitmap;
            // With no mask, one full-coverage row with stride 0 serves every row.
            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskStride = 0;
                maskBitmap = new byte[source.queryCount];
                for (int i = 0; i < source.queryCount; i++)
                {
                    maskBitmap[i] = byte.MaxValue;
                }
            }
            else
            {
                maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
            }
            for (int i = 0; i < height; i++)
            {
                // The source offset counts rows from source.Bounds.Y1 times source.queryCount,
                // adds sourceX, and multiplies by four.
                this.versionDisposed.CloseIcon(this.surface.Bitmap, ((i + targetY - this.surface.Bounds.Y1) * this.surface.queryCount + (targetX - this.surface.Bounds.X1)) * 3, width, sourceBitmap, ((i + sourceY - source.Bounds.Y1) * source.queryCount + sourceX) * 4, maskBitmap, i * maskStride + maskX);
            }
        }
    }
}
