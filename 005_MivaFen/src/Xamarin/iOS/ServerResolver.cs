/*
 * Resamples the source's table onto nextData evenly spaced points by linear interpolation. Each
 * result is scaled from 0..1 to 0..childId and rounded into containerSet.
 */
using System;

namespace MivaFen.Xamarin.iOS
{
	internal class ServerResolver : MenuItemTable
	{
        #region Constructors

		internal ServerResolver(DomainTree nodeInitialized, int nextData, int childId)
			: base(nodeInitialized, nextData, childId)
		{
            int nextDataFloor;
            int nextDataCeiling;
            double nextDataValue;
            double nextCounter;
            // Entry i sits at i * (samples - 1) / (entries - 1) in sample indices. For example, 5
            // samples over 9 entries step by 0.5, and the last entry lands exactly on the last sample.

			{
				double nodeActivatorLow;
				double nodeActivatorHigh;
				double childFunction;
                
                for (int i = 0; i < nextData; ++i)
				{
					nextCounter = (double)i * (nodeInitialized.urlInstance - 1) / (nextData - 1);
					nextDataValue = Math.Floor(nextCounter);
					nextDataFloor = (int)nextDataValue;
					nextDataCeiling = (int)Math.Ceiling(nextCounter);
					// A whole-number position reads one entry. Any other position blends its two
					// neighbours by the fractional part: position 2.5 between entries 1000 and
					// 3000 gives the mean of their scaled values.
					if (nextDataFloor == nextDataCeiling)
						childFunction = DomainTree.ListActivator(nodeInitialized.ResolveAssistant(nextDataFloor));
					else
					{
						nodeActivatorLow = DomainTree.ListActivator(nodeInitialized.ResolveAssistant(nextDataFloor));
						nodeActivatorHigh = DomainTree.ListActivator(nodeInitialized.ResolveAssistant(nextDataCeiling));
						childFunction = nodeActivatorLow + (nodeActivatorHigh - nodeActivatorLow) * (nextCounter - nextDataValue);
					}
					// Rounds half up: a value of 0.5 with childId 255 gives 127.5 + 0.5, which is
					// 128.
					containerSet[i] = (int)Math.Floor(childFunction * childId + 0.5);
				}
			}
		}
		#endregion
	}

}
