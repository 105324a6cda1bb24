/*
 * Writes into a MenuResolver surface whose byte rows hold two bytes per pixel, so target x offsets
 * are scaled by 2. ToggleView converts ARGB ints into gray/alpha pairs in a reused buffer, and
 * ConnectStub forwards each scanline span. CloneLine copies rows from another MenuResolver. All
 * three go through generatorCount.ResolvePage with a row, byte offset, pixel count and source.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class ViewSite : TreeNodeDictionary
    {
        #region Fields
         
        private MenuResolver surface;
        private byte[] lineBuffer;

        /// <summary>
        /// At two bytes per pixel the buffer is 131072 bytes, so ToggleView handles at most 65536
        /// pixels per call.
        /// </summary>
        private const int maxPixels = (65536);

        #endregion
         
        #region Constructors
         
        internal ViewSite(MenuResolver surface)
        {
            this.surface = surface;
            lineBuffer = new byte[maxPixels * 2];
        }

        #endregion
         
        #region Methods
         
        /// <summary>
        /// Returns alpha in bits 8 to 15 and the truncated mean of red, green and blue in bits 0 to
        /// 7. For 0xFF336699 that is alpha 255 and gray (51 + 102 + 153) / 3 = 102, giving 0xFF66.
        /// </summary>
        internal override int ReduceSymbol(int argb)
        {
            byte alpha = (byte)((argb >> 24) & 255);

            byte red = (byte)((argb >> 16) & 255);
            byte green = (byte)((argb >> 8) & 255);
            byte blue = (byte)((argb) & 255);

            byte gray = (byte)((red + green + blue) / 3);

            return ((alpha << 8) | gray);
        }

        internal override void ConnectStub(AspectStack scanline)
        {
            int y = scanline.ProcessXmlFile;
            int count = scanline.ToggleDisk();

            int index = 1;

            DomainType span;

            var rows = this.surface.Bitmap;

            // Span slots start at index 1.
            for (; index <= count; index++)
            {
                span = scanline.activeValues[index];

                generatorCount.ResolvePage(rows[y - this.surface.Bounds.Y1], (span.currentWindow - this.surface.Bounds.X1) * 2,
                    span.managerLength, scanline.categoryCollection, scanline.rootSyncObject, span.currentMessage);
            }
        }

        internal override void ToggleView(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            byte red, green, blue, alpha;

            for (int index = 0; index < count; index++)
            {
                alpha = (byte)((colors[colorOffset + index] >> 24) & 255);    // alpha
                red = (byte)((colors[colorOffset + index] >> 16) & 255);    // r
                green = (byte)((colors[colorOffset + index] >> 8) & 255);    // g
                blue = (byte)((colors[colorOffset + index]) & 255);        // b

                // The sum of three bytes is at most 765, so dividing by 3 always fits in a byte.
                this.lineBuffer[2 * index + 0] = (byte)((red + green + blue) / 3);
                this.lineBuffer[2 * index + 1] = alpha;
            }

            var bitmap = this.surface.Bitmap[y - this.surface.Bounds.Y1];

            // The buffer was filled from 0, so the converted pixels are read from source
            // offset 0.
            this.generatorCount.ResolvePage(bitmap, (x - this.surface.Bounds.X1) * 2,
                count, this.lineBuffer, 0, mask, maskOffset);
        }

        internal override void CloneLine(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width,
            int height, int targetX, int targetY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
        {
            // source must be a MenuResolver, or the as-cast yields null and the Bitmap access
            // throws.
            var bitmap = (source as MenuResolver).Bitmap;

            int maskStart = sourceX;
            int rowStep = 0;
            byte[][] maskRows;

            // Without a mask, a single all-255 row as wide as the source is built, and rowStep 0
            // with maskStart 0 makes every copied row read it from the start.
            if (mask == null)
            {
                maskOffset = 0;
                maskStart = 0;
                maskRows = new byte[1][];
                maskRows[0] = new byte[source.Width];

                for (int i = 0; i < maskRows[0].Length; i++) maskRows[0][i] = 255;
            }
            else
            {
                rowStep = 1;
                // With a mask, copy row r reads mask row r from column sourceX. Any mask type
                // other than PdfGray8StripRenderingSurface makes the cast null and the Bitmap read
                // throw.
                maskRows = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }

            var targetRows = this.surface.Bitmap;

            for (int row = 0; row < height; row++)
            {
                // Both offsets are in bytes, two per pixel; for example, targetX = 4 with
                // Bounds.X1 = 1 writes from byte 6.
                this.generatorCount.ResolvePage(targetRows[row + targetY - this.surface.Bounds.Y1], (targetX - this.surface.Bounds.X1) * 2,
                    width, bitmap[row + sourceY - source.Bounds.Y1], sourceX * 2, maskRows[row * rowStep], maskStart);
            }
        }

        #endregion
    }
}
