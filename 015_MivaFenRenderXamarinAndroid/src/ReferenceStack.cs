/*
 * Writes into a surface whose pixels live in one flat byte array, four bytes per pixel, addressed
 * as ((y - Bounds.Y1) * Width + (x - Bounds.X1)) * 4. ConnectStub forwards scanline spans, and
 * ToggleView first unpacks ARGB ints into a reused buffer. CloneLine copies rectangles from
 * another flat surface. All three pass the whole array plus a computed byte offset to
 * generatorCount.RemoveDevice.
 */
namespace MivaFen.Render.Xamarin.Android
{
    internal class ReferenceStack : TreeNodeDictionary
    {
        #region Fields
         
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface;
        private byte[] lineBuffer;
         
        /// <summary>
        /// At four bytes per pixel the buffer holds 131072 bytes, so ToggleView accepts at most
        /// 32768 pixels per call before it runs off the end and throws.
        /// </summary>
        private const int maxPixels = (32768);

        #endregion
         
        #region Constructors
         
        internal ReferenceStack(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface surface)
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

            while (index <= count)
            {
                span = scanline.activeValues[index];

                // Example: with Width 100, Bounds origin (0,0) and a span at x = 5 on y = 2, the
                // offset is (2 * 100 + 5) * 4 = 820.
                generatorCount.RemoveDevice(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (span.currentWindow - this.surface.Bounds.X1)) * 4,
                    span.managerLength, scanline.categoryCollection, scanline.rootSyncObject, span.currentMessage);

                index++;
            }
        }

        internal override void ToggleView(int x, int y, int count, int[] colors, int colorOffset, byte[] mask, int maskOffset)
        {
            for (int index = 0; index < count; index++)
            {
                this.lineBuffer[4 * index + 3] = (byte)((colors[colorOffset + index] >> 24) & 255);    // alpha
                this.lineBuffer[4 * index + 0] = (byte)((colors[colorOffset + index] >> 16) & 255);    // r
                this.lineBuffer[4 * index + 1] = (byte)((colors[colorOffset + index] >> 8) & 255);    // g
                this.lineBuffer[4 * index + 2] = (byte)((colors[colorOffset + index]) & 255);        // b
            }

            // Uses the same flat addressing as spans. The buffer is filled from 0 and read from 0.
            this.generatorCount.RemoveDevice(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 4,
                count, this.lineBuffer, 0, mask, maskOffset);
        }

        internal override void CloneLine(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width,
            int height, int targetX, int targetY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskOffset)
        {
            var bitmap = (source as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;

            int maskStart = sourceX;
            // A real mask is flat too and is read with the source's width as its row stride, so
            // copy row r starts at r * source.Width + sourceX in it.
            int rowStep = source.Width;
            byte[] maskBytes;

            if (mask == null)
            {
                maskOffset = 0;
                maskStart = 0;
                // Without a mask, rowStep 0 and maskStart 0 make every row read the same all-255
                // array from its start.
                rowStep = 0;
                maskBytes = new byte[source.Width];

                for (int i = 0; i < maskBytes.Length; i++) maskBytes[i] = 255;
            }
            else
            {
                // A mask of any type other than PdfGray8RenderingSurface makes the as-cast null
                // and the Bitmap access throw.
                maskBytes = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                this.generatorCount.RemoveDevice(this.surface.Bitmap, ((row + targetY - this.surface.Bounds.Y1) * this.surface.Width + (targetX - this.surface.Bounds.X1)) * 4,
                    width, bitmap, ((row + sourceY - source.Bounds.Y1) * source.Width + (sourceX - source.Bounds.X1)) * 4, maskBytes, row * rowStep + maskStart);
            }
        }

        #endregion
    }
}
