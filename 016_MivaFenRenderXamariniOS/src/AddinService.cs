/*
 * Renders indexed pixels by nearest-neighbour lookup. Each destination pixel's 8.8 source position
 * is truncated to whole pixels and clamped to the image, then GenerateDeployment turns it into a
 * palette index that is expanded through a table of four-byte entries.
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
	internal class AddinService : ToolbarInfo
	{
		private byte[] timerID;

		internal AddinService(PdfVisualImage activeValues, NetworkContext urlDisposed, byte[] keywordsMap, byte versionSet)
			: base(activeValues, urlDisposed, versionSet)
		{
			reasonHeader = 1;
			timerID = keywordsMap;
		}

		/// <summary>
		/// Returns the palette index at column x and stored row y; subclasses read their own sample
		/// layout, and this base returns 0.
		/// </summary>
		internal virtual int GenerateDeployment(int activeValues, int urlDisposed)
		{
			return 0;
		}

		private int PaletteValue(int index, int channel)
		{
			// Entries are four bytes, with channel 3 holding alpha. Out-of-range indices clamp to
			// the nearest entry, and a table shorter than four bytes yields 0.
			int count = timerID.Length / 4;
			if (count == 0)
				return 0;
			if (index >= count)
				index = count - 1;
			else if (index < 0)
				index = 0;
			return timerID[index * 4 + channel];
		}

		internal override void ClearPane(int[] activeValues, int urlDisposed, int keywordsMap, int versionSet, int valuesLength)
		{
			session.OpenPlugin(keywordsMap + syncObjectCount, versionSet + wrapperToken, valuesLength);
			int a = rootSession.Width;
			int b = rootSession.Height;
			do
			{
				int c;
				int d = 0;
				int e = 0;
				session.RemoveDirectory(ref d, ref e);
				int f = d >> 8;
				int g = e >> 8;
				if (f < 0)
					f = 0;
				if (f >= a)
					f = a - 1;
				if (g < 0)
					g = 0;
				if (g >= b)
					g = b - 1;
				c = GenerateDeployment(f, rootSession.Height - g - 1);
				// Alpha comes from the palette's fourth byte and is scaled by the opacity byte.
				activeValues[urlDisposed] = (PaletteValue(c, 3) * nameEnabled / 255 << 24) + (PaletteValue(c, 0) << 16) + (PaletteValue(c, 1) << 8)
					+ PaletteValue(c, 2);
				urlDisposed++;
				session = NetworkContext.OpenContext(session);
				valuesLength--;
			}
			while (valuesLength > 0);
		}
	}
}
