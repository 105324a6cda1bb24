/*
 * Fills a span of ARGB pixels by bilinear sampling of a palette-indexed image. CopyFunction
 * returns 0 here; subclasses override it to map a pixel to a palette index. Each index selects
 * four palette bytes, which are blended over the four neighbours with weights summing to 65536.
 * Alpha combines the blended palette alpha with the opacity, and the interpolator is advanced
 * after each pixel.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ViewList : ActivityQueue
    {
        /// <summary>
        /// Four bytes per entry, read as palette[4 * index + 0..3]; byte 0 lands in output bits 16
        /// to 23 and byte 3 in the alpha byte.
        /// </summary>
        private byte[] palette;

        internal ViewList(PdfVisualImage image, AspectSet interpolator, byte[] palette, byte opacity)
            : base(image, interpolator, opacity)
        {
            wrapperInitialized = 1;
            this.palette = palette;
        }


        internal virtual int CopyFunction(int x, int y)
        {
            return 0;
        }

        internal override void PublishDirectory(int[] buffer, int offset, int startX, int startY, int count)
        {
            childUserData.ViewServer(startX + reasonEnabled, startY + nextWrapper, count);

            int width = lineMap.Width;
            int height = lineMap.Height;

            int[] address = new int[4];

            do
            {
                int rcolor;

                int outputX = 0;
                int outputY = 0;

                childUserData.CheckBookmark(ref outputX, ref outputY);

                // Subtracting 128, half a pixel in 1/256 units, makes the integer part the
                // top-left neighbour and the low byte the blend fraction.
                outputX -= uriHeader;
                outputY -= propStorePosition;

                int intx = outputX >> 8;
                int inty = outputY >> 8;

                // Sums start at 32768, half the total weight, so the final >> 16 rounds to
                // nearest.
                address[0] = address[1] = address[2] = address[3] = 32768;

                outputX &= 0xFF;
                outputY &= 0xFF;

                int i;
                int x = intx;

                // Coordinates are clamped to the edge before lookup, so CopyFunction only receives
                // x in 0..width-1 and y in 0..height-1.
                if (x < 0)
                    x = 0;
                if (x >= width)
                    x = width - 1;
                int y = inty;

                if (y < 0)
                    y = 0;
                if (y >= height)
                    y = height - 1;
                // The row is flipped before lookup, so image row y reads stored row Height - y - 1
                // and subclasses index their data bottom-up.
                rcolor = CopyFunction(x, lineMap.Height - y - 1);
                // Example: fractions fx = 128 and fy = 128 give each of the four neighbours weight
                // 128 * 128 = 16384, a quarter of 65536.
                i = (addressEnabled - outputX) * (addressEnabled - outputY);
                address[0] += (int)(i * palette[(4 * rcolor) + 0]);
                address[1] += (int)(i * palette[(4 * rcolor) + 1]);
                address[2] += (int)(i * palette[(4 * rcolor) + 2]);
                address[3] += (int)(i * palette[(4 * rcolor) + 3]);
                x = intx + 1;

                if (x < 0)
                    x = 0;
                if (x >= width)
                    x = width - 1;
                rcolor = CopyFunction(x, lineMap.Height - y - 1);
                i = (outputX) * (addressEnabled - outputY);
                address[0] += (int)(i * palette[(4 * rcolor) + 0]);
                address[1] += (int)(i * palette[(4 * rcolor) + 1]);
                address[2] += (int)(i * palette[(4 * rcolor) + 2]);
                address[3] += (int)(i * palette[(4 * rcolor) + 3]);
                x = intx;

                if (x < 0)
                    x = 0;
                if (x >= width)
                    x = width - 1;
                y = inty + 1;

                if (y < 0)
                    y = 0;
                if (y >= height)
                    y = height - 1;
                if (y >= height)
                    y = height - 1;
                rcolor = CopyFunction(x, lineMap.Height - y - 1);
                i = (addressEnabled - outputX) * (outputY);
                address[0] += (int)(i * palette[(4 * rcolor) + 0]);
                address[1] += (int)(i * palette[(4 * rcolor) + 1]);
                address[2] += (int)(i * palette[(4 * rcolor) + 2]);
                address[3] += (int)(i * palette[(4 * rcolor) + 3]);
                x = intx + 1;

                if (x < 0)
                    x = 0;
                if (x >= width)
                    x = width - 1;
                rcolor = CopyFunction(x, lineMap.Height - y - 1);
                i = (outputX) * (outputY);
                address[0] += (int)(i * palette[(4 * rcolor) + 0]);
                address[1] += (int)(i * palette[(4 * rcolor) + 1]);
                address[2] += (int)(i * palette[(4 * rcolor) + 2]);
                address[3] += (int)(i * palette[(4 * rcolor) + 3]);

                // apply opacity and encode color's alpha
                buffer[offset] =
                    ((((255 + ((address[3] >> 16) * categoryInitialized) >> 8) << 24) +
					((address[0] >> 16) << 16) +
					((address[1] >> 16) << 8) +
					((address[2] >> 16) << 0)));

                // The alpha written above is (255 + (alpha >> 16) * opacity) >> 8: palette alpha
                // 255 gives 65280 >> 8 = 255 at opacity 255, and 0 at opacity 0.
                offset++;

                childUserData = AspectSet.OpenImage(childUserData);

            } while (--count > 0);
        }
    }
}
