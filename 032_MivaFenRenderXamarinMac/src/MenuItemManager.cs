/*
 * Resamples a four-byte-per-pixel image through a separable filter kernel into packed 32-bit
 * pixels, with an optional soft mask that overrides alpha. Kernel size and a table of short
 * weights come from variableInitialized; for each output pixel the loops visit the source rows and
 * columns the kernel covers, stepping table indices until they reach size << 8. Weighted byte sums
 * are divided by the total weight and clamped to 0..255.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal  class MenuItemManager : DriveList
	{
		QueueLoader maskFilter;
		protected byte[] userDataMap;
		protected int lastContainer;
		protected int versionInitialized;
		/// <summary>
		/// Right shift applied to each product of two table weights.
		/// </summary>
		protected int fontInitialized = 14;

		internal MenuItemManager (PdfVisualImage image, MenuEventArgs mapper, FunctionLoader kernel, byte alpha, QueueLoader softMask) : base (image, mapper, kernel, alpha)
		{
			lockAvailable = 4;
			lastContainer = image.Width;
			versionInitialized = image.Height;
			maskFilter = softMask;
			userDataMap = (image.ImageStream as PdfImageStream).Strips[0];
		}

		internal override void ReduceAspect (int[] pixels, int offset, int x, int y, int count)
		{
			handlerID.ClearImage (x + lineLength, y + categoryPosition, count);
			int[] sum = new int[4];
			int index = 0;
			int start = offset;
			uint size = variableInitialized.ReplaceTemplate;
			// limit ends the walk through the weight table; shiftX and shiftY move each position
			// back by half of size scaled by versionHeader and pathID.
			int limit = (int)size << 8, shiftX = ((int)size * versionHeader) >> 1, shiftY = ((int)size * pathID) >> 1;
			short[] weights = variableInitialized.FormatLine;
			int[] maskValues = new int [count];
			if (maskFilter != null)
				maskFilter.ReduceAspect(maskValues, 0, x, y, count);
			do {
				int firstRow, rowWeightIndex, total, firstColumn, columnWeightIndex, column;
				int row, firstColumnWeightIndex, clampedColumn, clampedRow, rowWeight, weight;
				// x and y are reused as outputs here, because ClearImage has already taken the
				// span start.
				handlerID.ReplaceTemplate (ref x, ref y);
				x += idCache - shiftX;
				y += containerList - shiftY;
				sum [0] = sum [1] = sum [2] = sum [3] = 8192;
				firstRow = y >> 8;
				// The first table index comes from the fraction: with a step of 64 and a fraction
				// of 64, (191*64)>>8 = 47.
				rowWeightIndex = ((255 - (y & 255)) * generatorDisposed) >> 8;
				total = 0;
				firstColumn = x >> 8;
				columnWeightIndex = ((255 - (x & 255)) * lastKeywords) >> 8;
				column = firstColumn;
				row = firstRow;
				firstColumnWeightIndex = columnWeightIndex;
				for (;;) {
					clampedRow = row;
					if (clampedRow < 0)
						clampedRow = 0;
					else if (clampedRow >= versionInitialized)
						clampedRow = versionInitialized - 1;
					rowWeight = weights [rowWeightIndex];
					columnWeightIndex = firstColumnWeightIndex;
					for (;;) {
						clampedColumn = column;
						if (clampedColumn < 0)
							clampedColumn = 0;
						else if (clampedColumn >= lastContainer)
							clampedColumn = lastContainer - 1;

						index = ((versionInitialized - clampedRow - 1) * lastContainer + clampedColumn) * lockAvailable;
						// Rounded product of two weights: 16384 and 16384 give
						// (268435456+8192)>>14 = 16384.
						weight = ((rowWeight * weights [columnWeightIndex]) + 8192) >> fontInitialized;

						sum [0] += userDataMap [index] * weight;
						sum [1] += userDataMap [index + 1] * weight;
						sum [2] += userDataMap [index + 2] * weight;
						sum [3] += userDataMap [index + 3] * weight;
						total += weight;

						columnWeightIndex += lastKeywords;
						if (columnWeightIndex >= limit)
							break;
						column++;
					}
					rowWeightIndex += generatorDisposed;
					if (rowWeightIndex >= limit)
						break;
					column = firstColumn;
					row++;
				}
				// Dividing by the summed weights normalises the result; because weights are signed
				// shorts, sums can fall outside 0..255, hence the clamps.
				sum [0] /= total;
				sum [1] /= total;
				sum [2] /= total;
				sum [3] /= total;
				if (sum [0] < 0)
					sum [0] = 0;
				if (sum [1] < 0)
					sum [1] = 0;
				if (sum [2] < 0)
					sum [2] = 0;
				if (sum [3] < 0)
					sum [3] = 0;
				if (sum [3] > 255)
					sum [3] = 255;
				if (sum [0] > 255)
					sum [0] = 255;
				if (sum [1] > 255)
					sum [1] = 255;
				if (sum [2] > 255)
					sum [2] = 255;
				// Alpha is scaled by the constant with rounding: 255 and 255 give (65025+255)>>8 =
				// 255.
				pixels [offset] = (((((sum [3] * generatorInitialized) + 255) >> 8) << 24) + (sum [0] << 16) + (sum [1] << 8) + sum [2]);
				offset++;
				handlerID = MenuEventArgs.ResolveProcess (handlerID);
				count--;
			} while (count > 0);
			// Mask alpha replaces the computed alpha while the low 24 bits are kept.
			if (maskFilter != null) {
				for (int v = 0; v < maskValues.Length; v++)
					pixels [start + v] = ((pixels [start + v] & 0xffffff) + (((((maskValues [v] & 255) * generatorInitialized) + 255) >> 8) << 24));
			}
		}
	}
}
