/*
 * Draws into a byte surface holding two bytes per pixel, so each destination offset is (row times
 * optionsID plus column) times 2, rebased by the surface bounds. Colours become gray-plus-alpha
 * pairs, singly in ExtractTeltanex or as a span in ClearCommand, and InsertMenuItem copies rows
 * from another two-byte surface. All writes go through ShowSelection on the inherited
 * propStoreAvailable, which must be set before drawing.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Win
{
    internal class ToolboxAttribute : PackageEventArgs
    {
        private PdfByteRenderingSurface surface;
        private byte[] grayBuffer;
        private const int MaxRunPixels = 16384;
        internal ToolboxAttribute(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            // Holds 16384 gray and alpha pairs; a ClearCommand count above that throws
            // IndexOutOfRangeException.
            grayBuffer = new byte[32768];
        }
        internal override int ExtractTeltanex(int color)
        {
            byte alpha = (byte)(color >> 24 & 255);
            byte red = (byte)(color >> 16 & 255);
            byte green = (byte)(color >> 8 & 255);
            byte blue = (byte)(color & 255);
            // The mean truncates: red 10, green 10, blue 11 gives 31 / 3 = 10, and alpha 255 in
            // the high byte yields 0xFF0A.
            byte gray = (byte)((red + green + blue) / 3);
            return alpha << 8 | gray;
        }
        internal override void PublishDialog(DiskType scanline)
        {
            int y = scanline.DisposeReference;
            for (int count = scanline.AddProcess(), i = 1; i <= count; i++)
            {
                AspectProvider run = scanline.windowHeader[i];
                // Example: y - Y1 = 2, optionsID 100 and column 5 past X1 give byte offset (200 +
                // 5) * 2 = 410.
                propStoreAvailable.ShowSelection(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.optionsID + (run.nextPropStore - this.surface.Bounds.X1)) * 2, run.currentNames, scanline.keywordsMap, scanline.captionDisposed, run.firstLock);
            }
        }
        internal override void ClearCommand(int x, int y, int count, int[] pixels, int pixelOffset, byte[] mask, int maskOffset)
        {
            {
                byte red, green, blue, alpha;
                int i = 0;
                // Pixel i of the span fills byte 2i with gray and byte 2i + 1 with alpha.
                for (; i < count; i++)
                {
                    alpha = (byte)(pixels[pixelOffset + i] >> 24 & 255);
                    red = (byte)(pixels[pixelOffset + i] >> 16 & 255);
                    green = (byte)(pixels[pixelOffset + i] >> 8 & 255);
                    blue = (byte)(pixels[pixelOffset + i] & 255);
                    // The buffer is filled from index 0, so the source offset passed below is 0
                    // whatever pixelOffset is.
                    this.grayBuffer[2 * i] = (byte)((red + green + blue) / 3);
                    this.grayBuffer[2 * i + 1] = alpha;
                }
            }
            this.propStoreAvailable.ShowSelection(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.optionsID + (x - this.surface.Bounds.X1)) * 2, count, this.grayBuffer, 0, mask, maskOffset);
        }
        internal override void InsertMenuItem(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskStart)
        {
            byte[] sourceBitmap = (source as PdfByteRenderingSurface).Bitmap;
            int maskX = sourceX;
            int maskStride = source.optionsID;
            byte[] maskBitmap;
            // With no mask, maskStride and maskX are zero, so one row of 255s is reused for every
            // row; width must not exceed source.optionsID.
            if (mask == null)
            {
                maskX = 0;
                maskStride = 0;
                maskBitmap = new byte[source.optionsID];
                for (int i = 0; i < source.optionsID; i++)
                {
                    maskBitmap[i] = 255;
                }
            }
            else
            {
                maskBitmap = (mask as PdfGray8RenderingSurface).Bitmap;
            }
            for (int row = 0; row < height; row++)
            {
                // Both pixel offsets rebase by their own surface's bounds and double for two-byte
                // pixels, while the mask is addressed one byte per pixel from column sourceX of
                // each row.
                this.propStoreAvailable.ShowSelection(this.surface.Bitmap, ((row + destY - this.surface.Bounds.Y1) * this.surface.optionsID + (destX - this.surface.Bounds.X1)) * 2, width, sourceBitmap, ((row + sourceY - source.Bounds.Y1) * source.optionsID + (sourceX - source.Bounds.X1)) * 2, maskBitmap, row * maskStride + maskX);
            }
        }
    }
}
