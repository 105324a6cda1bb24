/*
 * Resamples a four-byte-per-pixel image into ARGB ints with a separable weighted filter, taking
 * its radius and weight table from previousReason, then optionally replaces each pixel's alpha
 * with a soft mask. For every output pixel the transform gives a source position in 1/256-pixel
 * units. The loop walks a grid of taps with clamped coordinates, and the weighted sums are divided
 * by the total weight.
 */
using MivaFen.Content;
using MivaFen.Graphics;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
	class ConditionTable: DriveDictionary
	{
		SymbolSettings _shadingencoder;
		protected byte[] parentMessage;
		protected int keywordsAvailable;
		protected int nextLine;
		protected int categoryCache = 14;

		internal ConditionTable(PdfVisualImage image, DiskStream transform, MenuTable filter, byte alpha, SymbolSettings softMask) : 
			base(image, transform, filter, alpha) 
		{
			generatorPosition = 4;
			keywordsAvailable = image.Width;
			nextLine = image.Height;
			_shadingencoder = softMask;

			// The whole image is read from the first strip, so the position arithmetic below needs
			// width × height × 4 bytes there.
			parentMessage = (image.ImageStream as PdfImageStream).Strips[0];
		}

		internal override void ReplaceDockingPane(int[] pixels, int offset, int x, int y, int count)
		{
			filterPosition.ResolveDialog(x + nextLock, y + currentHandler, count);

			int[] accu = new int[4];
			int position = 0;
			int pos_save = offset;
			int radius = (int)previousReason.OpenTeltanex;
			int support = radius << 8;
			int halfx = (radius * childReason) >> 1;
			int halfy = (radius * containerCount) >> 1;
			short[] weights = previousReason.GenerateSymbol;

			int[] bgr2 = new int[count];
			if (_shadingencoder != null)
				_shadingencoder.ReplaceDockingPane(bgr2, 0, x, y, count);

			do
			{
				filterPosition.ShowForm(ref x, ref y);
				// Adds the half-pixel offset colorEnabled and steps back by half the filter
				// footprint, so the taps surround the mapped position.
				x += colorEnabled - halfx;
				y += logLength - halfy;

				accu[0] = accu[1] = accu[2] = accu[3] = 8192;
				int mapy = y >> 8;
				int weighty = ((255 - (y & 255)) * valuesToken) >> 8;
				int total = 0;
				int mapx = x >> 8;
				int weightx = ((255 - (x & 255)) * keywordsLength) >> 8;
				int startwx = weightx;
				int px = mapx;
				int py = mapy;
				int lastx, lasty;

				while (true)
				{
					lasty = py;
					if (lasty < 0)
					{
						lasty = 0;
					}
					else if (lasty >= nextLine)
					{
						lasty = nextLine - 1;
					}
					int wy = weights[weighty];
					weightx = startwx;
					while (true)
					{
						lastx = px;
						if (lastx < 0)
						{
							lastx = 0;
						}
						else if (lastx >= keywordsAvailable)
						{
							lastx = keywordsAvailable - 1;
						}
						// Rows are stored bottom-up: source row y is read from stored row height -
						// 1 - y.
						position = ((nextLine - lasty - 1) * keywordsAvailable + lastx) * generatorPosition;
						// The tap weight is the product of the two table weights, rescaled by 2^14
						// with 8192 added for rounding.
						int weight = (wy * weights[weightx] + 8192) >> categoryCache;
						accu[0] += parentMessage[position] * weight;
						accu[1] += parentMessage[position + 1] * weight;
						accu[2] += parentMessage[position + 2] * weight;
						accu[3] += parentMessage[position + 3] * weight;
						total += weight;
						weightx += keywordsLength;
						if (weightx >= support)
							break;
						px++;
					}
					weighty += valuesToken;
					if (weighty >= support)
						break;
					px = mapx;
					py++;
				}

				accu[0] /= total;
				accu[1] /= total;
				accu[2] /= total;
				accu[3] /= total;

				if (accu[0] < 0)
					accu[0] = 0;
				if (accu[1] < 0)
					accu[1] = 0;
				if (accu[2] < 0)
					accu[2] = 0;
				if (accu[3] < 0)
					accu[3] = 0;
				if (accu[3] > 255)
					accu[3] = 255;
				if (accu[0] > 255)
					accu[0] = 255;
				if (accu[1] > 255)
					accu[1] = 255;
				if (accu[2] > 255)
					accu[2] = 255;

				// Alpha is scaled by the layer alpha as (a * alpha + 255) >> 8, which keeps 0 at 0
				// and 255 at 255 when alpha is 255.
				pixels[offset] = (((accu[3] * currentFilter + 255) >> 8) << 24) + (accu[0] << 16) + (accu[1] << 8) + accu[2];
				offset++;

				filterPosition = DiskStream.TestToolbar(filterPosition);

				count--;
			}
			while (count > 0);

			if (_shadingencoder != null)
			{
				for (int i = 0; i < bgr2.Length; i++)
				{
					pixels[pos_save + i] = (pixels[pos_save + i] & 0x00FFFFFF) + ((((bgr2[i] & 255) * currentFilter + 255) >> 8) << 24);
				}
			}
		}
	}
}
