/*
 * Draws into a 32-bit strip surface that stores one int per pixel, using the inherited
 * uriList.ChangePage. Scanline runs, colour spans and surface-to-surface blits each resolve a
 * target row by subtracting Bounds.Y1 and a column by subtracting Bounds.X1, with no byte scaling
 * because each pixel is a single array element. Colours go to ChangePage unchanged, so no scratch
 * buffer is kept.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;
using MivaFen.Graphics;

namespace MivaFen.Render.Uwp
{
    //>>>>>>>>>>>>>>>>>>>
    // 32-bit BGRA
    //>>>>>>>>>>>>>>>>>>>>
    internal class ControlService : AssistantEventArgs
    {

        /// <summary>
        /// Target surface; Bitmap[row] holds the pixels of row Bounds.Y1 + row.
        /// </summary>
        private PdfStripRenderingSurface<int> surface;

        internal ControlService(PdfStripRenderingSurface<int> targetSurface)
        {
            surface = targetSurface;
        }

        internal override void ToggleControl(WindowProvider scanline)
        {
            int y = scanline.AddTeltanex;
            int num_of_scanline = scanline.ShowDrive();

            // Run indices start at 1 and go up to and including the count from ShowDrive.
            for (int x = 1; x <= num_of_scanline; x++)
            {
                Addin run = scanline.urlID[x];
                uriList.ChangePage(surface.Bitmap[y - surface.Bounds.Y1], run.captionPosition - surface.Bounds.X1, run.syncObject, scanline.currentVersion, scanline.lastHandler, run.nextTimer);
            }
        }

        internal override void ConnectEditor(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            // Colours are passed through with their offset as given; columns are in pixels, so x =
            // 110 with Bounds.X1 = 100 gives index 10.
            this.uriList.ChangePage(this.surface.Bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, colors, colorOffset, coverage, coverageOffset);
        }

        internal override void PublishFunction(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            int[][] sourceBitmap = (source as PdfStripRenderingSurface<int>).Bitmap;
            // y carries the mask column offset: sourceX with a mask, 0 without one.
            int y = sourceX;

            int inc = 0;
            byte[][] a;

            // With no mask, a single opaque row as wide as the source is used for every row (step
            // 0). With a mask, row r uses mask row r (step 1).
            if (null == mask)
            {
                maskOffset = 0;
                y = 0;
                a = new byte[1][];

                a[0] = new byte[source.Width];

                for (int q = 0; q < a[0].Length; q++)
                {
                    a[0][q] = 255;
                }
            }
            else
            {
                inc = 1;
                a = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int r = 0; r < height; r++)
            {
                // The source's own Bounds place the source row and column, so the source strip may
                // start at a different origin than the target.
                this.uriList.ChangePage(this.surface.Bitmap[r + destY - this.surface.Bounds.Y1], destX - this.surface.Bounds.X1, width, sourceBitmap[r + sourceY - source.Bounds.Y1], sourceX - source.Bounds.X1, a[r * inc], y);
            }
        }

    }// CLASS
}
