/*
 * Builds and normalizes a symmetric lookup table of image filter weights sampled every 1/256 of a
 * pixel. BuildNetwork takes the radius and weight function from the given SelectionHelper, sizes
 * the table through ReduceClient and fills it outward from the center. UpdateDialog then makes the
 * weights of every sub-pixel phase sum to exactly 1 << 14. Readers use AddOptions as the tap count
 * and HideNode as the table.
 */
using System;

namespace MivaFen.Render.Mono
{
    internal class ControlAttribute
    {
        #region Variables

        #region Const

        /// <summary>
        /// Fixed-point layout: weights use 14 fractional bits (1.0 is 16384, mask 16383), and
        /// positions use 8 bits (256 steps per pixel, mask 255).
        /// </summary>
        internal const int dataEnabled = 14;

        internal const int wrapperDisposed = (1 << 14);

        internal const int wrapperHandle = wrapperDisposed - 1;

        internal const int wrapperList = 8;

        internal const int address = 256;

        internal const int previousOutput = 255;

        #endregion Const

        private double width;

        /// <summary>
        /// Tap count: twice the radius, rounded up.
        /// </summary>
        private uint km;

        private int kx;

        /// <summary>
        /// Holds km * 256 weights; tap c at phase x is stored at c * 256 + x.
        /// </summary>
        private short[] parent;

        #endregion Variables

        #region Constructors

        internal ControlAttribute()
        {
            parent = new short[address];
        }

        #endregion Constructors

        #region Properties

        internal uint AddOptions
        {
            get
            {
                return km;
            }
        }

        internal short[] HideNode
        {
            get
            {
                return parent;
            }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// For each of the 256 phases, rescales the km taps with rounding so they sum to 16384. It
        /// then nudges the tap at km / 2 by one unit and checks again until the sum is exact.
        /// Finally the left half is copied over the right half to restore symmetry, and index 0
        /// takes the last value.
        /// </summary>
        internal void UpdateDialog()
        {
            int tmp, mask = 1;

            for (uint x = 0; x < address; x++)
            {
                while (true)
                {
                    uint c;

                    for (c = 0, tmp = 0; c < km; c++)
                        tmp += parent[c * address + x];

                    if (tmp == wrapperDisposed)
                        break;

                    double gain = ((double)wrapperDisposed) / tmp;
                    for (c = 0, tmp = 0; c < km; c++)
                        tmp += parent[c * address + x] = (short)Math.Floor(parent[c * address + x] * gain + 0.5);

                    tmp -= wrapperDisposed;

                    int seg = (tmp > 0) ? -1 : +1;

                    uint diff = (uint)((km != 0 && tmp != 0) ? 1 : 0);

                    for (c = 0; c < diff; c++)
                    {
                        mask ^= 1;
                        uint ci = (mask != 0) ? km / 2 + (c >> 1) : km / 2 - (c >> 1);
                        if (parent[ci * address + x] < wrapperDisposed)
                        {
                            parent[ci * address + x] += (short)seg;
                            tmp += seg;
                        }
                    }
                }
            }

            uint nl = km << 7;

            for (uint x = 0; x < nl; x++)
            {
                parent[nl + x] = parent[nl - x];
            }

            uint len = (km << 8) - 1;
            parent[0] = parent[len];
        }

        /// <summary>
        /// Sets the radius and tap count: 1.5 gives km = 4, kx = -1 and 1024 entries. The array
        /// only grows, so a smaller filter reuses a larger buffer.
        /// </summary>
        internal void ReduceClient(double width)
        {
            this.width = width;
            km = (uint)Math.Ceiling(width) * 2;
            kx = -((int)(km >> 1) - 1);

            uint dim = km << 8;

            if (dim > parent.Length)
                parent = new short[dim];
        }

        /// <summary>
        /// Samples the function at i / 256 for i below km * 128 and writes each value, scaled by
        /// 16384, to both center + i and center - i. The loop never reaches index 0, so that entry
        /// is copied from the last one. Pass update as false to skip normalization.
        /// </summary>
        internal void BuildNetwork(SelectionHelper function, bool update = true)
        {
            double r_in = function.SavePage;

            ReduceClient(r_in);

            uint i, nl = km << 7;

            for (i = 0; i < nl; i++)
            {
                double pos = i / 256.0;
                double bi = function.FreeRegistry(pos);
                parent[nl + i] = parent[nl - i] = (short)(bi * wrapperDisposed);
            }

            uint len = (km << 8) - 1;
            parent[0] = parent[len];

            if (update)
                UpdateDialog();
        }

        #endregion Methods
    }
}
