/*
 * Resamples the MenuEventArgs entries to rootContainer points by linear interpolation. Each value
 * is then scaled by containerCache and rounded into the inherited integer table.
 */
using System;

using MivaFen;

namespace MivaFen.Xamarin.Android
{
    internal class FileSerializer : XmlFileProvider
    {
        #region Constructors
        internal FileSerializer(MenuEventArgs versionCache, int rootContainer, int containerCache) : base(versionCache, rootContainer, containerCache)
        {
            // step spreads the outputs over source indices 0 to parentCancel − 1, e.g.
            // parentCancel 3 and 5 outputs give step 0.5, so positions 0, 0.5, 1, 1.5 and 2.
            double step = (versionCache.parentCancel - 1) / (float)(rootContainer - 1);
            int lowerIndex, upperIndex;
            for (int versionCache_i = 0; versionCache_i < rootContainer; versionCache_i++)
            {
                double position = versionCache_i * step;
                double lower = Math.Floor(position);
                lowerIndex = (int)lower;
                double upper = Math.Ceiling(position);
                upperIndex = (int)upper;
                double value;
                // Whole positions take one entry; otherwise the neighbours are blended by the
                // fraction, e.g. position 0.5 averages entries 0 and 1.
                if (lowerIndex == upperIndex)
                {
                    value = MenuEventArgs.BatchBuildCondition(versionCache.EnableSymbol(lowerIndex));
                }
                else
                {
                    double lowerValue = MenuEventArgs.BatchBuildCondition(versionCache.EnableSymbol(lowerIndex));
                    double upperValue = MenuEventArgs.BatchBuildCondition(versionCache.EnableSymbol(upperIndex));
                    value = lowerValue + (upperValue - lowerValue) * (position - lower);
                }
                // Rounds half up after scaling, e.g. value 0.5 with containerCache 255 gives
                // floor(127.5 + 0.5) = 128.
                outputList[versionCache_i] = (int)Math.Floor(value * containerCache + 0.5);
            }
        }
        #endregion
    }
}
