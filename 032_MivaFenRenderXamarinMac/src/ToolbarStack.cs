/*
 * Composites onto a strip surface whose rows are int arrays, one packed color per element, so no
 * staging or conversion takes place. Positions go to propStoreSet.RemovePane as element indexes:
 * the row is y - Bounds.Y1 and the column is x - Bounds.X1.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.Mac
{
    internal class ToolbarStack : IconDesigner
    {
        private PdfStripRenderingSurface<int> surface;

        internal ToolbarStack(PdfStripRenderingSurface<int> surface)
        {
            this.surface = surface;
        }

        internal override void NavigateBitmap(ProcessSerializer scanline)
        {
            int y = scanline.ToggleCommand;
            int count = scanline.OrderFile();
            for (int i = 1; i <= count; ++i)
            {
                ResourceToken run = scanline.firstPropStore[i];
                // Offsets are not scaled, since each pixel is a single int element.
                this.propStoreSet.RemovePane(this.surface.Bitmap[y - this.surface.Bounds.Y1], run.lineMap - this.surface.Bounds.X1, run.nextSession, scanline.wrapperCollection, scanline.parentAddress, run.nextAddress);
            }
        }

        internal override void DisconnectQueue(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            // The caller's colors array and colorOffset pass through directly, so no staging
            // buffer limits count here.
            this.propStoreSet.RemovePane(this.surface.Bitmap[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, colors, colorOffset, coverage, coverageOffset);
        }

        internal override void DisconnectDevice(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskStart)
        {
            // The source must be a PdfStripRenderingSurface<int>; for any other surface type the
            // as-cast gives null and reading Bitmap throws.
            int[][] sourceRows = (source as PdfStripRenderingSurface<int>).Bitmap;
            int maskOffset = sourceX;
            int maskRowStep = 0;
            byte[][] maskRows;
            // A null mask gives a single 0xFF row of source width, and maskRowStep 0 keeps every
            // copied row on it from column 0.
            if (mask == null)
            {
                maskStart = 0;
                maskOffset = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];
                for (int i = 0; i < maskRows[0].Length; ++i)
                {
                    maskRows[0][i] = 0xFF;
                }
            }
            else
            {
                maskRowStep = 1;
                maskRows = (mask as PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int row = 0; row < height; ++row)
            {
                this.propStoreSet.RemovePane(this.surface.Bitmap[row + destY - this.surface.Bounds.Y1], destX - this.surface.Bounds.X1, width, sourceRows[row + sourceY - source.Bounds.Y1], sourceX, maskRows[row * maskRowStep], maskOffset);
            }
        }
    }
}
