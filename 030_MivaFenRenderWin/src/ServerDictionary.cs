/*
 * Composites into a strip surface of byte rows through the inherited containerSet's DeleteControl.
 * Colours become gray by averaging red, green and blue: CloseTextFile packs one colour as alpha<<8
 * | gray, and Allocate expands a run of ARGB ints into gray/alpha pairs in a reused scratch
 * buffer. Destination columns are passed as pixel positions within a row, and rows and columns are
 * made relative to the surface's Bounds origin first.
 */
namespace MivaFen.Render.Win
{
    internal class ServerDictionary : MenuService
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface;
        private byte[] pixelBuffer;
        /// <summary>
        /// pixelBuffer holds BufferPixels (65536) gray/alpha pairs, hence 131072 bytes; count must
        /// stay within 65536.
        /// </summary>
        private const int BufferPixels = 65536;

        internal ServerDictionary(MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
            this.pixelBuffer = new byte[131072];
        }

        internal override int CloseTextFile(int color)
        {
            byte alpha = (byte)((color >> 24) & 0xFF);
            byte red = (byte)((color >> 16) & 0xFF);
            byte green = (byte)((color >> 8) & 0xFF);
            byte blue = (byte)(color & 0xFF);
            // Example: red 255, green 0 and blue 0 give gray 85, and alpha 128 makes the result
            // 0x8055.
            byte gray = (byte)((red + green + blue) / 3);
            return (alpha << 8 | gray);
        }

        internal override void SearchContext(QueueDictionary scanline)
        {
            int y = scanline.AddDomain;
            int spanCount = scanline.UpdateTreeNode();
            SolutionHelper span;
            // The row array is fetched once and indexed per span by y - Bounds.Y1.
            byte[][] rows = this.surface.Bitmap;

            for (int i = 1; i <= spanCount; i++)
            {
                span = scanline.filterCollection[i];
                containerSet.DeleteControl(rows[y - this.surface.Bounds.Y1], span.namesList - this.surface.Bounds.X1, span.nextUri, scanline.reasonLength, scanline.pathInitialized, span.nameInstance);
            }
        }

        internal override void Allocate(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            int i;
            byte red, green, blue, alpha;
            byte[][] rows;

            for (i = 0; i < count; i++)
            {
                alpha = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
                red = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
                green = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
                blue = (byte)((colors[colorOffset + i]) & 0xFF);

                // Even bytes take gray and odd bytes take alpha.
                this.pixelBuffer[2 * i] = (byte)((red + green + blue) / 3);
                this.pixelBuffer[2 * i + 1] = alpha;
            }
            rows = this.surface.Bitmap;
            // The buffer is filled from index 0, so the blend reads from index 0 as well.
            this.containerSet.DeleteControl(rows[y - this.surface.Bounds.Y1], x - this.surface.Bounds.X1, count, this.pixelBuffer, 0, coverage, coverageOffset);
        }

        internal override void EnableEmulator(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskY)
        {
            int i;

            // Source rows hold two bytes per pixel, so sourceX is doubled for the source offset.
            byte[][] sourceRows = (source as PluginHelper).Bitmap;
            int maskX = sourceX;
            int maskRowStep = 0;
            byte[][] maskRows;
            byte[][] destRows;

            // Without a mask, one row of 255s with row step 0 serves every row from column 0; with
            // a mask, row i of its bitmap is used from column sourceX.
            if (mask == null)
            {
                maskY = 0;
                maskX = 0;

                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];

                for (i = 0; i < maskRows[0].Length; i++)
                {
                    maskRows[0][i] = 255;
                }
            }
            else
            {
                maskRowStep = 1;
                maskRows = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }
            destRows = this.surface.Bitmap;

            for (i = 0; i < height; i++)
            {
                this.containerSet.DeleteControl(destRows[i + destY - this.surface.Bounds.Y1], destX - this.surface.Bounds.X1, width, sourceRows[i + sourceY - source.Bounds.Y1], sourceX * 2, maskRows[i * maskRowStep], maskX);
            }
        }
    }
}
