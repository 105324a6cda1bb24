/*
 * Composites into a strip surface whose rows are int arrays with one packed color per pixel, so
 * colors reach the wrapperAvailable helper with no unpacking. Offsets are pixel indices, not byte
 * counts. PublishFile draws the spans of one queued scanline, and ShowCommand passes a run of
 * colors straight through. PrintActivity blends rows of another int strip surface through an
 * optional gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Uwp
{
    internal class ImageScope : LineList
    {
        private PdfStripRenderingSurface<int> surface;

        internal ImageScope(PdfStripRenderingSurface<int> surface)
        {
            this.surface = surface;
        }

        internal override void PublishFile(ResourceQueue queue)
        {
            int y = queue.InsertActivity;
            int count = queue.CopyDevice();
            // Spans run from slot 1 to the count CopyDevice returns; each span's x is taken
            // relative to Bounds.X1, e.g. x 40 with X1 32 gives column 8.
            for (int i = 1; i <= count; i++)
            {
                var span = queue.messageEnabled[i];
                wrapperAvailable.ConnectPlugin(surface.Bitmap[y - surface.Bounds.Y1], span.keywordsToken - surface.Bounds.X1, span.idInitialized, queue.dataLength, queue.rootCategory, span.pathAvailable);
            }
        }

        internal override void ShowCommand(int x, int y, int length, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            // Colors and coverage are passed as an array plus an offset, so no scratch buffer is
            // needed.
            wrapperAvailable.ConnectPlugin(surface.Bitmap[y - surface.Bounds.Y1], x - surface.Bounds.X1, length, colors, colorOffset, coverage, coverageOffset);
        }

        internal override void PrintActivity(PdfRenderingSurface source, int sourceX, int sourceY, int alpha, int rowCount, int targetX, int targetY, IMaskRenderingSurface mask, int maskOffset)
        {
            int[][] sourceRows = (source as PdfStripRenderingSurface<int>).Bitmap;
            int maskX = sourceX;
            int maskStep = 0;
            byte[][] maskRows;
            // Without a mask, a single row of 255 values as wide as the source is built, and
            // maskStep 0 makes every row read it from its start.
            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];
                for (int i = 0; i < maskRows[0].Length; i++)
                {
                    maskRows[0][i] = 255;
                }
            }
            else
            {
                maskStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }
            for (int i = 0; i < rowCount; i++)
            {
                // With a mask, mask row i is used, counted from 0 and not from sourceY, starting
                // at column sourceX.
                wrapperAvailable.ConnectPlugin(surface.Bitmap[i + targetY - surface.Bounds.Y1], targetX - surface.Bounds.X1, alpha, sourceRows[i + sourceY - source.Bounds.Y1], sourceX - source.Bounds.X1, maskRows[i * maskStep], maskX);
            }
        }
    }
}
