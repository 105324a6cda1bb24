/*
 * Renders into a byte surface that keeps a gray byte and an alpha byte per pixel. Span coverage,
 * colored runs and blocks from another byte surface are all passed to DisposeStore on the
 * inherited activeGenerator, with destination offsets measured from the surface bounds. Packed
 * ARGB colors are reduced to gray by averaging red, green and blue, and the original alpha is kept
 * beside it. Span lists from AssemblyToken are read from index 1 through its span count, the range
 * that token fills.
 */
namespace MivaFen.Render.Uwp
{
    internal class ActionResolver : MenuItemEditor
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
        /// <summary>
        /// Scratch line for converted pixels. BuildReference writes two bytes per pixel, so its
        /// 0x8000 bytes hold at most 0x4000 pixels per call, and a longer run throws
        /// IndexOutOfRangeException.
        /// </summary>
        private byte[] lineBuffer;
        private const int MaxLineWidth = 0x4000;

        internal ActionResolver(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            lineBuffer = new byte[0x8000];
        }

        /// <summary>
        /// Puts the averaged gray in the low byte and alpha in the next byte up. For 0x80FF0000 the
        /// gray is (255 + 0 + 0) / 3 = 85, so the result is 0x8055.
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
            // Index 0 of the log is skipped because AssemblyToken raises its span count before it
            // fills a new span.
            for (int count = spans.ViewComponent(), i = 1; i <= count; i++)
            {
                MenuService span = spans.log[i];
                // Each span carries its absolute start x, its length and the offset of its
                // coverage in previousLine. The destination is the row relative to Bounds.Y1 times
                // the surface width, plus the column relative to Bounds.X1.
                activeGenerator.DisposeStore(surface.Bitmap, (line - surface.Bounds.Y1) * surface.Width + (span.childSession - surface.Bounds.X1), span.firstId, spans.propStoreInstance, spans.previousLine, span.query);
            }
        }

        /// <summary>
        /// Builds gray and alpha pairs in the scratch line and writes them through the coverage
        /// bytes. Source pairs are read from index 0, where they are written.
        /// </summary>
        internal override void BuildReference(int x, int y, int length, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            byte red;
            byte green;
            byte blue;
            byte alpha;
            for (int i = 0; i < length; i++)
            {
                alpha = (byte)((colors[colorOffset + i] >> 24) & 255);
                red = (byte)((colors[colorOffset + i] >> 16) & 255);
                green = (byte)((colors[colorOffset + i] >> 8) & 255);
                blue = (byte)(colors[colorOffset + i] & 255);
                lineBuffer[2 * i] = (byte)((red + green + blue) / 3);
                lineBuffer[2 * i + 1] = alpha;
            }

            activeGenerator.DisposeStore(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1), length, lineBuffer, 0, coverage, coverageOffset);
        }

        internal override void BuildStream(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
        {
            // The source must be a PdfByteRenderingSurface. For any other type the as cast yields
            // null and reading Bitmap throws.
            byte[] sourceBitmap = (source as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;

            int maskX = sourceX;
            int maskWidth = source.Width;

            byte[] maskLine;

            // Without a mask, one fully opaque line is built, and maskWidth and maskX are zeroed,
            // so every row reads that same line from offset 0.
            if (mask == null)
            {
                maskOffset = 0;
                maskX = 0;
                maskWidth = 0;
                maskLine = new byte[source.Width];

                for (int i = 0; i < source.Width; i++)
                {
                    maskLine[i] = 255;
                }
            }
            else
            {
                // A mask must be a PdfGray8RenderingSurface. Its row i is read starting at i times
                // source.Width plus sourceX.
                maskLine = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
            }

            for (int i = 0; i < height; i++)
            {
                // The source offset is doubled because source pixels are gray and alpha pairs.
                // Rows advance one at a time from sourceY in the source and from destY in the
                // destination.
                activeGenerator.DisposeStore(surface.Bitmap, (i + destY - surface.Bounds.Y1) * surface.Width + (destX - surface.Bounds.X1), width, sourceBitmap, ((i + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 2, maskLine, i * maskWidth + maskX);
            }
        }
    }
}
