/*
 * Bilinearly interpolates a palette image. For each output pixel it looks up the palette colours
 * of the four clamped, row-flipped neighbours through IncreaseDialog, blends their four channels
 * with fixed-point weights, and scales the blended alpha by timerToken. The position comes from
 * urlInstance, and the next one from MethodStack.BuildAspect, as in the other samplers.
 */
using MivaFen.Core.Postscript;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Common.Arithmetics;

namespace MivaFen.Render.Xamarin.Android
{
    internal class TextFileList : ConditionAttribute
    {
        private byte[] palette;

        #region Constructors

        internal TextFileList(PdfVisualImage image, MethodStack stack, byte[] palette, byte alpha)
        : base(image, stack, alpha)
        {
            sessionCollection = 1;
            this.palette = palette;
        }

        #endregion

        /// <summary>
        /// The base returns 0, so unless a subclass overrides it, all four neighbours take palette
        /// entry 0.
        /// </summary>
        internal virtual int IncreaseDialog(int column, int row) { return 0; }

        internal override void FindPage(int[] pixels, int offset, int left, int top, int count)
        {
            urlInstance.BuildDomain(left + firstKeywords, top + valuesAvailable, count);

            int width = lastHandler.Width;
            int height = lastHandler.Height;
            int[] ag = new int[4];
            do
            {
                int t;
                int x = 0;
                int y = 0;

                urlInstance.EditPartition(ref x, ref y);

                // Both offsets are removed before the position is split into whole and fractional
                // parts, so they shift which neighbours are chosen and how they are weighted.
                x -= previousWrapper;
                y -= optionsAvailable;

                int xus = x >> 8;
                int yus = y >> 8;

                // 32768 is half of 1 << 16, so each >> 16 below rounds to nearest.
                ag[0] = ag[1] = ag[2] = ag[3] = 32768;
                x &= 0xff;
                y &= 0xff;

                int t1 = xus;
                int t2 = yus;

                int a = t1;
                if (a < 0) a = 0;
                if (a >= width) a = width - 1;
                int b = t2;
                if (b < 0) b = 0;
                if (b >= height) b = height - 1;
                t = IncreaseDialog(a, lastHandler.Height - b - 1);

                // The four weights are products of each fraction or its complement against
                // lastUri. An x fraction of 0 leaves the right-hand neighbours with zero weight.
                int qinv = (lastUri - x) * (lastUri - y);
                ag[0] += qinv * palette[4 * t];
                ag[1] += qinv * palette[4 * t + 1];
                ag[2] += qinv * palette[4 * t + 2];
                ag[3] += qinv * palette[4 * t + 3];

                t1 = xus + 1;
                a = t1;
                if (a < 0) a = 0;
                if (a >= width) a = width - 1;
                t = IncreaseDialog(a, lastHandler.Height - b - 1);

                qinv = (x) * (lastUri - y);
                ag[0] += qinv * palette[4 * t];
                ag[1] += qinv * palette[4 * t + 1];
                ag[2] += qinv * palette[4 * t + 2];
                ag[3] += qinv * palette[4 * t + 3];

                t1 = xus;
                t2 = yus + 1;

                a = t1;
                if (a < 0) a = 0;
                if (a >= width) a = width - 1;
                b = t2;
                if (b < 0) b = 0;
                if (b >= height) b = height - 1;
                if (b >= height) b = height - 1;
                // b now holds row yus + 1, clamped to height - 1 at the edge, and is reused for
                // the fourth neighbour.
                t = IncreaseDialog(a, lastHandler.Height - b - 1);

                qinv = (lastUri - x) * (y);
                ag[0] += qinv * palette[4 * t];
                ag[1] += qinv * palette[4 * t + 1];
                ag[2] += qinv * palette[4 * t + 2];
                ag[3] += qinv * palette[4 * t + 3];

                t1 = xus + 1;

                a = t1;
                if (a < 0) a = 0;
                if (a >= width) a = width - 1;
                t = IncreaseDialog(a, lastHandler.Height - b - 1);

                qinv = (x) * (y);
                ag[0] += qinv * palette[4 * t];
                ag[1] += qinv * palette[4 * t + 1];
                ag[2] += qinv * palette[4 * t + 2];
                ag[3] += qinv * palette[4 * t + 3];

                // Alpha is the blended palette alpha scaled by timerToken, rounding up: 255 and
                // 255 give (255 + 65025) >> 8 = 255, and 128 and 255 give 128.
                pixels[offset] = ((0xff + (ag[3] >> 16) * timerToken) >> 8 << 24) + (ag[0] >> 16 <<
                    16) + (ag[1] >> 16 << 8) + (ag[2] >> 16);

                ++offset;

                urlInstance = MethodStack.BuildAspect(urlInstance);
                --count;
            } while (count > 0);
        }
    }
}
