/*
 * Writes pixel runs into the four-bytes-per-pixel bitmap of the byte surface given at
 * construction. Each method turns a surface coordinate into a byte offset as ((y - Bounds.Y1) *
 * containerToken + (x - Bounds.X1)) * 4, so containerToken acts as the row width in pixels. It
 * then hands the run and its colour and coverage data to nextCaption.JoinStream.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    internal class ConditionLoader : TextFileType
    {
        private MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface targetSurface;

        /// <summary>
        /// Scratch space that SelectStore reuses for packed colour bytes: 32 * 1024 pixels at 4
        /// bytes each is 131072 bytes.
        /// </summary>
        private byte[] pixelBuffer;

        private const int MaxPixels = 32 * 1024;

        internal ConditionLoader(MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface targetSurface)
        {
            this.targetSurface = targetSurface;
            pixelBuffer = new byte[MaxPixels * 4];
        }

        internal override void ShowMenu(RegistryEventArgs scanline)
        {
            int y = scanline.ReplaceDialog;
            int count = scanline.ConnectSymbol();
            // Spans are read from index 1 up to and including count, so slot 0 of previousName is
            // not read here.
            for (int i = 1; i <= count; i++)
            {
                SolutionHelper span = scanline.previousName[i];
                nextCaption.JoinStream(this.targetSurface.Bitmap, ((y - this.targetSurface.Bounds.Y1) * this.targetSurface.containerToken + (span.wrapperMap - this.targetSurface.Bounds.X1)) * 4, span.rootLog, scanline.timerList, scanline.activeKeywords, span.nextPath);
            }
        }

        internal override void SelectStore(int x, int y, int count, int[] colors, int colorOffset, byte[] alpha, int alphaOffset)
        {
            for (int i = 0; i < count; i++)
            {
                // Each colour int is split so its top byte lands in slot 3 and the lower three
                // bytes in slots 0, 1 and 2; for example, 0x80FF0000 becomes FF 00 00 80.
                this.pixelBuffer[0 + (4 * i) + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
                this.pixelBuffer[0 + (4 * i) + 0] = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
                this.pixelBuffer[0 + (4 * i) + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
                this.pixelBuffer[0 + (4 * i) + 2] = (byte)((colors[colorOffset + i] >> 0) & 0xFF);
            }
            this.nextCaption.JoinStream(this.targetSurface.Bitmap, ((y - this.targetSurface.Bounds.Y1) * this.targetSurface.containerToken + (x - this.targetSurface.Bounds.X1)) * 4, count, this.pixelBuffer, 0, alpha, alphaOffset);
        }

        internal override void CheckXmlFile(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface mask, int maskIndex)
        {
            var sourceBitmap = (source as MivaFen.Rendering.RenderingSurfaces.PdfByteRenderingSurface).Bitmap;

            int maskOffset = sourceX;
            int maskStride = source.containerToken;

            byte[] maskBytes;
            // With no mask, a single row of 0xFF bytes and a stride of 0 make every row read the
            // same full coverage.
            if (mask == null)
            {
                maskIndex = 0;
                maskOffset = 0;
                maskStride = 0;
                maskBytes = new byte[source.containerToken];
                for (int i = 0; i < source.containerToken; i++)
                    maskBytes[i] = 0xFF;
            }
            else
            {
                maskBytes = (mask as MivaFen.Rendering.RenderingSurfaces.PdfGray8RenderingSurface).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                // Target and source offsets are each computed from their own surface's bounds and
                // stride, so the two surfaces may differ in origin and width.
                this.nextCaption.JoinStream(this.targetSurface.Bitmap, ((row + destY - this.targetSurface.Bounds.Y1) * this.targetSurface.containerToken + (destX - this.targetSurface.Bounds.X1)) * 4, width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.containerToken + (sourceX - source.Bounds.X1)) * 4, maskBytes, row * maskStride + maskOffset);
            }
        }

    }
}
