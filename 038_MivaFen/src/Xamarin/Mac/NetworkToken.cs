/*
 * Converts single-channel samples through one precomputed short table that maps each clamped input
 * sample to an encoded output value. The constructor accepts only a colour space whose
 * BuildActivity is 0. It builds the table by linearising each possible sample and applying a
 * piecewise linear/power curve minus an offset. Both BuildActivity overloads clamp each sample and
 * look it up.
 */
using System;
namespace MivaFen.Xamarin.Mac
{
    internal class NetworkToken
    {
		/// <summary>
		/// Curve coefficients: scale queryHeader, subtracted term addressInstance, exponent
		/// currentCategory, threshold urlHandle.
		/// </summary>
		internal const double addressInstance = 14.025, queryHeader = 269.025, currentCategory = 1 / 2.4, urlHandle = 0.0031308, lockHeader = 12.92;
		private readonly NodeStack inputTable;
        private readonly int maxSampleValue;
        /// <summary>
        /// One entry per sample value 0..maxValue, already reduced by the constructor's offset.
        /// </summary>
        private readonly short[] outputValues;
        internal NetworkToken(TemplateInvoker colorSpace, int maxValue, int offset)
        {
            if (colorSpace.BuildActivity != 0)
            {
                throw new System.ArgumentException(FileCollection.DetachQueue(517634));
            }
            maxSampleValue = maxValue;
            outputValues = new short[maxValue + 1];
            inputTable = NodeStack.PrintServer(colorSpace.namesCount[0], maxValue + 1);
			int i = 0;
			// Uses the linear segment, scaled by parentManager, while inputs stay at or below the
			// threshold; e.g. 0 gives floor(0.5)-offset = -offset.
			while (i <= maxValue && inputTable.lockHeader[i] <= urlHandle)
			{
				outputValues[i] = (short)(System.Math.Floor(parentManager * inputTable.lockHeader[i] + 0.5) - offset);
				i++;
			}
			// All remaining entries use the power segment; once it starts the loop never returns
			// to the linear one. E.g. an input of 1 gives floor(269.025-14.025+0.5)=255, minus
			// offset.
			while (i <= maxValue)
			{
				outputValues[i] = (short)(System.Math.Floor(NetworkToken.queryHeader * System.Math.Pow(inputTable.lockHeader[i], NetworkToken.currentCategory) - NetworkToken.addressInstance + 0.5) - offset);
				i++;
			}
		}
        internal static readonly double parentManager = 3294.6;
        internal virtual void BuildActivity(QueueOptions source, QueueOptions destination)
        {
            int index, value;
            int[] sourceData = (int[])source.TestStub;
            int[] destinationData = (int[])destination.TestStub;
            if (destinationData == null || destinationData.Length < sourceData.Length)
            {
                destinationData = new int[sourceData.Length];
                destination.TestStub = destinationData;
            }

			// The geometry is copied on every call, even when the existing destination array is
			// reused.
			destination.variableCount = source.variableCount;
			destination.nextWindow = source.nextWindow;
			destination.lockHeader = source.lockHeader;
			destination.parentManager = source.parentManager;
			destination.logHandle = source.logHandle;
			destination.namesCount = source.namesCount;
            // Walks lockHeader*parentManager samples from index 0, clamping each to
            // 0..maxSampleValue before the lookup.
            for (index = 0; index < source.lockHeader * source.parentManager; index++)
            {
                value = sourceData[index];
                if (value < 0)
                {
                    value = 0;
                }
                else if (value > maxSampleValue)
                {
                    value = maxSampleValue;
                }
                destinationData[index] = outputValues[value];
            }
        }
        internal virtual void BuildActivity(AspectSite source, AspectSite destination)
        {
            int index, value;
            double[] sourceData = (double[])source.TestStub;
            double[] destinationData = (double[])destination.TestStub;
            if (destinationData == null || destinationData.Length < sourceData.Length)
            {
                destinationData = new double[sourceData.Length];
                destination.TestStub = destinationData;
				// Unlike the integer overload, geometry is copied only when a new array is
				// allocated.
				destination.variableCount = source.variableCount;
				destination.nextWindow = source.nextWindow;
				destination.lockHeader = source.lockHeader;
				destination.parentManager = source.parentManager;
				destination.logHandle = source.logHandle;
				destination.namesCount = source.namesCount;
			}
			for (index = 0; index < source.lockHeader * source.parentManager; index++)
            {
                // The cast truncates toward zero, e.g. 3.9 becomes 3, before clamping.
                value = (int)sourceData[index];
                if (value < 0)
                {
                    value = 0;
                }
                else if (value > maxSampleValue)
                {
                    value = maxSampleValue;
                }
                destinationData[index] = outputValues[value];
            }
        }
    }
}
