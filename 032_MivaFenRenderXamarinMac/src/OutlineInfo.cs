/*
 * Composites into a flat byte surface at two bytes per pixel through propStoreSet.CloneOptions,
 * with colors staged as a gray byte followed by an alpha byte. Gray is the average of a color's
 * three low bytes: TestQueue computes it for one color, and DisconnectQueue does so for a span
 * held in a reusable buffer. Target positions reach CloneOptions as pixel indexes, while source
 * positions in DisconnectDevice are byte offsets.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.Mac
{
    internal class OutlineInfo : IconDesigner
    {
        private PdfByteRenderingSurface surface;
        private byte[] buffer;
        private const int MaxPixels = 16384;

        internal OutlineInfo(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            // MaxPixels two-byte pixels come to 32768 bytes, enough for spans of up to 16384
            // pixels.
            this.buffer = new byte[MaxPixels * 2];
        }

        internal override int TestQueue(int color)
        {
            byte alpha = (byte)((color >> 24) & 255);
            byte red = (byte)((color >> 16) & 255);
            byte green = (byte)((color >> 8) & 255);
            byte blue = (byte)((color >> 0) & 255);
            // Integer division truncates, and the sum is at most 765, so gray never exceeds 255.
            // Example: 0xFF306090 gives (48 + 96 + 144) / 3 = 96.
            byte gray = (byte)((red + green + blue) / 3);
            // Alpha lands in bits 8–15 above gray in bits 0–7, so 0xFF306090 returns 0xFF60 and
            // results range from 0 to 65535.
            return (alpha << 8) | gray;
        }

        internal override void NavigateBitmap(ProcessSerializer scanline)
        {
            int y = scanline.ToggleCommand;
            int count = scanline.OrderFile();
            for (int i = 1; i <= count; ++i)
            {
                ResourceToken run = scanline.firstPropStore[i];
                // This is a pixel index, not a byte offset: Width = 50, y - Y1 = 1 and lineMap -
                // X1 = 3 give 53.
                this.propStoreSet.CloneOptions(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (run.lineMap - this.surface.Bounds.X1), run.nextSession, scanline.wrapperCollection, scanline.parentAddress, run.nextAddress);
            }
        }

        internal override void DisconnectQueue(int x, int y, int count, int[] colors, int colorOffset, byte[] coverage, int coverageOffset)
        {
            for (int i = 0; i < count; ++i)
            {
                byte alpha = (byte)((colors[colorOffset + i] >> 24) & 255);
                byte red = (byte)((colors[colorOffset + i] >> 16) & 255);
                byte green = (byte)((colors[colorOffset + i] >> 8) & 255);
                byte blue = (byte)((colors[colorOffset + i] >> 0) & 255);
                // Gray goes to the even byte and alpha to the odd byte of each pair.
                this.buffer[2 * i] = (byte)((red + green + blue) / 3);
                this.buffer[2 * i + 1] = alpha;
            }

            // The target is given as a pixel index, while the staging buffer is read in bytes
            // from its start.
            this.propStoreSet.CloneOptions(this.surface.Bitmap, (y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1), count, this.buffer, 0, coverage, coverageOffset);
        }

        internal override void DisconnectDevice(PdfRenderingSurface source, int sourceX, int sourceY, int width, int height, int destX, int destY, IMaskRenderingSurface mask, int maskStart)
        {
            byte[] sourceBytes = (source as PdfByteRenderingSurface).Bitmap;
            int maskOffset = sourceX;
            int maskStride = source.Width;
            byte[] maskBytes;
            if (mask == null)
            {
                maskStart = 0;
                maskOffset = 0;
                // Stride 0 keeps every row on the same 0xFF row at index 0.
                maskStride = 0;
                maskBytes = new byte[source.Width];
                for (int i = 0; i < source.Width; ++i)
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
                // The source offset is doubled for two bytes per pixel, while the target stays a
                // pixel index.
                this.propStoreSet.CloneOptions(this.surface.Bitmap, (row + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1), width, sourceBytes, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskBytes, row * maskStride + maskOffset);
            }
        }
    }
}
