/*
 * Writes spans, colour runs and masked image blocks into a byte surface of two bytes per pixel, a
 * gray value followed by alpha, in rows of Width pixels. Colours are reduced to gray as the
 * integer mean of red, green and blue. Each call computes a pixel index from Bounds and Width and
 * doubles it to get a byte offset. It passes that offset to ShowEditor on the inherited
 * activeTimer.
 */
namespace MivaFen.Render.Mono
{
    using MivaFen.Rendering;
    using MivaFen.Rendering.RenderingSurfaces;

    
    internal class StreamAttribute :
        ProcessService
    {
        
        private PdfByteRenderingSurface surface;

        
        private byte[] lineBuffer;

        
        /// <summary>
        /// The line buffer holds this many pixels at two bytes each, so TestActivator's length must
        /// not exceed it.
        /// </summary>
        private const int MaxSpanLength = 16384;

        
        internal StreamAttribute(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            lineBuffer = new byte[MaxSpanLength * 2];
        }

        
        /// <summary>
        /// Packs an ARGB colour with alpha in bits 8-15 and gray in bits 0-7. For example,
        /// 0x80FF0000 gives gray 255 / 3 = 85 and returns 0x8055.
        /// </summary>
        internal override int SelectPage(int color)
        {
            byte a1 = (byte)(color >> 24 & 0xFF);
            byte r = (byte)(color >> 16 & 0xFF);
            byte g = (byte)(color >> 8 & 0xFF);
            byte b = (byte)(color & 0xFF);
            byte value = (byte)((r + g + b) / 3);
            return a1 << 8 | value;
        }

        
        internal override void FindDevice(PaneService scanline)
        {
            int y = scanline.JoinSelection;
            int spanCount = scanline.ToggleDomain();
            for (int spanIndex = 1; spanIndex <= spanCount; spanIndex++)
            {
                BuilderStack span = scanline.previousMessage[spanIndex];
                base.activeTimer.ShowEditor(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (span.rootManager - this.surface.Bounds.X1)) * 2, span.fontHeader, scanline.filterList, scanline.parentLog, span.fontList);
            }
        }

        
        internal override void TestActivator(int x, int y, int length, int[] colors, int colorsOffset, byte[] covers, int coversOffset)
        {
            for (int i = 0; i < length; i++)
            {
                int pixel = colors[colorsOffset + i];
                byte a = (byte)(pixel >> 24 & 0xFF);
                byte r = (byte)(pixel >> 16 & 0xFF);
                byte g = (byte)(pixel >> 8 & 0xFF);
                byte b = (byte)(pixel & 0xFF);
                // Gray goes first and alpha second, matching the surface's two-byte layout.
                this.lineBuffer[2 * i] = (byte)((r + g + b) / 3);
                this.lineBuffer[2 * i + 1] = a;
            }

            base.activeTimer.ShowEditor(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 2, length, this.lineBuffer, 0, covers, coversOffset);
        }

        
        internal override void ToggleContext(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] bitmap = ((PdfByteRenderingSurface)source).Bitmap;

            int additionalPixelOffset = sourceX;

            // The mask keeps one byte per pixel at the source's row stride, while the source
            // image, like this surface, uses two bytes per pixel.
            int maskLine = source.Width;
            byte[] maskData;
            if (mask == null)
            {
                // Without a mask, one row of 255s is reused for every block row, read from offset
                // 0.
                additionalPixelOffset = 0;
                maskLine = 0;
                maskData = new byte[source.Width];
                for (int i = 0; i < maskData.Length; i++)
                {
                    maskData[i] = 255;
                }
            }
            else
            {
                maskData = ((PdfGray8RenderingSurface)mask).Bitmap;
            }

            for (int i = 0; i < height; i++)
            {
                base.activeTimer.ShowEditor(this.surface.Bitmap, ((i + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1)) * 2, width, bitmap, ((i + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskData, i * maskLine + additionalPixelOffset);
            }
        }
    }
}
