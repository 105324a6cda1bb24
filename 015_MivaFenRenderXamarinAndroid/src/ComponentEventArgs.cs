/*
 * Writes rasterized pixels into a PdfByteRenderingSurface bitmap that stores three bytes per
 * pixel. captionSet serves as the row length in pixels and Bounds gives the surface origin.
 * UpdateFile takes a finished scanline and hands each span's coverage to lockCache.UncheckOptions.
 * InsertTreeNode first unpacks packed int colors into a four-byte scratch row. ProcessCommand
 * copies rows from a four-bytes-per-pixel source surface through an optional gray mask.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ComponentEventArgs : PageFactory
    {
        private PdfByteRenderingSurface surface;
        /// <summary>
        /// Scratch row reused by every InsertTreeNode call. It holds MaxPixels entries of four
        /// bytes each, so count must not exceed 16384.
        /// </summary>
        private byte[] pixelBuffer;
        private const int MaxPixels = 16384;

        // Constructor
        internal ComponentEventArgs(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            pixelBuffer = new byte[MaxPixels * 4];
        }

        /// <summary>
        /// Spans are read from index 1 to spanCount because MethodEventArgs increments its span
        /// count before filling a span, so slot 0 is never used. Offset example: y=12,
        /// Bounds.Y1=10, captionSet=100, span x=5 and Bounds.X1=0 give ((2*100)+5)*3 = 615.
        /// </summary>
        internal override void UpdateFile(MethodEventArgs scanLine)
        {
            int y = scanLine.UpdateAssistant;
            int spanCount = scanLine.ExtractStream();

            for (int i = 1; i <= spanCount; i++)
            {
                PackageLayout span = scanLine.urlInitialized[i];
                lockCache.UncheckOptions(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.captionSet + (span.nextName - surface.Bounds.X1)) * 3, span.firstOutput, scanLine.variableList, scanLine.pathInstance, span.optionsHandle);
            }
        }

        internal override void InsertTreeNode(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            // Each color is split into bytes: bits 24 to 31 go to the fourth slot, and the lower
            // three bytes go to slots 0 to 2, from the highest byte down.
            for (int i = 0; i < count; i++)
            {
                pixelBuffer[i * 4 + 3] = (byte)((colors[colorOffset + i] >> 24) & 0xFF);
                pixelBuffer[i * 4 + 0] = (byte)((colors[colorOffset + i] >> 16) & 0xFF);
                pixelBuffer[i * 4 + 1] = (byte)((colors[colorOffset + i] >> 8) & 0xFF);
                pixelBuffer[i * 4 + 2] = (byte)(colors[colorOffset + i] & 0xFF);
            }
            lockCache.UncheckOptions(surface.Bitmap, ((y - surface.Bounds.Y1) * surface.captionSet + (x - surface.Bounds.X1)) * 3, count, pixelBuffer, 0, coverage, coverageOffset);
        }

        internal override void ProcessCommand(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destinationX, int destinationY, IMaskRenderingSurface mask, int maskOffset)
        {
            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
            int maskStart = sourceX;
            int maskStride = source.captionSet;
            byte[] maskBitmap;

            // Without a mask, a single row of 255 bytes is built and the stride is set to zero, so
            // every row reads that same opaque row from offset 0.
            if (mask == null)
            {
                maskOffset = 0;
                maskStart = 0;
                maskStride = 0;
                maskBitmap = new byte[source.captionSet];
                for (int i = 0; i < source.captionSet; i++)
                {
                    maskBitmap[i] = 255;
                }
            }
            else
            {
                // The mask is read with the source row length, starting at sourceX, so it must
                // share the source surface's layout.
                maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
            }

            for (int row = 0; row < height; row++)
            {
                lockCache.UncheckOptions(surface.Bitmap, ((row + destinationY - surface.Bounds.Y1) * surface.captionSet + (destinationX - surface.Bounds.X1)) * 3, width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.captionSet + sourceX) * 4, maskBitmap, row * maskStride + maskStart);
            }
        }
    }
}
