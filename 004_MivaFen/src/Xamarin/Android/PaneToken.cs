/*
 * Precomputes a short lookup table for input codes 0 to maxValue, then remaps int or double pixel
 * buffers through it. The constructor fills the table from values given by
 * DialogSettings.CheckComponent, using a linear segment up to LinearThreshold and a power curve
 * above it, minus offset. Both AttachControl overloads size the destination, copy the source's
 * shape fields and replace each element with its clamped table entry.
 */
using System;

namespace MivaFen.Xamarin.Android
{
	internal class PaneToken
	{
        internal static readonly double LinearScale = 3294.6;

        internal const double GammaOffset = 14.025;
        internal const double GammaScale = 269.025;
        internal const double InverseGamma = 0.4166666666666667;
        internal const double LinearThreshold = 0.0031308;
        internal const double LinearSlope = 12.92;
        
        private readonly int maxIndex;
        private readonly DialogSettings table;

        private readonly short[] lookup;

	    internal PaneToken(SymbolProvider source, int maxValue, int offset)
	    {
	        // A nonzero AttachControl on the source throws before any table is built.
	        if (source.AttachControl != 0)
	        {
	            throw new ArgumentException(TemplateToken.ListMethod(517318));
	        }

	        maxIndex = maxValue;
	        lookup = new short[maxValue + 1];

	        // The table is asked for maxValue + 1 values, one per code, so it shares indices with
	        // lookup.
	        table = DialogSettings.CheckComponent(source.idPosition[0], maxValue + 1);

	        int index;
            
            for (index = 0; index <= maxValue; index++)
            {
                // The switch happens at the first value above LinearThreshold; every later entry
                // takes the power branch, even one whose own value is smaller.
                if (table.colorToken[index] > LinearThreshold)
                {
                    break;
                }

                // Adding 0.5 before Floor rounds to nearest, and offset is subtracted after
                // rounding, shifting entries by whole units.
                lookup[index] = (short) (Math.Floor(LinearScale * table.colorToken[index] + 0.5) -
                                             offset);
            }

            for (; index <= maxValue; index++)
            {
                // For example, a value of 1 gives floor(269.025 - 14.025 + 0.5) = 255 before
                // offset.
                lookup[index] = (short) (Math.Floor(GammaScale * Math.Pow(table.colorToken[index], InverseGamma) - GammaOffset + 0.5) -
                                             offset);
            }           
        }

        internal virtual void AttachControl(PageType source, PageType destination)
	    {
	        int index, value;
	        int[] sourceData = (int[])source.DeleteEditor;
            int[] destinationData = (int[])destination.DeleteEditor;

            // The destination buffer is reused when it is at least as long as the source's;
            // otherwise a new one is attached.
            if (destinationData == null || destinationData.Length < sourceData.Length)
            {
                destinationData = new int[sourceData.Length];
                destination.DeleteEditor = destinationData;
            }

	        destination.childUrl = source.childUrl;
	        destination.filterSet = source.filterSet;
	        destination.colorToken = source.colorToken;
	        destination.categoryID = source.categoryID;
	        destination.logDisposed = source.logDisposed;
	        destination.idPosition = source.idPosition;

            for (index = 0; index < source.colorToken * source.categoryID; index++)
            {
                value = sourceData[index];
                // Clamping keeps the index inside lookup; with maxValue 255, -4 reads entry 0 and
                // 300 reads entry 255.
                if (value < 0)
                {
                    value = 0;
                }
                else if (value > maxIndex)
                {
                    value = maxIndex;
                }

                destinationData[index] = lookup[value];
            }
	    }

        internal virtual void AttachControl(DriveDictionary source, DriveDictionary destination)
        {
            int index, value;
            double[] sourceData = (double[])source.DeleteEditor;
            double[] destinationData = (double[])destination.DeleteEditor;

            if (destinationData == null || destinationData.Length < sourceData.Length)
            {
                destinationData = new double[sourceData.Length];
                destination.DeleteEditor = destinationData;
            }

            // The shape fields are copied whether or not the buffer is reused.
            destination.childUrl = source.childUrl;
            destination.filterSet = source.filterSet;
            destination.colorToken = source.colorToken;
            destination.categoryID = source.categoryID;
            destination.logDisposed = source.logDisposed;
            destination.idPosition = source.idPosition;

            for (index = 0; index < source.colorToken * source.categoryID; index++)
            {
                // The cast truncates toward zero, so 2.9 reads entry 2 and -0.5 becomes 0.
                value = (int)sourceData[index];
                if (value < 0)
                {
                    value = 0;
                }
                else if (value > maxIndex)
                {
                    value = maxIndex;
                }

                destinationData[index] = lookup[value];
            }
        }
    }
}
