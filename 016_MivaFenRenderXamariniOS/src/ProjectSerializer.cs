/*
 * Stores x in urlDisposed and y in keywordsMap. OpenPlugin records the straight-line distance to
 * another point in versionSet.
 */
using System;

namespace MivaFen.Render.Xamarin.iOS
{
/// <summary>
/// Represents point - 2d object
/// </summary>
	internal class ProjectSerializer
	{
		internal const double activeValues = 9.9999998245167e-15;
		internal double urlDisposed;
		internal double keywordsMap;
		internal double versionSet;


		internal ProjectSerializer(double activeValues, double urlDisposed)
		{
			this.urlDisposed = activeValues;
			keywordsMap = urlDisposed;
			versionSet = 0.0;
		}

		internal bool OpenPlugin(ProjectSerializer activeValues)
		{
			double dx = activeValues.urlDisposed - urlDisposed;
			double dy = activeValues.keywordsMap - keywordsMap;
			versionSet = Math.Sqrt(dx * dx + dy * dy);
			// Returns true only when the points are farther apart than the tiny threshold. For
			// example, (0,0) to (3,4) gives a distance of 5, so it returns true.
			return versionSet > ProjectSerializer.activeValues;
		}
	};
}
