/*
 * Resamples a four-byte-per-pixel image with a separable kernel read from a signed weight table,
 * producing packed ARGB ints. Each destination pixel takes its source position from the shared
 * NetworkContext, sums clamped neighbours weighted by pairs of table entries and divides by the
 * total weight. An optional second ToolbarInfo, rendered over the same span, supplies the alpha.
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
	internal class ActivitySite : ToolboxConverter
	{
		private ToolbarInfo keywordsID;
		protected byte[] idCollection;
		protected int childReason;
		protected int queryInstance;
		/// <summary>
		/// Shift applied to a product of two table weights; adding 8192 (half of 1 &lt;&lt; 14)
		/// before the shift makes it round.
		/// </summary>
		protected int userDataCache = 14;

		internal ActivitySite(PdfVisualImage activeValues, NetworkContext urlDisposed, IconAttribute keywordsMap, byte versionSet, ToolbarInfo valuesLength)
			: base(activeValues, urlDisposed, keywordsMap, versionSet)
		{
			reasonHeader = 4;
			childReason = activeValues.Width;
			queryInstance = activeValues.Height;
			keywordsID = valuesLength;
			idCollection = (activeValues.ImageStream as PdfImageStream).Strips[0];
		}

		internal override void ClearPane(int[] activeValues, int urlDisposed, int keywordsMap, int versionSet, int valuesLength)
		{
			session.OpenPlugin(keywordsMap + syncObjectCount, versionSet + wrapperToken, valuesLength);
			int[] a = new int[4];
			int b = 0;
			int c = urlDisposed;
			uint w = nextData.ShowActivity;
			// Table walks stop once an offset reaches d, which is ShowActivity times 256.
			int d = (int)w << 8;
			int e = ((int)w * variable) >> 1;
			int f = ((int)w * handlerInstance) >> 1;
			_ = variable;
			short[] g = nextData.FindXmlFile;
			int[] h = new int[valuesLength];
			// The mask uses the same start point and count, so h[v] lines up with activeValues[c +
			// v].
			if (keywordsID != null)
				keywordsID.ClearPane(h, 0, keywordsMap, versionSet, valuesLength);

			do
			{
				session.RemoveDirectory(ref keywordsMap, ref versionSet);
				keywordsMap += currentCancel - e;
				versionSet += messageID - f;
				a[0] = a[1] = a[2] = a[3] = 8192;
				int i = versionSet >> 8;
				// Start offsets come from the complement of the 8-bit fraction: fraction 0 starts
				// at (255 * lastUrl) >> 8, and fraction 255 starts at 0.
				int j = ((255 - (versionSet & 255)) * lastUrl) >> 8;
				int k = 0;
				int l = keywordsMap >> 8;
				int m = ((255 - (keywordsMap & 255)) * namesSet) >> 8;
				int n = m;
				int o = l;
				int p = i;
				int q = o;
				int r = p;
				while (true)
				{
					r = p;
					if (r < 0)
						r = 0;
					else if (r >= queryInstance)
						r = queryInstance - 1;
					int t = g[j];
					m = n;
					while (true)
					{
						q = o;
						if (q < 0)
							q = 0;
						else if (q >= childReason)
							q = childReason - 1;
						// Stored rows run in reverse, so source row r is read from queryInstance -
						// r - 1.
						b = ((queryInstance - r - 1) * childReason + q) * reasonHeader;
						int u = (t * g[m] + 8192) >> userDataCache;
						a[0] += idCollection[b] * u;
						a[1] += idCollection[b + 1] * u;
						a[2] += idCollection[b + 2] * u;
						a[3] += idCollection[b + 3] * u;
						k += u;
						m += namesSet;
						if (m >= d)
							break;
						o++;
					}
					j += lastUrl;
					if (j >= d)
						break;
					o = l;
					p++;
				}

				// Signed weights can push the averages outside 0..255, hence the clamps below.
				a[0] /= k;
				a[1] /= k;
				a[2] /= k;
				a[3] /= k;
				if (a[0] < 0)
					a[0] = 0;
				if (a[1] < 0)
					a[1] = 0;
				if (a[2] < 0)
					a[2] = 0;
				if (a[3] < 0)
					a[3] = 0;
				if (a[3] > 255)
					a[3] = 255;
				if (a[0] > 255)
					a[0] = 255;
				if (a[1] > 255)
					a[1] = 255;
				if (a[2] > 255)
					a[2] = 255;
				// Alpha 255 with nameEnabled 255 gives (65025 + 255) >> 8 = 255.
				activeValues[urlDisposed] = ((((a[3] * nameEnabled + 255) >> 8) << 24)
					+ (a[0] << 16) + (a[1] << 8) + (a[2]));

				urlDisposed++;
				session = NetworkContext.OpenContext(session);
				valuesLength--;
			}
			while (valuesLength > 0);

			if (keywordsID != null)
			{
				for (int v = 0; v < h.Length; v++)
					activeValues[c + v] = ((int)(activeValues[c + v] & 0xffffff) + (((h[v] & 255) * nameEnabled + 255) >> 8 << 24));
			}
		}
	}
}
