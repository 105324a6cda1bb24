/*
 * Writes rendered pixels into a gray strip surface whose rows are byte arrays indexed from the
 * surface's Bounds origin. ConnectStub forwards each span of a scanline. ToggleView first converts
 * a run of ARGB ints into gray/alpha byte pairs in a reused buffer. CloneLine copies a rectangle
 * row by row from a MenuResolver source. All three hand each row to generatorCount.SelectSymbol.
 * The target x offset is passed in pixels, unscaled, while the converted and copied sources use
 * two bytes per pixel.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class ActivityDesigner : TreeNodeDictionary
    {
        #region Fields
         
        private MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface;
        private byte[] lineBuffer;

        /// <summary>
        /// Capacity of lineBuffer in pixels. At two bytes each the buffer holds 131072 bytes, so a
        /// ToggleView count above 65536 runs past its end and throws.
        /// </summary>
        private const int maxPixels = (65536);

        #endregion
         
        #region Constructors
         
        internal ActivityDesigner(MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface surface)
        {
            this.surface = surface;
            lineBuffer = new byte[maxPixels * 2];
        }

        #endregion
         
        #region Methods
         
        /// <summary>
        /// Packs a color into 16 bits, with alpha in bits 8 to 15 and the truncated mean of red,
        /// green and blue in bits 0 to 7. Example: 0x80FF0000 gives alpha 128 and gray (255 + 0 +
        /// 0) / 3 = 85, so the result is 0x8055.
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

            // Spans are stored from index 1, so slots 1 to count are read and slot 0 never is.
            int index = 1;

            DomainType span;

            var rows = this.surface.Bitmap;

            for (; index <= count; index++)
            {
                span = scanline.activeValues[index];

                generatorCount.SelectSymbol(rows[y - this.surface.Bounds.Y1], (span.currentWindow - this.surface.Bounds.X1),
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

                // Gray goes first and alpha second, the same low-to-high order that ReduceSymbol
                // packs.
                this.lineBuffer[2 * index + 0] = (byte)((red + green + blue) / 3);
                this.lineBuffer[2 * index + 1] = alpha;
            }

            var bitmap = this.surface.Bitmap[y - this.surface.Bounds.Y1];

            this.generatorCount.SelectSymbol(bitmap, (x - this.surface.Bounds.X1),
                count, this.lineBuffer, 0, mask, maskOffset);
        }

        internal override void CloneLine(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width,
            int height, int targetX, int targetY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
        {
            // source must be a MenuResolver; any other type makes the as-cast null and the Bitmap
            // access throw. sourceX * 2 below matches the two bytes per pixel that ViewSite uses
            // for MenuResolver rows.
            var bitmap = (source as MenuResolver).Bitmap;

            int maskStart = sourceX;
            int rowStep = 0;
            byte[][] maskRows;

            // Without a mask, a single row of 255 bytes as wide as the source is built, and
            // rowStep 0 makes every iteration read that same row from position 0.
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
                // With a mask, row r of the copy reads mask row r from column sourceX. A mask of
                // any type other than PdfGray8StripRenderingSurface makes the as-cast null and the
                // Bitmap access throw.
                maskRows = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }

            var targetRows = this.surface.Bitmap;

            for (int row = 0; row < height; row++)
            {
                this.generatorCount.SelectSymbol(targetRows[row + targetY - this.surface.Bounds.Y1],
                    targetX - this.surface.Bounds.X1,
                    width, bitmap[row + sourceY - source.Bounds.Y1],
                    sourceX * 2, maskRows[row * rowStep], maskStart);
            }
        }

        #endregion
    }
}
