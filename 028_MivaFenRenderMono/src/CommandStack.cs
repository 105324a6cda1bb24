/*
 * Writes coverage-weighted colour spans, colour runs and masked image blocks into a strip surface
 * whose bitmap is an array of byte rows, with three bytes per destination pixel. Each override
 * turns surface coordinates into a row index (y minus Bounds.Y1) and a byte offset ((x minus
 * Bounds.X1) times 3). It then hands the work to ReduceSelection on the inherited activeTimer.
 * TestActivator first repacks its 32-bit colours into a reusable buffer that holds four bytes per
 * pixel.
 */
namespace MivaFen.Render.Mono
{
    using MivaFen.Rendering;
    using MivaFen.Rendering.RenderingSurfaces;

    
    internal class CommandStack :
        ProcessService
    {
        
        private PdfStripRenderingSurface<byte> surface;

        
        private byte[] lineBuffer;

        
        /// <summary>
        /// The line buffer holds this many pixels at four bytes each, so TestActivator's length
        /// must not exceed it.
        /// </summary>
        private const int MaxSpanLength = 65536;

        
        internal CommandStack(PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            lineBuffer = new byte[MaxSpanLength * 4];
        }

        
        internal override void FindDevice(PaneService scanline)
        {
            int y = scanline.JoinSelection;
            int spanCount = scanline.ToggleDomain();
            // Span slots start at 1, and slot 0 of previousMessage is not read. Each span passes
            // its length (fontHeader) and its offset into the scanline's cover bytes (fontList).
            for (int spanIndex = 1; spanIndex <= spanCount; spanIndex++)
            {
                BuilderStack span = scanline.previousMessage[spanIndex];
                base.activeTimer.ReduceSelection(this.surface.Bitmap[y - this.surface.Bounds.Y1], (span.rootManager - this.surface.Bounds.X1) * 3, span.fontHeader, scanline.filterList, scanline.parentLog, span.fontList);
            }
        }

        
        internal override void TestActivator(int x, int y, int length, int[] colors, int colorsOffset, byte[] covers, int coversOffset)
        {
            for (int i = 0; i < length; i++)
            {
                // Bytes are stored in R, G, B, A order: bits 16-23 go to index 0 and the top byte
                // goes to index 3. For example, 0x80FF2010 becomes FF 20 10 80.
                this.lineBuffer[4 * i + 3] = (byte)(colors[colorsOffset + i] >> 24 & 0xFF);
                this.lineBuffer[4 * i + 0] = (byte)(colors[colorsOffset + i] >> 16 & 0xFF);
                this.lineBuffer[4 * i + 1] = (byte)(colors[colorsOffset + i] >> 8 & 0xFF);
                this.lineBuffer[4 * i + 2] = (byte)(colors[colorsOffset + i] & 0xFF);
            }

            base.activeTimer.ReduceSelection(this.surface.Bitmap[y - this.surface.Bounds.Y1], (x - this.surface.Bounds.X1) * 3, length, this.lineBuffer, 0, covers, coversOffset);
        }

        
        internal override void ToggleContext(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[][] bitmap = ((PdfStripRenderingSurface<byte>)source).Bitmap;

            int additionalPixelOffset = sourceX;

            int maskLine = 0;
            byte[][] maskData;
            // Without a mask, one row of 255s stands in for full coverage, and maskLine 0 makes
            // every block row read that same row from offset 0.
            if (mask == null)
            {
                additionalPixelOffset = 0;
                maskData = new byte[1][];
                maskData[0] = new byte[source.Width];
                for (int i = 0; i < maskData[0].Length; i++)
                {
                    maskData[0][i] = 255;
                }
            }
            else
            {
                // With a mask, block row i reads mask row i, starting at sourceX.
                maskLine = 1;
                maskData = ((PdfGray8StripRenderingSurface)mask).Bitmap;
            }

            for (int i = 0; i < height; i++)
            {
                // Source rows hold four bytes per pixel, hence sourceX times 4, while destination
                // rows hold three.
                base.activeTimer.ReduceSelection(this.surface.Bitmap[i + destY - this.surface.Bounds.Y1], (destX - this.surface.Bounds.X1) * 3, width, bitmap[i + sourceY - source.Bounds.Y1], sourceX * 4, maskData[i * maskLine], additionalPixelOffset);
            }
        }
    }
}
