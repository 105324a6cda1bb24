/*
 * Writes into a strip surface of byte rows that hold four bytes per pixel, so every x offset
 * relative to Bounds.X1 is multiplied by 4. ConnectStub forwards each scanline span, and
 * ToggleView first unpacks ARGB ints into a reused buffer. CloneLine copies a rectangle from a
 * source of the same surface type, row by row. Each path ends in generatorCount.RemoveDevice with
 * a target row, byte offset, pixel count and source data.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class DriveService : TreeNodeDictionary
    {
        #region Fields
         
        private MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface;
        private byte[] lineBuffer;
         
        private const int maxPixels = (65536);

        #endregion
         
        #region Constructors
         
        internal DriveService(MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte> surface)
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

            // Span slots start at 1, and index 0 of activeValues is not read.
            int index = 1;

            DomainType span;

            var rows = this.surface.Bitmap;

            for (; index <= count; index++)
            {
                span = scanline.activeValues[index];

                // Example: with Bounds.X1 = 10 and a span starting at x = 13, the row offset is
                // (13 - 10) * 4 = 12 bytes.
                generatorCount.RemoveDevice(rows[y - this.surface.Bounds.Y1], (span.currentWindow - this.surface.Bounds.X1) * 4,
                    span.managerLength, scanline.categoryCollection, scanline.rootSyncObject, span.currentMessage);
            }
        }

        /// <summary>
        /// Unpacks ARGB ints into R, G, B, A byte order. count must stay within maxPixels, or the
        /// buffer write throws.
        /// </summary>
        internal override void ToggleView(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            for (int index = 0; index < count; index++)
            {
                this.lineBuffer[4 * index + 3] = (byte)((colors[colorOffset + index] >> 24) & 255);    // alpha
                this.lineBuffer[4 * index + 0] = (byte)((colors[colorOffset + index] >> 16) & 255);    // r
                this.lineBuffer[4 * index + 1] = (byte)((colors[colorOffset + index] >> 8) & 255);    // g
                this.lineBuffer[4 * index + 2] = (byte)((colors[colorOffset + index]) & 255);        // b
            }

            var bitmap = this.surface.Bitmap[y - this.surface.Bounds.Y1];

            // The buffer is filled from 0 and read from 0, whatever colorOffset is.
            this.generatorCount.RemoveDevice(bitmap, (x - this.surface.Bounds.X1) * 4, count,
                this.lineBuffer, 0, mask, maskOffset);
        }

        internal override void CloneLine(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width,
            int height, int targetX, int targetY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
        {
            var bitmap = (source as MivaFen.Rendering.RenderingSurfaces.PdfStripRenderingSurface<byte>).Bitmap;

            int maskStart = sourceX;
            int rowStep = 0;
            byte[][] maskRows;

            // Without a mask, one all-255 row as wide as the source is built, and rowStep 0 with
            // maskStart 0 makes every row of the copy read it from its start.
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
                // With a mask, row r reads mask row r from column sourceX. A mask of any other
                // type makes the as-cast null and the Bitmap access throw.
                rowStep = 1;
                maskRows = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8StripRenderingSurface).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                // Source rows and offsets are taken relative to the source's own Bounds, so source
                // and target may have different origins.
                this.generatorCount.RemoveDevice(this.surface.Bitmap[row + targetY - this.surface.Bounds.Y1], (targetX - this.surface.Bounds.X1) * 4,
                    width, bitmap[row + sourceY - source.Bounds.Y1], (sourceX - source.Bounds.X1) * 4, maskRows[row * rowStep], maskStart);
            }
        }

        #endregion
    }
}
