/*
 * Bilinearly interpolates an image whose first strip holds four bytes per pixel, treating any
 * sample whose fourth byte is 0 as white with no alpha contribution. Each output pixel gets the
 * blended colour and an alpha equal to the blended fourth byte scaled by timerToken. When a mask
 * sampler is given, it first renders the same span into a scratch array. After the main loop, each
 * pixel's alpha is replaced by the low byte of the matching mask pixel, scaled by timerToken.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ViewInfo : ConditionAttribute
    {
        /// <summary>
        /// Optional. With null, the alpha stays as computed from the image.
        /// </summary>
        private ConditionAttribute maskSampler;

        #region Constructors

        internal ViewInfo(PdfVisualImage image, MethodStack stack, byte alpha, ConditionAttribute maskSampler)
            : base(image, stack, alpha)
        {
            sessionCollection = 4;
            this.maskSampler = maskSampler;
        }

        #endregion

        internal override void FindPage(int[] pixels, int offset, int left, int top,
            int count)
        {
            urlInstance.BuildDomain(left + firstKeywords, top + valuesAvailable, count);

            byte[] file = (lastHandler.ImageStream as PdfImageStream).Strips[0];
            int width = lastHandler.Width;
            int height = lastHandler.Height;
            int[] ag = new int[4];
            // Holds the mask's output for the span. It is sized by count before the loop
            // decrements count.
            int[] ma = new int[count];

            if (maskSampler != null)
                maskSampler.FindPage(ma, 0, left, top, count);

            int x, l;
            // Keeps the span's start, because offset advances in the loop.
            int tn = offset;
            do
            {
                int o = 0;
                int p = 0;

                urlInstance.EditPartition(ref o, ref p);

                o -= previousWrapper;
                p -= optionsAvailable;

                int xus = o >> 8;
                int yus = p >> 8;

                // Adding 32768, half of 1 << 16, makes each >> 16 round to nearest.
                ag[0] = ag[1] = ag[2] = ag[3] = 32768;
                o &= 0xff;
                p &= 0xff;

                int t1, t2;

                int a = xus;
                if (a < 0) a = 0;
                if (a >= width) a = width - 1;
                int b = yus;
                if (b < 0) b = 0;
                if (b >= height) b = height - 1;
                // Four bytes per pixel, rows flipped: in a 10 by 10 image, b = 0 and a = 2 start
                // at byte (9 * 10 + 2) * 4 = 368.
                x = ((lastHandler.Height - b - 1) * width + a) * sessionCollection;

                int qinv = (lastUri - o) * (lastUri - p);
                // The test reads the fourth byte before x advances, so it belongs to this pixel. A
                // zero there adds 0xff to the first three channels and nothing to ag[3], pulling
                // the colour toward white.
                if (file[x + 3] == 0)
                {
                    ag[0] += qinv * 0xff;
                    ag[1] += qinv * 0xff;
                    ag[2] += qinv * 0xff;
                }
                else
                {
                    ag[0] += qinv * file[x++];
                    ag[1] += qinv * file[x++];
                    ag[2] += qinv * file[x++];
                    ag[3] += qinv * file[x];
                }

                t1 = xus + 1;

                a = t1;
                if (a < 0) a = 0;
                if (a >= width) a = width - 1;
                x = ((lastHandler.Height - b - 1) * width + a) * sessionCollection;

                qinv = (o) * (lastUri - p);
                if (file[x + 3] == 0)
                {
                    ag[0] += qinv * 0xff;
                    ag[1] += qinv * 0xff;
                    ag[2] += qinv * 0xff;
                }
                else
                {
                    ag[0] += qinv * file[x++];
                    ag[1] += qinv * file[x++];
                    ag[2] += qinv * file[x++];
                    ag[3] += qinv * file[x];
                }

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

                qinv = (lastUri - o) * (p);
                if (file[x + 3] == 0)
                {
                    ag[0] += qinv * 0xff;
                    ag[1] += qinv * 0xff;
                    ag[2] += qinv * 0xff;
                }
                else
                {
                    ag[0] += qinv * file[x++];
                    ag[1] += qinv * file[x++];
                    ag[2] += qinv * file[x++];
                    ag[3] += qinv * file[x];
                }

                t1 = xus + 1;

                a = t1;
                if (a < 0) a = 0;
                if (a >= width) a = width - 1;
                x = ((lastHandler.Height - b - 1) * width + a) * sessionCollection;

                qinv = (o) * (p);
                if (file[x + 3] == 0)
                {
                    ag[0] += qinv * 0xff;
                    ag[1] += qinv * 0xff;
                    ag[2] += qinv * 0xff;
                }
                else
                {
                    ag[0] += qinv * file[x++];
                    ag[1] += qinv * file[x++];
                    ag[2] += qinv * file[x++];
                    ag[3] += qinv * file[x];
                }

                // The blended fourth byte is scaled by timerToken over 0xff, so 255 with
                // timerToken 128 gives 128.
                pixels[offset] = ((int)((ag[3] >> 16) * timerToken / 0xff) << 24) +
                                       (ag[0] >> 16 << 16) +
                                       (ag[1] >> 16 << 8) +
                                       (ag[2] >> 16);
                ++offset;

                urlInstance = MethodStack.BuildAspect(urlInstance);
                --count;
            } while (count > 0);

            if (maskSampler != null)
            {
                // ma.Length is used because count has run down by now. The low byte of each mask
                // pixel, its blue position, replaces alpha while red, green and blue stay: 255
                // with timerToken 255 gives (65025 + 255) >> 8 = 255.
                for (l = 0; l < ma.Length; ++l)
                    pixels[tn + l] = (pixels[tn + l] & 0x00ffffff) +
                                        (((ma[l] & 0xff) * timerToken + 0xff) >> 8 << 24);
            }
        }
    }
}
