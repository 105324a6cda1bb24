/*
 * Fills a span of ARGB pixels by bilinear sampling of a 24-bit RGB image. For each output pixel it
 * reads a source position in 1/256 units from the interpolator and blends the four neighbouring
 * pixels with weights summing to 65536. It packs the result with the constant opacity as alpha,
 * then advances the interpolator through AspectSet.OpenImage. Source rows are stored bottom-up,
 * and edge pixels repeat past the image borders.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ComponentStack : ActivityQueue
    {
        internal ComponentStack(PdfVisualImage image, AspectSet interpolator, byte opacity)
            : base(image, interpolator, opacity)
        {
            wrapperInitialized = 3;
        }

        internal override void PublishDirectory(int[] buffer, int offset, int startX, int startY, int count)
        {
            childUserData.ViewServer(startX + reasonEnabled, startY + nextWrapper, count);

            // All pixel data is read from the first strip of the image stream, three bytes per
            // pixel.
            byte[] processPath = ((lineMap.ImageStream) as Core.PdfImageStream).Strips[0];

            int width = lineMap.Width;
            int height = lineMap.Height;

            int[] processes = new int[3];

            do
            {
                int index;

                int outputX = 0;
                int outputY = 0;

                childUserData.CheckBookmark(ref outputX, ref outputY);

                // Removing 128, half a pixel in 1/256 units, makes the integer part name the
                // top-left of the four neighbours and the low byte the blend fraction.
                outputX -= uriHeader;
                outputY -= propStorePosition;

                int intx = outputX >> 8;
                int inty = outputY >> 8;

                // Each sum starts at 32768, half the total weight of 65536, so the final >> 16
                // rounds to nearest instead of truncating.
                processes[0] = processes[1] = processes[2] = 32768;

                outputX &= 0xFF;
                outputY &= 0xFF;

                int factor;

                int x = intx;

                // Neighbours outside the image are clamped to the nearest edge pixel, so the
                // border colour repeats and reads stay inside the strip.
                if (x < 0)
                    x = 0;
                if (x >= width)
                    x = width - 1;
                int y = inty;

                if (y < 0)
                    y = 0;
                if (y >= height)
                    y = height - 1;
                // Rows are flipped: image row y is stored at strip row Height - y - 1.
                index = (((lineMap.Height - y - 1) * width + x) * wrapperInitialized);

                // Example: fractions fx = 64 and fy = 0 give this pixel a weight of 192*256 and
                // the right neighbour 64*256. Values 100 and 200 sum to 8192000, and after adding
                // 32768, >> 16 yields 125.
                factor = (addressEnabled - outputX) * (addressEnabled - outputY);

                processes[0] += (factor * processPath[index++]);
                processes[1] += (factor * processPath[index++]);
                processes[2] += (factor * processPath[index]);

                x = intx + 1;

                if (x < 0)
                    x = 0;
                if (x >= width)
                    x = width - 1;

                index = (((lineMap.Height - y - 1) * width + x) * wrapperInitialized);

                factor = (outputX) * (addressEnabled - outputY);

                processes[0] += (factor * processPath[index++]);
                processes[1] += (factor * processPath[index++]);
                processes[2] += (factor * processPath[index]);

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
                index = (((lineMap.Height - y - 1) * width + x) * wrapperInitialized);

                factor = (addressEnabled - outputX) * (outputY);
                processes[0] += (factor * processPath[index++]);
                processes[1] += (factor * processPath[index++]);
                processes[2] += (factor * processPath[index]);

                x = intx + 1;

                if (x < 0)
                    x = 0;
                if (x >= width)
                    x = width - 1;

                index = (((lineMap.Height - y - 1) * width + x) * wrapperInitialized);

                factor = (outputX) * (outputY);
                processes[0] += (factor * processPath[index++]);
                processes[1] += (factor * processPath[index++]);
                processes[2] += (factor * processPath[index]);

                // apply opacity and encode color's alpha
                buffer[offset] =
                    ((categoryInitialized << 24) +
					((processes[0] >> 16) << 16) +
					((processes[1] >> 16) << 8) +
					((processes[2] >> 16) << 0));

                offset++;

                childUserData = AspectSet.OpenImage(childUserData);

            } while (--count > 0);
        }
    }
}
