/*
 * Filters a one-bit image into opaque gray pixels. For each output pixel, AttachDockingPane sizes
 * the filter window and has RegisterTeltanex copy that block of bits into sampleBuffer with edge
 * replication. It then weights each bit, scaled to 0 or 255.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using System;
	using MivaFen.Content;

	internal class SelectionType : FormToken
	{
		private int bitMask;
		private int pixelsPerByte;
		private int bytesPerRow;
		private byte[] sampleBuffer;

		internal SelectionType(PdfVisualImage image, QueueFactory interpolator, ServerResolver filter, byte[] palette, byte opacity) : base(image, interpolator, filter, palette, opacity)
		{
			this.activeTimer = 1;
			this.pixelsPerByte = 8;
			this.bitMask = 1;
			// Rows are padded to whole bytes, so a width of 10 gives 2 bytes per row.
			this.bytesPerRow = (valuesHandle + this.pixelsPerByte - 1) / this.pixelsPerByte;
			// Every block that AttachDockingPane requests (rows times columns bytes) must fit in
			// these 65536 bytes.
			this.sampleBuffer = new byte[65536];
		}

		internal override int ShowServer(int x, int y)
		{
			return 0;
		}

		/// <summary>
		/// Fills buffer row-major with one 0-or-1 byte per pixel, for a width-by-height block that
		/// starts at (x, y) in storage rows.
		/// </summary>
		internal override void RegisterTeltanex(int x, int y, int width, int height, byte[] buffer)
		{
			int column, row, byteIndex, bitIndex, shift;

			byte value = 0;

			{
				int end, rowStart;
				int i = 0;

				for (; i < height; i++)
				{
					row = y + i;

					if (row < 0)
					{
						row = 0;
					}

					else if (row >= variable)
					{
						row = variable - 1;
					}

					rowStart = row * this.bytesPerRow;

					int j = 0;

					column = x + j;

					// Columns to the left of the image repeat column 0's bit; shifting the byte
					// right by 7 leaves just that bit.
					if (column < 0)
					{
						byteIndex = rowStart;
						shift = 7;
						value = (byte)((parentNames[byteIndex]) >> shift);
						buffer[i * width + j] = value;
						j++;

						for (; x + j < 0; j++)
						{
							buffer[i * width + j] = value;
						}
					}

					for (end = System.Math.Min(width, valuesHandle - x - j); j < end; j++)
					{
						column = x + j;
						byteIndex = rowStart + column / this.pixelsPerByte;
						bitIndex = column % this.pixelsPerByte;
						shift = (this.pixelsPerByte - 1 - bitIndex);
						value = (byte)(((parentNames[byteIndex]) >> shift) & this.bitMask);
						buffer[i * width + j] = value;
					}

					// Columns past the right edge repeat the last value that was read.
					for (; j < width; j++)
					{
						buffer[i * width + j] = value;
					}
				}
			}
		}

		internal override void AttachDockingPane(int[] pixels, int offset, int x, int y, int count)
		{
			messageAvailable.CheckPartition(x + userData, y + optionsMap, count);
			int sum = 0;
			int sample = 0;
			int filterRadius = (int)firstCancel.AllocateBuilder;
			int limit = filterRadius << 8;
			int offsetX = (filterRadius * propStoreID) >> 1;
			int offsetY = (filterRadius * versionHandle) >> 1;
			short[] weights = firstCancel.NavigateMenu;

			do
			{
				messageAvailable.BuildNetwork(ref x, ref y);
				x += (nextFilter - offsetX);
				y += (timerPosition - offsetY);

				sum = 0x2000;

				int columns, rows, column, row;
				int startY = (y >> 8);
				int weightY = ((255 - (y & 255)) * reasonDisposed) >> 8;
				int weightSum = 0;
				int startX = (x >> 8);
				int weightX = ((255 - (x & 255)) * parentKeywords) >> 8;
				int firstWeightX = weightX;
				int sourceX = startX;
				int sourceY = startY;
				// The number of samples per row is the count of steps from weightX to limit,
				// rounded up. For example, limit 512, weightX 100 and parentKeywords 256 give
				// 667/256 = 2, which matches the two passes of the inner loop.
				columns = (limit - weightX + parentKeywords - 1) / parentKeywords;
				rows = (limit - weightY + reasonDisposed - 1) / reasonDisposed;

				// Storage rows are flipped, so the block starts at storage row variable - sourceY
				// - rows.
				RegisterTeltanex(sourceX, variable - sourceY - rows, columns, rows, this.sampleBuffer);

				row = 0;

				while (true)
				{
					int rowWeight = weights[weightY];
					weightX = firstWeightX;
					column = 0;

					while (true)
					{
						// A set bit counts as 255 and a clear bit as 0.
						sample = 255 * this.sampleBuffer[row * columns + column];
						int weight = (rowWeight * weights[weightX] + 0x2000) >> urlInitialized;
						sum += sample * weight;
						weightSum += weight;
						weightX += parentKeywords;

						if (weightX >= limit)
						{
							break;
						}

						column++;
					}

					weightY += reasonDisposed;

					if (weightY >= limit)
					{
						break;
					}

					row++;
				}

				sum /= weightSum;

				if (sum < 0)
				{
					sum = 0;
				}

				else
				{
					if (sum > 255)
					{
						sum = 255;
					}
				}

				// -16777216 is 0xFF000000, so the result is opaque gray, with sum in all three
				// lower bytes.
				pixels[offset] = -16777216 + (sum << 16) + (sum << 8) + sum;
				offset++;
				messageAvailable = QueueFactory.AttachSolution(messageAvailable);
				count--;
			} while (count > 0);
		}
	}
}
