/*
 * Writes pixel spans into the integer bitmap of one PdfIntRenderingSurface by turning surface
 * coordinates into a flat buffer offset and passing each span to the inherited
 * activeHandler.TestAspect. All three entry points compute the destination offset as (y -
 * Bounds.Y1) * parentColor + (x - Bounds.X1), so parentColor serves as the row stride and Bounds
 * gives the buffer's origin. RebuildTextFile repeats this per row for a rectangular copy from
 * another surface, with an optional coverage mask.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Mono
{
    internal class EditorSerializer : TextFileTable
    {
        /// <summary>
        /// Destination surface, fixed at construction; every offset is measured against its Bounds
        /// and stride.
        /// </summary>
        private PdfIntRenderingSurface surface;
        internal EditorSerializer( PdfIntRenderingSurface surface)
        {
            this.surface = surface;
        }
        internal override void RegisterMethod(MenuItemFactory scanline)
        {
            int dy = scanline.ToggleReference;
            // Spans are read from index 1 up to and including the count DeployNetwork returns, so
            // the list is 1-based. Example: Bounds X1 5, Y1 10, stride 100, row 12 and span x 7
            // give offset 2 * 100 + 2 = 202.
            for (int i = scanline.DeployNetwork(), index = 1; index <= i; index++)
            {
                var pixel = scanline.syncObjectList[index];
                activeHandler.TestAspect(surface.Bitmap, (dy - surface.Bounds.Y1) * surface.parentColor + (pixel.namesAvailable - surface.Bounds.X1), pixel.captionCache, scanline.reasonInitialized, scanline.wrapperLength, pixel.namesID);
            }
        }
        internal override void Delete(int x, int y, int length,
            int[] colors, int colorIndex,
            byte[] covers, int coverIndex)
        {
            this.activeHandler.TestAspect(this.surface.Bitmap,
                (y - this.surface.Bounds.Y1) * this.surface.parentColor +
                (x - this.surface.Bounds.X1), length, colors, colorIndex, covers,
                coverIndex);
        }
        internal override void RebuildTextFile(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height,
            int destX, int destY, IMaskRenderingSurface mask,
            int maskOffset)
        {
            // source must be a PdfIntRenderingSurface, and a non-null mask a
            // PdfGray8RenderingSurface; any other type makes the cast yield null and the Bitmap
            // access throw.
            var paintBitmap = (source as PdfIntRenderingSurface).Bitmap;
            var colorXOffset = sourceX;
            var colorOffset = source.parentColor;
            byte[] maskBitmap;
            // Without a mask, one row of full 255 coverage as wide as the source stride is built,
            // and both mask offsets are zeroed so every row reads that same row.
            if (mask == null)
            {
                colorXOffset = 0;
                colorOffset = 0;
                maskBitmap = new byte[source.parentColor];
                for (var i = 0; i < source.parentColor; i++)
                {
                    maskBitmap[i] = 255;
                }
            }
            else maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
            // Row index reads source row index + sourceY and mask row index, and writes
            // destination row index + destY.
            for (var index = 0; index < height; index++)
            {
               activeHandler.TestAspect(surface.Bitmap,
                    (index + destY - surface.Bounds.Y1) * surface.parentColor +
                    (destX - surface.Bounds.X1), width, paintBitmap, (index + sourceY - source.Bounds.Y1) * source.parentColor + sourceX,
                    maskBitmap, index * colorOffset + colorXOffset);
            }
        }
    }
}
