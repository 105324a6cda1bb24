/*
 * Builds and normalises a fixed-point filter weight table. PrintIcon reads a ToolbarFactory
 * filter's radius and sizes the table through ExtractReference. It then samples the filter at 256
 * sub-pixel steps per pixel of distance, mirrors the samples around the table centre and
 * optionally calls ProcessMemory. Callers read the diameter through AttachNetwork and the table
 * itself through SelectPage.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
    internal class DiskProvider
    {
        /// <summary>
        /// Weights are fixed point with 14 fraction bits, so wrapperEnabled (16384) stands for a
        /// weight of 1.0; variableCollection is the 256 sub-pixel steps per pixel.
        /// </summary>
        internal const int  dataAvailable     = 14;
        internal const int  wrapperEnabled      = 1 << dataAvailable;
        internal const int  timerList = (1 << dataAvailable) - 1;
        internal const int  syncObjectCollection     = 1 << 3;
        internal const int  variableCollection     = 1 << 8;
        internal const int  queryID  = (1 << 8) - 1;

        double      radius;
        uint        diameter;
        int         start;
        Int16[]     weights;

        internal DiskProvider()
        {
            weights = new Int16[DiskProvider.variableCollection];
        }

        internal uint AttachNetwork
        {
            get { return diameter; }
        }

        internal Int16[] SelectPage
        {
            get { return weights; }
        }

        /// <summary>
        /// For each of the 256 sub-pixel phases, sums that phase's taps (stride 256) and rescales
        /// them to total exactly 16384. Example: taps 8000 and 8000 sum to 16000, so f is 1.024 and
        /// each tap becomes 8192. Rounding leftovers are corrected by adding or subtracting 1 on a
        /// tap near the middle, with the side alternating through mid, and the sum is checked
        /// again.
        /// </summary>
        internal void ProcessMemory()
        {
            uint i;

            uint mid = 1;
            for (i = 0; i < DiskProvider.variableCollection; i++)
            {
                for (;;)
                {
                    uint j;
                    int sum = 0;
                    for (j = 0; j < diameter; j++)
                        sum += weights[j * DiskProvider.variableCollection + i];

                    if (sum == DiskProvider.wrapperEnabled)
                        break;

                    double f = (double)DiskProvider.wrapperEnabled / (double)sum;
                    int adjust = 0;
                    for (j = 0; j < diameter; j++)
                        adjust += weights[j * DiskProvider.variableCollection + i] = (Int16)(weights[j * DiskProvider.variableCollection + i] * f + 0.5);
                    adjust -= DiskProvider.wrapperEnabled;

                    int change = (adjust > 0) ? -1 : 1;
                    int steps = (diameter == 0 || adjust == 0) ? 0 : 1;
                    for (j = 0; j < steps; j++)
                    {
                        mid ^= 1;
                        uint k = (mid != 0)
                            ? diameter / 2 + j / 2
                            : diameter / 2 - j / 2;
                        if (weights[k * DiskProvider.variableCollection + i] < DiskProvider.wrapperEnabled)
                        {
                            weights[k * DiskProvider.variableCollection + i] += (Int16)(change);
                            adjust += change;
                        }
                    }
                }
            }

            // Copies the lower half into the upper half around index diameter * 128, then fills
            // index 0 from the last entry.
            var maxValue = diameter << 7;
            for (i = 0; i < maxValue; i++)
                weights[maxValue + i] = weights[maxValue - i];

            var lastValue = (diameter << 8) - 1;
            weights[0] = weights[lastValue];
        }

        /// <summary>
        /// Diameter is twice the rounded-up radius: radius 1.5 gives diameter 4, start -1 and a
        /// table of 4 * 256 = 1024 entries. The table only grows and never shrinks.
        /// </summary>
        internal void ExtractReference(double filterRadius)
        {
            radius = filterRadius;
            diameter = (uint)Math.Ceiling(filterRadius) * 2;
            start = -((int)(diameter / 2) - 1);

            var length = diameter << 8;
            if (length > weights.Length)
                weights = new Int16[length];
        }

        internal void PrintIcon(ToolbarFactory filter, bool normalize = true)
        {
            double scale = filter.LoadTextFile;

            ExtractReference(scale);

            uint i;
            var upperBound = diameter << 7;

            for (i = 0; i < upperBound; i++)
            {
                // x is the distance from the centre in pixels, i / 256; the filter value is stored
                // scaled by 16384 at both centre + i and centre - i.
                double x = i / 256.0;
                double w = filter.InsertForm(x);
                var value = (Int16)(w * DiskProvider.wrapperEnabled);
                weights[upperBound + i] = weights[upperBound - i] = value;
            }

            var lastValue = (diameter << 8) - 1;
            weights[0] = weights[lastValue];

            if (normalize)
                ProcessMemory();
        }
    }
}
