/*
 * Holds a table of filter weights in fixed point, where 16384 stands for 1.0. It has 256 entries
 * per unit of distance and spans diameter units, centred at index diameter * 128. RebuildCondition
 * samples an EmulatorSet kernel into the table and mirrors it about the centre. By default it then
 * calls CopyConnection, so each of the 256 sub-pixel phases sums to exactly 16384 across its taps.
 * OrderComponent sizes the table, and callers read it through UpdatePlugin and ProcessWindow.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
    internal class ClientSite
    {
        /// <summary>
        /// Number of fraction bits in a weight; lastVariable is 1 &lt;&lt; 14, the weight for 1.0,
        /// and activeSession is one less than that.
        /// </summary>
        internal const int lockHeader = 14;

        internal const int lastVariable = 16384;

        internal const int activeSession = 16383;

        /// <summary>
        /// 256 = 1 &lt;&lt; 8 entries per unit of distance index the table; nodeDisposed is one
        /// less than that.
        /// </summary>
        internal const int session = 8;

        internal const int containerDisposed = 256;

        internal const int nodeDisposed = 255;

        private double radius;

        /// <summary>
        /// Number of whole-unit taps, always even; the table holds diameter * 256 weights.
        /// </summary>
        private uint diameter;

        private int start;

        /// <summary>
        /// Indexed as row * 256 + phase, so entries 256 apart are taps one unit apart for the same
        /// sub-pixel phase.
        /// </summary>
        private short[] weights;

        internal ClientSite()
        {
            this.weights = new short[256];
        }

        internal uint UpdatePlugin
        {
            get
            {
                return this.diameter;
            }
        }

        internal short[] ProcessWindow
        {
            get
            {
                return this.weights;
            }
        }

        /// <summary>
        /// For each phase column, scales the column's taps by 16384 / sum with rounding and nudges
        /// the middle tap by one toward the target, repeating until the column sums to exactly
        /// 16384. Finally it re-mirrors the table so it stays symmetric.
        /// </summary>
        internal void CopyConnection()
        {
            bool flip = true;
            for (uint column = 0u; column < 256u; column += 1u)
            {
                while (true)
                {
                    int sum = 0;
                    for (uint row = 0u; row < this.diameter; row += 1u)
                    {
                        sum += this.weights[(int)(row * 256u + column)];
                    }
                    if (sum == lastVariable)
                    {
                        break;
                    }
                    double scale = 16384.0 / sum;
                    sum = 0;
                    for (uint row = 0u; row < this.diameter; row += 1u)
                    {
                        int index = (int)(row * 256u + column);
                        sum += (this.weights[index] = (short)(this.weights[index] * scale + 0.5));
                    }
                    sum -= lastVariable;
                    int increment = (sum > 0) ? -1 : 1;
                    int adjustments;
                    // There is at most one adjustment per pass, so step is 0 and the target is row
                    // diameter / 2 whatever flip holds; the while loop then checks the sum again.
                    if (this.diameter == 0u || sum == 0)
                    {
                        adjustments = 0;
                    }
                    else
                    {
                        adjustments = 1;
                    }
                    for (uint step = 0u; step < (uint)adjustments; step += 1u)
                    {
                        flip = !flip;
                        uint target = (!flip) ? (this.diameter / 2u - step / 2u) : (this.diameter / 2u + step / 2u);
                        int targetIndex = (int)(target * 256u + column);
                        // A tap already at 16384 is not raised further.
                        if (this.weights[targetIndex] < lastVariable)
                        {
                            this.weights[targetIndex] += (short)increment;
                            sum += increment;
                        }
                    }
                }
            }
            // Copies the left half onto the right so the table is symmetric again after
            // normalising, then sets entry 0 from the last entry.
            uint half = this.diameter * 128u;
            for (uint i = 0u; i < half; i += 1u)
            {
                this.weights[(int)(half + i)] = this.weights[(int)(half - i)];
            }
            uint last = this.diameter * 256u - 1u;
            this.weights[0] = this.weights[(int)last];
        }

        /// <summary>
        /// Sets diameter to twice the radius rounded up: radius 1.5 gives 4 taps, 1024 weights and
        /// start -1. The array grows when needed but never shrinks.
        /// </summary>
        internal void OrderComponent(double radius)
        {
            this.radius = radius;
            this.diameter = (uint)Math.Ceiling(radius) * 2u;
            this.start = -((int)(this.diameter / 2u) - 1);
            uint size = this.diameter * 256u;
            if ((long)size > this.weights.Length)
            {
                this.weights = new short[(int)size];
            }
        }

        /// <summary>
        /// Samples the kernel at i / 256 for each i below diameter * 128 and writes the 14-bit
        /// weight on both sides of the centre; with radius 1 that covers distances 0 to 255/256.
        /// </summary>
        internal void RebuildCondition(EmulatorSet filter, bool normalize = true)
        {
            double filterRadius = filter.ReduceTeltanex;
            this.OrderComponent(filterRadius);
            uint half = this.diameter * 128u;
            for (uint i = 0u; i < half; i += 1u)
            {
                double x = (double)i / 256.0;
                double weight = filter.UnregisterIcon(x);
                this.weights[(int)(half + i)] = (this.weights[(int)(half - i)] = (short)(weight * 16384.0));
            }
            uint last = this.diameter * 256u - 1u;
            this.weights[0] = this.weights[(int)last];
            if (normalize)
            {
                this.CopyConnection();
            }
        }
    }
}
