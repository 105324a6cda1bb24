/*
 * Resamples the source's userDataPosition samples into count evenly spaced entries by linear
 * interpolation. Each sample is converted through ComponentContext.SortServer, then scaled by
 * maxValue and rounded into colorToken.
 */
using System;

namespace MivaFen.Xamarin.Android
{
	internal class MenuScope : AssemblySet
	{
	    internal MenuScope(ComponentContext source, int count, int maxValue) : base(source, count, maxValue)
	    {
	        int lowerIndex;
            int upperIndex;
            double upperPosition;
            double lowerPosition;
            double position;
            double startValue;
            double endValue;
            double value;

	        // Maps count entries end to end onto the source's userDataPosition samples; e.g. 3
	        // samples into 5 entries gives positions 0, 0.5, 1, 1.5 and 2.
            for (int index = 0; index < count; index++)
            {
                position = (double) index * (source.userDataPosition - 1) / (count - 1);
                
                lowerPosition = Math.Floor(position);
                lowerIndex = (int)lowerPosition;

                upperPosition = Math.Ceiling(position);
                upperIndex = (int) upperPosition;

                // A whole-number position has an equal floor and ceiling, so one sample is read
                // directly and no neighbour is needed.
                if (lowerIndex == upperIndex)
                {
                    value = ComponentContext.SortServer(source.TestAction(lowerIndex));
                }
                else
                {
                    startValue = ComponentContext.SortServer(source.TestAction(lowerIndex));
                    endValue = ComponentContext.SortServer(source.TestAction(upperIndex));

                    // At position 1.5 with converted samples 0.2 and 0.6, the value is 0.2 + 0.4 *
                    // 0.5 = 0.4.
                    value = startValue + (endValue - startValue) * (position - lowerPosition);
                }

                // Adding 0.5 before Floor rounds halves upward; value 0.4 with maxValue 255 gives
                // floor(102.5) = 102.
                colorToken[index] = (int) Math.Floor(value * maxValue + 0.5);
            }
	    }       
	}
}
