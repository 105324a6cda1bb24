/*
 * Renders into a surface of int pixels by passing span coverage, colored runs and copied blocks to
 * PublishDatabase on the inherited activeGenerator, with offsets taken relative to the surface
 * bounds. Colors and source pixels go through without conversion, so one index is one pixel on
 * both sides.
 */
namespace MivaFen.Render.Uwp
{
    internal class BitmapManager : MenuItemEditor
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface surface;

        internal BitmapManager(MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface surface)
        {
            this.surface = surface;
        }

        internal override void QuoteBitmap(AssemblyToken spans)
        {
            int line = spans.ClearDatabase;

            // Spans are read from index 1 through the span count, which matches how AssemblyToken
            // numbers them.
            for (int count = spans.ViewComponent(), i = 1; i <= count; i++)
            {
                MenuService span = spans.log[i];

                activeGenerator.PublishDatabase(surface.Bitmap, (line - surface.Bounds.Y1) * surface.Width + (span.childSession - surface.Bounds.X1), span.firstId, spans.propStoreInstance, spans.previousLine, span.query);
            }
        }

        internal override void BuildReference(int x, int y, int length, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            // Subtracting Bounds.X1 and Bounds.Y1 turns the absolute x and y into an index. On a
            // 100-wide surface, a pixel at (Bounds.X1, Bounds.Y1 + 2) maps to 200.
            activeGenerator.PublishDatabase(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1), length, colors, colorOffset, coverage, coverageOffset);
        }

        internal override void BuildStream(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
        {
            // The source must be a PdfIntRenderingSurface. Otherwise the as cast gives null and
            // reading Bitmap throws.
            int[] bsp = (source as MivaFen.Rendering.RenderingSurfaces.PdfIntRenderingSurface).Bitmap;

            int currentBitmapLocalX = sourceX;
            int currentMaskLocalWidth = source.Width;

            byte[] currentMaskLocal;

            // With no mask, a single all-255 line serves every row, because its stride and start
            // are both zeroed.
            if (mask == null)
            {
                maskOffset = 0;
                currentBitmapLocalX = 0;
                currentMaskLocalWidth = 0;
                currentMaskLocal = new byte[source.Width];
                for (int i = 0; i < source.Width; i++)
                {
                    currentMaskLocal[i] = 255;
                }
            }
            else
            {
                currentMaskLocal = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
            }

            for (int i = 0; i < height; i++)
            {
                // Source row i starts i + sourceY - Bounds.Y1 rows into the source bitmap. The
                // mask row starts at i times source.Width plus sourceX.
                activeGenerator.PublishDatabase(surface.Bitmap, (i + destY - surface.Bounds.Y1) * surface.Width + (destX - surface.Bounds.X1), width, bsp, (i + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1), currentMaskLocal, i * currentMaskLocalWidth + currentBitmapLocalX);
            }
        }
    }
}
