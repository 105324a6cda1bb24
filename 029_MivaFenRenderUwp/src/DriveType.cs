/*
 * Draws onto a strip surface that keeps one int array per row, one packed ARGB int per pixel.
 * Because that matches the incoming colour format, no scratch buffer or conversion is needed.
 * Every write goes through timerList.SplitResource, with plain element offsets found by
 * subtracting Bounds.X1 and Bounds.Y1.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Rendering;

namespace MivaFen.Render.Uwp
{
    internal class DriveType : XmlFileQueue
    {
        #region Private fields

        private PdfStripRenderingSurface<int> surface;

        #endregion

        #region Internal constructors

        internal DriveType(PdfStripRenderingSurface<int> surface)
        {
            this.surface = surface;
        }

        #endregion

        #region Internal methods

        internal override void RebuildResource(DialogTree scanline)
        {
            int y = scanline.DisconnectGroup;
            int runCount = scanline.BatchBuildComponent();
            var converter = timerList;
            // timerInstance is walked from 1 through runCount inclusive.
            int i = 1;
            for (var bitmap = scanline.propStore; i <= runCount; i++)
            {
                PageEditor run = scanline.timerInstance[i];
                // Each element holds a whole pixel, so the column offset is not scaled: nameMap 12
                // with X1 2 gives element 10.
                converter.SplitResource(surface.Bitmap[y - surface.Bounds.Y1], run.nameMap - surface.Bounds.X1, run.currentHandler, scanline.firstSyncObject, bitmap, run.containerInstance);
            }
        }

        internal override void ReplaceAspect(int x, int y, int count, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
        {
            // The caller's pixels array and pixelOffset go through unchanged, since source and
            // destination share the int-per-pixel layout.
            this.timerList.SplitResource(this.surface.Bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, pixels, pixelOffset, mask, maskOffset);
        }

        internal override void LoadRegistry(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface maskSurface, int maskX)
        {
            int[][] sourceRows = ((PdfStripRenderingSurface<int>)source).Bitmap;
            int maskStart = sourceX;
            int maskRowStep = 0;
            byte[][] maskRows;
            // With no mask, one opaque row stands in, and the row step of 0 makes every row read
            // it from 0. A real strip mask switches to step 1 and reads from column sourceX.
            if (maskSurface == null)
            {
                maskX = 0;
                maskStart = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];
                for (int i = 0; i < maskRows[0].Length; i++)
                {
                    maskRows[0][i] = 0xff;
                }
            }
            else
            {
                maskRowStep = 1;
                maskRows = ((PdfGray8StripRenderingSurface)maskSurface).Bitmap;
            }
            int[][] bitmap = this.surface.Bitmap;
            for (int row = 0; row < height; row++)
            {
                // The source must be a PdfStripRenderingSurface<int>, or the cast throws
                // InvalidCastException; rows are matched as row + sourceY against row + destY,
                // each less its own Bounds.Y1.
                this.timerList.SplitResource(bitmap[row + destY - this.surface.Bounds.Y1], destX - this.surface.Bounds.X1, width, sourceRows[row + sourceY - source.Bounds.Y1], sourceX - source.Bounds.X1, maskRows[row * maskRowStep], maskStart);
            }
        }
        #endregion
    }
}
