/*
 * Draws into a byte surface that stores two bytes per pixel, gray then alpha. Colors are reduced
 * to that pair by averaging red, green and blue. Each call works out the byte offset of its first
 * target pixel, relative to the surface Bounds, and passes destination, count, source pairs and
 * coverage mask to childManager.BatchBuildContext. BuildRegistry fills scanline spans with the
 * constant color prepared in the constructor, ResolveXmlFile draws one row of ARGB colors, and
 * BatchBuildFunction copies a rectangle from another byte surface row by row.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
    internal class DialogStack : ConnectionInfo
    {
        private PdfByteRenderingSurface surface;
        private byte[] colorBuffer;
        /// <summary>
        /// Capacity of colorBuffer in pixels. The array holds twice as many bytes, one gray-alpha
        /// pair per pixel.
        /// </summary>
        private const int BufferLength = 16384;

        // constructor
        internal DialogStack(PdfByteRenderingSurface surface, byte[] color)
        {
            this.surface = surface;

            this.colorBuffer = new byte[2 * BufferLength];

            if (color != null)
            {
                // Integer average of the first three color bytes. For color {30, 60, 90, 200} gray
                // is 60, and each pair becomes (60, 200). With a null color the buffer stays all
                // zero.
                byte gray = (byte)((color[0] + color[1] + color[2]) / 3);

                for (int i = 0; i < BufferLength; i++)
                {
                    this.colorBuffer[2 * i] = gray;
                    this.colorBuffer[2 * i + 1] = color[3];
                }
            }
        }

        // method
        internal override void BuildRegistry(AspectFactory scanline)
        {
            int i, row = scanline.CloseMenu();
            int spanCount = scanline.PublishPath();
            int k = 1;
            // Spans are read from index 1 up to and including the count that PublishPath returns.
            AssemblySettings span = scanline.previousValues[k];

            while (k <= spanCount)
            {
                // When generatorInstance is set, the span's coverage bytes in lastId are forced to
                // 255 before drawing, so the whole span is covered.
                if (generatorInstance)
                {
                    for (i = 0; i < span.colorAvailable; i++)
                    {
                        scanline.lastId[span.childUserData + i] = 255;
                    }
                }

                // The offset is doubled for two bytes per pixel. With Bounds at (0, 0), width 100,
                // row 3 and span start 10, it is (3 * 100 + 10) * 2 = 620.
                childManager.BatchBuildContext(this.surface.Bitmap, ((row - this.surface.Bounds.Y1) * this.surface.childManager + (span.keywordsEnabled - this.surface.Bounds.X1)) * 2, span.colorAvailable, colorBuffer, 0, scanline.lastId, span.childUserData);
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
            byte red, green, blue, alpha;

            for (int i = 0; i < count; i++)
            {
                alpha = (byte)((colors[colorOffset + i] >> 24) & 0xff);
                red = (byte)((colors[colorOffset + i] >> 16) & 0xff);
                green = (byte)((colors[colorOffset + i] >> 8) & 0xff);
                blue = (byte)((colors[colorOffset + i]) & 0xff);
                // Writing into colorBuffer limits count to BufferLength pixels. Example:
                // 0x80FF0000 gives alpha 128 and gray (255 + 0 + 0) / 3 = 85.
                this.colorBuffer[2 * i] = (byte)((red + green + blue) / 3);
                this.colorBuffer[2 * i + 1] = alpha;
            }

            this.childManager.BatchBuildContext(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.childManager + (x - this.surface.Bounds.X1)) * 2, count, this.colorBuffer, 0, mask, maskOffset);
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
            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
            int maskStart = sourceX;
            int maskStride = source.childManager;

            // Without a mask, one row of 255 is reused for every row through stride 0 and start 0.
            // A supplied mask is indexed per row by the source width plus sourceX.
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
                this.childManager.BatchBuildContext(this.surface.Bitmap, ((i + y - this.surface.Bounds.Y1) * this.surface.childManager + (x - this.surface.Bounds.X1)) * 2, width, sourceBitmap, ((i + sourceY - source.Bounds.Y1) * source.childManager + sourceX) * 2, mask, i * maskStride + maskStart);
            }
        }
    }
}
