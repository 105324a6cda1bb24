/*
 * Writes rasterized output into a gray strip surface that stores two bytes per pixel, gray then
 * alpha. Colors are reduced to gray by averaging red, green and blue, both in BatchBuildDrive and
 * in DisableServer. Every drawing path passes a destination row and the pixel offset from the
 * surface's X1 to childValues.BuildMemory. Unlike the three-byte surface, this destination offset
 * is not multiplied by the pixel size.
 */
namespace MivaFen.Render.Uwp
{
    internal class ControlCollection : WindowService
    {
        private Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface;
        private byte[] lineBuffer;
        private const int MaxLinePixels = 65536;
        internal ControlCollection(Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
            lineBuffer = new byte[65536 * 2];
        }
        internal override int BatchBuildDrive(int color)
        {
            byte alpha = (byte)((color >> 24) & 0xff);
            byte red = (byte)((color >> 16) & 0xff);
            byte green = (byte)((color >> 8) & 0xff);
            byte blue = (byte)(color & 0xff);
            byte gray = (byte)((red + green + blue) / 3);
            return (alpha << 8) | gray;
        }
        internal override void DisableAction(DiskDictionary scanLine)
        {
            int y = scanLine.ExtractControl;
            int spanCount = scanLine.BatchBuildFile();
            int i = 1;
            MethodSite span;
            byte[][] rows = surface.Bitmap;
            for (; i <= spanCount; i++)
            {
                span = scanLine.previousNode[i];
                childValues.BuildMemory(rows[y - surface.Bounds.Y1], ((span.dataDisposed - surface.Bounds.X1)), span.generatorToken, scanLine.uriMap, scanLine.logPosition, span.messageEnabled);
            }
        }
        internal override void DisableServer(int x, int y, int count, int[] pixels, int pixelOffset, byte[] coverage, int coverageOffset)
        {
            byte red, green, blue, alpha;
            byte[][] rows;
            for (int i = 0; i < count; i++)
            {
                alpha = (byte)((pixels[pixelOffset + i] >> 24) & 0xff);
                red = (byte)((pixels[pixelOffset + i] >> 16) & 0xff);
                green = (byte)((pixels[pixelOffset + i] >> 8) & 0xff);
                blue = (byte)((pixels[pixelOffset + i]) & 0xff);
                // Integer averaging truncates, so red 10, green 10 and blue 11 give gray 10.
                lineBuffer[2 * i] = (byte)((red + green + blue) / 3);
                lineBuffer[(2 * i) + 1] = alpha;
            }
            rows = surface.Bitmap;
            // The buffer was filled from index 0, so the source offset is 0.
            this.childValues.BuildMemory(rows[y - surface.Bounds.Y1], (x - surface.Bounds.X1), count, lineBuffer, 0, coverage, coverageOffset);
        }
        internal override void ConnectIcon(Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int x, int y, Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskY)
        {
            byte[][] sourceRows = (source as AddinLoader).Bitmap;
            int maskX = sourceX;
            int maskStep = 0;
            byte[][] maskRows, rows;
            // Without a mask, a single row of 0xff as wide as source.childName serves every row,
            // since maskStep 0 keeps maskRows[i * maskStep] at row 0 and maskX is reset to 0.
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
            rows = surface.Bitmap;
            for (int i = 0; i < height; i++)
            {
                // The source offset is scaled by two bytes per pixel, while the destination offset
                // stays in pixels.
                this.childValues.BuildMemory(rows[i + y - surface.Bounds.Y1], (x - surface.Bounds.X1), width, sourceRows[i + sourceY - source.Bounds.Y1], ((sourceX - source.Bounds.X1) * 2), maskRows[i * maskStep], maskX);
            }
        }
    }
}
