/*
 * Fills a span of ARGB pixels by bilinear sampling of a 32-bit RGBA image, optionally taking the
 * span's alpha from a second generator used as a mask. Each pixel blends its four neighbours with
 * weights summing to 65536, and a neighbour whose alpha byte is 0 adds white and no alpha. Without
 * a mask, alpha is the blended alpha scaled by the opacity. With a mask, the mask span is rendered
 * first into its own array and applied to the written pixels after the main loop.
 */
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Android
{
    internal class GroupDesigner : ActivityQueue
    {
        private ActivityQueue maskQueue = null;
        internal GroupDesigner(PdfVisualImage image, AspectSet interpolator, byte opacity, ActivityQueue maskQueue)
            : base(image, interpolator, opacity)
        {
            wrapperInitialized = 4;
            this.maskQueue = maskQueue;
        }

        internal override void PublishDirectory(int[] buffer, int offset, int startX, int startY, int count)
        {
            childUserData.ViewServer(startX + reasonEnabled, startY + nextWrapper, count);

            byte[] processPath = (lineMap.ImageStream as Core.PdfImageStream).Strips[0];

            int width = lineMap.Width;
            int height = lineMap.Height;

            int[] processes = new int[4];
            // Sized from count before the loop counts it down, so suggestions.Length still gives
            // the original span length afterwards.
            int[] suggestions = new int[count];
            int index;
            // offset advances during the loop, so the span's first slot is saved here for the mask
            // pass.
            int startIndex = offset;

            if (maskQueue != null)
                maskQueue.PublishDirectory(suggestions, 0, startX, startY, count);

            do
            {
                int outputX = 0;
                int outputY = 0;

                childUserData.CheckBookmark(ref outputX, ref outputY);

                // 128 is half a pixel in 1/256 units. After subtracting it, the integer part is
                // the top-left neighbour and the low byte is the blend fraction.
                outputX -= uriHeader;
                outputY -= propStorePosition;

                int intx = outputX >> 8;
                int inty = outputY >> 8;

                // All four sums start at 32768, half the total weight, so the final >> 16 rounds
                // to nearest.
                processes[0] = processes[1] = processes[2] = processes[3] = 32768;

                outputX &= 0xFF;
                outputY &= 0xFF;

                int factor;
                int x = intx;

                if (x < 0)
                    x = 0;
                if (x >= width)
                    x = width - 1;
                int y = inty;

                if (y < 0)
                    y = 0;
                if (y >= height)
                    y = height - 1;
                // Four bytes per pixel, with rows stored bottom-up at strip row Height - y - 1;
                // coordinates have already been clamped to the edge pixels.
                index = (((lineMap.Height - y - 1) * width + x) * wrapperInitialized);

                factor = (addressEnabled - outputX) * (addressEnabled - outputY);

                // A fully transparent texel adds 255 to each colour channel and nothing to alpha,
                // so colour near transparent areas is pulled towards white while alpha falls off.
                if (processPath[index + 3] == 0)
                {
                    processes[0] += (factor * 255);
                    processes[1] += (factor * 255);
                    processes[2] += (factor * 255);
                }
                else
                {
                    processes[0] += (factor * processPath[index++]);
                    processes[1] += (factor * processPath[index++]);
                    processes[2] += (factor * processPath[index++]);
                    processes[3] += (factor * processPath[index]);
                }

                x = intx + 1;

                if (x < 0)
                    x = 0;
                if (x >= width)
                    x = width - 1;

                index = (((lineMap.Height - y - 1) * width + x) * wrapperInitialized);

                factor = (outputX) * (addressEnabled - outputY);

                if (processPath[index + 3] == 0)
                {
                    processes[0] += (factor * 255);
                    processes[1] += (factor * 255);
                    processes[2] += (factor * 255);
                }
                else
                {
                    processes[0] += (factor * processPath[index++]);
                    processes[1] += (factor * processPath[index++]);
                    processes[2] += (factor * processPath[index++]);
                    processes[3] += (factor * processPath[index]);
                }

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
                if (processPath[index + 3] == 0)
                {
                    processes[0] += (factor * 255);
                    processes[1] += (factor * 255);
                    processes[2] += (factor * 255);
                }
                else
                {
                    processes[0] += (factor * processPath[index++]);
                    processes[1] += (factor * processPath[index++]);
                    processes[2] += (factor * processPath[index++]);
                    processes[3] += (factor * processPath[index]);
                }

                x = intx + 1;

                if (x < 0)
                    x = 0;
                if (x >= width)
                    x = width - 1;

                index = (((lineMap.Height - y - 1) * width + x) * wrapperInitialized);

                factor = (outputX) * (outputY);
                if (processPath[index + 3] == 0)
                {
                    processes[0] += (factor * 255);
                    processes[1] += (factor * 255);
                    processes[2] += (factor * 255);
                }
                else
                {
                    processes[0] += (factor * processPath[index++]);
                    processes[1] += (factor * processPath[index++]);
                    processes[2] += (factor * processPath[index++]);
                    processes[3] += (factor * processPath[index]);
                }

                // apply opacity and encode color's alpha
                buffer[offset] =
                    (((((processes[3] >> 16) * categoryInitialized) / 255) << 24) +
					((processes[0] >> 16) << 16) +
					((processes[1] >> 16) << 8) +
					((processes[2] >> 16) << 0));

                // The pixel just written has alpha (blended alpha >> 16) * opacity / 255; for
                // example, alpha 255 at opacity 128 gives 128.
                offset++;

                childUserData = AspectSet.OpenImage(childUserData);

            } while (--count > 0);

            if (maskQueue != null)
            {
                // Keeps each pixel's RGB and replaces its alpha with (mask low byte * opacity +
                // 255) >> 8, discarding the alpha computed above. Mask 255 at opacity 255 gives
                // 65280 >> 8 = 255, and mask 0 gives 0.
                for (int i = 0; i < suggestions.Length; i++)
                {
                    buffer[startIndex + i] = (buffer[startIndex + i] & 0xFFFFFF) + ((int)((suggestions[i] & 0xFF) * categoryInitialized + 255) >> 8 << 24);
                }
            }
        }
    }
}
