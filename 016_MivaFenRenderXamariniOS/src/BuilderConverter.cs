/*
 * Resamples a three-byte-per-pixel image with a table-driven kernel walk and produces ARGB ints
 * whose alpha comes only from the opacity byte. Each destination pixel reads its source position
 * from the shared NetworkContext, accumulates clamped neighbours weighted by products of table
 * entries, and divides by the total weight.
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
	internal class BuilderConverter : ToolboxConverter
	{
		protected byte[] idCollection;
		protected int childReason;
		protected int queryInstance;
		protected int userDataCache = 14;

		internal BuilderConverter(PdfVisualImage activeValues, NetworkContext urlDisposed, IconAttribute keywordsMap, byte versionSet)
			: base(activeValues, urlDisposed, keywordsMap, versionSet)
		{
			reasonHeader = 3;
			childReason = activeValues.Width;
			queryInstance = activeValues.Height;
			idCollection = (activeValues.ImageStream as PdfImageStream).Strips[0];
		}

		internal override void ClearPane(int[] activeValues, int urlDisposed, int keywordsMap, int versionSet, int valuesLength)
		{
			session.OpenPlugin(keywordsMap + syncObjectCount, versionSet + wrapperToken, valuesLength);
			int[] a = new int[3];
			int b = 0;
			uint t = nextData.ShowActivity;
			// Table walks end when an offset reaches c, which is ShowActivity times 256.
			int c = (int)t << 8;
			int d = ((int)t * variable) >> 1;
			int e = ((int)t * handlerInstance) >> 1;
			_ = variable;
			short[] f = nextData.FindXmlFile;
			do
			{
				session.RemoveDirectory(ref keywordsMap, ref versionSet);
				keywordsMap += currentCancel - d;
				versionSet += messageID - e;
				a[0] = a[1] = a[2] = 8192;
				int g = versionSet >> 8;
				// Row and column table offsets start from the complement of the 8-bit fraction and
				// advance by lastUrl and by namesSet.
				int h = ((255 - (versionSet & 255)) * lastUrl) >> 8;
				int i = 0;
				int j = keywordsMap >> 8;
				int k = ((255 - (keywordsMap & 255)) * namesSet) >> 8;
				int l = k;
				int m = j;
				int n = g;
				int o = m;
				int p = n;
				while (true)
				{
					p = n;
					if (p < 0)
						p = 0;
					else if (p >= queryInstance)
						p = queryInstance - 1;
					int r = f[h];
					k = l;
					while (true)
					{
						o = m;
						if (o < 0)
							o = 0;
						else if (o >= childReason)
							o = childReason - 1;
						// Stored rows run in reverse, with source row p at queryInstance - p - 1;
						// rows and columns past the edge clamp to it.
						b = ((queryInstance - p - 1) * childReason + o) * reasonHeader;
						int s = (r * f[k] + 8192) >> userDataCache;
						a[0] += idCollection[b] * s;
						a[1] += idCollection[b + 1] * s;
						a[2] += idCollection[b + 2] * s;
						i += s;
						k += namesSet;
						if (k >= c)
							break;
						m++;
					}
					h += lastUrl;
					if (h >= c)
						break;
					m = j;
					n++;
				}

				// Dividing by the total weight i gives an average; signed weights can leave
				// 0..255, so the results are clamped.
				a[0] /= i;
				a[1] /= i;
				a[2] /= i;
				if (a[0] < 0)
					a[0] = 0;
				if (a[1] < 0)
					a[1] = 0;
				if (a[2] < 0)
					a[2] = 0;
				if (a[0] > 255)
					a[0] = 255;
				if (a[1] > 255)
					a[1] = 255;
				if (a[2] > 255)
					a[2] = 255;
				// Alpha depends only on nameEnabled: 128 gives (32640 + 255) >> 8 = 128.
				activeValues[urlDisposed] = ((255 * nameEnabled + 255) >> 8 << 24)
					+ (a[0] << 16) + (a[1] << 8) + (a[2]);

				urlDisposed++;
				session = NetworkContext.OpenContext(session);
				valuesLength--;
			}
			while (valuesLength > 0);
		}
	}
}
