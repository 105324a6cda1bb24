/*
 * Writes spans, colour runs and masked image blocks into a byte surface stored as one array, with
 * three bytes per pixel in rows of Width pixels. Each call computes a pixel index, (y minus
 * Bounds.Y1) times Width plus x minus Bounds.X1, and multiplies it by 3 for a byte offset. It
 * passes that offset to ReduceSelection on the inherited activeTimer. TestActivator first repacks
 * its 32-bit colours into a reusable buffer that holds four bytes per pixel.
 */
namespace MivaFen.Render.Mono
{
    using MivaFen.Rendering;
    using MivaFen.Rendering.RenderingSurfaces;

    
    internal class StoreResolver :
        ProcessService
    {
        
        private PdfByteRenderingSurface surface;

        
        private byte[] lineBuffer;

        
        /// <summary>
        /// The line buffer holds this many pixels at four bytes each, so TestActivator's length
        /// must not exceed it.
        /// </summary>
        private const int MaxSpanLength = 16384;

        
        internal StoreResolver(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            lineBuffer = new byte[MaxSpanLength * 4];
        }

        
        internal override void FindDevice(PaneService scanline)
        {
            int y = scanline.JoinSelection;
            int spanCount = scanline.ToggleDomain();
            for (int spanIndex = 1; spanIndex <= spanCount; spanIndex++)
            {
                BuilderStack span = scanline.previousMessage[spanIndex];
                // For example, with Bounds at (0, 0) and Width 100, a span at x 5 on row 2 starts
                // at byte (200 + 5) * 3 = 615.
                base.activeTimer.ReduceSelection(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (span.rootManager - this.surface.Bounds.X1)) * 3, span.fontHeader, scanline.filterList, scanline.parentLog, span.fontList);
            }
        }

        
        internal override void TestActivator(int x, int y, int length, int[] colors, int colorsOffset, byte[] covers, int coversOffset)
        {
            for (int i = 0; i < length; i++)
            {
                // Bytes go in R, G, B, A order: bits 16-23 at index 0 and alpha at index 3.
                this.lineBuffer[4 * i + 3] = (byte)(colors[colorsOffset + i] >> 24 & 0xFF);
                this.lineBuffer[4 * i + 0] = (byte)(colors[colorsOffset + i] >> 16 & 0xFF);
                this.lineBuffer[4 * i + 1] = (byte)(colors[colorsOffset + i] >> 8 & 0xFF);
                this.lineBuffer[4 * i + 2] = (byte)(colors[colorsOffset + i] & 0xFF);
            }

            base.activeTimer.ReduceSelection(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 3, length, this.lineBuffer, 0, covers, coversOffset);
        }

        
        internal override void ToggleContext(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] bitmap = ((PdfByteRenderingSurface)source).Bitmap;

            int additionalPixelOffset = sourceX;

            // The mask uses the source's row stride at one byte per pixel, while the source image
            // uses four bytes per pixel.
            int maskLine = source.Width;
            byte[] maskData;
            if (mask == null)
            {
                // Without a mask, one row of 255s is reused for every block row, read from offset
                // 0.
                additionalPixelOffset = 0;
                maskLine = 0;
                maskData = new byte[source.Width];
                for (int i = 0; i < source.Width; i++)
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
                base.activeTimer.ReduceSelection(this.surface.Bitmap, ((i + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1)) * 3, width, bitmap, ((i + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 4, maskData, i * maskLine + additionalPixelOffset);
            }
        }
    }
}
