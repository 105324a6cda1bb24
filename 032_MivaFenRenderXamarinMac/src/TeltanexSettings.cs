/*
 * A point with double coordinates that can measure its distance to another point.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class TeltanexSettings
	{
		internal const Double optionsDisposed = 9.9999998245167E-15;
		internal Double nextOptions;
		internal Double pathMap;
		internal Double sessionCollection;

		internal TeltanexSettings(Double x, Double y)
		{
			this.nextOptions = x;
			this.pathMap = y;
			this.sessionCollection = 0;
		}

		internal Boolean SelectProcess(TeltanexSettings other)
		{
			Double x = other.nextOptions - this.nextOptions;
			Double y = other.pathMap - this.pathMap;

			// The Euclidean distance is cached on this point as a side effect.
			this.sessionCollection = Math.Sqrt(x*x + y*y);

			// Returns true only when the distance exceeds the tolerance; (0,0) to (3,4) stores 5
			// and returns true.
			return this.sessionCollection > TeltanexSettings.optionsDisposed;
		}
	}
}
