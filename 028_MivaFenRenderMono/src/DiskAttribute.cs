/*
 * Blends pixels into a gray 8-bit strip surface. Packed 32-bit colors are first reduced to gray
 * and alpha pairs, then handed to the OrderToolbar blender in reasonCount. Spans come from a
 * ServerTable, from a single row of colors, or from rectangles copied from another gray surface
 * under an optional mask. Destination columns are taken relative to the surface bounds without
 * scaling.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class DiskAttribute : ConditionCollection
    {
        private PdfGray8StripRenderingSurface surface;
        /// <summary>
        /// Holds gray/alpha pairs for CopyActivity; 131072 bytes cover a span of 65536 pixels at
        /// two bytes each.
        /// </summary>
        private byte[] lineBuffer;
        private const int MaxLineLength = 65536;

        internal DiskAttribute(PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
            lineBuffer = new byte[131072];
        }

        /// <summary>
        /// Puts alpha in bits 8-15 and the truncated average of the three channels in bits 0-7.
        /// Example: 0xFF102030 gives a=255, L=(16+32+48)/3=32, result 0xFF20. Masking each shifted
        /// value with 0xff keeps sign bits from a negative color out of the bytes.
        /// </summary>
        internal override int AllocateToolbar(int color)
        {
            byte a = (byte)(color >> 24 & 0xff);
            byte r = (byte)(color >> 16 & 0xff);
            byte g = (byte)(color >> 8 & 0xff);
            byte b = (byte)(color & 0xff);

            byte L = (byte)((r + g + b) / 3);

            return (a << 8) | L;
        }

        /// <summary>
        /// Reads handler entries from index 1 through count inclusive on row
        /// table.IncreaseMenuItem. Each entry supplies a start column, a length and coverage data
        /// for OrderToolbar.
        /// </summary>
        internal override void Uncheck(ServerTable table)
        {
            int y = table.IncreaseMenuItem;
            int count = table.NavigateAspect();

            int i = 1;
            MenuItemResolver ptr;
            byte[][] data = surface.Bitmap;
            for (; i <= count; i++)
            {
                ptr = table.handlerCollection[i];
                reasonCount.OrderToolbar(data[y - surface.Bounds.Y1], ptr.previousName - surface.Bounds.X1,
                         ptr.idInstance, table.parentReason, table.captionMap, ptr.variableCache);
            }
        }

        /// <summary>
        /// Fills lineBuffer for the count colors starting at colorOffset, then blends them at row y
        /// and column x. Row and column are both relative to the surface bounds.
        /// </summary>
        internal override void CopyActivity(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            byte r, g, b, a;

            for (int next = 0; next < count; next++)
            {
                a = (byte)(colors[colorOffset + next] >> 24 & 0xff);
                r = (byte)(colors[colorOffset + next] >> 16 & 0xff);
                g = (byte)(colors[colorOffset + next] >> 8 & 0xff);
                b = (byte)(colors[colorOffset + next] & 0xff);

                // The span is converted to gray and alpha pairs in the buffer, and the blend then
                // reads them from the start of the buffer.
                lineBuffer[2 * next] = (byte)((r + g + b) / 3);
                lineBuffer[2 * next + 1] = a;
            }

            byte[][] graySurface = surface.Bitmap;

            this.reasonCount.OrderToolbar(graySurface[y - surface.Bounds.Y1], x - surface.Bounds.X1, count, lineBuffer, 0, mask, maskOffset);
        }

        /// <summary>
        /// When mask is null, a single row of 255s as wide as the source is built, and location 0
        /// keeps every row on it at offset 0. Otherwise location 1 makes row y read mask row y from
        /// column sourceX.
        /// </summary>
        internal override void UpdateCommand(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskY)
        {
            byte[][] graySurface = ((AssemblyContext)source).Bitmap;
            int maskOffset = sourceX;
            int location = 0;

            byte[][] maskSurface;
            if (mask == null)
            {
                maskY = 0;
                maskOffset = 0;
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

            byte[][] graySurface2 = surface.Bitmap;


            // Source rows are read starting at byte sourceX*2, while destination rows start at
            // destX minus the bounds X1.
            for (int y = 0; y < height; y++)
            {
                this.reasonCount.OrderToolbar(graySurface2[y + destY - surface.Bounds.Y1], destX - surface.Bounds.X1, width,
                        graySurface[y + sourceY - source.Bounds.Y1], sourceX * 2, maskSurface[y * location], maskOffset);

            }
        }
    }
}
