/*
 * Builds a fixed-point weight table for a resampling filter. UpdateBitmap reads the filter's
 * support from a MenuItemProvider and sizes the table through ProcessTeltanex. It then samples the
 * filter at 256 steps per unit of distance and stores each value scaled by 16384, mirrored around
 * the table's centre. ViewFunction treats the table as 256 phases of currentMessage taps each and
 * adjusts the taps until every phase sums to exactly 16384, which is one in 14-bit fixed point.
 */
using System;

namespace MivaFen.Render.Win
{
    internal class ConditionFactory
    {
        /// <summary>
        /// Fixed-point layout: weights carry 14 fractional bits, so 16384 is one, and positions
        /// between samples are split into 8 bits, giving 256 phases; 16383 and 255 are one less
        /// than these.
        /// </summary>
        internal const int activeMessage = 14;
        internal const int nextReason = 16384;
        internal const int activeLock = 16383;
        internal const int caption = 8;
        internal const int colorAvailable = 256;
        internal const int @lock = 255;
        private double parentReason;
        /// <summary>
        /// Number of taps, twice the support rounded up; the table is used as currentMessage * 256
        /// entries.
        /// </summary>
        private uint currentMessage;
        private int activeColor;
        /// <summary>
        /// Weights indexed as tap * 256 + phase; the array is replaced only by a larger one, never
        /// shrunk.
        /// </summary>
        private short[] childFont;
        internal uint TestProcess
        {
            get
            {
                return currentMessage;
            }
        }

        internal short[] ExitStub
        {
            get
            {
                return childFont;
            }
        }
        internal ConditionFactory()
        {
            childFont = new short[colorAvailable];
        }

        /// <summary>
        /// For each phase, sums the taps at level * 256 + phase. Unless they already total 16384,
        /// it rescales them with rounding and spreads the remaining error one unit at a time over
        /// taps near the centre, and the while loop repeats until the sum is exact. Example with
        /// two taps: phase 128 holds 8192 and 8192, already 16384, so it is left alone.
        /// </summary>
        internal void ViewFunction()
        {
            uint bitIndex;
            // toggle carries over between phases, so successive corrections alternate above and
            // below the centre tap.
            int toggle = 1;
            for (bitIndex = 0; bitIndex < colorAvailable; bitIndex++)
            {
                while (true)
                {
                    uint level;
                    int sign;
                    int sum;
                    double scale;
                    uint corrections;
                    uint row;
                    for (sum = 0, level = 0; level < currentMessage; level++)
                    {
                        sum += childFont[(level * colorAvailable) + bitIndex];
                    }
                    if (sum == nextReason)
                    {
                        break;
                    }
                    scale = (double)nextReason / sum;
                    for (sum = 0, level = 0; level < currentMessage; level++)
                    {
                        sum += childFont[(level * colorAvailable) + bitIndex] = (short)(childFont[(level * colorAvailable) + bitIndex] * scale + 0.5);
                    }
                    sum -= nextReason;
                    // sign moves the total toward the target: an excess gives -1 per step and a
                    // shortfall gives +1.
                    sign = sum > 0 ? -1 : 1;
                    corrections = (sum == 0) ? 0u : currentMessage;
                    for (level = 0u; level < corrections && sum != 0; level++)
                    {
                        toggle = toggle ^ 1;
                        // With four taps, levels 0 to 3 give rows 2, 2, then 3 or 1, then 1 or 3;
                        // level / 2 stays below currentMessage / 2, so row stays in range.
                        row = toggle != 0
                            ? (currentMessage / 2 + level / 2)
                            : (currentMessage / 2 - level / 2);
                        // Taps at 16384 or above are skipped, so one pass can leave some error;
                        // the while loop then rescales and tries again.
                        if (childFont[(row * colorAvailable) + bitIndex] < nextReason)
                        {
                            childFont[(row * colorAvailable) + bitIndex] += (short)sign;
                            sum += sign;
                        }
                    }
                }
            }
            // Adjustments were made phase by phase, so the upper half is recopied from the lower
            // half to restore symmetry. Entry 0, which the mirror never writes, then takes the
            // last entry's value.
            uint half = currentMessage << 7;
            for (uint index = 0; index < half; index++)
            {
                childFont[half + index] = childFont[half - index];
            }
            uint last = (currentMessage << 8) - 1;
            childFont[0] = childFont[last];
        }

        internal void ProcessTeltanex(double activeMessage)
        {
            uint totalSize;
            parentReason = activeMessage;
            // Support 1.0 gives 2 taps and 512 entries, and support 2.0 gives 4 taps and 1024
            // entries; activeColor becomes -(taps / 2 - 1), which is 0 and -1 in these cases.
            currentMessage = (uint)Math.Ceiling(activeMessage) * 2u;
            activeColor = -((int)(currentMessage / 2u) - 1);
            totalSize = (currentMessage << 8);
            if (totalSize > childFont.Length)
            {
                childFont = new short[totalSize];
            }
        }
        /// <summary>
        /// Example with SolutionType (support 1): half is 256, and num2 = 128 gives position 0.5
        /// and weight 8192, stored at 384 and 128. Writes span half - num2 &gt;= 1 up to half +
        /// num2 &lt;= size - 1, so entry 0 is filled from the last entry afterward. Passing false
        /// skips the normalization.
        /// </summary>
        internal void UpdateBitmap(MenuItemProvider activeMessage, bool nextReason = true)
        {
            double num;
            num = activeMessage.CloseView;
            ProcessTeltanex(num);
            uint num2;
            uint num3;
            for (num3 = currentMessage << 7, num2 = 0; num2 < num3; num2++)
            {
                double position;
                position = num2 / 256.0;
                num = activeMessage.HideConnection(position);
                childFont[num3 + num2] = childFont[num3 - num2] = (short)(num * 16384.0);
            }
            var total = (currentMessage << 8) - 1u;
            childFont[0] = childFont[total];
            if (nextReason == true)
            {
                ViewFunction();
            }
        }
    }
}
