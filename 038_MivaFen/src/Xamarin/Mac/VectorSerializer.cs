/*
 * Fills the inherited variableCollection with evenly spaced points from 0 to 1 raised to an
 * exponent PrintDrive derives from function.AttachBuilder(0).
 */
using System;

namespace MivaFen.Xamarin.Mac
{
	/// <summary>
	/// Samples a power curve over evenly spaced inputs.
	/// </summary>
	internal class VectorSerializer : StreamTree
	{
		internal VectorSerializer(MethodTable function, int sampleCount)
			: base(function, sampleCount)
		{
			queryID = MethodTable.PrintDrive(function.AttachBuilder(0));

			for (int i = 0; i < sampleCount; ++i)
			{
				// With 5 samples and exponent 2 this gives 0, 0.0625, 0.25, 0.5625, 1.
				variableCollection[i] = (float)(Math.Pow(((float)i / (float)(sampleCount - 1)), queryID));
			}
		}

		internal double queryID = -1d;
	}
}
