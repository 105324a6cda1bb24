/*
 * Composites into a surface of int pixels stored one array per row, sending spans, colour runs and
 * blits to the inherited containerSet's ReduceConnection blend. Since each element is a whole
 * pixel, column offsets are passed unscaled and colour runs go through without a scratch buffer.
 * Rows and columns are made relative to the surface's Bounds origin before indexing.
 */
namespace MivaFen.Render.Win
{
    internal class FormToken : MenuService
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface;

        internal FormToken(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int> surface)
        {
            this.surface = surface;
        }

        internal override void SearchContext(QueueDictionary scanline)
        {
            int y = scanline.AddDomain;
            int spanCount = scanline.UpdateTreeNode();

            // Spans are 1-based in filterCollection.
            for (int i = 1; i <= spanCount; i++)
            {
                SolutionHelper span = scanline.filterCollection[i];
                // Destination offset is the span start minus Bounds.X1; nextUri is the span length
                // and nameInstance the offset into the scanline's coverage bytes.
                containerSet.ReduceConnection(surface.Bitmap[y - surface.Bounds.Y1], span.namesList - surface.Bounds.X1, span.nextUri, scanline.reasonLength, scanline.pathInitialized, span.nameInstance);
            }
        }

        internal override void Allocate(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            this.containerSet.ReduceConnection(this.surface.Bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, colors, colorOffset, coverage, coverageOffset);
        }

        internal override void EnableEmulator(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskY)
        {
            int i, maskRowStep;

            // The source must be an int strip surface; any other type makes the as-cast give null
            // and the row lookup below throws.
            int[][] sourceRows = (source as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<int>).Bitmap;
            int maskX = sourceX;
            maskRowStep = 0;

            byte[][] maskRows;

            // Without a mask, one row of 255s serves every row because maskRowStep stays 0, read
            // from column 0; with a mask, row i is used from column sourceX.
            if (mask == null)
            {
                maskY = 0;
                maskX = 0;

                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];
                for (i = 0; i < maskRows[0].Length; i++)
                {
                    maskRows[0][i] = 255;
                }

            }
            else
            {
                maskRowStep = 1;
                maskRows = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }

            for (i = 0; i < height; i++)
            {
                // sourceX is the source offset as it stands, since one int holds one pixel.
                this.containerSet.ReduceConnection(this.surface.Bitmap[i + destY - this.surface.Bounds.Y1], destX - this.surface.Bounds.X1, width, sourceRows[i + sourceY - source.Bounds.Y1], sourceX, maskRows[i * maskRowStep], maskX);
            }
        }
    }
}
