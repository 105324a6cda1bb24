/*
 * Blends rendered pixels into a strip surface whose Bitmap holds one int[] per row, with one int
 * per pixel. ToggleBuilder walks a scanline's spans, InsertNetwork takes a run of packed colors
 * with coverage, and SearchDeployment copies a rectangle from another int strip surface through an
 * optional mask. Each one passes a destination row and a pixel index to the inherited
 * variableDisposed.FormatTemplate. Rows and columns are rebased by subtracting Bounds.Y1 and
 * Bounds.X1, so callers give surface coordinates rather than array indices.
 */
using MivaFen.Color;
using MivaFen.Rendering;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class ClientToken : StreamScope
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface;
        internal ClientToken(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface)
        {
            this.surface = surface;
        }

        internal override void ToggleBuilder(BookmarkToken scanline)
        {
            int y = scanline.OrderServer;
            int spanCount = scanline.ResolveConnection();
            // Spans are read at indices 1 through the value ResolveConnection returns, so slot 0
            // is not read. Each span gives a start x, a length and an offset into
            // scanline.lineCache.
            for (int i = 1; i <= spanCount; i++)
            {
                MenuEditor span = scanline.syncObjectPosition[i];
                variableDisposed.FormatTemplate(
                    surface.Bitmap[y - surface.Bounds.Y1],
                    span.previousFilter - surface.Bounds.X1,
                    span.firstValues,
                    scanline.lockInitialized,
                    scanline.lineCache,
                    span.lockHandle);
            }
        }
        internal override void InsertNetwork(int x, int y, int length, int[] colors, int colorsOffset, byte[] coverage, int coverageOffset)
        {
            this.variableDisposed.FormatTemplate(
                this.surface.Bitmap[y - this.surface.Bounds.Y1],
                x - this.surface.Bounds.X1,
                length,
                colors,
                colorsOffset,
                coverage,
                coverageOffset);
        }
        internal override void SearchDeployment(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskStart)
        {
            // source must be a PdfStripRenderingSurface<int>, because the as-cast yields null for
            // any other type.
            int[][] bitmap = (source as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int>).Bitmap;
            int maskX = sourceX;
            int maskStep = 0;
            byte[][] maskBitmap;
            if (mask == null)
            {
                maskStart = 0;
                maskX = 0;
                // With no mask, one row of source.Width bytes all set to 255 stands in, and
                // maskStep 0 makes every copied row reuse it from index 0.
                maskBitmap = new byte[1][];
                maskBitmap[0] = new byte[source.Width];
                for (int i = 0; i < maskBitmap[0].Length; i++)
                {
                    maskBitmap[0][i] = byte.MaxValue;
                }
            }
            else
            {
                maskStep = 1;
                maskBitmap = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }
            for (int i = 0; i < height; i++)
            {
                this.variableDisposed.FormatTemplate(
                    this.surface.Bitmap[i + destY - this.surface.Bounds.Y1],
                    destX - this.surface.Bounds.X1,
                    width,
                    bitmap[i + sourceY - source.Bounds.Y1],
                    sourceX,
                    maskBitmap[i * maskStep],
                    maskX);
            }
        }
    }
}
