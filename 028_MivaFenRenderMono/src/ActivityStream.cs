/*
 * Resamples a three-byte-per-pixel image into packed ARGB output pixels by convolving a window of
 * source pixels with a signed weight table. SplitStub handles one horizontal run of count
 * destination pixels. The transform is set up once for the run and asked for each pixel's source
 * position. That position is a fixed-point value with 8 fractional bits. The fraction picks the
 * starting weights, and the integer part picks the window's top-left pixel. The transform is then
 * replaced by FormHelper.DisableAssembly before the next pixel.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
    internal class ActivityStream : WindowDesigner
    {
        /// <summary>
        /// Samples from the first strip of the image stream, lastColor (3) bytes per pixel, with
        /// rows stored bottom-up.
        /// </summary>
        protected byte[] lastOutput;
        /// <summary>
        /// Image width and height serve as the row stride and as clamp limits, so window taps past
        /// an edge reuse the border pixel.
        /// </summary>
        protected int valuesHandle;
        protected int optionsAvailable;
        /// <summary>
        /// Shift that scales the product of two weights back down; the 8192 added first is half of
        /// 1 &lt;&lt; 14, so the result rounds to nearest.
        /// </summary>
        protected int nextSession = 14;
        internal ActivityStream(PdfVisualImage image, FormHelper transform, StreamCollection filter, byte alpha)
            : base(image, transform, filter, alpha)
        {
            lastColor = 3;
            valuesHandle = image.Width;
            optionsAvailable = image.Height;
            lastOutput = (image.ImageStream as PdfImageStream).Strips[0];
        }

        internal override void SplitStub(int[] pixels, int index, int x, int y, int count)
        {
            filterCollection.NavigateFunction(x + idLength, y + lastValues, count);

            int[] color = new int[3];
            int colorOffset = 0;

            // The tap loops stop once a weight index reaches sumFactorW16, HideSolution expressed
            // in 1/256 units; each index starts below its step size and grows by that step per
            // tap.
            uint sumFactorW = messagePosition.HideSolution;
            int sumFactorW16 = (int)sumFactorW << 8;

            // dX and dY move the mapped point left and up by half of HideSolution times node and
            // captionMap, in the same 1/256 units as x and y, before the window's top-left pixel
            // is chosen.
            int dX = ((int)sumFactorW * node) >> 1;
            int dY = ((int)sumFactorW * captionMap) >> 1;

            short[] weights = messagePosition.LoadPlugin;

            do
            {
                filterCollection.NavigateDrive(ref x, ref y);
                x += childLock - dX;
                y += containerPosition - dY;

                color[0] = color[1] = color[2] = 8192;

                // With 8 fractional bits, y >> 8 is the source row and 255 minus the fraction
                // selects the first weight; for example, y = 0x0340 gives row 3 and fraction 64,
                // so yBelongy = (191 * nodeCollection) >> 8.
                int ctY = y >> 8;
                int yBelongy = ((255 - (y & 255)) * nodeCollection) >> 8;
                int sum = 0;

                int cX = x >> 8;
                int xBelongx = ((255 - (x & 255)) * keywordsMap) >> 8;

                int ii = xBelongx;
                int mx = cX;
                int my = ctY;
                int xx = mx;
                int yy = my;

                for (; ; )
                {
                    yy = my;
                    // Out-of-range rows clamp to the first or last row; my keeps counting, so the
                    // window shape is unchanged.
                    if (yy < 0)
                    {
                        yy = 0;
                    }
                    else if (yy >= optionsAvailable)
                    {
                        yy = optionsAvailable - 1;
                    }

                    int w = weights[yBelongy];

                    xBelongx = ii;
                    for (; ; )
                    {
                        xx = mx;
                        if (xx < 0)
                        {
                            xx = 0;
                        }
                        else if (xx >= valuesHandle)
                        {
                            xx = valuesHandle - 1;
                        }

                        // Rows are flipped; with width 10, height 5, yy 0 and xx 2 the offset is
                        // ((5 - 0 - 1) * 10 + 2) * 3 = 126.
                        colorOffset = ((optionsAvailable - yy - 1) * valuesHandle + xx) * lastColor;

                        int k = (w * weights[xBelongx] + 8192) >> nextSession;

                        color[0] += lastOutput[colorOffset] * k;
                        color[1] += lastOutput[colorOffset + 1] * k;
                        color[2] += lastOutput[colorOffset + 2] * k;

                        sum += k;
                        xBelongx += keywordsMap;

                        // A row of taps ends once the x weight index passes the kernel end; the
                        // outer loop ends the same way on the y index.
                        if (xBelongx >= sumFactorW16)
                        {
                            break;
                        }

                        mx++;
                    }

                    yBelongy += nodeCollection;
                    if (yBelongy >= sumFactorW16)
                    {
                        break;
                    }

                    mx = cX;
                    my++;
                }

                // Dividing by the summed weights normalizes the kernel, so the output keeps the
                // source's brightness whatever the tap count.
                color[0] /= sum;
                color[1] /= sum;
                color[2] /= sum;

                // Weights are signed shorts, so a normalized channel can fall outside 0..255 and
                // is clamped to a byte.
                if (color[0] < 0)
                {
                    color[0] = 0;
                }

                if (color[1] < 0)
                {
                    color[1] = 0;
                }

                if (color[2] < 0)
                {
                    color[2] = 0;
                }

                if (color[0] > 255)
                {
                    color[0] = 255;
                }

                if (color[1] > 255)
                {
                    color[1] = 255;
                }

                if (color[2] > 255)
                {
                    color[2] = 255;
                }

                // Alpha comes from containerSet alone: 255 gives (65025 + 255) >> 8 = 255, and 0
                // gives 255 >> 8 = 0.
                pixels[index] = (((255 * containerSet + 255) >> 8) << 24) + (color[0] << 16) + (color[1] << 8) + color[2];

                index++;
                filterCollection = FormHelper.DisableAssembly(filterCollection);
                // The do-while writes at least one pixel, so callers pass count of 1 or more.
                count--;
            } while (count > 0);
        }
    }
}
