/*
 * Blends into a surface that stores one int per pixel, so columns are used as they are, with no
 * doubling. Packed colors go straight to the blender in reasonCount without conversion. It handles
 * coverage spans from a ServerTable, a single row of colors, and rectangles copied from another
 * int-based strip surface, with an optional mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class DirectorySettings : ConditionCollection
    {
        private PdfStripRenderingSurface<int> surface;

        internal DirectorySettings(PdfStripRenderingSurface<int> surface)
            : base()
        {
            this.surface = surface;
        }

        /// <summary>
        /// Handler entries run from index 1 through count inclusive, all on row
        /// table.IncreaseMenuItem. Each entry gives a start column, a length and coverage data, and
        /// its row and column are shifted by the surface bounds.
        /// </summary>
        internal override void Uncheck(ServerTable table)
        {
            int y = table.IncreaseMenuItem;
            int count = table.NavigateAspect();

            for (int i = 1; i <= count; i++)
            {
                MenuItemResolver ptr = table.handlerCollection[i];
                reasonCount.CloseDevice(surface.Bitmap[y - surface.Bounds.Y1], ptr.previousName - surface.Bounds.X1,
                         ptr.idInstance, table.parentReason, table.captionMap, ptr.variableCache);
            }
        }

        internal override void CopyActivity(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            // Destination row and column are relative to the surface bounds; the colors array is
            // passed with its offset unchanged.
            this.reasonCount.CloseDevice(surface.Bitmap[y - surface.Bounds.Y1], x - surface.Bounds.X1, count, colors, colorOffset, mask, maskOffset);
        }

        /// <summary>
        /// A missing mask becomes one row of 255s as wide as the source, with location 0 so every
        /// row reads it from column 0. A supplied mask is read row by row from column sourceX.
        /// </summary>
        internal override void UpdateCommand(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskY)
        {
            int[][] bgraDisk = ((PdfStripRenderingSurface<int>)source).Bitmap;
            int maskStride = sourceX;
            int location = 0;

            byte[][] maskSurface;
            if (mask == null)
            {
                maskY = 0;
                maskStride = 0;
                maskSurface = new byte[1][];
                maskSurface[0] = new byte[source.Width];

                for (int x = 0; x < maskSurface[0].Length; x++)
                {
                    maskSurface[0][x] = 255;
                }
            }
            else
            {
                location = 1;
                maskSurface = ((PdfGray8StripRenderingSurface)mask).Bitmap;
            }

            // Each destination row destY+y takes source row sourceY+y, both relative to their own
            // surfaces' Y1.
            for (int y = 0; y < height; y++)
            {
                this.reasonCount.CloseDevice(surface.Bitmap[y + destY - surface.Bounds.Y1], destX - surface.Bounds.X1, width,
                        bgraDisk[y + sourceY - source.Bounds.Y1], sourceX, maskSurface[y * location], maskStride);
            }
        }
    }
}
