/*
 * Composites colors, runs and regions into a flat byte surface at two bytes per pixel through
 * propStoreSet.CloneDialog. Colors are staged as a gray byte, the truncated average of their three
 * low bytes, followed by alpha. TestQueue does this for one color, and DisconnectQueue does it per
 * span in a reusable buffer. Every position, target and source alike, is a byte offset equal to
 * the folded pixel index times 2.
 */
using MivaFen.Rendering.RenderingSurfaces;
namespace MivaFen.Render.Xamarin.Mac
{
    internal class PartitionTable : IconDesigner
    {
        private PdfByteRenderingSurface surface;
        private byte[] buffer;
        private const int MaxPixels = 16384;

        internal PartitionTable(PdfByteRenderingSurface surface)
        {
            this.surface = surface;
            // 32768 bytes give room for spans of up to 16384 two-byte pixels.
            this.buffer = new byte[MaxPixels * 2];
        }

        internal override int TestQueue(int color)
        {
            byte alpha = (byte)((color >> 24) & 255);
            byte red = (byte)((color >> 16) & 255);
            byte green = (byte)((color >> 8) & 255);
            byte blue = (byte)((color >> 0) & 255);
            // Example: 0x80020100 gives (2 + 1 + 0) / 3 = 1, and 0x80010100 gives 2 / 3 = 0
            // because the division truncates.
            byte gray = (byte)((red + green + blue) / 3);
            // For 0x80010100 the result is 0x8000, with alpha in bits 8–15 and gray 0 below it.
            return (alpha << 8) | gray;
        }

        internal override void NavigateBitmap(ProcessSerializer scanline)
        {
            int y = scanline.ToggleCommand;
            int count = scanline.OrderFile();
            for (int i = 1; i <= count; ++i)
            {
                ResourceToken run = scanline.firstPropStore[i];
                // Example: Width = 50, y - Y1 = 1 and lineMap - X1 = 3 give (50 + 3) * 2 = 106.
                this.propStoreSet.CloneDialog(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (run.lineMap - this.surface.Bounds.X1)) * 2, run.nextSession, scanline.wrapperCollection, scanline.parentAddress, run.nextAddress);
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
                // Byte 2i takes gray and byte 2i + 1 takes alpha.
                this.buffer[2 * i] = (byte)((red + green + blue) / 3);
                this.buffer[2 * i + 1] = alpha;
            }

            // The target offset is scaled by 2 bytes per pixel; the staging buffer is read from
            // its start.
            this.propStoreSet.CloneDialog(this.surface.Bitmap, ((y - this.surface.Bounds.Y1) * this.surface.Width + (x - this.surface.Bounds.X1)) * 2, count, this.buffer, 0, coverage, coverageOffset);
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
                // With no mask, stride 0 and offset 0 point every row at one source-wide row of
                // 0xFF bytes.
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
                // Mask offsets count single bytes, one per pixel, unlike the doubled source and
                // target offsets.
                this.propStoreSet.CloneDialog(this.surface.Bitmap, ((row + destY - this.surface.Bounds.Y1) * this.surface.Width + (destX - this.surface.Bounds.X1)) * 2, width, sourceBytes, ((row + sourceY - source.Bounds.Y1) * source.Width + sourceX) * 2, maskBytes, row * maskStride + maskOffset);
            }
        }
    }
}
