/*
 * A 2D point held in dataInitialized and currentNames, which can measure its distance to another
 * point and keep that distance in nextTimer.
 */
using System;

namespace SeldaZo
{
	internal class AspectInvoker
	{
		internal const double queryToken = 9.9999998245167E-15;

		internal double dataInitialized;

		internal double currentNames;

		internal double nextTimer;

		internal AspectInvoker(double x, double y)
		{
			this.dataInitialized = x;
			currentNames = y;
			nextTimer = 0;
		}

		internal bool ListVector(AspectInvoker other)
		{
			double dx = other.dataInitialized - dataInitialized;
			double dy = other.currentNames - currentNames;
			nextTimer = Math.Sqrt(dx * dx + dy * dy);
			// Returns true only when the points lie farther apart than the tiny epsilon also held
			// in queryToken, so two coincident points give false.
			return nextTimer > 9.9999998245167E-15;
		}
	}
}
