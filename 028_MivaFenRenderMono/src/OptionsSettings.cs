/*
 * Writes spans, colour runs and masked image blocks into an integer surface that holds one int per
 * pixel, in rows of Width entries. Every call turns surface coordinates into a single index, (y
 * minus Bounds.Y1) times Width plus x minus Bounds.X1. It passes that index to BatchBuildLine on
 * the inherited activeTimer. Colours pass through unchanged, because source and destination both
 * hold packed ints.
 */
namespace MivaFen.Render.Mono
{
    using MivaFen.Rendering;
    using MivaFen.Rendering.RenderingSurfaces;

    
    internal class OptionsSettings :
        ProcessService
    {
        
        private PdfIntRenderingSurface surface;

        
        internal OptionsSettings(PdfIntRenderingSurface surface)
        {
            this.surface = surface;
        }

        
        internal override void FindDevice(PaneService scanline)
        {
            int y = scanline.JoinSelection;
            int spanCount = scanline.ToggleDomain();
            for (int spanIndex = 1; spanIndex <= spanCount; spanIndex++)
            {
                BuilderStack span = scanline.previousMessage[spanIndex];
                // For example, with Bounds at (10, 20) and Width 100, a span at x 15 on row 22
                // starts at index 2 * 100 + 5 = 205.
                base.activeTimer.BatchBuildLine(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (span.rootManager - this.surface.Bounds.X1), span.fontHeader, scanline.filterList, scanline.parentLog, span.fontList);
            }
        }

        
        internal override void TestActivator(int x, int y, int length, int[] colors, int colorsOffset, byte[] covers, int coversOffset)
        {
            base.activeTimer.BatchBuildLine(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1), length, colors, colorsOffset, covers, coversOffset);
        }

        
        internal override void ToggleContext(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskOffset)
        {
            int[] bitmap = ((PdfIntRenderingSurface)source).Bitmap;

            int additionalPixelOffset = sourceX;

            // The mask is read with the source's row stride, at one byte per pixel.
            int maskLine = source.Width;
            byte[] maskData;
            if (mask == null)
            {
                // Without a mask, a single row of 255s is reused: maskLine 0 and offset 0 make
                // every block row read it from the start.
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
                this.activeTimer.BatchBuildLine(this.surface.Bitmap, (i + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1), width, bitmap, (i + sourceY - source.Bounds.Y1) * source.Width + sourceX, maskData, i * maskLine + additionalPixelOffset);
            }
        }
    }
}
