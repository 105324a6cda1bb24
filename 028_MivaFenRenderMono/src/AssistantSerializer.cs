/*
 * Renders RGB image pixels into ARGB ints with bilinear interpolation. For each output pixel it
 * takes the source position from the transform and moves it back half a pixel. It splits that
 * position into a whole pixel and an 8-bit fraction, then blends the four neighbouring source
 * pixels with edge clamping. The result is written with the shared alpha.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
    internal class AssistantSerializer : ServerLayout
    {
        internal AssistantSerializer(PdfVisualImage image, ToolboxSet transform, byte alpha) :
            base(image, transform, alpha)
        {
            // Three bytes per source pixel, used as the stride in every sourceOffset.
            colorDisposed = 3;
        }

        internal override void FindDialog(int[] pixels, int offset, int x, int y, int count)
        {
            // reasonPosition and activeTimer are both 0.5, so the transform starts at the centre
            // of the first destination pixel of the count-pixel run.
            lastPropStore.CopyNetwork(x + reasonPosition, y + activeTimer, count);
            byte[] strips = (this.dataHandle.ImageStream as PdfImageStream).Strips[0];
            int width = this.dataHandle.Width;
            int height = this.dataHandle.Height;
            int[] color = new int[3];
            do
            {
                int sourceOffset = 0;
                int fractionX = 0;
                int fractionY = 0;
                // UnregisterView fills fractionX and fractionY with the source position in
                // 1/256-pixel units. Subtracting rootHandler (128) moves that position back by
                // half a pixel.
                this.lastPropStore.UnregisterView(ref fractionX, ref fractionY);
                fractionX = fractionX - this.rootHandler;
                fractionY = fractionY - this.reasonHeader;
                int left = fractionX >> 8;
                int top = fractionY >> 8;
                // 32768 is half the total weight of 65536, so the final >>16 rounds each channel
                // to nearest instead of truncating.
                color[0] = 32768;
                color[1] = 32768;
                color[2] = 32768;
                fractionX = fractionX & 255;
                fractionY = fractionY & 255;
                // Each of the four taps clamps its column and row into the image, so positions
                // past an edge reuse the edge pixels.
                int column = left;
                if (column < 0)
                {
                    column = 0;
                }
                if (column >= width)
                {
                    column = width - 1;
                }
                int row = top;
                if (row < 0)
                {
                    row = 0;
                }
                if (row >= height)
                {
                    row = height - 1;
                }
                // Source rows are stored bottom-up, so row 0 maps to the last stored row. Each
                // pixel spans colorDisposed bytes.
                sourceOffset = ((this.dataHandle.Height - row - 1) * width + column) * this.colorDisposed;
                // The four weights always sum to 65536. With fractionX 64 and fractionY 0 they are
                // 49152, 16384, 0 and 0, so the left pixel gives three quarters of the colour.
                int weight = (256 - fractionX) * (256 - fractionY);
                color[0] = color[0] + weight * strips[sourceOffset++];
                color[1] = color[1] + weight * strips[sourceOffset++];
                color[2] = color[2] + weight * strips[sourceOffset];
                column = left + 1;
                if (column < 0)
                {
                    column = 0;
                }
                if (column >= width)
                {
                    column = width - 1;
                }
                sourceOffset = ((this.dataHandle.Height - row - 1) * width + column) * this.colorDisposed;
                weight = fractionX * (256 - fractionY);
                color[0] = color[0] + weight * strips[sourceOffset++];
                color[1] = color[1] + weight * strips[sourceOffset++];
                color[2] = color[2] + weight * strips[sourceOffset];
                column = left;
                if (column < 0)
                {
                    column = 0;
                }
                if (column >= width)
                {
                    column = width - 1;
                }
                row = top + 1;
                if (row < 0)
                {
                    row = 0;
                }
                if (row >= height)
                {
                    row = height - 1;
                }
                sourceOffset = ((this.dataHandle.Height - row - 1) * width + column) * this.colorDisposed;
                weight = (256 - fractionX) * fractionY;
                color[0] = color[0] + weight * strips[sourceOffset++];
                color[1] = color[1] + weight * strips[sourceOffset++];
                color[2] = color[2] + weight * strips[sourceOffset];
                column = left + 1;
                if (column < 0)
                {
                    column = 0;
                }
                if (column >= width)
                {
                    column = width - 1;
                }
                sourceOffset = ((this.dataHandle.Height - row - 1) * width + column) * this.colorDisposed;
                weight = fractionX * fractionY;
                color[0] = color[0] + weight * strips[sourceOffset++];
                color[1] = color[1] + weight * strips[sourceOffset++];
                color[2] = color[2] + weight * strips[sourceOffset];
                // After >>16 each channel is at most 255, so the shifts pack alpha, red, green and
                // blue into separate bytes.
                pixels[offset] = (this.manager << 24) + (color[0] >> 16 << 16) + (color[1] >> 16 << 8) + (color[2] >> 16);
                offset = offset + 1;
                // Advances to the next destination pixel. The do-while body runs before count is
                // tested, so it always writes at least one pixel.
                this.lastPropStore = ToolboxSet.ListRegistry(this.lastPropStore);
                count = count - 1;
            }
            while (count > 0);
        }
    }
}
