/*
 * Writes spans, color runs and whole blocks into a strip surface of int rows by passing each row
 * and a surface-local x to nextVersion.ResolveLine. Rows are found by subtracting Bounds.Y1 from y
 * and columns by subtracting Bounds.X1, so the surface covers only the strip starting at its
 * bounds.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using MivaFen;
    using MivaFen.Rendering.RenderingSurfaces;

    class SolutionContext : ConfigAttribute
    {
        private PdfStripRenderingSurface<int> renderingSurface;

        internal SolutionContext(PdfStripRenderingSurface<int> renderingSurface)
        {
            this.renderingSurface = renderingSurface;
        }

        internal override void AttachView(FunctionCollection coverage)
        {
            var scanLine = coverage.SaveAssistant;
            var spanCount = coverage.Connect();

            // Span entries are read from index 1 through the count returned by Connect.
            for (int i = 1; i <= spanCount; i++)
            {
                var scan = coverage.containerToken[i];
                this.nextVersion.ResolveLine(this.renderingSurface.Bitmap[scanLine - this.renderingSurface.Bounds.Y1], scan.syncObjectCollection - this.renderingSurface.Bounds.X1, scan.nodeInitialized, coverage.handlerToken, coverage.activeTimer, scan.categoryToken);
            }
        }

        internal override void EditPage(
            int xCoverage,
            int y,
            int invLength,
            int[] buffer,
            int bufferIndex,
            byte[] color,
            int colorIndex)
        {
            this.nextVersion.ResolveLine(this.renderingSurface.Bitmap[y - this.renderingSurface.Bounds.Y1], xCoverage - this.renderingSurface.Bounds.X1, invLength, buffer, bufferIndex, color, colorIndex);
        }

        internal override void SplitDirectory(
            PdfRenderingSurface renderingSurface,
            int xRenderingSurfaceOffset,
            int yRenderingSurfaceOffset,
            int width,
            int height,
            int xOffset,
            int yOffset,
            IMaskRenderingSurface mask,
            int maskPixelOffset)
        {
            var rs = ((PdfStripRenderingSurface<int>)renderingSurface).Bitmap;
            var xOffsetCalc = xRenderingSurfaceOffset;
            var inc = 0;

            byte[][] m;

            // Without a mask, a single row of 255 values is built and inc stays 0, so every line
            // reads that same row from offset 0.
            if (mask == null)
            {
                xOffsetCalc = 0;
                m = new byte[1][];
                m[0] = new byte[renderingSurface.Width];
                for (int i = 0; i < renderingSurface.Width; i++)
                {
                    m[0][i] = 255;
                }
            }
            else
            {
                // A mask must be a PdfGray8StripRenderingSurface; line i reads mask row i, counted
                // from the top of the block, at the source x offset.
                inc = 1;
                m = ((PdfGray8StripRenderingSurface)mask).Bitmap;
            }

            // Each of the height lines pairs destination row yOffset+i with source row
            // yRenderingSurfaceOffset+i, both made local to their surfaces' bounds.
            for (int i = 0; i < height; i++)
            {
                this.nextVersion.ResolveLine(this.renderingSurface.Bitmap[i + yOffset - this.renderingSurface.Bounds.Y1], xOffset - this.renderingSurface.Bounds.X1, width, rs[i + yRenderingSurfaceOffset - renderingSurface.Bounds.Y1], xRenderingSurfaceOffset - renderingSurface.Bounds.X1, m[i * inc], xOffsetCalc);
            }
        }
    }
}
