/*
 * Composites into a flat byte surface of two bytes per pixel through the inherited containerSet's
 * SelectConnection. Colours become gray/alpha pairs: CloseTextFile packs one colour as alpha<<8 |
 * gray, and Allocate expands a run of ARGB ints into pairs in a reused scratch buffer. Every
 * destination and source offset handed to SelectConnection is a byte index, so pixel indices are
 * doubled after being made relative to the surface's Bounds origin.
 */
namespace MivaFen.Render.Win
{
    internal class TeltanexInfo : MenuService
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
        private byte[] pixelBuffer;
        /// <summary>
        /// pixelBuffer holds BufferPixels (16384) two-byte pairs, so count must stay within 16384.
        /// </summary>
        private const int BufferPixels = 16384;

        internal TeltanexInfo(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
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
            byte gray = (byte)((red + green + blue) / 3);
            // Integer average of the three channels with alpha in the upper byte: red 90, green 90
            // and blue 0 give gray 60.
            return (alpha << 8 | gray);
        }

        internal override void SearchContext(QueueDictionary scanline)
        {
            int y = scanline.AddDomain;
            int spanCount = scanline.UpdateTreeNode();

            for (int i = 1; i <= spanCount; i++)
            {
                SolutionHelper span = scanline.filterCollection[i];
                // Example: Width 100, Y1 0, X1 0, y 2 and span start 5 give pixel 205, byte offset
                // 410.
                containerSet.SelectConnection(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (span.namesList - this.surface.Bounds.X1)) * 2, span.nextUri, scanline.reasonLength, scanline.pathInitialized, span.nameInstance);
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

                    // Gray goes in the even byte and alpha in the odd byte.
                    this.pixelBuffer[2 * i] = (byte)((red + green + blue) / 3);
                    this.pixelBuffer[2 * i + 1] = alpha;
                }
            }

            this.containerSet.SelectConnection(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 2, count, this.pixelBuffer, 0, coverage, coverageOffset);
        }

        internal override void EnableEmulator(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskY)
        {
            int i, maskStride;
            byte[] sourceBitmap = (source as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;
            int maskOffset = sourceX;
            // With a mask, mask row i starts at i * source.Width from column sourceX; the mask has
            // one byte per pixel, so its offset is not doubled.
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

                for (i = 0; i < maskBitmap.Length; i++)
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
                // Destination and source pixel indices are both doubled into byte offsets.
                this.containerSet.SelectConnection(this.surface.Bitmap, ((i + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1)) * 2, width, sourceBitmap, ((i + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskBitmap, i * maskStride + maskOffset);
            }
        }
    }
}
