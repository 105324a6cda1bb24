/*
 * Resamples the converter's entries into the requested number of slots by linear interpolation.
 */
using System;

namespace MivaFen.Mono
{
    internal class OutlineContext : EmulatorScope
    {
        internal OutlineContext(DatabaseConverter activeUserData, int generatorHandle) : base(activeUserData, generatorHandle)
        {
            int lowerIndex, upperIndex;
            double floorPosition, position;
            double lowerValue, upperValue;
            for (int i = 0; i < generatorHandle; i++)
            {
                // Maps output index i onto the source index range. Example: 5 source entries and 9
                // outputs give position 0.5 for i = 1.
                position = (double)i * (activeUserData.generatorHandle - 1) / (generatorHandle - 1);
                floorPosition = Math.Floor(position);
                lowerIndex = (int)floorPosition;
                upperIndex = (int)Math.Ceiling(position);
                // Whole positions read one source entry directly.
                if (lowerIndex == upperIndex)
                    uriMap[i] = (float)DatabaseConverter.FreeDisk(activeUserData.CloseOptions(lowerIndex));
                else
                {
                    lowerValue = DatabaseConverter.FreeDisk(activeUserData.CloseOptions(lowerIndex));
                    upperValue = DatabaseConverter.FreeDisk(activeUserData.CloseOptions(upperIndex));
                    // Blends the two neighbours. At position 0.5 the result is their average,
                    // rounded to float precision.
                    uriMap[i] = (float)(lowerValue + (upperValue - lowerValue) * (position - floorPosition));
                }
            }
        }
    }
}
