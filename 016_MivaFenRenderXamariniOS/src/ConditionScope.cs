/*
 * Writes pixels into a surface that stores 4 bytes per pixel, and captionCollection.QuoteCommand
 * does each write. Scanline spans, runs of packed int colors unpacked into spanBuffer, and
 * rectangles copied row by row from another 4-byte surface all reach it as a byte offset. That
 * offset is built from Bounds.X1, Bounds.Y1 and outputHeader as the row width in pixels.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ConditionScope : IconInvoker
    {

        private PdfByteRenderingSurface surface;

        /// <summary>
        /// Room for 32768 colors at four bytes each, 131072 bytes, so DeploySymbol's length must
        /// stay within MaxSpanLength.
        /// </summary>
        byte[] spanBuffer;

        private const int MaxSpanLength = 32768;

        internal ConditionScope(PdfByteRenderingSurface surface)
            : base()
        {
            this.surface = surface;
            this.spanBuffer = new byte[MaxSpanLength * 4];
        }

        internal override void InsertProject(DriveSite scanline)
        {
            int y = scanline.JoinEmulator;
            int spanCount = scanline.ProcessConfig();
            for (int i = 1; i <= spanCount; i++)
            {
                Addin span = scanline.previousPath[i];
                // Spans are read from index 1. With Bounds at (10, 20) and outputHeader 100, pixel
                // (15, 22) starts at byte ((22 - 20) * 100 + 5) * 4 = 820.
                captionCollection.QuoteCommand(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.outputHeader + (span.uriCount - this.surface.Bounds.X1)) * 4, span.pathToken, scanline.generator, scanline.generatorAvailable, span.filterLength);
            }
        }

        internal override void DeploySymbol(int x, int y, int length, int[] colors, int colorsOffset, byte[] mask, int maskOffset)
        {
            //convert span of int32 to span of bytes:
            for (int i = 0; i < length; i++)
            {
                // 0x11223344 unpacks to 22 33 44 11: the top byte moves to the end and the rest
                // keep their order.
                this.spanBuffer[4 * i + 3] = (byte)((colors[colorsOffset + i] >> 24) & 0xff);
                this.spanBuffer[4 * i] = (byte)((colors[colorsOffset + i] >> 16) & 0xff);
                this.spanBuffer[4 * i + 1] = (byte)((colors[colorsOffset + i] >> 8) & 0xff);
                this.spanBuffer[4 * i + 2] = (byte)(colors[colorsOffset + i] & 0xff);
            }
            this.captionCollection.QuoteCommand(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.outputHeader + (x - this.surface.Bounds.X1)) * 4, length, this.spanBuffer, 0, mask, maskOffset);
        }

        internal override void FindToolbox(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
            int maskStart = sourceX;
            int maskStride = source.outputHeader;
            byte[] maskBytes;
            // A missing mask becomes a single row of 0xff bytes. Stride and start are zeroed, so
            // every row reuses it.
            if (mask == null)
            {
                maskOffset = 0;
                maskStart = 0;
                maskStride = 0;
                maskBytes = new byte[source.outputHeader];
                for (int i = 0; i < source.outputHeader; i++)
                    maskBytes[i] = 0xff;
            }
            else
                maskBytes = (mask as PdfGray8RenderingSurface).Bitmap;
            for (int i = 0; i < height; i++)
            {
                // Both offsets scale by 4 here. Mask row i begins at i * maskStride + maskStart.
                this.captionCollection.QuoteCommand(this.surface.Bitmap, (((i + destinationY) - this.surface.Bounds.Y1) * this.surface.outputHeader + (destinationX - this.surface.Bounds.X1)) * 4, width, sourceBitmap, (((i + sourceY) - source.Bounds.Y1) * source.outputHeader + (sourceX - source.Bounds.X1)) * 4, maskBytes, i * maskStride + maskStart);
            }
        }
    }
}
