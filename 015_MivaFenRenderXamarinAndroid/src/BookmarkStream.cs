/*
 * Writes pixel runs into an integer-pixel surface. Each run's surface coordinates become a
 * row-major index into the surface's Bitmap, and the run, its source and its mask go to the
 * inherited categoryID.PublishDevice. Scanline spans, single runs and whole blocks copied from
 * another surface all go through that one call.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.Android
{
    internal class BookmarkStream : StreamToken
    {
        /// <summary>
        /// Target surface. Every index is taken relative to its Bounds origin, so pixel (X1, Y1)
        /// maps to index 0.
        /// </summary>
        private MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface surface;
        internal BookmarkStream(MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface surface)
        {
            this.surface = surface;
        }
        internal override void CheckComponent(ViewOptions scanline)
        {
            int y = scanline.AddAspect;
            // Spans are read from index 1 through spanCount inclusive. The row y is read once and
            // used for every span.
            for (int spanCount = scanline.ShowMenu(), i = 1; i <= spanCount; i++)
            {
                PackageInfo span = scanline.childUrl[i];
                categoryID.PublishDevice(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (span.rootSyncObject - surface.Bounds.X1), span.childReason, scanline.windowMap, scanline.filterSet, span.uriLength);
            }
        }
        internal override void Replace(int x, int y, int length, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            // Example: with Bounds X1 = 10, Y1 = 20 and Width 100, pixel (15, 22) gives (22 - 20)
            // * 100 + (15 - 10) = 205.
            this.categoryID.PublishDevice(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1), length, source, sourceOffset, mask, maskOffset);
        }
        internal override void CloneDockingPane(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskStart)
        {
            // The source must be a PdfIntRenderingSurface, and a non-null mask must be a
            // PdfGray8RenderingSurface. Otherwise the as cast yields null and reading Bitmap
            // throws.
            int[] sourcePixels = (source as PdfIntRenderingSurface).Bitmap;
            int maskOffset = sourceX;
            int maskStride = source.Width;
            byte[] maskLine;
            // Without a mask, a single row of 255 values is reused for every row, with stride 0
            // and offset 0. With a mask, its rows are indexed using the source's width as stride
            // and start at sourceX.
            if (mask == null)
            {
                maskOffset = 0;
                maskStride = 0;
                maskLine = new byte[source.Width];
                for (int i = 0; i < source.Width; i++)
                {
                    maskLine[i] = 255;
                }
            }
            else
            {
                maskLine = (mask as PdfGray8RenderingSurface).Bitmap;
            }
            for (int i = 0; i < height; ++i)
            {
                this.categoryID.PublishDevice(this.surface.Bitmap, (i + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1), width, sourcePixels, (i + sourceY - source.Bounds.Y1) * source.Width + sourceX, maskLine, i * maskStride + maskOffset);
            }
        }
    }
}
