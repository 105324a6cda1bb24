/*
 * Composites into a surface backed by one flat byte array at four bytes per pixel. Every write
 * first folds row and column into one offset, ((y - Bounds.Y1) * Width + (x - Bounds.X1)) * 4,
 * before calling propStoreSet.RemovePane. Masks are likewise flat Gray8 arrays, indexed as row *
 * stride + column.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.Mac
{
    internal class MenuManager : IconDesigner
    {
        private PdfByteRenderingSurface surface;
        private byte[] buffer;
        /// <summary>
        /// The staging buffer holds 32768 pixels, which is 131072 bytes.
        /// </summary>
        private const int MaxPixels = 32768;

        internal MenuManager(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            this.buffer = new byte[MaxPixels * 4];
        }

        internal override void NavigateBitmap(ProcessSerializer scanline)
        {
            int y = scanline.ToggleCommand;
            int count = scanline.OrderFile();
            for (int i = 1; i <= count; ++i)
            {
                ResourceToken run = scanline.firstPropStore[i];
                // Example: Width = 100, both bounds at 0, y = 2 and lineMap = 5 give (2 * 100 + 5)
                // * 4 = 820.
                this.propStoreSet.RemovePane(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (run.lineMap - this.surface.Bounds.X1)) * 4, run.nextSession, scanline.wrapperCollection, scanline.parentAddress, run.nextAddress);
            }
        }

        internal override void DisconnectQueue(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            for (int i = 0; i < count; ++i)
            {
                this.buffer[4 * i + 3] = (byte)((colors[colorOffset + i] >> 24) & 255);
                this.buffer[4 * i + 0] = (byte)((colors[colorOffset + i] >> 16) & 255);
                this.buffer[4 * i + 1] = (byte)((colors[colorOffset + i] >> 8) & 255);
                this.buffer[4 * i + 2] = (byte)((colors[colorOffset + i] >> 0) & 255);
            }

            this.propStoreSet.RemovePane(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 4, count, this.buffer, colorOffset * 4, coverage, coverageOffset);
        }

        internal override void DisconnectDevice(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskStart)
        {
            // The source must be a PdfByteRenderingSurface; any other type makes the as-cast null
            // and the Bitmap read throw.
            byte[] sourceBytes = (source as PdfByteRenderingSurface).Bitmap;
            int maskOffset = sourceX;
            // A supplied mask is read at one byte per pixel, with rows source.Width apart,
            // starting at column sourceX.
            int maskStride = source.Width;
            byte[] maskBytes;
            if (mask == null)
            {
                maskStart = 0;
                maskOffset = 0;
                // Stride 0 and a single source-wide row of 0xFF mean that every row reads the same
                // bytes from index 0.
                maskStride = 0;
                maskBytes = new byte[source.Width];
                for (int i = 0; i < maskBytes.Length; ++i)
                {
                    maskBytes[i] = 0xFF;
                }
            }
            else
            {
                maskBytes = (mask as PdfGray8RenderingSurface).Bitmap;
            }
            for (int row = 0; row < height; ++row)
            {
                // Source rows are located with the source's own Bounds.Y1 and Width, not the
                // target's.
                this.propStoreSet.RemovePane(this.surface.Bitmap, ((row + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1)) * 4, width, sourceBytes, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 4, maskBytes, row * maskStride + maskOffset);
            }
        }
    }
}
