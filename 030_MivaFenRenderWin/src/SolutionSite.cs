/*
 * Samples a four-bytes-per-pixel image by nearest neighbour. For each output pixel, the timerCache
 * interpolator gives a position in 24.8 fixed point. The position is truncated, clamped to the
 * image and flipped vertically, and CloneComponent turns it into the pixel index that is read.
 */
using MivaFen.Graphics;

namespace MivaFen.Render.Win
{
    internal class SolutionSite : StreamAttribute
    {
        byte[] pixels;

        internal SolutionSite(Content.PdfVisualImage image, MethodOptions interpolator, byte[] data, byte alpha)
            : base(image, interpolator, alpha)
        {
            variableInstance = 1;
            pixels = data;
        }

        /// <summary>
        /// Maps a clamped, flipped position to the pixel number read by FormatProcess; this
        /// implementation returns 0 for every position.
        /// </summary>
        internal virtual int CloneComponent(int x, int y)
        {
            return 0;
        }

        internal override void FormatProcess(int[] buffer, int offset, int startX, int startY, int count)
        {
            timerCache.DetachProcess(startX + cancelLength, startY + nextFont, count);
            int width = linePosition.Width,
                height = linePosition.Height;

            // The do-while writes at least one pixel, so count must be 1 or more.
            do
            {
                int index;
                int imageX = 0, imageY = 0;
                timerCache.ReduceProcess(ref imageX, ref imageY);

                // Dropping the low 8 bits truncates the position, so 0x380 (3.5 pixels) becomes
                // column 3; out-of-range values are then clamped to the edge pixel.
                int x = (int)(imageX >> 8),
                    y = (int)(imageY >> 8);
                if(x < 0)
                {
                    x = 0;
                }

                if(x >= width)
                {
                    x = width - 1;
                }

                if(y < 0)
                {
                    y = 0;
                }

                if(y >= height)
                {
                    y = height - 1;
                }

                // Row Height - y - 1 flips the image, so y = 0 reads the last stored row.
                index = CloneComponent(x, linePosition.Height - y - 1);
                // Source bytes 0, 1, 2 and 3 land in bits 16–23, 8–15, 0–7 and 24–31.
                buffer[offset] = (pixels[4 * index + 3] << 24)
                        + (pixels[4 * index] << 16)
                        + (pixels[4 * index + 1] << 8)
                        + pixels[4 * index + 2];
                offset++;
                timerCache = MethodOptions.CleanActivator(timerCache);
                count--;
            }
            while(count > 0);
        }
    }
}
