/*
 * Writes into an int surface with one int per pixel, so offsets count pixels and colors reach
 * versionDisposed.FreeVector unconverted. Scanline spans, color spans and block copies each find
 * the pixel index from the surface Bounds as (y - Y1) * queryCount + (x - X1).
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    internal class PathSettings : DatabaseResolver
    {
        private PdfIntRenderingSurface surface;
        internal PathSettings(PdfIntRenderingSurface surface)
        {
            this.surface = surface;
        }

        internal override void GenerateTeltanex(DockingPaneContext scanline)
        {
            int y = scanline.SelectConnection;
            int count = scanline.DeleteFile();
            for (int i = 1; i <= count; i++)
            {
                ResourceEditor resourceEditor = scanline.parentLog[i];
                // Example: Bounds at (10,20), queryCount 50, y 22 and x 15 give 2*50 + 5 = 105.
                versionDisposed.FreeVector(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.queryCount + (resourceEditor.addressDisposed - this.surface.Bounds.X1), resourceEditor.parentSession, scanline.managerHeader, scanline.dataInstance, resourceEditor.urlDisposed);
            }
        }

        internal override void ChangeVector(int x, int y, int length, int[] colors, int colorsOffset, byte[] coverage, int coverageOffset)
        {
            // Colors are already ints, so no staging buffer is used.
            this.versionDisposed.FreeVector(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.queryCount + (x - this.surface.Bounds.X1), length, colors, colorsOffset, coverage, coverageOffset);
        }

        internal override void ReduceBuilder(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
        {
            // source must be a PdfIntRenderingSurface; otherwise the as-cast yields null and
            // reading Bitmap throws.
            int[] sourceBitmap = (source as PdfIntRenderingSurface).Bitmap;
            int maskX = sourceX;
            int maskStride = source.queryCount;
            byte[] maskBitmap;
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
                // The source index counts rows from source.Bounds.Y1 and adds sourceX directly.
                this.versionDisposed.FreeVector(this.surface.Bitmap, (i + targetY - this.surface.Bounds.Y1) * this.surface.queryCount + (targetX - this.surface.Bounds.X1), width, sourceBitmap, (i + sourceY - source.Bounds.Y1) * source.queryCount + sourceX, maskBitmap, i * maskStride + maskX);
            }
        }
    }
}
