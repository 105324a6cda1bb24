/*
 * Writes rasterized output into a strip surface that stores three bytes per pixel, with each row
 * held as its own byte array and addressed relative to the surface's Bounds. It has three drawing
 * paths, all overriding WindowService. DisableAction draws the spans a DiskDictionary collected
 * for one row. DisableServer draws a run of packed 32-bit pixels with per-pixel coverage.
 * ConnectIcon copies a rectangle from another strip surface. Each path hands a destination row and
 * a byte offset to childValues.DisconnectCommand.
 */
namespace MivaFen.Render.Uwp
{
    internal class ActivatorService : WindowService
    {
        private Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface;
        private byte[] lineBuffer;
        private const int MaxLinePixels = 65536;
        internal ActivatorService(Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            // Scratch row for DisableServer, four bytes per pixel for up to 65536 pixels; a count
            // above that would index past its end.
            lineBuffer = new byte[65536 * 4];
        }
        internal override void DisableAction(DiskDictionary scanLine)
        {
            int y = scanLine.ExtractControl;
            int spanCount = scanLine.BatchBuildFile();
            // Spans are stored from index 1, so the loop runs to spanCount inclusive.
            for (int i = 1; i <= spanCount; i++)
            {
                MethodSite span = scanLine.previousNode[i];
                childValues.DisconnectCommand(surface.Bitmap[y - surface.Bounds.Y1], (span.dataDisposed - surface.Bounds.X1) * 3, span.generatorToken, scanLine.uriMap, scanLine.logPosition, span.messageEnabled);
            }
        }
        internal override void DisableServer(int x, int y, int count, int[] pixels, int pixelOffset, byte[] coverage, int coverageOffset)
        {
            for (int i = 0; i < count; i++)
            {
                // Each pixel is unpacked as alpha in the top byte, then red, green and blue, and
                // stored in the order red, green, blue, alpha.
                lineBuffer[(4 * i) + 3] = (byte)((pixels[pixelOffset + i] >> 24) & 0xff);
                lineBuffer[4 * i] = (byte)((pixels[pixelOffset + i] >> 16) & 0xff);
                lineBuffer[(4 * i) + 1] = (byte)((pixels[pixelOffset + i] >> 8) & 0xff);
                lineBuffer[(4 * i) + 2] = (byte)((pixels[pixelOffset + i]) & 0xff);
            }
            // Source pixels are four bytes wide and destination pixels are three; the source is
            // read from index 0, where it was written.
            this.childValues.DisconnectCommand(surface.Bitmap[y - surface.Bounds.Y1], ((x - surface.Bounds.X1) * 3), count, lineBuffer, 0, coverage, coverageOffset);
        }
        internal override void ConnectIcon(Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskY)
        {
            byte[][] sourceRows = (source as Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>).Bitmap;
            int maskX = sourceX;
            int maskStep = 0;
            byte[][] maskRows;
            // Without a mask, every row reads one all-0xff row from offset 0, because maskStep 0
            // keeps maskRows[i * maskStep] at row 0.
            if (mask == null)
            {
                maskY = 0;
                maskX = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.childName];
                for (int i = 0; i < source.childName; i++)
                {
                    maskRows[0][i] = 0xff;
                }
            }
            else
            {
                maskStep = 1;
                maskRows = (mask as Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }
            for (int i = 0; i < height; i++)
            {
                this.childValues.DisconnectCommand(surface.Bitmap[i + y - surface.Bounds.Y1], ((x - surface.Bounds.X1) * 3), width, sourceRows[i + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, maskRows[i * maskStep], maskX);
            }
        }
    }
}
