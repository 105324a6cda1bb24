/*
 * Samples a one-bit-per-pixel image, eight pixels per byte with the leftmost pixel in the high
 * bit, into opaque gray pixels. ListView unpacks a block of source pixels into rowBuffer as 0 or 1
 * and repeats edge pixels outside the image. ExtractTeltanex walks the interpolator along a span
 * and weights such a block for each output pixel with the ClientSite table.
 */
using System;

namespace MivaFen.Render.Xamarin.Android
{
	internal class PathSerializer : StubOptions
	{
		private int pixelMask;

		private int pixelsPerByte;

		private int bytesPerRow;

		private byte[] rowBuffer;

		internal PathSerializer(MivaFen.Content.PdfVisualImage image, StoreType interpolator, ClientSite filter, byte[] data, byte mode) : base(image, interpolator, filter, data, mode)
		{
			this.versionSet = 1;
			this.pixelsPerByte = 8;
			this.pixelMask = 1;
			// Row stride rounds up to whole bytes: a lockDisposed of 10 pixels takes 2 bytes.
			this.bytesPerRow = (this.lockDisposed + this.pixelsPerByte - 1) / this.pixelsPerByte;
			// Fixed scratch space for ListView; the columns times rows of one filter footprint
			// must fit in 65536 bytes.
			this.rowBuffer = new byte[65536];
		}

		internal override int CloneOptions(int x, int y)
		{
			return 0;
		}

		internal override void ListView(int x, int y, int width, int height, byte[] buffer)
		{
			byte value = 0;
			for (int i = 0; i < height; i++)
			{
				int row = y + i;
				// Rows above or below the image repeat the nearest edge row.
				if (row < 0)
				{
					row = 0;
				}
				else if (row >= this.userDataDisposed)
				{
					row = this.userDataDisposed - 1;
				}
				int rowOffset = row * this.bytesPerRow;
				int j = 0;
				int column = x + j;
				if (column < 0)
				{
					// Columns left of the image copy the row's leftmost pixel, which is the top
					// bit of its first byte.
					value = (byte)(this.lockCache[rowOffset] >> 7);
					buffer[i * width + j] = value;
					j++;
					while (x + j < 0)
					{
						buffer[i * width + j] = value;
						j++;
					}
				}
				int end = Math.Min(width, this.lockDisposed - x - j);
				while (j < end)
				{
					column = x + j;
					// Example: pixel column 10 is in byte 1 of the row at bit 2, read with a shift
					// of 5.
					int byteIndex = row * this.bytesPerRow + column / this.pixelsPerByte;
					int bitIndex = column % this.pixelsPerByte;
					int shift = 7 - bitIndex;
					value = (byte)(this.lockCache[byteIndex] >> shift & this.pixelMask);
					buffer[i * width + j] = value;
					j++;
				}
				// Any remaining columns repeat the last value written.
				while (j < width)
				{
					buffer[i * width + j] = value;
					j++;
				}
			}
		}

		/// <summary>
		/// Writes length ARGB pixels from destination[offset] on. Interpolator coordinates are in
		/// 1/256 pixel, and each is moved back by the filter radius scaled by activeReason and
		/// wrapperCount. It is then split into a whole source pixel and a fraction that picks the
		/// first weight index, and the taps step by valuesMap and activeTimer until they pass
		/// diameter * 256.
		/// </summary>
		internal override void ExtractTeltanex(int[] destination, int offset, int x, int y, int length)
		{
			this.versionHeader.DisconnectBookmark(x + this.dataEnabled, y + this.messageCollection, length);
			int total = 0;
			int sample = 0;
			int diameter = (int)this.nodeDisposed.UpdatePlugin;
			int filterScale = diameter * 256;
			int radiusX = diameter * this.activeReason >> 1;
			int radiusY = diameter * this.wrapperCount >> 1;
			short[] weights = this.nodeDisposed.ProcessWindow;
			do
			{
				this.versionHeader.ReplaceWindow(ref x, ref y);
				x += this.wrapper - radiusX;
				y += this.activeNames - radiusY;
				total = 8192;
				int sourceY = y >> 8;
				int weightY = (255 - (y & 255)) * this.activeTimer >> 8;
				int totalWeight = 0;
				int sourceX = x >> 8;
				int weightX = (255 - (x & 255)) * this.valuesMap >> 8;
				int startWeightX = weightX;
				// Number of taps before weightX passes filterScale, rounded up: diameter 4,
				// valuesMap 256 and fraction 0 start at weight 255 and give (1024 - 255 + 255) /
				// 256 = 4 columns.
				int columns = (filterScale - weightX + this.valuesMap - 1) / this.valuesMap;
				int rows = (filterScale - weightY + this.activeTimer - 1) / this.activeTimer;
				// Source rows are counted from the bottom of the image, so the block is flipped
				// vertically relative to sourceY.
				this.ListView(sourceX, this.userDataDisposed - sourceY - rows, columns, rows, this.rowBuffer);
				int row = 0;
				for (;;)
				{
					int rowWeight = (int)weights[weightY];
					weightX = startWeightX;
					int column = 0;
					for (;;)
					{
						// A set bit contributes 255 and a clear bit 0.
						sample = 255 * (int)this.rowBuffer[row * columns + column];
						int weight = rowWeight * (int)weights[weightX] + 8192 >> this.captionList;
						total += sample * weight;
						totalWeight += weight;
						weightX += this.valuesMap;
						if (weightX >= filterScale)
						{
							break;
						}
						column++;
					}
					weightY += this.activeTimer;
					if (weightY >= filterScale)
					{
						break;
					}
					row++;
				}
				// Dividing by the summed weights gives the weighted mean, which is then clamped to
				// 0..255.
				total /= totalWeight;
				if (total < 0)
				{
					total = 0;
				}
				else if (total > 255)
				{
					total = 255;
				}
				// -16777216 is 0xFF000000 as a signed int, so the result is opaque gray with the
				// same value in red, green and blue.
				destination[offset] = -16777216 + (total << 16) + (total << 8) + total;
				offset++;
				this.versionHeader = StoreType.CleanDatabase(this.versionHeader);
				length--;
			}
			while (length > 0);
		}
	}
}
