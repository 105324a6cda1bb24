/*
 * Writes pixel runs into the int bitmap of one PdfIntRenderingSurface through the inherited
 * rootVersion.SortPane. Surface coordinates become bitmap indexes by subtracting the surface
 * bounds origin. It handles scanline spans, single runs with a mask, and rectangular copies from
 * another integer surface with an optional 8-bit mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class StreamService : CommandService
    {
        private PdfIntRenderingSurface surface;

        internal StreamService(PdfIntRenderingSurface surface)
        {
            this.surface = surface;
        } //Constructor

        /// <summary>
        /// Spans are read from index 1 through OpenXmlFile() inclusive; index 0 is not read. Index
        /// example: bounds starting at (10, 20), width 100 and a span at x 15 on row 22 give 2 ×
        /// 100 + 5 = 205.
        /// </summary>
        internal override void ClearBitmap(RegistrySite scanline)
        {
            int y = scanline.DisconnectDomain;
            int spanCount = scanline.OpenXmlFile();
            for (int i = 1; i <= spanCount; i++)
            {
                var span = scanline.handlerInstance[i];
                rootVersion.SortPane(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + span.activeUserData - this.surface.Bounds.X1, span.generatorHandle, scanline.nextQuery, scanline.syncObjectSet, span.filterList);
            }
        }

        internal override void FindContext(int x, int y, int length, int[] source, int sourceOffset, byte[] mask, int maskOffset)
        {
            this.rootVersion.SortPane(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + x - this.surface.Bounds.X1, length, source, sourceOffset, mask, maskOffset);
        }

        /// <summary>
        /// Copies height rows of width pixels. Without a mask, one row of 255 values is built and a
        /// stride of 0 makes every row reuse it from index 0. With a mask, its row offset is row ×
        /// source.Width + sourceX, so mask row 0 lines up with the first copied row.
        /// </summary>
        internal override void EnablePath(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskStart)
        {
            int[] sourcePixels = (source as PdfIntRenderingSurface).Bitmap;
            int maskX = sourceX;
            int maskStride = source.Width;
            byte[] maskLine;
            if (mask == null)
            {
                maskX = 0;
                maskStride = 0;
                maskLine = new byte[source.Width];
                int i = 0;
                while (i < source.Width)
                {
                    maskLine[i] = 255;
                    i++;
                } //end while 
            }
            else
            {
                maskLine = (mask as PdfGray8RenderingSurface).Bitmap;
            } //end if
            for (int row = 0; row < height; row++)
            {
                this.rootVersion.SortPane(this.surface.Bitmap, (row + destY - this.surface.Bounds.Y1) * this.surface.Width + destX - this.surface.Bounds.X1, width, sourcePixels, (row + sourceY - source.Bounds.Y1) * source.Width + sourceX, maskLine, row * maskStride + maskX);
            } //end for
        } //end method 
    } //Class
}
