/*
 * Builds a lookup table of fixed-point filter weights from a kernel. PublishConnection sizes the
 * table from a radius. DisposeProject samples the kernel into it at 256 subpixel steps per unit,
 * scaling each weight by 16384. ListRegistry then rescales each subpixel phase so that its taps
 * sum to exactly 16384. Size gives the tap count, and Ptr hands out the live array, which a later
 * PublishConnection may replace with a larger one.
 */
namespace MivaFen.Render.Xamarin.iOS
{
    using System;

    internal class ActivityService
    {
        internal const int subsample_bits = 14;
        internal const int subsample_size = 16384;
        internal const int subsample_mask = 16383;
        internal const int subpixel_shift = 8;
        internal const int subpixel_scale = 256;
        internal const int subpixel_mask = 255;

        private double scale;

        private uint size;

        private int tableMax;

        /// <summary>
        /// Holds Size rows of 256 shorts, with tap j of phase i at j*256+i; the array only grows,
        /// so it can be longer than Size*256.
        /// </summary>
        private short[] tableBase;

        internal ActivityService()
        {
            this.tableBase = new short[subpixel_scale];
        }

        internal uint Size
        {
            get
            {
                return this.size;
            }
        }

        internal short[] Ptr
        {
            get
            {
                return this.tableBase;
            }
        }

        internal void ListRegistry()
        {
            uint i;

            var limit = subsample_size;
            var pass = 1;
            var scaleError = 0;

            for (i = 0; i < subpixel_scale; i++)
            {
                long j;
                int sum;

                do
                {
                    sum = 0;

                    for (j = 0; j < this.size; j++)
                    {
                        sum += this.tableBase[j * subpixel_scale + i];
                    }

                    // When a phase does not total 16384, every tap is scaled by 16384/sum and
                    // rounded away from zero; a sum of 16380, for example, multiplies each tap by
                    // about 1.00024. The leftover rounding error is nudged one unit at a time into
                    // taps around index Size/2, starting at the middle, and the do loop recomputes
                    // the sum until the phase totals exactly.
                    if (sum != limit)
                    {
                        var scale = (double)subsample_size / sum;
                        sum = 0;

                        for (j = 0; j < this.size; j++)
                        {
                            sum += this.tableBase[j * subpixel_scale + i] = (short)Math.Round(this.tableBase[j * subpixel_scale + i] * scale, MidpointRounding.AwayFromZero);
                        }

                        scaleError = sum - limit;

                        var dir = scaleError > 0 ? -1 : 1;

                        var maxCount = this.size == 0 || scaleError == 0 ? 0 : 1;

                        for (j = 0; j < maxCount; j++)
                        {
                            pass ^= 1;

                            var idx = pass != 0 ? this.size / 2 + j / 2 : this.size / 2 - j / 2;

                            if (this.tableBase[idx * subpixel_scale + i] < limit)
                            {
                                this.tableBase[idx * subpixel_scale + i] += (short)dir;
                                scaleError += dir;
                            }
                            else if (maxCount < this.size)
                            {
                                maxCount++;
                            }
                        }
                    }
                }
                while (sum != limit);
            }

            uint l;

            l = this.size << 7;

            // Copies the lower half back onto the upper half so the table stays symmetric about
            // its centre after the per-phase changes; slot 0 then takes the last entry.
            for (i = 0; i < l; i++)
            {
                this.tableBase[l + i] = this.tableBase[l - i];
            }

            var w = (this.size * subpixel_scale) - 1;

            this.tableBase[0] = this.tableBase[w];
        }

        internal void PublishConnection(double r)
        {
            this.scale = r;
            // Two taps per unit of radius, rounded up: r=2 gives 4 taps, a 1024-entry table and
            // tableMax −1.
            this.size = (uint)Math.Ceiling(r) * 2;
            this.tableMax = -(int)(this.size / 2 - 1);
            var s = this.size * 256;

            if (s > this.tableBase.Length)
            {
                this.tableBase = new short[s];
            }
        }

        internal void DisposeProject(QueueResolver kernel, bool normalize = true)
        {
            var r = kernel.AllocateDirectory;
            this.PublishConnection(r);

            uint i, l;

            // l is half the table (Size*128). Sample i lies at distance i/256 and is written at
            // both l+i and l−i, so centre slot l holds the kernel value at 0. Values are truncated
            // toward zero, so 2/3·16384 becomes 10922.
            for (l = this.size << 7, i = 0; i < l; i++)
            {
                var x = i / (double)subpixel_scale;

                var y = kernel.ToggleOptions(x);

                this.tableBase[l + i] = this.tableBase[l - i] = (short)(y * subsample_size);
            }

            var w = (this.size * subpixel_scale) - 1;

            this.tableBase[0] = this.tableBase[w];

            if (normalize)
            {
                this.ListRegistry();
            }
        }
    }
}
