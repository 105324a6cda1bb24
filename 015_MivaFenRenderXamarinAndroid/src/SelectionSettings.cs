/*
 * Writes into a strip surface of byte rows that take three bytes per pixel, while the colors it
 * reads keep four bytes per pixel. ToggleView unpacks ARGB ints into four-byte groups in a reused
 * buffer, and ConnectStub forwards each scanline span. CloneLine copies rows from a
 * four-byte-per-pixel strip source. Each path ends in generatorCount.ViewConnection, with target
 * offsets of x times 3 and source offsets of x times 4.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class SelectionSettings : TreeNodeDictionary
    {
        #region Fields
         
        private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface;
        private byte[] lineBuffer;
         
        /// <summary>
        /// Capacity in pixels. The buffer is sized at four bytes each (262144 bytes) even though
        /// the target stores three.
        /// </summary>
        private const int maxPixels = (65536);

        #endregion
         
        #region Constructors
         
        internal SelectionSettings(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface)
        {
            this.surface = surface;
            lineBuffer = new byte[maxPixels * 4];
        }

        #endregion
         
        #region Methods
         
        internal override void ConnectStub(AspectStack scanline)
        {
            int y = scanline.ProcessXmlFile;
            int count = scanline.ToggleDisk();

            int index = 1;

            DomainType span;

            var rows = this.surface.Bitmap;

            for (; index <= count; index++)
            {
                span = scanline.activeValues[index];

                // Example: a span at x = 20 with Bounds.X1 = 0 lands at byte 60 of the row.
                generatorCount.ViewConnection(rows[y - this.surface.Bounds.Y1], (span.currentWindow - this.surface.Bounds.X1) * 3,
                    span.managerLength, scanline.categoryCollection, scanline.rootSyncObject, span.currentMessage);
            }
        }

        internal override void ToggleView(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            for (int index = 0; index < count; index++)
            {
                // Alpha goes in the fourth byte and red, green and blue in the first three, so
                // each group reads R, G, B, A.
                this.lineBuffer[4 * index + 3] = (byte)((colors[colorOffset + index] >> 24) & 255);    // alpha
                this.lineBuffer[4 * index + 0] = (byte)((colors[colorOffset + index] >> 16) & 255);    // r
                this.lineBuffer[4 * index + 1] = (byte)((colors[colorOffset + index] >> 8) & 255);    // g
                this.lineBuffer[4 * index + 2] = (byte)((colors[colorOffset + index]) & 255);        // b
            }

            var bitmap = this.surface.Bitmap[y - this.surface.Bounds.Y1];

            this.generatorCount.ViewConnection(bitmap, (x - this.surface.Bounds.X1) * 3, count,
                this.lineBuffer, 0, mask, maskOffset);
        }

        internal override void CloneLine(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width,
            int height, int targetX, int targetY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
        {
            var bitmap = (source as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>).Bitmap;

            int maskStart = sourceX;
            int rowStep = 0;
            byte[][] maskRows;

            // Without a mask, one all-255 row as wide as the source serves every copied row,
            // because rowStep is 0 and maskStart is 0.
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
                maskRows = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                // The target offset scales by 3 and the source offset by 4. Copying from sourceX =
                // 2 to targetX = 2 with zero origins reads from byte 8 and writes at byte 6.
                this.generatorCount.ViewConnection(this.surface.Bitmap[row + targetY - this.surface.Bounds.Y1], (targetX - this.surface.Bounds.X1) * 3,
                    width, bitmap[row + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, maskRows[row * rowStep], maskStart);
            }
        }

        #endregion
    }
}
