/*
 * Fills a span of ARGB pixels by nearest-neighbour sampling of a 24-bit RGB image. Each
 * interpolator position in 1/256 units is floored to a pixel and clamped to the image. The pixel
 * is read from the bottom-up first strip and packed with the constant opacity as alpha.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ConfigContext : ActivityQueue
    {
        internal ConfigContext(PdfVisualImage image, AspectSet interpolator, byte opacity)
            : base(image, interpolator, opacity)
        {
            wrapperInitialized = 3;
        }

        internal override void PublishDirectory(int[] buffer, int offset, int startX, int startY, int count)
        {
            childUserData.ViewServer(startX + reasonEnabled, startY + nextWrapper, count);

            byte[] processPath = ((lineMap.ImageStream) as PdfImageStream).Strips[0];

            int width = lineMap.Width;
            int height = lineMap.Height;

            int[] processes = new int[3];

            do
            {
                int outputX = 0;
                int outputY = 0;

                childUserData.CheckBookmark(ref outputX, ref outputY);

                // No half-pixel subtraction here: because 0.5 was added to the span start,
                // flooring picks the pixel that contains the sample point. Example: 3.75 pixels is
                // 960, and 960 >> 8 = 3.
                int x = (outputX >> 8);
                int y = (outputY >> 8);

                if (x < 0)
                    x = 0;
                if (x >= width)
                    x = width - 1;
                if (y < 0)
                    y = 0;
                if (y >= height)
                    y = height - 1;
                int index = (((lineMap.Height - y - 1) * width + x) * wrapperInitialized);

                buffer[offset] =
                    ((categoryInitialized << 24) +
                    (processPath[index + 0] << 16) +
					(processPath[index + 1] << 8) +
					(processPath[index + 2] << 0));

                offset++;
                childUserData = AspectSet.OpenImage(childUserData);

            } while (--count > 0);
        }
    }
}
