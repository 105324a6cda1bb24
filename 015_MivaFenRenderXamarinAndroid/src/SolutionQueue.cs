/*
 * Resamples an RGBA byte buffer through a weight table for each pixel of an output run.
 * ConnectStream must run before ExitOutline to set the step sizes. ExitOutline reads each position
 * from the WindowOptions interpolator, sums weighted source pixels over the scaled footprint and
 * writes packed ARGB ints.
 */
namespace MivaFen.Render.Xamarin.Android
{
    using MivaFen.Content;
    using MivaFen.Graphics;

    internal class SolutionQueue : QueueSettings
    {
        protected int cancelAvailable;
        protected int queryLength;
        private byte[] pixels;

        private int weightShift = 14;

        internal SolutionQueue(
                               PdfVisualImage image,
                               WindowOptions sampler,
                               ConditionContext filter,
                               byte[] pixels,
                               byte alpha)
            : base(image, sampler, filter, alpha)
        {
            this.filterID = 1;
            this.pixels = pixels;
            this.queryLength = image.Width;
            this.cancelAvailable = image.Height;
        }

        /// <summary>
        /// Callers multiply the result by 4 to get a byte offset into pixels; this version always
        /// returns 0.
        /// </summary>
        internal virtual int DisposeGroup(int x, int y) => 0;

        internal override void ExitOutline(
            int[] targetPixels,
            int targetOffset,
            int x,
            int y,
            int count)
        {
            // Starts the interpolator at the centre of the run's first pixel.
            this.rootReason.RegisterResource(this.lastLock + x, this.reasonInitialized + y, count);

            int[] sum = new int[4];
            int index;
            // Table indices stay below vlen << 8; vxs and vys are half the scaled footprint in
            // 1/256 units, subtracted below to move from the sample point to the footprint's
            // corner.
            int vlen = (int)this.versionHandle.CloseDisk;
            int fraction = vlen << 8;
            int vxs = vlen * this.generatorSet >> 1;
            int vys = vlen * this.outputAvailable >> 1;

            int ws = (vlen * this.generatorSet + 0xFF) >> 8;
            short[] filter = this.versionHandle.RemoveStore;

            do
            {
                this.rootReason.DisableDockingPane(ref x, ref y);

                x += this.containerInitialized - vxs;
                y += this.nodeCache - vys;
                sum[0] = sum[1] = sum[2] = sum[3] = 0x2000;
                // yalpha starts at the part of the row below the sample scaled by 1/ys. Example: y
                // fraction 64 with ys = 2 gives (191 * 128) >> 8 = 95.
                int il = y >> 8;
                int yalpha = ((0xFF - (y & 0xFF)) * this.lockHeader) >> 8;
                int sumw = 0;
                int outerys = x >> 8;
                int xalpha = ((0xFF - (x & 0xFF)) * this.reasonSet) >> 8;
                int ox = xalpha;
                // Rows are read bottom-up as cancelAvailable - row - 1, so source row 0 is the
                // buffer's last.
                index = this.DisposeGroup(outerys, this.cancelAvailable - il - 1);
                int ix = outerys, iy = il;

                {
                    do
                    {
                        int w = filter[yalpha];
                        xalpha = ox;
                        do
                        {
                            // 0x2000 is half of 1 << 14, so the product of two table weights is
                            // rounded by the shift of weightShift.
                            int wx = (w * filter[xalpha] + 0x2000) >> this.weightShift;
                            sum[0] += this.pixels[index * 4] * wx;
                            sum[1] += this.pixels[(index * 4) + 1] * wx;
                            sum[2] += this.pixels[(index * 4) + 2] * wx;
                            sum[3] += this.pixels[(index * 4) + 3] * wx;
                            sumw += wx;
                            xalpha += this.reasonSet;
                            if (xalpha >= fraction)
                            {
                                break;
                            }

                            ix++;
                            index = this.DisposeGroup(ix, this.cancelAvailable - iy - 1);
                        }
                        while (true);

                        yalpha += this.lockHeader;
                        if (yalpha >= fraction)
                        {
                            break;
                        }

                        ix = outerys;
                        iy++;
                        index = this.DisposeGroup(ix, this.cancelAvailable - iy - 1);
                    }
                    while (true);
                }

                // Divides by the total weight, then clamps negative sums to 0 and large ones to
                // 255.
                sum[0] /= sumw;
                sum[1] /= sumw;
                sum[2] /= sumw;
                sum[3] /= sumw;
                if (sum[0] < 0)
                {
                    sum[0] = 0;
                }

                if (sum[1] < 0)
                {
                    sum[1] = 0;
                }

                if (sum[2] < 0)
                {
                    sum[2] = 0;
                }

                if (sum[3] < 0)
                {
                    sum[3] = 0;
                }

                if (sum[3] > 0xFF)
                {
                    sum[3] = 0xFF;
                }

                // Scales alpha by the global alpha, rounding up: 200 at alpha 128 gives 25855 >> 8
                // = 100.
                sum[3] = ((sum[3] * this.cancelList) + 0xFF) >> 8;

                if (sum[0] > 0xFF)
                {
                    sum[0] = 0xFF;
                }

                if (sum[1] > 0xFF)
                {
                    sum[1] = 0xFF;
                }

                if (sum[2] > 0xFF)
                {
                    sum[2] = 0xFF;
                }

                // Channel 3 becomes the top alpha byte and channel 0 goes to bits 16–23.
                targetPixels[targetOffset] =
                    (sum[3] << 24) + (sum[0] << 16) + (sum[1] << 8) + sum[2];
                targetOffset++;
                this.rootReason = WindowOptions.RebuildView(this.rootReason);
            }
            while (--count > 0);
        }
    }
}
