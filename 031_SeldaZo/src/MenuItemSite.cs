/*
 * Writes two-byte gray-and-alpha pixels to a PdfByteRenderingSurface through the variableID member
 * of MethodStream, so each destination offset is the pixel index shifted left by one.
 * PublishPartition handles solid spans, QuoteEmulator converts per-pixel ARGB colors into a
 * reusable staging buffer, and ClearView copies rows from a source surface with an optional gray
 * mask.
 */
using System.Runtime.CompilerServices;
using MivaFen.Rendering.RenderingSurfaces;

namespace SeldaZo
{
    /// <summary>
    /// Writes rasterized spans to a byte rendering surface that stores two bytes per pixel. 
    /// </summary>
    internal class MenuItemSite : MethodStream
    {
        #region Private instance fields
        private PdfByteRenderingSurface surface;       
        private byte[] buffer;
        #endregion

        #region Private constants

        /// <summary>
        /// Staging capacity in pixels, 16384, which gives a 32768-byte buffer at two bytes per
        /// pixel; QuoteEmulator relies on count not exceeding it.
        /// </summary>
        private const int bufferPixels = 1 << 14;

        #endregion

        #region public constructor
        internal MenuItemSite(PdfByteRenderingSurface surface)
        {
            this.surface = surface;           
            buffer = new byte[2*bufferPixels];
        }
        #endregion

        #region Internal methods

        #region AddPackage

        /// <summary>
        /// Returns alpha in bits 8 to 15 and the channel mean in bits 0 to 7; for example
        /// 0xFF306090 gives gray (48 + 96 + 144) / 3 = 96, so the result is 0xFF60.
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

        internal override void PublishPartition(MenuItemAttribute spans)
        {
            int y = spans.InsertToolbox;
            int spanCount = spans.GenerateBuilder();
            for (int spanIndex = 1; spanIndex <= spanCount; spanIndex++)
            {
                AssemblyScope span = spans.currentNames[spanIndex];
                // Shifting the pixel index left by one turns it into a byte offset, so index 805
                // becomes 1610.
                variableID.UnregisterPane(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (span.uriInitialized - surface.Bounds.X1)) << 1,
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
                // Casting to uint keeps the shifts unsigned; each pixel is then stored with gray
                // first and alpha second.
                uint color = (uint)colors[colorOffset + i];
                byte alpha = (byte)((color >> 24) & 0xFF);
                byte red = (byte)((color >> 16) & 0xFF);
                byte green = (byte)((color >> 8) & 0xFF);
                byte blue = (byte)(color & 0xFF);
                buffer[2 * i] = (byte)((red + green + blue) / 3);
                buffer[2 * i + 1] = alpha;
            }

            variableID.UnregisterPane(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) << 1,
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
            // A null mask is replaced by one row of 0xFF bytes as wide as the source, and zeroing
            // the stride and start makes every row read that same row.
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
                // The destination and backdrop offsets are both doubled for two-byte pixels, while
                // the mask offset advances by source.Width bytes per row.
                variableID.UnregisterPane(
                    surface.Bitmap,
                    ((i + y - surface.Bounds.Y1) * surface.Width + (x - surface.Bounds.X1)) << 1, width,
                    backdrop, ((i + sourceY - source.Bounds.Y1) * source.Width + sourceX) << 1,
                    template, i * graphicsState + text);

            }
        }

        #endregion
        #endregion
    }
}
