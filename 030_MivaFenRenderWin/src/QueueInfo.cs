/*
 * Fills a run of packed 32-bit pixels by bilinear sampling of a source image with three bytes per
 * pixel and rows stored bottom-up. EditPane passes the start of the run to handlerLength. For each
 * pixel it then gets fixed-point source coordinates from handlerLength, blends the four
 * neighbouring samples with clamping at the edges, and writes the packed result into buffer from
 * index result on. Before the next pixel it replaces handlerLength with the result of
 * BitmapOptions.BatchBuild.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Win
{
    class QueueInfo : DatabaseScope
    {
        internal QueueInfo(PdfVisualImage visual_image, BitmapOptions result, byte id)
            : base(visual_image, result, id)
        {
            // Byte stride of one source pixel; each sample read takes three consecutive bytes.
            rootHandler = 3;
        }

        /// <summary>
        /// The do-while writes one entry before it tests position, so a position of 0 or less still
        /// writes one pixel.
        /// </summary>
        internal override void EditPane(int[] buffer, int result, int size, int x, int position)
        {
            handlerLength.QuoteVector(currentQuery + size, x + logSet, position);
            // Only the first strip is read, so it must hold the whole image.
            byte[] data = (previousPropStore.ImageStream as PdfImageStream).Strips[0];
            int width = previousPropStore.Width;
            int height = previousPropStore.Height;
            int[] tmp = new int[3];
            do
            {
                int y;
                int intX = 0;
                int intY = 0;
                handlerLength.AllocateDirectory(ref intX, ref intY);
                intX -= uriID;
                intY -= parentQuery;
                // Coordinates carry 8 fractional bits: an intX of 0x1A3 gives ix 1 and, after the
                // mask below, a fraction of 163.
                int ix = intX >> 8;
                int iy = intY >> 8;
                // Starting each sum at 0x8000 makes the final shift by 16 round to nearest instead
                // of truncating.
                tmp[0] = tmp[1] = tmp[2] = 0x00008000;
                intX &= 0xff;
                intY &= 0xff;
                int x1, y1;
                int weight;

                // Neighbours outside the image are clamped to the nearest edge pixel, so edge
                // pixels repeat instead of reads landing outside data.
                x1 = ix;
                if (x1 < 0)
                    x1 = 0;
                if (x1 >= width)
                    x1 = width - 1;
                y1 = iy;
                if (y1 < 0)
                    y1 = 0;
                if (y1 >= height)
                    y1 = height - 1;
                // Rows are flipped: with Height 10 and width 4, pixel (2,0) starts at byte
                // ((10-0-1)*4+2)*3 = 114.
                y = ((previousPropStore.Height - y1 - 1) * width + x1) * rootHandler;
                // Each corner's weight is the product of its distances to the opposite corner
                // along both axes.
                weight = (filterHandle - intX) * (filterHandle - intY);                
                tmp[0] += weight * data[y++];
                tmp[1] += weight * data[y++];
                tmp[2] += weight * data[y];

                x1 = ix + 1;
                if (x1 < 0)
                    x1 = 0;
                if (x1 >= width)
                    x1 = width - 1;
                y1 = iy;
                if (y1 < 0)
                    y1 = 0;
                if (y1 >= height)
                    y1 = height - 1;
                y = ((previousPropStore.Height - y1 - 1) * width + x1) * rootHandler;
                weight = intX * (filterHandle - intY);
                tmp[0] += weight * data[y++];
                tmp[1] += weight * data[y++];
                tmp[2] += weight * data[y];
                
                x1 = ix;
                if (x1 < 0)
                    x1 = 0;
                if (x1 >= width)
                    x1 = width - 1;
                y1 = iy + 1;
                if (y1 < 0)
                    y1 = 0;
                if (y1 >= height)
                    y1 = height - 1;
                y = ((previousPropStore.Height - y1 - 1) * width + x1) * rootHandler;
                weight = (filterHandle - intX) * intY;
                tmp[0] += weight * data[y++];
                tmp[1] += weight * data[y++];
                tmp[2] += weight * data[y];
                
                x1 = ix + 1;
                if (x1 < 0)
                    x1 = 0;
                if (x1 >= width)
                    x1 = width - 1;
                y1 = iy + 1;
                if (y1 < 0)
                    y1 = 0;
                if (y1 >= height)
                    y1 = height - 1;
                y = ((previousPropStore.Height - y1 - 1) * width + x1) * rootHandler;
                weight = intX * intY;
                tmp[0] += weight * data[y++];
                tmp[1] += weight * data[y++];
                tmp[2] += weight * data[y];
                
                // currentVariable fills the top byte; the first, second and third channel bytes
                // land at bits 16, 8 and 0.
                buffer[result] = (currentVariable << 24) + ((tmp[0] >> 16) << 16) + ((tmp[1] >> 16) << 8) + (tmp[2] >> 16);
                result++;

                handlerLength = BitmapOptions.BatchBuild(handlerLength);
                position--;
            }
            while (position > 0);
        }
    }
}
