/*
 * Draws onto a strip surface holding one int per pixel, so no color conversion or scratch buffer
 * is needed. Scanline spans, pixel runs and surface-to-surface copies each go row by row to
 * nextReason.ChangeGroup. Rows and columns are made strip-relative by subtracting Bounds.Y1 and
 * Bounds.X1.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class DialogCollection : StreamStack
    {
        PdfStripRenderingSurface<int> surface;

        internal DialogCollection(PdfStripRenderingSurface<int> surface)
        {
            this.surface = surface;
        }

        internal override void DisposeOutline(DeploymentEventArgs scanline)
        {
            int y = scanline.RebuildSymbol;
            int fillCount = scanline.FreeReference();
            SolutionService fill;
            int[][] bitmap = surface.Bitmap;

            // Spans are indexed from 1 through fillCount inclusive. Each passes its column, its
            // childLock value and its currentUrl offset into scanline.captionLength.
            for (int i = 1; i <= fillCount; i++)
            {
                fill = scanline.reasonPosition[i];
                nextReason.ChangeGroup(bitmap[y - surface.Bounds.Y1], fill.parentLine - surface.Bounds.X1, fill.childLock, scanline.filterHeader, scanline.captionLength, fill.currentUrl);
            }
        }

        internal override void RegisterConnection(int x, int y, int count, int[] pixels, int pixelsOffset, byte[] mask, int maskOffset)
        {
            int[][] bitmap = surface.Bitmap;
            // Offsets here are plain pixel indices with no scaling, since each array element is
            // one whole pixel.
            this.nextReason.ChangeGroup(bitmap[y - surface.Bounds.Y1], x - surface.Bounds.X1, count, pixels, pixelsOffset, mask, maskOffset);
        }

        internal override void DetachActivator(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface maskSurface, int maskY)
        {
            int[][] bitmap = (source as PdfStripRenderingSurface<int>).Bitmap;
            int orgstartX = sourceX;
            int step = 0;
            byte[][] fillBitmap;

            // Without a mask, one all-0xFF row of source.Width bytes is shared by every output row
            // through step 0, and is read from column 0.
            if (maskSurface == null)
            {
                maskY = 0;
                orgstartX = 0;

                fillBitmap = new byte[1][];

                fillBitmap[0] = new byte[source.Width];

                for (int i = 0; i < fillBitmap[0].Length; i++)
                {
                    fillBitmap[0][i] = 0xFF;
                }
            }
            else
            {
                // With a mask, mask row i goes with output row i, read from column sourceX.
                step = 1;
                fillBitmap = (maskSurface as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int i = 0; i < height; i++)
            {
                this.nextReason.ChangeGroup(surface.Bitmap[i + destinationY - surface.Bounds.Y1], destinationX - surface.Bounds.X1, width, bitmap[i + sourceY - source.Bounds.Y1], sourceX - source.Bounds.X1, fillBitmap[i * step], orgstartX);
            }
        }

    }
}
