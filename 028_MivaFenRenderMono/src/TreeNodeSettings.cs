/*
 * Writes into a strip surface that keeps each row as its own byte array at four bytes per pixel,
 * always through parentCancel.SplitServer with a per-pixel mask. Rows are picked by y minus the
 * surface's Y1, and columns start at (x - X1) * 4. ConnectConnection writes a PathDesigner's
 * spans, HideStream repacks int pixels first, and PublishOptions copies a rectangle from another
 * strip surface row by row.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Mono
{
    internal class @TreeNodeSettings : TemplateLayout
    {
        private PdfStripRenderingSurface<byte> @surface;

        private byte[] @pixelBuffer;

        private const int @BufferPixels = 65536;

        internal @TreeNodeSettings(PdfStripRenderingSurface<byte> @surface)
        {
            this.@surface = @surface;
            // 262144 bytes is BufferPixels times four, so one HideStream call can take at most
            // 65536 pixels.
            this.@pixelBuffer = new byte[262144];
        }

        internal override void @ConnectConnection(MivaFen.Render.Mono.PathDesigner @designer)
        {
            int @row = @designer.@RebuildEmulator;
            int count = @designer.@CopyPartition();
            for (int i = 1; i <= count; i++)
            {
                TreeNodeEditor @span = @designer.@generatorCount[i];
                // Spans are read from index 1 to count inclusive; a span at x 12 with X1 at 2
                // starts at byte (12 - 2) * 4 = 40 of the row.
                @parentCancel.@SplitServer(this.@surface.@Bitmap[@row - this.@surface.@Bounds.@Y1], (@span.@idHeader - this.@surface.@Bounds.@X1) * 4, @span.@windowCount, @designer.@handlerPosition, @designer.@userDataCollection, @span.@sessionCache);
            }
        }

        internal override void @HideStream(int @x, int @y, int @count, int[] @pixels, int @offset, byte[] @mask, int @maskOffset)
        {
            for (int i = 0; i < @count; i++)
            {
                // The int's top byte goes last: 0x80112233 becomes 11 22 33 80.
                this.@pixelBuffer[4 * i + 3] = (byte)((@pixels[@offset + i] >> 24) & 0xFF);
                this.@pixelBuffer[4 * i] = (byte)((@pixels[@offset + i] >> 16) & 0xFF);
                this.@pixelBuffer[4 * i + 1] = (byte)((@pixels[@offset + i] >> 8) & 0xFF);
                this.@pixelBuffer[4 * i + 2] = (byte)(@pixels[@offset + i] & 0xFF);
            }
            // The buffer is filled from index 0, and it is read from index 0.
            @parentCancel.@SplitServer(this.@surface.@Bitmap[@y - this.@surface.@Bounds.@Y1], (@x - this.@surface.@Bounds.@X1) * 4, @count, this.@pixelBuffer, 0, @mask, @maskOffset);
        }

        internal override void @PublishOptions(MivaFen.Rendering.RenderingSurfaces.PdfRenderingSurface @source, int @sourceX, int @sourceY, int @width, int @height, int @destX, int @destY, MivaFen.Rendering.RenderingSurfaces.IMaskRenderingSurface @maskSurface, int @maskOffset)
        {
            byte[][] @bitmap = (@source as PdfStripRenderingSurface<byte>).@Bitmap;
            int @maskStart = @sourceX;
            int maskRowStep = 0;
            byte[][] @maskRows;
            // Without a mask surface, one row of 255 bytes as wide as the source is built. A row
            // step of 0 makes every row use maskRows[0] from its first byte.
            if (@maskSurface == null)
            {
                @maskOffset = 0;
                @maskStart = 0;
                @maskRows = new byte[1][]
                {
                    new byte[@source.@urlCount]
                };
                for (int i = 0; i < @source.@urlCount; i++)
                {
                    @maskRows[0][i] = byte.MaxValue;
                }
            }
            else
            {
                // With a mask, row j of the rectangle reads mask row j starting at sourceX,
                // counted from the rectangle's top rather than from the source's bounds.
                maskRowStep = 1;
                @maskRows = (@maskSurface as PdfGray8StripRenderingSurface).@Bitmap;
            }
            for (int j = 0; j < @height; j++)
            {
                @parentCancel.@SplitServer(this.@surface.@Bitmap[j + @destY - this.@surface.@Bounds.@Y1], (@destX - this.@surface.@Bounds.@X1) * 4, @width, @bitmap[j + @sourceY - @source.@Bounds.@Y1], @sourceX * 4, @maskRows[j * maskRowStep], @maskStart);
            }
        }
    }
}
