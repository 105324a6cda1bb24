/*
 * Composites into a flat byte surface through the inherited containerSet's DeleteControl. Colours
 * become gray by averaging red, green and blue: CloseTextFile packs one colour as alpha<<8 | gray,
 * and Allocate expands a run of ARGB ints into gray/alpha byte pairs in a reused scratch buffer.
 * Destination offsets passed here are pixel indices, while source offsets in EnableEmulator are
 * doubled into byte indices.
 */
namespace MivaFen.Render.Win
{
    internal class PathSettings : MenuService
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
        private byte[] pixelBuffer;
        /// <summary>
        /// pixelBuffer holds BufferPixels (16384) gray/alpha pairs of two bytes each, so count must
        /// stay within 16384.
        /// </summary>
        private const int BufferPixels = 16384;

        internal PathSettings(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            this.pixelBuffer = new byte[32768];
        }

        internal override int CloseTextFile(int color)
        {
            byte alpha = (byte)((color >> 24) & 0xFF);
            byte red = (byte)((color >> 16) & 0xFF);
            byte green = (byte)((color >> 8) & 0xFF);
            byte blue = (byte)(color & 0xFF);
            // Integer average: red 30, green 60 and blue 90 give gray 60, and alpha 255 makes the
            // result 0xFF3C.
            byte gray = (byte)((red + green + blue) / 3);
            return (alpha << 8 | gray);
        }

        internal override void SearchContext(QueueDictionary scanline)
        {
            int y = scanline.AddDomain;
            int spanCount = scanline.UpdateTreeNode();

            for (int i = 1; i <= spanCount; i++)
            {
                SolutionHelper span = scanline.filterCollection[i];
                // The offset is (y - Y1) * Width + (start - X1), a pixel index into the flat
                // array.
                containerSet.DeleteControl(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (span.namesList - this.surface.Bounds.X1), span.nextUri, scanline.reasonLength, scanline.pathInitialized, span.nameInstance);
            }
        }

        internal override void Allocate(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            {
                int i;
                byte red, green, blue, alpha;

                for (i = 0; i < count; i++)
                {
                    alpha = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
                    red = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
                    green = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
                    blue = (byte)((colors[colorOffset + i]) & 0xFF);

                    // Gray goes in the even byte of each pair and alpha in the odd byte.
                    this.pixelBuffer[2 * i] = (byte)((red + green + blue) / 3);
                    this.pixelBuffer[2 * i + 1] = alpha;
                }
            }

            // Destination offset is a plain pixel index; the colour buffer is filled from its
            // start, so its offset is zero.
            this.containerSet.DeleteControl(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1), count, this.pixelBuffer, 0, coverage, coverageOffset);
        }

        internal override void EnableEmulator(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskY)
        {
            int i, maskStride;

            // The source holds two bytes per pixel, hence the doubled source offset below.
            byte[] sourceBitmap = (source as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;
            int maskOffset = sourceX;
            // With a mask, mask row i starts at i * source.Width and is read from column sourceX.
            maskStride = source.Width;

            byte[] maskBitmap;

            // Without a mask, one row of 255s with stride and offset 0 gives full coverage on
            // every row.
            if (mask == null)
            {
                maskY = 0;
                maskOffset = 0;
                maskStride = 0;

                maskBitmap = new byte[source.Width];

                for (i = 0; i < source.Width; i++)
                {
                    maskBitmap[i] = 255;
                }
            }
            else
            {
                maskBitmap = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
            }

            for (i = 0; i < height; i++)
            {
                // Example: source Width 50, Y1 0, sourceY 3, sourceX 4 and i 1 give source byte
                // offset (4 * 50 + 4) * 2 = 408.
                this.containerSet.DeleteControl(this.surface.Bitmap, (i + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1), width, sourceBitmap, ((i + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskBitmap, i * maskStride + maskOffset);
            }
        }
    }
}
