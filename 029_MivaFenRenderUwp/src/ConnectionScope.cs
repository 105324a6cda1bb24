/*
 * Renders into a byte surface that stores a gray byte and an alpha byte per pixel. Span coverage,
 * colored runs and blocks from another such surface are passed to CleanOptions on the inherited
 * activeGenerator. Every destination and source index is a pixel index doubled into a byte offset.
 * Packed ARGB colors are reduced to a gray that averages red, green and blue, kept beside the
 * original alpha.
 */
namespace MivaFen.Render.Uwp
{
    internal class ConnectionScope : MenuItemEditor
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
        /// <summary>
        /// Holds two bytes per pixel, so its 0x8000 bytes fit 0x4000 pixels per call. A longer run
        /// throws IndexOutOfRangeException.
        /// </summary>
        private byte[] lineBuffer;
        private const int MaxLineWidth = 0x4000;

        internal ConnectionScope(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            lineBuffer = new byte[0x8000];
        }

        /// <summary>
        /// Returns alpha shifted into bits 8 to 15 above the gray byte. For 0x40102030 the gray is
        /// (16 + 32 + 48) / 3 = 32, so the result is 0x4020.
        /// </summary>
        internal override int ToggleToolbar(int color)
        {
            byte alpha = (byte)((color >> 24) & 255);
            byte red = (byte)((color >> 16) & 255);
            byte green = (byte)((color >> 8) & 255);
            byte blue = (byte)(color & 255);
            byte gray = (byte)((red + green + blue) / 3);
            return (alpha << 8) | gray;
        }

        internal override void QuoteBitmap(AssemblyToken spans)
        {
            int line = spans.ClearDatabase;
            // The loop starts at 1 because AssemblyToken leaves log[0] unused.
            for (int count = spans.ViewComponent(), i = 1; i <= count; i++)
            {
                MenuService span = spans.log[i];

                // The byte offset is the pixel index times 2. At line Bounds.Y1 + 1 and x
                // Bounds.X1 + 3 on a 10-wide surface, that is (10 + 3) * 2 = 26.
                activeGenerator.CleanOptions(surface.Bitmap, ((line - surface.Bounds.Y1) * surface.Width + (span.childSession - surface.Bounds.X1)) * 2, span.firstId, spans.propStoreInstance, spans.previousLine, span.query);
            }
        }

        internal override void BuildReference(int x, int y, int length, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            byte red;
            byte green;
            byte blue;
            byte alpha;
            for (int i = 0; i < length; i++)
            {
                // Each color becomes a pair at index 2i: first the gray, then the alpha.
                alpha = (byte)((colors[colorOffset + i] >> 24) & 255);
                red = (byte)((colors[colorOffset + i] >> 16) & 255);
                green = (byte)((colors[colorOffset + i] >> 8) & 255);
                blue = (byte)(colors[colorOffset + i] & 255);
                lineBuffer[2 * i] = (byte)((red + green + blue) / 3);
                lineBuffer[2 * i + 1] = alpha;
            }

            // The scratch line is filled from index 0, so 0 is passed as its start.
            activeGenerator.CleanOptions(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) * 2, length, lineBuffer, 0, coverage, coverageOffset);
        }

        internal override void BuildStream(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
        {
            // The source must be a PdfByteRenderingSurface. Otherwise the as cast is null and
            // accessing Bitmap throws.
            byte[] sourceBitmap = (source as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;

            int maskX = sourceX;
            int maskWidth = source.Width;

            byte[] maskLine;

            // No mask means full coverage. An all-255 line is read from offset 0 on every row,
            // because maskWidth and maskX are zeroed.
            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskWidth = 0;
                maskLine = new byte[source.Width];
                for (int i = 0; i < maskLine.Length; i++)
                {
                    maskLine[i] = 255;
                }
            }
            else
            {
                maskLine = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
            }

            for (int i = 0; i < height; i++)
            {
                // Both pixel offsets are doubled into byte offsets for the gray and alpha pairs.
                // The mask row advances by source.Width per row.
                activeGenerator.CleanOptions(surface.Bitmap, ((i + destY - surface.Bounds.Y1) * surface.Width + (destX - surface.Bounds.X1)) * 2, width, sourceBitmap, ((i + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 2, maskLine, i * maskWidth + maskX);
            }
        }
    }
}
