/*
 * Resamples an image for a run of output pixels with a separable filter kernel and writes packed
 * ARGB ints. For each output pixel, the inherited position iterator gives a fixed-point source
 * point with 8 fractional bits, and the kernel is centred on it. Four-byte samples from the
 * image's first strip are weighted and summed, then normalised, clamped and given the alpha scale
 * rootLog. An optional soft mask then replaces the alpha of the whole run.
 */
using MivaFen.Content;
using MivaFen.Core;
namespace SeldaZo
{
	internal class OutlineConverter : BuilderContext
	{
		private ActivityEditor softMask;

		protected byte[] userDataCache;

		protected int currentData;

		protected int timerEnabled;

		/// <summary>
		/// Right shift that brings the product of two kernel weights back to weight scale.
		/// </summary>
		protected int captionDisposed = 14;

		internal OutlineConverter(PdfVisualImage image, ProjectSettings transform, VectorCollection filter, byte alpha, ActivityEditor softMask)
			: base(image, transform, filter, alpha)
		{
			// Four bytes per source sample.
			lockInstance = 4;
			currentData = image.Width;
			timerEnabled = image.Height;
			this.softMask = softMask;
			userDataCache = (image.ImageStream as PdfImageStream).Strips[0];
		}

		internal override void TestDirectory(int[] pixels, int offset, int x, int y, int count)
		{
			reasonPosition.SortOutline(x + pathPosition, y + nextNode, count);
			int[] channels = new int[4];
			int sourceIndex = 0;
			int startOffset = offset;
			uint radius = previousNode.PublishFunction;
			int weightLimit = (int)radius << 8;
			int offsetX = (int)radius * colorCollection >> 1;
			int offsetY = (int)radius * syncObjectLength >> 1;
			short[] weights = previousNode.DetachVector;
			int[] maskValues = new int[count];
			if (softMask != null)
			{
				// Filled before the loop, because the loop overwrites x and y.
				softMask.TestDirectory(maskValues, 0, x, y, count);
			}
			// The body runs before count is tested, so a call with count 0 still writes one pixel.
			do
			{
				reasonPosition.UncheckDeployment(ref x, ref y);
				x += childFont - offsetX;
				y += propStoreDisposed - offsetY;
				channels[0] = (channels[1] = (channels[2] = (channels[3] = 8192)));
				int startRow = y >> 8;
				// The fractional parts pick the starting weight in the kernel table; the indexes
				// then advance by idEnabled and idCollection until they reach radius << 8.
				int rowWeightIndex = (255 - (y & 0xFF)) * idEnabled >> 8;
				int weightSum = 0;
				int startColumn = x >> 8;
				int startColumnWeightIndex = (255 - (x & 0xFF)) * idCollection >> 8;
				int column = startColumn;
				int row = startRow;
				while (true)
				{
					// Samples beyond the image repeat the edge row; columns are clamped the same
					// way below.
					int clampedRow = row;
					if (clampedRow < 0)
					{
						clampedRow = 0;
					}
					else if (clampedRow >= timerEnabled)
					{
						clampedRow = timerEnabled - 1;
					}
					int rowWeight = weights[rowWeightIndex];
					int columnWeightIndex = startColumnWeightIndex;
					while (true)
					{
						int clampedColumn = column;
						if (clampedColumn < 0)
						{
							clampedColumn = 0;
						}
						else if (clampedColumn >= currentData)
						{
							clampedColumn = currentData - 1;
						}
						// Rows are read from the bottom up, and channel 0 ends up as red.
						sourceIndex = ((timerEnabled - clampedRow - 1) * currentData + clampedColumn) * lockInstance;
						int weight = rowWeight * weights[columnWeightIndex] + 8192 >> this.captionDisposed;
						channels[0] += userDataCache[sourceIndex] * weight;
						channels[1] += userDataCache[sourceIndex + 1] * weight;
						channels[2] += userDataCache[sourceIndex + 2] * weight;
						channels[3] += userDataCache[sourceIndex + 3] * weight;
						weightSum += weight;
						columnWeightIndex += idCollection;
						if (columnWeightIndex >= weightLimit)
						{
							break;
						}
						column++;
					}
					rowWeightIndex += idEnabled;
					if (rowWeightIndex >= weightLimit)
					{
						break;
					}
					column = startColumn;
					row++;
				}
				// Dividing by the summed weights normalises the result; the clamps below pull any
				// value outside 0..255 back into range.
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
				// Alpha is scaled by rootLog: 255 with rootLog 128 gives (32640 + 255) >> 8 = 128.
				pixels[offset] = (channels[3] * rootLog + 255 >> 8 << 24) + (channels[0] << 16) + (channels[1] << 8) + channels[2];
				offset++;
				reasonPosition = ProjectSettings.UnregisterToolbar(reasonPosition);
			}
			while (--count > 0);
			if (softMask != null)
			{
				for (int i = 0; i < maskValues.Length; i++)
				{
					// Only the low byte of each mask value is used, scaled by rootLog like the
					// image alpha.
					pixels[startOffset + i] = (pixels[startOffset + i] & 0xFFFFFF) + ((maskValues[i] & 0xFF) * rootLog + 255 >> 8 << 24);
				}
			}
		}
	}
}
