/*
 * A mutable pair of integer X and Y coordinates that the constructor sets and callers may
 * overwrite.
 */
using System;

namespace MivaFen.View.Xamarin.Mac
{
	internal class IntPoint
	{
		internal Int32 X;
		internal Int32 Y;

		internal IntPoint(Int32 x, Int32 y)
		{
			this.X = x;
			this.Y = y;
		}
	}
}
