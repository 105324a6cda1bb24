/*
 * Draws into an int surface that holds one packed ARGB value per pixel. The constructor packs the
 * RGBA color bytes into one int and fills colorBuffer with it. BuildRegistry applies that constant
 * color over each scanline span, ResolveXmlFile passes caller colors through unchanged, and
 * BatchBuildFunction copies a rectangle of another int surface row by row. All three go through
 * childManager.OpenAssistant, with pixel offsets relative to the surface Bounds.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class DiskOptions : ConnectionInfo
    {
        private PdfIntRenderingSurface surface;
        private int fillColor;
        private int[] colorBuffer;
        private const int BufferLength = 16384;

        // constructor
        internal DiskOptions(PdfIntRenderingSurface surface, byte[] color)
        {
            this.surface = surface;

            if (color != null)
            {
                // Bytes arrive as red, green, blue, alpha and are packed with alpha highest, so
                // {255, 0, 0, 128} becomes 0x80FF0000. With a null color no buffer is built and
                // colorBuffer stays null.
                fillColor = (color[3] << 24) +
                            (color[0] << 16) +
                            (color[1] << 8) +
                            (color[2]);

                this.colorBuffer = new int[BufferLength];

                for (int i = 0; i < BufferLength; i++)
                {
                    this.colorBuffer[i] = fillColor;
                }
            }
        }

        // method
        internal override void BuildRegistry(AspectFactory scanline)
        {
            int i, row = scanline.CloseMenu();
            int spanCount = scanline.PublishPath();
            int k = 1;
            AssemblySettings span = scanline.previousValues[k];

            while (k <= spanCount)
            {
                // With generatorInstance set, the span's coverage bytes are raised to 255 first.
                if (generatorInstance)
                {
                    for (i = 0; i < span.colorAvailable; i++)
                    {
                        scanline.lastId[span.childUserData + i] = 255;
                    }
                }

                // There is one int per pixel, so the offset is not scaled. Bounds at (0, 0), width
                // 100, row 3 and start 10 give 310.
                childManager.OpenAssistant(this.surface.Bitmap, (row - this.surface.Bounds.Y1) * this.surface.childManager + (span.keywordsEnabled - this.surface.Bounds.X1), span.colorAvailable, colorBuffer, 0, scanline.lastId, span.childUserData);
                span = scanline.previousValues[++k];
            }
        }

        // method
        internal override void ResolveXmlFile(
            int x,
            int y,
            int count,
            int[] colors,
            int colorOffset,
            byte[] mask,
            int maskOffset)
        {
            // The colors are already packed ints, so they go straight to the blend with no
            // conversion buffer, and count is not bounded by BufferLength.
            this.childManager.OpenAssistant(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.childManager + (x - this.surface.Bounds.X1), count, colors, colorOffset, mask, maskOffset);
        }

        // method
        internal override void BatchBuildFunction(
            PdfRenderingSurface source,
            int sourceX,
            int sourceY,
            int width,
            int height,
            int x,
            int y,
            byte[] mask,
            int maskOffset)
        {
            int[] sourceBitmap = (source as PdfIntRenderingSurface).Bitmap;
            int maskStart = sourceX;
            int maskStride = source.childManager;

            // A null mask becomes one fully covered row of source width, reused for every row
            // through stride 0.
            if (mask == null)
            {
                maskStart = 0;
                maskStride = 0;
                mask = new byte[source.childManager];
                for (int i = 0; i < source.childManager; i++)
                {
                    mask[i] = 255;
                }
            }

            for (int i = 0; i < height; i++)
            {
                this.childManager.OpenAssistant(this.surface.Bitmap, (i + y - this.surface.Bounds.Y1) * this.surface.childManager + (x - this.surface.Bounds.X1), width, sourceBitmap, (i + sourceY - source.Bounds.Y1) * source.childManager + sourceX, mask, i * maskStride + maskStart);
            }
        }
    }
}
