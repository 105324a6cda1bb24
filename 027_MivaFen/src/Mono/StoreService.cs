/*
 * Resamples the converter's entries into generatorHandle integer slots by linear interpolation,
 * scaling each result by filterList.
 */
using System;

namespace MivaFen.Mono
{
    internal class StoreService : ProcessTree
    {
        internal StoreService(DatabaseConverter activeUserData, int generatorHandle, int filterList) : base(activeUserData, generatorHandle, filterList)
        {
            int lowerIndex, upperIndex;
            double floorPosition, position;
            // The step is computed in float. Example: 3 source entries and 5 outputs give a step
            // of 0.5.
            double step = (float)(activeUserData.windowDisposed - 1) / (float)(generatorHandle - 1);

            double lowerValue, upperValue, value;
            for (int i = 0; i < generatorHandle; i++)
            {
                position = i * step;
                floorPosition = Math.Floor(position);
                lowerIndex = (int)floorPosition;
                upperIndex = (int)Math.Ceiling(position);
                // Positions that land on a whole index skip interpolation and use that entry
                // alone.
                if (lowerIndex == upperIndex)
                    value = DatabaseConverter.FreeDisk(activeUserData.CloseOptions(lowerIndex));
                else
                {
                    lowerValue = DatabaseConverter.FreeDisk(activeUserData.CloseOptions(lowerIndex));
                    upperValue = DatabaseConverter.FreeDisk(activeUserData.CloseOptions(upperIndex));
                    value = lowerValue + (upperValue - lowerValue) * (position - floorPosition);
                }
                // Scales and rounds halves up. Example: a value of 0.25 with filterList 255 gives
                // Floor(64.25) = 64.
                uriMap[i] = (int)Math.Floor(value * filterList + 0.5);
            }
        }
    }
}
