/*
 * Builds the weight table for separable resampling, with 256 phases per tap stored as Q14 shorts.
 * NavigateEditor sizes the table from a filter's radius and samples the filter symmetrically
 * around the centre. By default it then calls CheckActivator, so that every phase's taps total
 * exactly 0x4000. EnableForm exposes the tap count and NavigateNode exposes the table.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
    internal class RegistryHelper
    {
        /// <summary>
        /// Weights are Q14 (unit 0x4000, mask 0x3FFF), and positions carry 8 fractional bits (256
        /// phases, mask 255).
        /// </summary>
        internal const int sessionCount = 14;

        internal const int activePath = 0x4000;

        internal const int filterInitialized = 0x3FFF;

        internal const int parentQuery = 8;

        internal const int optionsCollection = 256;

        internal const int parentFilter = 255;

        double logToken;

        uint urlSet;

        int lastNames;

        short[] wrapper;

        internal RegistryHelper()
        {
            wrapper = new short[optionsCollection];
        }

        internal uint EnableForm
        {
            get { return urlSet; }
        }

        internal short[] NavigateNode
        {
            get { return wrapper; }
        }

        /// <summary>
        /// For each phase, the taps sit at tap*256 + phase. With 4 taps, phase 64 uses indices 64,
        /// 320, 576 and 832, which lie -1.75, -0.75, 0.25 and 1.25 pixels from the centre index
        /// 512.
        /// </summary>
        internal void CheckActivator()
        {
            uint position;
            int direction = 1;

            for (position = 0; 256 > position; )
            {
                uint tap;
                int sum = 0;
                for (tap = 0; urlSet > tap; tap++)
                {
                    sum += wrapper[(tap * optionsCollection) + position];
                }
                // A phase advances only when its sum is exactly 0x4000. Otherwise its taps are
                // rescaled, rounded and nudged by one unit, and the same phase is checked again.
                if (activePath == sum)
                {
                    position++;
                    continue;
                }
                double scale = (double)activePath / sum;
                sum = 0;
                for (tap = 0; urlSet > tap; tap++)
                {
                    sum += wrapper[(tap * 256) + position] = (short)((wrapper[(tap * optionsCollection) + position] * scale) + 0.5);
                }
                sum -= activePath;
                int step = 0 < sum ? -1 : 1;
                int adjustCount = (urlSet != 0 && sum != 0) ? 1 : 0;
                for (tap = 0; adjustCount > tap; tap++)
                {
                    // Nudges alternate around the centre tap and skip any tap already at 0x4000 or
                    // above.
                    direction ^= 1;
                    uint index = 0 != direction ? (urlSet / 2) + (tap / 2) : (urlSet / 2) - (tap / 2);
                    if (wrapper[(index * optionsCollection) + position] >= activePath)
                    {
                        // Move on to the next tap out from the centre.
                        if (adjustCount < urlSet)
                            adjustCount++;
                        continue;
                    }
                    wrapper[(index * optionsCollection) + position] += (short)step;
                    sum += step;
                }
            }

            // Normalising can break the mirror symmetry, so the left half is copied back onto the
            // right and the first entry is set from the last.
            position = urlSet << 7;
            uint i;
            for (i = 0; position > i; i++)
            {
                wrapper[position + i] = wrapper[position - i];
            }
            i = (urlSet << 8) - 1;
            wrapper[0] = wrapper[i];
        }

        internal void ReduceMenu(double  sessionCount)
        {
            logToken = sessionCount;
            // The tap count is twice the radius rounded up, so radius 1.5 gives 4 taps and 1024
            // shorts; the array only ever grows.
            urlSet = (uint)Math.Ceiling(sessionCount) * 2;
            lastNames = -((int)(urlSet / 2) - 1);
            uint size = urlSet << 8;
            if (size > wrapper.Length)
            {
                wrapper = new short[size];
            }
        }

        internal void NavigateEditor(TeltanexSettings sessionCount, bool activePath = true)
        {
            double radius;
            uint i, half;

            radius = sessionCount.UncheckTemplate;
            ReduceMenu(radius);

            for (half = urlSet << 7, i = 0; half > i; i++)
            {
                double x = ((double)i) / 256;
                double weight = sessionCount.SplitClient(x);
                // The sample at distance i/256 is scaled to Q14 and mirrored to both sides of the
                // centre index urlSet*128.
                wrapper[half + i] = wrapper[half - i] = (short)(weight * 0x4000);
            }
            i = (urlSet << 8) - 1;
            wrapper[0] = wrapper[i];

            if (activePath)
            {
                CheckActivator();
            }
        }
    }
}
