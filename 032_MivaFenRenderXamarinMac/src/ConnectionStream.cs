using System;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// A path vertex with the distance to the next vertex.
	/// </summary>
	internal class ConnectionStream
	{
		/// <summary>
		/// Float literal, so it holds the nearest float to 1e-14.
		/// </summary>
		internal const double versionMap = 1e-14f;

		internal double uriLength;

		internal double rootVersion;

		internal double dataList;

		internal ConnectionStream(double x, double y)
		{
			this.uriLength = x;
			rootVersion = y;
			dataList = 0;
		}

		/// <summary>
		/// Stores the distance to next, and reports false when the two points nearly coincide.
		/// </summary>
		internal bool FreeForm(ConnectionStream next)
		{
			double dx = next.uriLength - uriLength;
			double dy = next.rootVersion - rootVersion;

			dataList = Math.Sqrt(dx*dx + dy*dy);

			return dataList > versionMap;
		}
	}
}
