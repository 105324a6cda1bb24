/*
 * Writes pixels into a 32-bit surface whose bitmap is one int array per row, by handing a
 * destination row, a column relative to the surface and the coverage or colours to the inherited
 * versionEnabled.AllocateWindow. QuoteVector walks the spans recorded in a LineEventArgs row,
 * UncheckMemory passes a run of per-pixel colours with their coverage, and BatchBuild copies a
 * rectangle row by row from another strip surface of the same kind, with an optional 8-bit strip
 * mask. Each call turns absolute device coordinates into bitmap indices by subtracting the
 * surface's Bounds.X1 and Bounds.Y1.
 */
namespace MivaFen.Render.Win
{
    internal class AspectCollection : ConnectionInvoker
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int>
            surface;

        internal AspectCollection(
            MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int>
                surface)
        {
            this.surface = surface;
        }

        internal override void
            QuoteVector(
                LineEventArgs
                    line)
        {
            int y = line.PublishSymbol;
            int count = line.RegisterSymbol();
            // Spans are numbered from 1 to RegisterSymbol(), because LineEventArgs increments its
            // span counter before filling a slot, so slot 0 is never used.
            for (int k = 1; k <= count;
                 k++)
            {
                ViewSet
                    span =
                        line.containerAvailable
                            [k];
                // The span's previousWindow is its absolute start x, childManager its length and
                // firstId the index of its first coverage byte in line.timerEnabled; the row is
                // picked by y - Bounds.Y1, so y = 12 on a surface with Y1 = 10 uses Bitmap[2].
                versionEnabled.
                    AllocateWindow(
                        surface
                            .Bitmap[y -
                                    surface.
                                        Bounds.Y1],
                        span.previousWindow -
                        surface.Bounds.
                            X1, span.childManager,
                        line.
                            variableEnabled,
                        line.
                            timerEnabled,
                        span.firstId);
            }
        }

        /// <summary>
        /// Passes count pixels starting at (x, y), with colours taken from colors at colorOffset
        /// and coverage from coverage at coverageOffset, using the same surface-relative row and
        /// column as QuoteVector.
        /// </summary>
        internal override void
            UncheckMemory(
                int x, int y,
                int count, int[]
                    colors,
                int colorOffset, byte[]
                    coverage,
                int coverageOffset)
        {
            this.versionEnabled.
                AllocateWindow(
                    surface.
                        Bitmap[y -
                               surface
                                   .Bounds.Y1],
                    x -
                    surface.
                        Bounds.X1, count,
                    colors, colorOffset,
                    coverage, coverageOffset);
        }

        internal override void
            BatchBuild(
                MivaFen.Rendering.RenderingSurfaces.
                    PdfRenderingSurface
                    source,
                int sourceX, int sourceY,
                int width,
                int height,
                int destX, int destY,
                MivaFen.Rendering.
                    RenderingSurfaces.
                    IMaskRenderingSurface
                    mask,
                int maskY)
        {
            // The source is cast to the same strip type, so each sourceRows entry is one int row;
            // rows are picked by i + sourceY - source.Bounds.Y1, while sourceX is passed unchanged
            // as the column within that row.
            int[][] sourceRows =
                (source as
                 MivaFen.Rendering.
                     RenderingSurfaces.
                     PdfStripRenderingSurface<int>).Bitmap;
            int maskX = sourceX;
            int maskRowStep = 0;
            byte[][] maskRows;
            // Without a mask a single row of 255 bytes, as wide as source.nodeMap, serves as full
            // coverage; maskRowStep stays 0 and maskX becomes 0, so every destination row reads
            // maskRows[0] from column 0.
            if (mask == null)
            {
                maskY = 0;
                maskX = 0;

                maskRows = new byte[1][];
                maskRows[0] =
                    new byte[
                        source.nodeMap];
                for (int i = 0;
                     i <
                     source.nodeMap;
                     i++)
                    maskRows[0][i] = 255;
            }
            else
            {
                // With a mask, destination row i reads mask row i, starting at column sourceX.
                maskRowStep = 1;
                maskRows =
                    (mask as
                     MivaFen.Rendering.
                         RenderingSurfaces.
                         PdfGray8StripRenderingSurface).Bitmap;
            }
            // Example: height 3, destY 20 and a surface with Y1 = 5 write bitmap rows 15, 16 and
            // 17, each width pixels starting at destX - Bounds.X1.
            for (int i = 0; i < height;
                 i++)
                this.versionEnabled.
                    AllocateWindow(
                        surface.
                            Bitmap[i +
                                   destY -
                                   surface
                                       .Bounds.Y1],
                        destX -
                        surface.
                            Bounds.X1,
                        width,
                        sourceRows[i + sourceY -
                                   source.
                                       Bounds.Y1],
                        sourceX,
                        maskRows[i*maskRowStep], maskX);
        }
    }
}
