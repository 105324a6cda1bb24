/*
 * Resamples a palette-indexed image through a precomputed weight table into packed 32-bit ARGB
 * span pixels. The constructor keeps the palette, the width, the height and the first strip's
 * bytes. AttachPartition asks the interpolator for each output pixel's source position, walks a
 * window of source pixels whose palette indices come from SelectMethod, which returns 0 here and
 * is meant to be overridden, and averages their colours by table weight. The table comes from the
 * NetworkEditor passed in, and the step sizes come from the fields that
 * StreamProvider.DisconnectProject fills.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace SeldaZo
{
	internal class GroupSerializer : StreamProvider
	{
		protected byte[] keywordsDisposed;

		protected int filterID;

		protected int cancelCollection;

		protected byte[] fontEnabled;

		protected int handlerCollection = 14;

		internal GroupSerializer(PdfVisualImage image, ToolbarLoader interpolator, NetworkEditor filter, byte[] colors, byte alpha)
			: base(image, interpolator, filter, alpha)
		{
			optionsLength = 1;
			fontEnabled = colors;
			this.filterID = image.Width;
			this.cancelCollection = image.Height;
			this.keywordsDisposed = (image.ImageStream as PdfImageStream).Strips[0];
		}

		internal virtual int SelectMethod(int x, int y)
		{
			return 0;
		}

		internal virtual void ClonePane(int x, int y, int width, int height, byte[] pixels)
		{
		}

		internal override void AttachPartition(int[] span, int index, int x, int y, int length)
		{
			lastFont.ExtractReference(x + parentSyncObject, y + versionInstance, length);
			int[] color = new int[4];
			int colorIndex = 0;
			uint diameter = timerSet.UnregisterBitmap;
			int filterScale = (int)diameter << 8;
			// Half the filter footprint in 8-bit fixed point: diameter 4 with queryCollection 256
			// (scale 1) gives 512, two source pixels.
			int radiusX = (int)diameter * queryCollection >> 1;
			int radiusY = (int)diameter * nameSet >> 1;
			short[] weights = timerSet.PrintBuilder;
			do
			{
				lastFont.FormatAssistant(ref x, ref y);
				// Moves the sample point back by half the footprint, so the window starts before
				// it on each axis.
				x += filterDisposed - radiusX;
				y += previousOptions - radiusY;
				// Each channel sum starts at 8192 before it is divided by the accumulated weight.
				color[0] = (color[1] = (color[2] = (color[3] = 8192)));
				int yLow = y >> 8;
				int yWeightIndex = (255 - (y & 0xFF)) * previousPath >> 8;
				int totalWeight = 0;
				int xLow = x >> 8;
				// Start index from the complement of the fraction, scaled by the reciprocal step.
				// At userDataID 256 and fraction 0 it is 255, and the taps are 255, 511, 767 and
				// 1023 before 1279 passes 1024 for diameter 4, giving four columns.
				int xWeightIndex = (255 - (x & 0xFF)) * userDataID >> 8;
				int xWeightStart = xWeightIndex;
				// Rows are counted from the other end, so y is flipped against the height before
				// lookup.
				colorIndex = SelectMethod(xLow, this.cancelCollection - yLow - 1);
				int pixelX = xLow;
				int pixelY = yLow;
				while (true)
				{
					int yWeight = weights[yWeightIndex];
					xWeightIndex = xWeightStart;
					while (true)
					{
						// Table entries are scaled by 16384, so the product is shifted right by
						// 14, with 8192 added to round.
						int weight = yWeight * weights[xWeightIndex] + 8192 >> this.handlerCollection;
						color[0] += fontEnabled[colorIndex * 4] * weight;
						color[1] += fontEnabled[colorIndex * 4 + 1] * weight;
						color[2] += fontEnabled[colorIndex * 4 + 2] * weight;
						color[3] += fontEnabled[colorIndex * 4 + 3] * weight;
						totalWeight += weight;
						xWeightIndex += userDataID;
						if (xWeightIndex >= filterScale)
						{
							break;
						}
						pixelX++;
						colorIndex = SelectMethod(pixelX, this.cancelCollection - pixelY - 1);
					}
					yWeightIndex += previousPath;
					if (yWeightIndex >= filterScale)
					{
						break;
					}
					pixelX = xLow;
					pixelY++;
					colorIndex = SelectMethod(pixelX, this.cancelCollection - pixelY - 1);
				}
				color[0] /= totalWeight;
				color[1] /= totalWeight;
				color[2] /= totalWeight;
				color[3] /= totalWeight;
				if (color[0] < 0)
				{
					color[0] = 0;
				}
				if (color[1] < 0)
				{
					color[1] = 0;
				}
				if (color[2] < 0)
				{
					color[2] = 0;
				}
				if (color[3] < 0)
				{
					color[3] = 0;
				}
				if (color[3] > 255)
				{
					color[3] = 255;
				}
				// Alpha is scaled by lineToken: alpha 255 with lineToken 128 gives (32640 + 255)
				// >> 8 = 128.
				color[3] = color[3] * lineToken + 255 >> 8;
				if (color[0] > 255)
				{
					color[0] = 255;
				}
				if (color[1] > 255)
				{
					color[1] = 255;
				}
				if (color[2] > 255)
				{
					color[2] = 255;
				}
				// Alpha goes in the top byte, followed by palette bytes 0, 1 and 2.
				span[index] = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
				index++;
				lastFont = ToolbarLoader.EnableQueue(lastFont);
				length--;
			}
			while (length > 0);
		}
	}
}
