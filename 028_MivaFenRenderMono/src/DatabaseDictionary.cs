/*
 * Writes into a byte surface that keeps four bytes per pixel in one flat array, always through
 * parentCancel.SplitServer with a per-pixel mask. ConnectConnection writes a PathDesigner's spans
 * for its current row. HideStream repacks int pixels into a reused buffer before writing them.
 * PublishOptions copies a rectangle from another flat byte surface one row at a time.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class @DatabaseDictionary : TemplateLayout
    {
        private PdfByteRenderingSurface @surface;

        private byte[] @pixelBuffer;

        private const int @BufferPixels = 32768;

        internal @DatabaseDictionary(PdfByteRenderingSurface @surface)
        {
            this.@surface = @surface;
            // 131072 bytes is BufferPixels times four, so one HideStream call can take at most
            // 32768 pixels; a larger count would index past the buffer.
            this.@pixelBuffer = new byte[131072];
        }

        internal override void @ConnectConnection(MivaFen.Render.Mono.PathDesigner @designer)
        {
            int @row = @designer.@RebuildEmulator;
            int count = @designer.@CopyPartition();
            for (int i = 1; i <= count; i++)
            {
                TreeNodeEditor @span = @designer.@generatorCount[i];
                // urlCount is the row stride in pixels. For row 10 and x 5, with Y1 and X1 at 0
                // and urlCount 100, the byte offset is (10 * 100 + 5) * 4 = 4020.
                @parentCancel.@SplitServer(this.@surface.@Bitmap, ((@row - this.@surface.@Bounds.@Y1) * this.@surface.@urlCount + (@span.@idHeader - this.@surface.@Bounds.@X1)) * 4, @span.@windowCount, @designer.@handlerPosition, @designer.@userDataCollection, @span.@sessionCache);
            }
        }

        internal override void @HideStream(int @x, int @y, int @count, int[] @pixels, int @offset, byte[] @mask, int @maskOffset)
        {
            for (int i = 0; i < @count; i++)
            {
                // Each int's top byte is stored last: 0x80112233 becomes the bytes 11 22 33 80.
                this.@pixelBuffer[4 * i + 3] = (byte)((@pixels[@offset + i] >> 24) & 0xFF);
                this.@pixelBuffer[4 * i] = (byte)((@pixels[@offset + i] >> 16) & 0xFF);
                this.@pixelBuffer[4 * i + 1] = (byte)((@pixels[@offset + i] >> 8) & 0xFF);
                this.@pixelBuffer[4 * i + 2] = (byte)(@pixels[@offset + i] & 0xFF);
            }
            @parentCancel.@SplitServer(this.@surface.@Bitmap, ((@y - this.@surface.@Bounds.@Y1) * this.@surface.@urlCount + (@x - this.@surface.@Bounds.@X1)) * 4, @count, this.@pixelBuffer, 0, @mask, @maskOffset);
        }

        internal override void @PublishOptions(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface @source, int @sourceX, int @sourceY, int @width, int @height, int @destX, int @destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface @maskSurface, int @maskOffset)
        {
            byte[] @bitmap = (@source as PdfByteRenderingSurface).@Bitmap;
            int @maskStart = @sourceX;
            int maskRowStep = @source.@urlCount;
            byte[] maskBytes;
            // Without a mask surface, one row of 255 bytes as wide as the source is used instead.
            // A row step and start of 0 make every row read it from its first byte.
            if (@maskSurface == null)
            {
                @maskOffset = 0;
                @maskStart = 0;
                maskRowStep = 0;
                maskBytes = new byte[@source.@urlCount];
                for (int i = 0; i < @source.@urlCount; i++)
                {
                    maskBytes[i] = byte.MaxValue;
                }
            }
            else
            {
                // With a mask, row j reads from j * source width + sourceX, so mask rows are
                // counted from the rectangle's top.
                maskBytes = (@maskSurface as PdfGray8RenderingSurface).@Bitmap;
            }
            for (int j = 0; j < @height; j++)
            {
                @parentCancel.@SplitServer(this.@surface.@Bitmap, ((j + @destY - this.@surface.@Bounds.@Y1) * this.@surface.@urlCount + (@destX - this.@surface.@Bounds.@X1)) * 4, @width, @bitmap, ((j + @sourceY - @source.@Bounds.@Y1) * @source.@urlCount + @sourceX) * 4, maskBytes, j * maskRowStep + @maskStart);
            }
        }
    }
}
