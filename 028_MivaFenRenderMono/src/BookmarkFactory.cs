/*
 * Blends pixels into a surface whose rows store two bytes per pixel, gray then alpha, which is why
 * every destination column is doubled. Packed 32-bit colors are reduced to an average gray plus
 * alpha before they reach the blender in reasonCount. Three paths feed it: coverage spans from a
 * ServerTable, a single row of colors, and whole rectangles copied from another surface of the
 * same kind, with an optional mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class BookmarkFactory : ConditionCollection
    {
        private AssemblyContext surface;
        /// <summary>
        /// Scratch row for CopyActivity; 131072 bytes hold 65536 gray/alpha pairs, so a span of up
        /// to 65536 pixels fits.
        /// </summary>
        private byte[] lineBuffer;
        private const int MaxLineLength = 65536;

        internal BookmarkFactory(AssemblyContext surface)
        {
            this.surface = surface;
            lineBuffer = new byte[131072];
        }

        /// <summary>
        /// Returns alpha in bits 8-15 and the truncated mean of red, green and blue in bits 0-7.
        /// Example: 0x80FF0000 gives a=128, L=(255+0+0)/3=85, result 0x8055. The &amp; 0xff after
        /// each shift removes the sign bits a negative color would carry.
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
        /// Entries in handlerCollection are read from index 1 through count inclusive, all on the
        /// single row table.IncreaseMenuItem. Each entry gives a start column, a length and its own
        /// coverage data for the blender.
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

                // Row and column are made relative to the surface bounds; the column is doubled
                // because each pixel takes two bytes.
                reasonCount.BatchBuildTemplate(data[y - surface.Bounds.Y1], (ptr.previousName - surface.Bounds.X1) * 2,
                         ptr.idInstance, table.parentReason, table.captionMap, ptr.variableCache);
            }
        }

        /// <summary>
        /// Converts count packed colors starting at colorOffset, then blends the whole span into
        /// row y starting at column x.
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

                // Interleaves gray and alpha into the line buffer starting at index 0, and the
                // blend reads it from index 0 as well.
                lineBuffer[2 * next] = (byte)((r + g + b) / 3);
                lineBuffer[2 * next + 1] = a;
            }

            byte[][] graySurface = surface.Bitmap;

            this.reasonCount.BatchBuildTemplate(graySurface[y - surface.Bounds.Y1], (x - surface.Bounds.X1) * 2, count, lineBuffer, 0, mask, maskOffset);
        }

        /// <summary>
        /// With no mask, a single row of 255s as wide as the source stands in for it, and location
        /// 0 pins every row to that row. With a mask, location 1 selects mask row y and the mask is
        /// read from column sourceX.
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


            // Copies height rows, pairing destination row destY+y with source row sourceY+y, each
            // taken relative to its own surface's Y1.
            for (int y = 0; y < height; y++)
            {
                this.reasonCount.BatchBuildTemplate(graySurface2[y + destY - surface.Bounds.Y1], (destX - surface.Bounds.X1) * 2, width,
                        graySurface[y + sourceY - source.Bounds.Y1], sourceX * 2, maskSurface[y * location], maskOffset);

            }
        }
    }
}
