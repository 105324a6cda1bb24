/*
 * Maps a horizontal destination span through a PdfMatrix and walks the resulting source positions
 * in 8.8 fixed point. OpenPlugin transforms the span's two end points and builds one
 * PluginConverter per axis from start, end and count. RemoveDirectory reads the current x and y,
 * and OpenContext advances both; the renderers call both once per pixel.
 */
using MivaFen.Core;
using MivaFen.Content;
using MivaFen.Functions;
using MivaFen.Graphics;

using UIKit;
using CoreGraphics;
using Foundation;


namespace MivaFen.Render.Xamarin.iOS
{
	internal class NetworkContext
	{
		private const int activeValues = 8;
		private const int urlDisposed = 256;
		private PdfMatrix keywordsMap;
		private PluginConverter versionSet;
		private PluginConverter valuesLength;
		internal NetworkContext(PdfMatrix activeValues)
		{
			keywordsMap = activeValues;
		}

		private NetworkContext(PdfMatrix activeValues, double urlDisposed, double keywordsMap, int versionSet)
			: this(activeValues)
		{
			OpenPlugin(urlDisposed, keywordsMap, versionSet);
		}

		internal PdfMatrix TestIcon
		{
			get
			{
				return keywordsMap;
			}
		}

		internal void OpenPlugin(double activeValues, double urlDisposed, int keywordsMap)
		{
			double a = activeValues;
			double b = urlDisposed;
			this.keywordsMap.TransformPoint(ref a, ref b);

			// Rounds to 1/256 units: with an identity matrix, x = 10.5 gives 2688 and y = 3.5
			// gives 896.
			int c = (int)(a * 256.0 + 0.5);
			int d = (int)(b * 256.0 + 0.5);

			// The end point lies count pixels to the right on the same destination row, so both
			// axes follow the matrix-mapped line.
			a = activeValues + keywordsMap;
			b = urlDisposed;
			this.keywordsMap.TransformPoint(ref a, ref b);

			int e = (int)(a * 256.0 + 0.5);
			int f = (int)(b * 256.0 + 0.5);

			versionSet = new PluginConverter(c, e, keywordsMap);
			valuesLength = new PluginConverter(d, f, keywordsMap);
		}

		internal void ReplaceToolbar(double activeValues, double urlDisposed, int keywordsMap)
		{
			this.keywordsMap.TransformPoint(ref activeValues, ref urlDisposed);
			// Restarts each axis from its current value toward the new transformed end point.
			versionSet = new PluginConverter(versionSet.OpenContext, (int)(activeValues * 256.0 + 0.5), keywordsMap);
			valuesLength = new PluginConverter(valuesLength.OpenContext, (int)(urlDisposed * 256.0 + 0.5), keywordsMap);
		}

		public static NetworkContext OpenContext(NetworkContext activeValues)
		{
			activeValues.versionSet = PluginConverter.RemoveDirectory(activeValues.versionSet);
			activeValues.valuesLength = PluginConverter.RemoveDirectory(activeValues.valuesLength);
			return activeValues;
		}

		internal void RemoveDirectory(ref int activeValues, ref int urlDisposed)
		{
			activeValues = versionSet.OpenContext;
			urlDisposed = valuesLength.OpenContext;
		}
	}
}
