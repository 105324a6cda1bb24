/*
 * A 2D point whose ShowQueue stores the Euclidean distance to another point in firstColor and
 * returns true when that distance exceeds a tiny threshold; from (0, 0) to (3, 4) it stores 5.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class IconSerializer
	{
		internal const double previousOutput = 9.9999998245167E-15;

		internal double activeLock;

		internal double lastNames;

		internal double firstColor;

		internal IconSerializer(double previousOutput, double activeLock)
		{
			this.activeLock = previousOutput;
			lastNames = activeLock;
			firstColor = 0.0;
		}

		internal bool ShowQueue(IconSerializer previousOutput)
		{
			double dx = previousOutput.activeLock - activeLock;
			double dy = previousOutput.lastNames - lastNames;
			firstColor = Math.Sqrt(dx * dx + dy * dy);
			return firstColor > IconSerializer.previousOutput;
		}
	}
}
