/*
 * Writes pixels into a strip rendering surface whose rows are int arrays, turning page coordinates
 * into row and column indices by subtracting the surface bounds' Y1 and X1. Each of the three
 * overrides passes the per-row work to previousReason.ListPath. ResolveDialog walks a scanline's
 * spans, SelectImage writes a single run of colors with coverage, and TestToolbar copies a
 * rectangle from another int strip surface, optionally through a gray mask.
 */
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class DeploymentContext : PackageTree
    {
        /// <summary>
        /// Target surface; Bitmap is indexed by row, with row 0 at Bounds.Y1.
        /// </summary>
        private PdfStripRenderingSurface<int> surface;

        internal DeploymentContext(PdfStripRenderingSurface<int> targetSurface)
        {
            surface = targetSurface;
        }

        internal override void ResolveDialog(DialogEditor scanline)
        {
            int y = scanline.UnregisterBitmap;
            int spanCount = scanline.SearchTreeNode();
            // Spans are read from index 1 through spanCount inclusive, so slot 0 of colorCount is
            // not read here.
            for (int i = 1; i <= spanCount; i++)
            {
                ControlStream col = scanline.colorCount[i];
                previousReason.ListPath(surface.Bitmap[y - surface.Bounds.Y1], col.lastNode - surface.Bounds.X1, col.nextReason, scanline.rootOptions, scanline.valuesToken, col.captionPosition);
            }
        }

        internal override void SelectImage(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            this.previousReason.ListPath(this.surface.Bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, colors, colorOffset, coverage, coverageOffset);
        }

        internal override void TestToolbar(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskX)
        {
            int[][] pix = (source as PdfStripRenderingSurface<int>).Bitmap;

            int maskWidth = sourceX;
            int maskStep = 0;
            byte[][] maskData;

            // With no mask, one row of 0xFF bytes as wide as the source is built and maskStep
            // stays 0, so every row below reads that same row from offset 0.
            if (mask == null)
            {
                maskX = 0;
                maskWidth = 0;
                maskData = new byte[1][];
                maskData[0] = new byte[source.Width];
                for (int j = 0; j < maskData[0].Length; j++)
                {
                    maskData[0][j] = 0xFF;
                }
            }
            else
            {
                maskStep = 1;
                maskData = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int i = 0; i < height; i++)
            {
                // Source rows and columns are offset by the source's own bounds. The mask row is i
                // when a mask is given and 0 otherwise.
                this.previousReason.ListPath(this.surface.Bitmap[i + destY - this.surface.Bounds.Y1], destX - this.surface.Bounds.X1, width, pix[i + sourceY - source.Bounds.Y1], sourceX - source.Bounds.X1, maskData[i * maskStep], maskWidth);
            }
        }
    }
}
