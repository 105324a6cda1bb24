/*
 * Bilinearly resamples a three-byte RGB image into packed ARGB ints, taking alpha straight from
 * the opacity byte. For each destination pixel, the shared NetworkContext supplies an 8.8 source
 * position, which is shifted back half a pixel. The four clamped neighbours are blended with
 * fraction weights summing to 65536, rounded by starting the sums at 32768.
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
	internal class Template : ToolbarInfo
	{
		internal Template(PdfVisualImage activeValues, NetworkContext urlDisposed, byte keywordsMap)
			: base(activeValues, urlDisposed, keywordsMap)
		{
			reasonHeader = 3;
		}

		internal override void ClearPane(int[] activeValues, int urlDisposed, int keywordsMap, int versionSet, int valuesLength)
		{
			session.OpenPlugin(keywordsMap + syncObjectCount, versionSet + wrapperToken, valuesLength);
			byte[] a = (rootSession.ImageStream as PdfImageStream).Strips[0];
			int b = rootSession.Width;
			int c = rootSession.Height;
			int[] d = new int[3];

			do
			{
				int e;
				int f = 0;
				int g = 0;
				session.RemoveDirectory(ref f, ref g);
				f -= currentCancel;
				g -= messageID;
				int p = f >> 8;
				int h = g >> 8;
				d[0] = d[1] = d[2] = 32768;
				f &= 255;
				g &= 255;
				int i;
				int j = p;
				if (j < 0)
					j = 0;
				if (j >= b)
					j = b - 1;
				int k = h;
				if (k < 0)
					k = 0;
				if (k >= c)
					k = c - 1;
				// Rows are read in reverse, with source row k at stored row Height - k - 1; at the
				// edges the neighbour clamps, so the border pixel repeats.
				e = ((rootSession.Height - k - 1) * b + j) * reasonHeader;
				i = (previousReason - f) * (previousReason - g);
				// For example, red values 100 and 200 with horizontal fraction 64 give (32768 +
				// 49152 * 100 + 16384 * 200) >> 16 = 125.
				d[0] += i * a[e++];
				d[1] += i * a[e++];
				d[2] += i * a[e++];
				j = p + 1;
				if (j < 0)
					j = 0;
				if (j >= b)
					j = b - 1;
				e = ((rootSession.Height - k - 1) * b + j) * reasonHeader;
				i = f * (previousReason - g);
				d[0] += i * a[e++];
				d[1] += i * a[e++];
				d[2] += i * a[e++];
				j = p;
				if (j < 0)
					j = 0;
				if (j >= b)
					j = b - 1;
				k = h + 1;
				if (k < 0)
					k = 0;
				if (k >= c)
					k = c - 1;
				if (k >= c)
					k = c - 1;
				e = ((rootSession.Height - k - 1) * b + j) * reasonHeader;
				i = (previousReason - f) * g;
				d[0] += i * a[e++];
				d[1] += i * a[e++];
				d[2] += i * a[e++];
				j = p + 1;
				if (j < 0)
					j = 0;
				if (j >= b)
					j = b - 1;
				e = ((rootSession.Height - k - 1) * b + j) * reasonHeader;
				i = f * g;
				d[0] += i * a[e++];
				d[1] += i * a[e++];
				d[2] += i * a[e++];
				// nameEnabled is used unscaled as the alpha.
				activeValues[urlDisposed] = (nameEnabled << 24) + (d[0] >> 16 << 16) + (d[1] >> 16 << 8) + (d[2] >> 16);
				urlDisposed++;
				session = NetworkContext.OpenContext(session);
				valuesLength--;
			}
			while (valuesLength > 0);
		}
	}
}
