/*
 * Bilinearly resamples an indexed image. Each of the four neighbours around a sample point becomes
 * a palette index through GenerateDeployment, is expanded through four-byte palette entries, and
 * is blended with weights that sum to 65536. Positions come from the shared NetworkContext,
 * shifted back half a pixel and split into a whole pixel and an 8-bit fraction.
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
	internal class ReferenceSerializer : ToolbarInfo
	{
		private byte[] timerID;

		internal ReferenceSerializer(PdfVisualImage activeValues, NetworkContext urlDisposed, byte[] keywordsMap, byte versionSet)
			: base(activeValues, urlDisposed, versionSet)
		{
			reasonHeader = 1;
			timerID = keywordsMap;
		}

		/// <summary>
		/// Returns the palette index at column x and stored row y; subclasses read their own
		/// layout, and this base returns 0.
		/// </summary>
		internal virtual int GenerateDeployment(int activeValues, int urlDisposed)
		{
			return 0;
		}

		private int PaletteValue(int index, int channel)
		{
			// Clamps indices to the table, and a table shorter than four bytes yields 0.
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
			int[] c = new int[4];
			do
			{
				int d;
				int e = 0;
				int f = 0;
				session.RemoveDirectory(ref e, ref f);
				e -= currentCancel;
				f -= messageID;
				int n = e >> 8;
				int g = f >> 8;
				// 32768 is half of 65536, so the final >> 16 rounds.
				c[0] = c[1] = c[2] = c[3] = 32768;
				e &= 255;
				f &= 255;
				int h;
				int i = n;
				if (i < 0)
					i = 0;
				if (i >= a)
					i = a - 1;
				int j = g;
				if (j < 0)
					j = 0;
				if (j >= b)
					j = b - 1;
				d = GenerateDeployment(i, rootSession.Height - j - 1);
				// The weights use the fractions e and f: at e = 128 and f = 0, the left and right
				// samples each get 128 * 256 = 32768.
				h = (previousReason - e) * (previousReason - f);
				c[0] += h * PaletteValue(d, 0);
				c[1] += h * PaletteValue(d, 1);
				c[2] += h * PaletteValue(d, 2);
				c[3] += h * PaletteValue(d, 3);
				i = n + 1;
				if (i < 0)
					i = 0;
				if (i >= a)
					i = a - 1;
				d = GenerateDeployment(i, rootSession.Height - j - 1);
				h = e * (previousReason - f);
				c[0] += h * PaletteValue(d, 0);
				c[1] += h * PaletteValue(d, 1);
				c[2] += h * PaletteValue(d, 2);
				c[3] += h * PaletteValue(d, 3);
				i = n;
				if (i < 0)
					i = 0;
				if (i >= a)
					i = a - 1;
				j = g + 1;
				if (j < 0)
					j = 0;
				if (j >= b)
					j = b - 1;
				if (j >= b)
					j = b - 1;
				d = GenerateDeployment(i, rootSession.Height - j - 1);
				h = (previousReason - e) * f;
				c[0] += h * PaletteValue(d, 0);
				c[1] += h * PaletteValue(d, 1);
				c[2] += h * PaletteValue(d, 2);
				c[3] += h * PaletteValue(d, 3);
				i = n + 1;
				if (i < 0)
					i = 0;
				if (i >= a)
					i = a - 1;
				d = GenerateDeployment(i, rootSession.Height - j - 1);
				h = e * f;
				c[0] += h * PaletteValue(d, 0);
				c[1] += h * PaletteValue(d, 1);
				c[2] += h * PaletteValue(d, 2);
				c[3] += h * PaletteValue(d, 3);
				// Alpha combines the blended palette alpha with nameEnabled: (255 + 255 * 255) >>
				// 8 = 255.
				activeValues[urlDisposed] = (255 + (c[3] >> 16) * nameEnabled >> 8 << 24) + (c[0] >> 16 << 16)
					+ (c[1] >> 16 << 8) + (c[2] >> 16);
				urlDisposed++;
				session = NetworkContext.OpenContext(session);
				valuesLength--;
			}
			while (valuesLength > 0);
		}
	}
}
