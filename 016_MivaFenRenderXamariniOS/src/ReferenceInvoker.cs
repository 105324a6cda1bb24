/*
 * Bilinearly resamples a four-byte RGBA image into a span of packed ARGB ints, with an optional
 * second ToolbarInfo whose output replaces the alpha. Each pixel's source position comes from the
 * shared NetworkContext, is shifted back half a pixel, and is split into a whole pixel and an
 * 8-bit fraction. The four clamped neighbours are then blended with weights that sum to 65536.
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
	internal class ReferenceInvoker : ToolbarInfo
	{
		private ToolbarInfo keywordsID;

		internal ReferenceInvoker(PdfVisualImage activeValues, NetworkContext urlDisposed, byte keywordsMap, ToolbarInfo versionSet)
			: base(activeValues, urlDisposed, keywordsMap)
		{
			reasonHeader = 4;
			keywordsID = versionSet;
		}

		internal override void ClearPane(int[] activeValues, int urlDisposed, int keywordsMap, int versionSet, int valuesLength)
		{
			session.OpenPlugin(keywordsMap + syncObjectCount, versionSet + wrapperToken, valuesLength);
			byte[] a = (rootSession.ImageStream as PdfImageStream).Strips[0];
			int b = rootSession.Width;
			int c = rootSession.Height;
			int[] d = new int[4];
			int[] e = new int[valuesLength];
			int f;
			int g = urlDisposed;

			if (keywordsID != null)
				keywordsID.ClearPane(e, 0, keywordsMap, versionSet, valuesLength);

			do
			{
				int h = 0;
				int i = 0;
				session.RemoveDirectory(ref h, ref i);
				// Subtracting half a pixel makes the integer part the upper-left neighbour.
				// Arithmetic shifts floor negative values, so -64 gives pixel -1 with fraction
				// 192, and -1 then clamps to 0.
				h -= currentCancel;
				i -= messageID;
				int s = h >> 8;
				int j = i >> 8;
				// Starting at 32768, half of 65536, makes the final >> 16 round.
				d[0] = d[1] = d[2] = d[3] = 32768;
				h &= 255;
				i &= 255;
				int k;
				int l = s;
				if (l < 0)
					l = 0;
				if (l >= b)
					l = b - 1;
				int m = j;
				if (m < 0)
					m = 0;
				if (m >= c)
					m = c - 1;
				f = ((rootSession.Height - m - 1) * b + l) * reasonHeader;
				// This is the upper-left weight: fractions 64 and 0 give 192 * 256 = 49152,
				// leaving 16384 for the right-hand neighbour.
				k = (previousReason - h) * (previousReason - i);
				// A fully transparent neighbour adds white (255) to the colour channels and
				// nothing to alpha.
				if (a[f + 3] == 0)
				{
					d[0] += k * parentKeywords;
					d[1] += k * parentKeywords;
					d[2] += k * parentKeywords;
				}
				else
				{
					d[0] += k * a[f++];
					d[1] += k * a[f++];
					d[2] += k * a[f++];
					d[3] += k * a[f++];
				}
				l = s + 1;
				if (l < 0)
					l = 0;
				if (l >= b)
					l = b - 1;
				f = ((rootSession.Height - m - 1) * b + l) * reasonHeader;
				k = h * (previousReason - i);
				if (a[f + 3] == 0)
				{
					d[0] += k * parentKeywords;
					d[1] += k * parentKeywords;
					d[2] += k * parentKeywords;
				}
				else
				{
					d[0] += k * a[f++];
					d[1] += k * a[f++];
					d[2] += k * a[f++];
					d[3] += k * a[f++];
				}
				l = s;
				if (l < 0)
					l = 0;
				if (l >= b)
					l = b - 1;
				m = j + 1;
				if (m < 0)
					m = 0;
				if (m >= c)
					m = c - 1;
				if (m >= c)
					m = c - 1;
				f = ((rootSession.Height - m - 1) * b + l) * reasonHeader;
				k = (previousReason - h) * i;
				if (a[f + 3] == 0)
				{
					d[0] += k * parentKeywords;
					d[1] += k * parentKeywords;
					d[2] += k * parentKeywords;
				}
				else
				{
					d[0] += k * a[f++];
					d[1] += k * a[f++];
					d[2] += k * a[f++];
					d[3] += k * a[f++];
				}
				l = s + 1;
				if (l < 0)
					l = 0;
				if (l >= b)
					l = b - 1;
				f = ((rootSession.Height - m - 1) * b + l) * reasonHeader;
				k = h * i;
				if (a[f + 3] == 0)
				{
					d[0] += k * parentKeywords;
					d[1] += k * parentKeywords;
					d[2] += k * parentKeywords;
				}
				else
				{
					d[0] += k * a[f++];
					d[1] += k * a[f++];
					d[2] += k * a[f++];
					d[3] += k * a[f++];
				}

				// Alpha is the blended alpha scaled by nameEnabled / 255.
				activeValues[urlDisposed] = (((d[3] >> 16) * nameEnabled / 255) << 24) + (d[0] >> 16 << 16)
					+ (d[1] >> 16 << 8) + (d[2] >> 16);

				urlDisposed++;
				session = NetworkContext.OpenContext(session);
				valuesLength--;
			}
			while (valuesLength > 0);

			if (keywordsID != null)
			{
				// Keeps the resampled RGB and takes alpha from the mask's low byte, scaled by
				// nameEnabled and shifted down 8 bits with rounding.
				for (int o = 0; o < e.Length; o++)
					activeValues[g + o] = (int)(activeValues[g + o] & 0xffffff) + (((e[o] & parentKeywords) * nameEnabled + parentKeywords) >> outputCollection << 24);
			}
		}
	}
}
