/*
 * Fills a span of output pixels by resampling a 4-byte-per-pixel image. AttachPartition maps each
 * output position through lastFont and weights the nearby source pixels with the table from
 * timerSet. It packs the averaged channels into ARGB ints in destination. When maskSource is set,
 * it then overwrites the alpha of the whole span with mask values read for the same positions.
 */
using MivaFen.Content;

namespace SeldaZo
{
	internal class DiskLayout:StreamProvider
	{
		MethodFactory maskSource;
		protected byte[] imageData;
		protected int imageWidth;
		protected int imageHeight;
		/// <summary>
		/// 0x0e is 14, so each product of a row weight and a column weight is divided by 16384,
		/// with rounding.
		/// </summary>
		protected int weightShift = 0x0e;

		internal DiskLayout(PdfVisualImage image, ToolbarLoader loader, NetworkEditor editor, byte alpha, MethodFactory maskSource)
			:base(image,loader, editor, alpha)
		{
			optionsLength = 4;

			 imageWidth = image.Width;
			 imageHeight = image.Height;
			 this.maskSource = maskSource;


			 // Only the first strip is read, so the whole image must sit in one byte array with
			 // rows stored bottom-up: row 0 is at the end.
			 imageData = (image.ImageStream as Core.PdfImageStream).Strips[0];
		}

		internal override void AttachPartition(int[] destination, int index, int x, int y, int count)
		{
			lastFont.ExtractReference(x+parentSyncObject, y+versionInstance,count);
			int[] sum = new int[] { 0, 0, 0, 0 };
			int pixelOffset = 0;
			int start = index;

			uint step = timerSet.UnregisterBitmap;
			// limit is step in 8-bit fixed point; each loop stops once its weight index reaches
			// it, which sets how many rows and columns are sampled.
			int limit = (int)(step) << 8;
			int offsetX = (int)(step) * queryCollection >> 1;
			int offsetY = (int)(step) * nameSet >> 1;
			short[] weights = timerSet.PrintBuilder;

			int[] mask = new int[count];

			if (maskSource != null)
			{
				maskSource.AttachPartition(mask, 0, x, y, count);
			}

			// As a do-while loop this writes at least one pixel, so count must be positive.
			do
			{
				lastFont.FormatAssistant(ref x, ref y);

				x += filterDisposed - offsetX;
				y += previousOptions - offsetY;


				sum[0] = sum[1] = sum[2] = sum[3] = 8192;

				// x and y are 24.8 fixed point: for y = 2624 (0x0A40) the start row is 10, and the
				// fraction 64 gives rowWeightIndex = 191 * previousPath >> 8.
				int startRow = y >> 8;
				int rowWeightIndex = (255 - (y & 255)) * previousPath >> 8;
				int weightSum = 0;
				int startColumn = x >> 8;
				int startColumnWeightIndex = (255 - (x & 255)) * userDataID >> 8;
				int columnWeightIndex = startColumnWeightIndex;
				int column = startColumn;
				int row = startRow;
				int clampedColumn = column;
				int clampedRow = row;

				while (true)
				{
					// Rows outside the image clamp to the nearest edge row, so border pixels
					// repeat instead of being read out of range.
					clampedRow = row;
					if (clampedRow < 0)
					{
						clampedRow = 0;
					}
					else if (clampedRow >= imageHeight)
					{
						clampedRow = imageHeight - 1;
					}



					int rowWeight = weights[rowWeightIndex];
					columnWeightIndex = startColumnWeightIndex;

					while (true)
					{
						clampedColumn = column;

						if (clampedColumn < 0)
						{
							clampedColumn = 0;
						}
						else if (clampedColumn >= imageWidth)
						{
							clampedColumn = imageWidth - 1;
						}

						pixelOffset = ((imageHeight - clampedRow - 1) * imageWidth + clampedColumn) * optionsLength;

						int weight = (rowWeight * weights[columnWeightIndex] + 8192) >> weightShift;
						sum[0] += imageData[pixelOffset] * weight;
						sum[1] += imageData[pixelOffset + 1] * weight;
						sum[2] += imageData[pixelOffset + 2] * weight;
						sum[3] += imageData[pixelOffset + 3] * weight;
						weightSum += weight;



						columnWeightIndex += userDataID;
						if (columnWeightIndex >= limit)
						{
							break;
						}
						column++;
					}


					rowWeightIndex += previousPath;
					if (rowWeightIndex >= limit)
					{
						break;
					}

					column = startColumn;
					row++;
				}


				// Dividing by the weightSum actually used normalises the taps; the clamps below
				// then keep each channel in 0..255.
				sum[0] /= weightSum;
				sum[1] /= weightSum;
				sum[2] /= weightSum;
				sum[3] /= weightSum;


				if (sum[0] < 0)
				{
					sum[0] = 0;
				}
				if (sum[1] < 0)
				{
					sum[1] = 0;
				}
				if (sum[2] < 0)
				{
					sum[2] = 0;
				}
				if (sum[3] < 0)
				{
					sum[3] = 0;
				}


				if (sum[3] > 255)
				{
					sum[3] = 255;
				}
				if (sum[0] > 255)
				{
					sum[0] = 255;
				}
				if (sum[1] > 255)
				{
					sum[1] = 255;
				}
				if (sum[2] > 255)
				{
					sum[2] = 255;
				}



				// Alpha is scaled by lineToken with rounding: sum[3] = 255 and lineToken = 128
				// give (32640 + 255) >> 8 = 128.
				destination[index] = ((sum[3] * lineToken + 255) >> 8 << 24) | (sum[0] << 16) | (sum[1] << 8) | (sum[2]);
				index++;

				lastFont = ToolbarLoader.EnableQueue(lastFont);

				count--;
			}
			while (count > 0);

			if (maskSource != null)
			{
				for (int i = 0; i < mask.Length; i++)
				{

					// Only the alpha byte changes: the mask's low byte, scaled by lineToken the
					// same way, replaces the filtered alpha, and the colour bits stay.
					destination[start + i] = (destination[start + i] & 0xffffff) + (((mask[i] & 0xff) * lineToken + 255) >> 8 << 24);
				}

			}

		}

	}
}
