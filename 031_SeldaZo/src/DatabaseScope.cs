/*
 * Converts rasterized spans and colors into gray-and-alpha byte pairs and writes them to a
 * PdfByteRenderingSurface through the variableID member of MethodStream. PublishPartition handles
 * solid spans from a MenuItemAttribute, QuoteEmulator handles per-pixel color runs staged in a
 * reusable buffer, and ClearView copies rows from another byte surface. Destination offsets are
 * row-major, with surface.Width pixels per row, measured from the surface bounds origin.
 */
using System.Runtime.CompilerServices;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    /// <summary>
    /// Writes rasterized spans to a byte rendering surface that stores one byte per pixel. 
    /// </summary>
    internal class DatabaseScope : MethodStream
    {
        #region Private instance fields

        private PdfByteRenderingSurface surface;
        private byte[] buffer;
        #endregion

        #region Private constants

        /// <summary>
        /// Staging capacity in pixels, 16384; QuoteEmulator writes two bytes per pixel, so count
        /// must stay at or below this.
        /// </summary>
        private const int bufferPixels = 1 << 14;

        #endregion

        #region public constructor
        internal DatabaseScope(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            buffer = new byte[2 * bufferPixels];
        }
        #endregion

        #region Internal methods

        #region AddPackage

        /// <summary>
        /// Packs a 32-bit ARGB color with alpha in bits 8 to 15 and the mean of red, green and blue
        /// in bits 0 to 7; for example 0x80FF0000 gives alpha 0x80 and gray 255/3 = 85, so the
        /// result is 0x8055.
        /// </summary>
        internal override int AddPackage(int color)
        {
            byte alpha = (byte)((color >> 24) & 0xFF);
            byte red = (byte)((color >> 16) & 0xFF);
            byte green = (byte)((color >> 8) & 0xFF);
            byte blue = (byte)(color & 0xFF);
            byte gray = (byte)((red + green + blue) / 3);
            return (alpha << 8) | gray;
        }

        #endregion

        #region PublishPartition

        /// <summary>
        /// Each span's offset is (y - Y1) * Width + (x - X1); with y 10, Y1 2, Width 100, x 5 and
        /// X1 0 that is 805. Span indices run from 1 to the count.
        /// </summary>
        internal override void PublishPartition(MenuItemAttribute spans)
        {
            int y = spans.InsertToolbox;
            int spanCount = spans.GenerateBuilder();
            for (int spanIndex = 1; spanIndex <= spanCount; spanIndex++)
            {
                AssemblyScope span = spans.currentNames[spanIndex];
                variableID.RegisterTemplate(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (span.uriInitialized - surface.Bounds.X1),
                    span.generatorDisposed, spans.lastColor, spans.sessionInitialized, span.childVersion);
            }
        }

        #endregion

        #region QuoteEmulator
        internal override void QuoteEmulator(int x, int y, int count,
            int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            for (int i = 0; i < count; i++)
            {
                uint color = (uint)colors[colorOffset + i];
                byte alpha = (byte)((color >> 24) & 0xFF);
                byte red = (byte)((color >> 16) & 0xFF);
                byte green = (byte)((color >> 8) & 0xFF);
                byte blue = (byte)(color & 0xFF);
                // Gray is the integer mean of the three channels and is stored first, with alpha
                // second, so the buffer holds two bytes per pixel from index 0.
                buffer[2 * i] = (byte)((red + green + blue) / 3);
                buffer[2 * i + 1] = alpha;
            }

            variableID.RegisterTemplate(surface.Bitmap, (y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1),
                    count, buffer, 0, mask, maskOffset);
        }

        #endregion

        #region ClearView

        internal override void ClearView(PdfRenderingSurface source, int sourceX, int sourceY,
            int width, int height, int x, int y, IMaskRenderingSurface mask, int maskValue)
        {
            var backdrop = ((PdfByteRenderingSurface)source).Bitmap;
            var text = sourceX;
            var graphicsState = source.Width;
            byte[] template;
            // Without a mask, one row of 0xFF bytes as wide as the source serves every row,
            // because the stride and start offset are zeroed and each call reads the same
            // full-coverage template.
            if (mask == null)
            {
                maskValue = 0;
                text = 0;
                graphicsState = 0;
                template = new byte[source.Width];
                for (int i = 0; i < template.Length; i++)
                {
                    template[i] = 0xFF;
                }
            }
            else
            {
                template = ((PdfGray8RenderingSurface)mask).Bitmap;
            }

            for (int i = 0; i < height; i++)
            {
                // The backdrop offset is doubled because the source is read as two bytes per
                // pixel, while the mask offset advances by source.Width per row.
                variableID.RegisterTemplate(
                    surface.Bitmap,
                    (i + y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1), width,
                    backdrop, ((i + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) << 1,
                    template, i * graphicsState + text);

            }
        }

        #endregion
        #endregion
    }
}
