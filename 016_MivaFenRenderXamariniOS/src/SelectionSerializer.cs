/*
 * A 2D point whose ShowMenu measures the Euclidean distance to another point, stores it in
 * windowPosition and reports whether it exceeds a tiny threshold.
 */
using System;

using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Functions;
using MivaFen.Resources;
using MivaFen.Scripts;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class SelectionSerializer
	{
		internal double rootLog;

		internal double nextPath;

		internal double windowPosition;
		internal const double wrapperMap = 9.9999998245167E-15;

		internal SelectionSerializer(double wrapperMap, double rootLog)
		{
			this.rootLog = wrapperMap;
			nextPath = rootLog;
			windowPosition = 0.0;
		}

		internal bool ShowMenu(SelectionSerializer wrapperMap)
		{
			double deltaX = wrapperMap.rootLog - rootLog;
			double deltaY = wrapperMap.nextPath - nextPath;
			windowPosition = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
			// From (0,0) to (3,4) the distance is 5, so the result is true; a zero distance
			// returns false.
			return windowPosition > 9.9999998245167E-15;
		}
	}
}
