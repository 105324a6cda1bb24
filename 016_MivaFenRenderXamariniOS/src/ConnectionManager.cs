/*
 * Builds and holds a symmetric table of 14-bit fixed-point filter weights, sampled 256 times per
 * unit of distance. PrintRegistry sizes the table from a function's radius through ExitPartition
 * and samples the function into both halves around the centre. By default it then runs
 * SelectDomain, so that the weights of each of the 256 sub-positions add up to exactly 16384.
 * Callers read the tap count through CloneNetwork and the table itself through SortDomain. The
 * table is laid out tap by tap, 256 entries per tap.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class ConnectionManager
    {
        internal const int BrightValue = 14;
        /// <summary>
        /// BrightColor is 1 &lt;&lt; BrightValue and is the weight that a function value of 1.0
        /// becomes; CompactColor is 1 &lt;&lt; CompactValue, the number of table entries per tap.
        /// </summary>
        internal const int BrightColor = 16384;
        internal const int CompactToolbar = 16383;
        internal const int CompactValue = 8;
        internal const int CompactColor = 256;
        internal const int CompactItems = 255;

        private double resultData;
        private uint resultAssistant;
        private int resultLayout;
        /// <summary>
        /// Weight table: it starts with 256 entries and is only ever replaced by a larger one in
        /// ExitPartition, so it may be longer than the current taps × 256.
        /// </summary>
        private short[] resultDevice;

        internal ConnectionManager()
        {
            resultDevice = new short[CompactColor];
        }

        internal uint CloneNetwork
        {
            get 
            {
                return resultAssistant;
            }
        }

        internal short[] SortDomain
        {
            get
            {
                return resultDevice;
            }
        }

        internal void SelectDomain()
        {
            uint i, j;
            int total;
            bool inc = true;

            // Each phase i has one weight per tap, at j × 256 + i. Each pass of the do loop
            // rescales them by 16384 / sum with rounding, then nudges one tap by ±1 for any
            // leftover. It repeats until a pass finds the sum is exactly 16384; two taps of 8000
            // give ssm 1.024 and 8192 each.
            for (i = 0; i < CompactColor; i++)
            {
                do
                {
                    total = 0;
                    for (j = 0; j < resultAssistant; j++)
                    {
                        total += resultDevice[j * CompactColor + i];
                    }

                    if (total != BrightColor)
                    {
                        double ssm = BrightColor / (double)total;
                        total = 0;
                        for (j = 0; j < resultAssistant; j++)
                        {
                            total += resultDevice[j * CompactColor + i] = (short)(resultDevice[j * CompactColor + i] * ssm + 0.5);
                        }
                        total -= BrightColor;

                        int incValue = total > 0 ? -1 : 1;
                        int count = resultAssistant == 0 || total == 0 ? 0 : 1;

                        for (j = 0; j < count; j++)
                        {
                            inc = !inc;
                            // k starts at the middle tap and moves out while the tried tap is full.
                            uint k = inc ? resultAssistant / 2 + j / 2 : resultAssistant / 2 - j / 2;
                            if (resultDevice[k * CompactColor + i] < BrightColor)
                            {
                                resultDevice[k * CompactColor + i] += (short)incValue;
                                total += incValue;
                            }
                            else if (count < resultAssistant)
                            {
                                count++;
                            }
                        }
                    }
                } while (total != BrightColor);
            }

            uint stop;
            // The per-phase nudges can break the mirror, so the lower half is copied over the
            // upper half again.
            stop = resultAssistant << 7;
            for (i = 0; i < stop; i++)
            {
                resultDevice[stop + i] = resultDevice[stop - i];
            }

            uint end = (resultAssistant << 8) - 1;
            resultDevice[0] = resultDevice[end];
        }

        internal void ExitPartition(double radius)
        {
            resultData = radius;
            // The tap count is twice the rounded-up radius: radius 1.5 gives 4 taps, resultLayout
            // −1 and a 1024-entry table.
            resultAssistant = ((uint)Math.Ceiling(radius)) * 2;
            resultLayout = -((int)(resultAssistant / 2) - 1);
            uint size = resultAssistant << 8;

            if (size > resultDevice.Length)
            {
                resultDevice = new short[size];
            }
        }

        internal void PrintRegistry(PluginResolver function, bool normalize = true)
        {
            double radius = function.PrintPartition;
            ExitPartition(radius);

            uint i, stop;
            double x, value;
            // stop is half the table length and its centre index; sample i lies at distance i /
            // 256 and is written at both stop + i and stop − i.
            stop = (resultAssistant << 7);

            for (i = 0; i < stop; i++)
            {
                x = i / (double)CompactColor;
                value = function.ResolveQueue(x);

                resultDevice[stop + i] = resultDevice[stop - i] = (short)(value * BrightColor);
            }

            uint end = (resultAssistant << 8) - 1;
            // The loop never writes index 0, so it takes the last entry, at taps × 256 − 1.
            resultDevice[0] = resultDevice[end];

            if (normalize)
            {
                SelectDomain();
            }
        }
    }
}
