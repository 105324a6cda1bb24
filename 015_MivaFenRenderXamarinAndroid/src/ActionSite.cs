/*
 * Resamples a source image into a run of packed 32-bit colors. For each of count output pixels,
 * QuoteMenuItem gets a fixed-point source position (8 fractional bits) from keywordsPosition. It
 * then sums a kernel of 4-byte source pixels, each weighted by a row weight times a column weight
 * from one table. Finally it divides by the weight sum, clamps, scales the fourth channel and
 * packs the result. Subclasses supply the pixel lookup through CloseAddin; the base maps every
 * position to pixel 0.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ActionSite : CommandResolver
	{
		protected byte[] containerPosition;

		protected int captionAvailable;

		protected int lineHandle;

		/// <summary>
		/// Source pixels at 4 bytes each; pixel index i reads bytes 4i to 4i+3.
		/// </summary>
		protected byte[] firstVersion;

		/// <summary>
		/// Right shift applied to the product of two table weights; adding 8192, half of 2^14,
		/// rounds that product to nearest instead of truncating.
		/// </summary>
		protected int valuesHandle = 14;

		internal ActionSite(PdfVisualImage image, ReferenceQueue queue, PackageCollection packages, byte[] pixels, byte components)
			: base(image, queue, packages, components)
		{
			pathPosition = 1;
			firstVersion = pixels;
			captionAvailable = image.Width;
			lineHandle = image.Height;
			containerPosition = (image.ImageStream as PdfImageStream).Strips[0];
		}

		internal virtual int CloseAddin(int x, int y)
		{
			return 0;
		}

		internal virtual void DeleteControl(int x, int y, int width, int height, byte[] buffer)
		{
		}

		internal override void QuoteMenuItem(int[] destination, int offset, int x, int y, int count)
		{
			keywordsPosition.UpdateView(x + versionMap, y + childUrl, count);
			int[] channels = new int[4];
			int pixelIndex = 0;
			int scale = (int)captionEnabled.DisconnectBookmark;
			// Weight indices start at the scaled fraction and step until they reach scale << 8,
			// which ends the current kernel row or column.
			int kernelLimit = scale << 8;
			int halfWidth = scale * previousData >> 1;
			int halfHeight = scale * currentLine >> 1;
			short[] weights = captionEnabled.QuoteAction;
			do
			{
				keywordsPosition.QuoteComponent(ref x, ref y);
				x += outputMap - halfWidth;
				y += fontInstance - halfHeight;
				channels[0] = (channels[1] = (channels[2] = (channels[3] = 8192)));
				// Integer and fractional parts of the position: y = 0x350 gives row 3 and fraction
				// 80, so the first row weight index is (255 - 80) * propStoreMap >> 8.
				int row = y >> 8;
				int rowWeightIndex = ((255 - (y & 0xFF)) * propStoreMap) >> 8;
				int weightSum = 0;
				int column = x >> 8;
				int columnWeightIndex = ((255 - (x & 0xFF)) * nextData) >> 8;
				int firstColumnWeightIndex = columnWeightIndex;
				pixelIndex = CloseAddin(column, lineHandle - row - 1);
				int currentColumn = column;
				int currentRow = row;
				while (true)
				{
					int rowWeight = weights[rowWeightIndex];
					columnWeightIndex = firstColumnWeightIndex;
					while (true)
					{
						int weight = (rowWeight * weights[columnWeightIndex] + 8192) >> valuesHandle;
						channels[0] += firstVersion[pixelIndex * 4] * weight;
						channels[1] += firstVersion[pixelIndex * 4 + 1] * weight;
						channels[2] += firstVersion[pixelIndex * 4 + 2] * weight;
						channels[3] += firstVersion[pixelIndex * 4 + 3] * weight;
						weightSum += weight;
						columnWeightIndex += nextData;
						if (columnWeightIndex >= kernelLimit)
						{
							break;
						}
						currentColumn++;
						pixelIndex = CloseAddin(currentColumn, lineHandle - currentRow - 1);
					}
					rowWeightIndex += propStoreMap;
					if (rowWeightIndex >= kernelLimit)
					{
						break;
					}
					currentColumn = column;
					currentRow++;
					pixelIndex = CloseAddin(currentColumn, lineHandle - currentRow - 1);
				}
				channels[0] /= weightSum;
				channels[1] /= weightSum;
				channels[2] /= weightSum;
				channels[3] /= weightSum;
				if (channels[0] < 0)
				{
					channels[0] = 0;
				}
				if (channels[1] < 0)
				{
					channels[1] = 0;
				}
				if (channels[2] < 0)
				{
					channels[2] = 0;
				}
				if (channels[3] < 0)
				{
					channels[3] = 0;
				}
				if (channels[3] > 255)
				{
					channels[3] = 255;
				}
				// Scales the fourth channel by nextQuery/256, rounding up: 255 with nextQuery 128
				// gives (32640 + 255) >> 8 = 128.
				channels[3] = channels[3] * nextQuery + 255 >> 8;
				if (channels[0] > 255)
				{
					channels[0] = 255;
				}
				if (channels[1] > 255)
				{
					channels[1] = 255;
				}
				if (channels[2] > 255)
				{
					channels[2] = 255;
				}
				// Fourth channel goes in bits 24-31, then channels 0, 1 and 2 in the lower bytes.
				destination[offset] = (channels[3] << 24) + (channels[0] << 16) + (channels[1] << 8) + channels[2];
				offset++;
				keywordsPosition = ReferenceQueue.AttachEmulator(keywordsPosition);
				count--;
			}
			while (count > 0);
		}
	}
}
