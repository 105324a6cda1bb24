/*
 * Fills a span of output pixels by bilinear interpolation over an image whose first strip holds
 * three bytes per pixel. For each pixel, urlInstance yields a fixed-point source position with 8
 * fractional bits. The four neighbouring samples are clamped to the image, weighted and summed,
 * and the result is packed with an alpha taken from timerToken. urlInstance is then replaced by
 * the result of MethodStack.BuildAspect before the next pixel.
 */
using MivaFen.Core.Postscript;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
    /// <summary>
    /// This is sampling generator class for interpolated three channel sampling
    /// </summary>
    internal class PaneCollection : ConditionAttribute
    {
        #region Constructors

        internal PaneCollection(PdfVisualImage image, MethodStack stack, byte alpha)
        : base(image, stack, alpha)
        {
            sessionCollection = 3;
        }

        #endregion

        internal override void FindPage(int[] pixels, int offset, int left, int top, int count)
        {
            // The do-while body runs before count is tested, so count must be at least one.
            urlInstance.BuildDomain(left + firstKeywords, top + valuesAvailable, count);

            byte[] file = (lastHandler.ImageStream as PdfImageStream).Strips[0];
            int width = lastHandler.Width;
            int height = lastHandler.Height;
            int[] ag = new int[3];
            do
            {
                int x, l;
                int xtemp = 0;
                int ytemp = 0;

                urlInstance.EditPartition(ref xtemp, ref ytemp);

                xtemp -= previousWrapper;
                ytemp -= optionsAvailable;

                int xus = xtemp >> 8;
                int yus = ytemp >> 8;

                // Each channel starts at 32768, half of 1 << 16, so the final >> 16 rounds to
                // nearest instead of truncating.
                ag[0] = ag[1] = ag[2] = 32768;
                xtemp &= 0xff;
                ytemp &= 0xff;

                int t1, t2;

                int a = xus;
                if (a < 0) a = 0;
                if (a >= width) a = width - 1;
                int b = yus;
                if (b < 0) b = 0;
                if (b >= height) b = height - 1;
                // The row is flipped: with height 10, b = 0 reads stored row 9. The index is then
                // scaled by three bytes per pixel.
                x = ((lastHandler.Height - b - 1) * width + a) * sessionCollection;

                // Each weight pairs a fraction or its complement against lastUri. When both
                // fractions are 0, only this top-left neighbour gets weight, lastUri squared.
                l = (lastUri - xtemp) * (lastUri - ytemp);
                ag[0] += l * file[x++];
                ag[1] += l * file[x++];
                ag[2] += l * file[x];

                t1 = xus + 1;

                a = t1;
                if (a < 0) a = 0;
                if (a >= width) a = width - 1;
                x = ((lastHandler.Height - b - 1) * width + a) * sessionCollection;

                l = xtemp * (lastUri - ytemp);
                ag[0] += l * file[x++];
                ag[1] += l * file[x++];
                ag[2] += l * file[x];

                t1 = xus;
                t2 = yus + 1;

                a = t1;
                if (a < 0) a = 0;
                if (a >= width) a = width - 1;
                b = t2;
                if (b < 0) b = 0;
                if (b >= height) b = height - 1;
                if (b >= height) b = height - 1;
                x = ((lastHandler.Height - b - 1) * width + a) * sessionCollection;

                l = (lastUri - xtemp) * ytemp;
                ag[0] += l * file[x++];
                ag[1] += l * file[x++];
                ag[2] += l * file[x];

                t1 = xus + 1;

                a = t1;
                if (a < 0) a = 0;
                if (a >= width) a = width - 1;
                x = ((lastHandler.Height - b - 1) * width + a) * sessionCollection;

                l = xtemp * ytemp;
                ag[0] += l * file[x++];
                ag[1] += l * file[x++];
                ag[2] += l * file[x];

                // Each channel keeps only the bits above 16 and is placed as red, green or blue
                // below the alpha byte from timerToken.
                pixels[offset] = (timerToken << 24) + (ag[0] >> 16 << 16) + (ag[1] >> 16 << 8) + (ag[2] >> 16);
                ++offset;

                urlInstance = MethodStack.BuildAspect(urlInstance);
                --count;
            } while (count > 0);
        }
    }
}
