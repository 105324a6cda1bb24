/*
 * Writes into a byte surface using two bytes per pixel, gray then alpha. Colors arrive as packed
 * 32-bit ARGB ints, and gray is taken as the integer mean of red, green and blue. Scanline spans,
 * color spans and block copies all compute a byte offset from the surface Bounds and pass the
 * blend to versionDisposed.SaveStub.
 */
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class DiskCollection : DatabaseResolver
    {
        private PdfByteRenderingSurface surface;

        /// <summary>
        /// Temporary buffer holding the converted gray and alpha values of a span.
        /// </summary>
        private byte[] buffer;
        /// <summary>
        /// 16384 colors; at two bytes each the buffer is 32768 bytes.
        /// </summary>
        const int MaxSpanLength = 1024 * 64 / 4;

        internal DiskCollection(PdfByteRenderingSurface surface)
        {
            this.surface = surface;

            buffer = new byte[MaxSpanLength * 2];
        }

        internal override int InsertXmlFile(int color)
        {
            // Example: 0x80FF0000 gives alpha 128 and gray (255+0+0)/3 = 85, returned as 0x8055.
            byte alpha = (byte)(color >> 24 & 255);
            byte red = (byte)(color >> 16 & 255);
            byte green = (byte)(color >> 8 & 255);
            byte blue = (byte)(color & 255);
            byte gray = (byte)((red + green + blue) / 3);
            return alpha << 8 | gray;
        }

        internal override void GenerateTeltanex(DockingPaneContext scanline)
        {
            int y = scanline.SelectConnection;
            int count = scanline.DeleteFile();
            for (int i = 1; i <= count; i++)
            {
                ResourceEditor resourceEditor = scanline.parentLog[i];
                // The offset counts rows from Bounds.Y1 times queryCount pixels per row, plus
                // columns from Bounds.X1, then multiplies by two bytes. With Bounds at (0,0),
                // queryCount 100, y 3 and x 5, that is (300+5)*2 = 610.
                versionDisposed.SaveStub(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.queryCount + (resourceEditor.addressDisposed - this.surface.Bounds.X1)) * 2, resourceEditor.parentSession, scanline.managerHeader, scanline.dataInstance, resourceEditor.urlDisposed);
            }
        }


        internal override void ChangeVector(int x, int y, int length, int[] colors, int colorsOffset, byte[] coverage, int coverageOffset)
        {
            // Reads colors from colorsOffset through colorsOffset + length - 1.
            for (int i = 0; i < length; i++)
            {
                byte alpha = (byte)(colors[colorsOffset + i] >> 24 & 255);
                byte red = (byte)(colors[colorsOffset + i] >> 16 & 255);
                byte green = (byte)(colors[colorsOffset + i] >> 8 & 255);
                byte blue = (byte)(colors[colorsOffset + i] & 255);
                this.buffer[2 * i] = (byte)((red + green + blue) / 3);
                this.buffer[2 * i + 1] = alpha;
            }
            // The converted colors start at the beginning of the buffer, two bytes per color.
            this.versionDisposed.SaveStub(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.queryCount + (x - this.surface.Bounds.X1)) * 2, length, this.buffer, 0, coverage, coverageOffset);
        }

        internal override void ReduceBuilder(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
        {
            // source must be a PdfByteRenderingSurface; for any other type the as-cast yields null
            // and reading Bitmap throws.
            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
            int maskX = sourceX;
            int maskStride = source.queryCount;
            byte[] maskBitmap;
            // With no mask, a single row of 255 with stride 0 is reused for every row, so each
            // pixel is copied at full coverage.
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
                // A given mask must be a PdfGray8RenderingSurface. Row i is read at i *
                // source.queryCount + sourceX, so the mask uses the source row width starting from
                // its row 0.
                maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
            }
            for (int i = 0; i < height; i++)
            {
                // Rows are addressed relative to each surface's Bounds origin.
                this.versionDisposed.SaveStub(this.surface.Bitmap, ((i + targetY - this.surface.Bounds.Y1) * this.surface.queryCount + (targetX - this.surface.Bounds.X1)) * 2, width, sourceBitmap, ((i + sourceY - source.Bounds.Y1) * source.queryCount + (sourceX - source.Bounds.X1)) * 2, maskBitmap, i * maskStride + maskX);
            }
        }
    }
}
