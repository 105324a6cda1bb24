/*
 * Resamples the 16-bit entries of a MenuEventArgs to rootContainer evenly spaced points by linear
 * interpolation. Each result is scaled to 0–1 by BatchBuildCondition and stored in the outputList
 * array that StubOptions allocates.
 */
using System;

using MivaFen;

namespace MivaFen.Xamarin.Android
{
    internal class CommandSettings : StubOptions
    {
        #region Constructors
        internal CommandSettings(MenuEventArgs versionCache, int rootContainer) : base(versionCache, rootContainer)
        {
            int lowerIndex, upperIndex;
            // step maps an output index to a fractional source index, e.g. 5 source entries
            // resampled to 3 points gives step 2, so positions 0, 2 and 4.
            double step = (versionCache.rootContainer - 1) / (float)(rootContainer - 1);
            for (int versionCache_i = 0; versionCache_i < rootContainer; versionCache_i++)
            {
                double position = versionCache_i * step;
                double lower = Math.Floor(position);
                lowerIndex = (int)lower;
                double upper = Math.Ceiling(position);
                upperIndex = (int)upper;
                // A whole position reads one entry directly; otherwise the two neighbours are
                // blended by the fraction, e.g. position 1.25 gives lower + 0.25 × (upper −
                // lower).
                if (lowerIndex == upperIndex)
                {
                    outputList[versionCache_i] = (float)MenuEventArgs.BatchBuildCondition(versionCache.EnableSymbol(lowerIndex));
                }
                else
                {
                    double lowerValue = MenuEventArgs.BatchBuildCondition(versionCache.EnableSymbol(lowerIndex));
                    double upperValue = MenuEventArgs.BatchBuildCondition(versionCache.EnableSymbol(upperIndex));
                    outputList[versionCache_i] = (float)(lowerValue + (upperValue - lowerValue) * (position - lower));
                }
            }
        }
        #endregion
    }
}
