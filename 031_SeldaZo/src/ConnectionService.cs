/*
 * Reads a one-bit-per-pixel image, packed eight pixels to a byte with the most significant bit
 * first, and resamples it into opaque grey pixels. For each output pixel, UnregisterStore asks
 * ReduceDirectory for the block of bits under the kernel and stores that block in sampleBuffer. It
 * then weights the block with the table from reasonAvailable. Out-of-image coordinates take edge
 * values. optionsHeader supplies the pixel position and is replaced through PluginSite.SearchGroup
 * after each pixel.
 */
using System;
using MivaFen;
namespace SeldaZo
{
	internal class ConnectionService : StoreDesigner
	{
		private int bitMask;

		private int pixelsPerByte;

		private int bytesPerRow;

		private byte[] sampleBuffer;

		internal ConnectionService(MivaFen.Content.PdfVisualImage image, PluginSite mapper, DeploymentStack kernel, byte[] data, byte precision) : base(image, mapper, kernel, data, precision)
		{
			this.valuesID = 1;
			this.pixelsPerByte = 8;
			this.bitMask = 1;
			// Rows are padded to whole bytes, so a width of 10 pixels takes (10 + 7) / 8 = 2 bytes
			// per row.
			this.bytesPerRow = (this.parentAddress + 7) / 8;
			// UnregisterStore fills columns * rows bytes of this buffer for each pixel, so that
			// product must stay within 65536.
			this.sampleBuffer = new byte[65536];
		}

		internal override int DetachDrive(int x, int y)
		{
			return 0;
		}

		internal override void ReduceDirectory(int x, int y, int width, int height, byte[] samples)
		{
			byte sample = 0;
			for (int i = 0; i < height; i++)
			{
				int row = y + i;
				if (row < 0)
				{
					row = 0;
				}
				else if (row >= this.syncObjectLength)
				{
					row = this.syncObjectLength - 1;
				}
				int rowStart = row * this.bytesPerRow;
				int j = 0;
				// Columns left of the image repeat the row's first pixel, which is bit 7 of its
				// first byte.
				if (x < 0)
				{
					sample = (byte)(this.currentManager[rowStart] >> 7);
					samples[i * width + j++] = sample;
					while (x + j < 0)
					{
						samples[i * width + j++] = sample;
					}
				}
				int end = Math.Min(width, this.parentAddress - x - j);
				while (j < end)
				{
					int column = x + j;
					int index = row * this.bytesPerRow + column / this.pixelsPerByte;
					int shift = 7 - column % this.pixelsPerByte;
					sample = (byte)(this.currentManager[index] >> shift & this.bitMask);
					samples[i * width + j++] = sample;
				}
				// Columns past the end repeat the last sample read.
				while (j < width)
				{
					samples[i * width + j++] = sample;
				}
			}
		}

		internal override void UnregisterStore(int[] pixels, int offset, int x, int y, int count)
		{
			this.optionsHeader.RegisterSymbol(x + this.valuesDisposed, y + this.nameInstance, count);
			int sum = 0;
			int sample = 0;
			uint support = this.reasonAvailable.SplitAddin;
			// Positions are 8.8 fixed point, and limit is the kernel support in those units: a
			// support of 2 gives 512.
			int limit = (int)support << 8;
			int offsetX = (int)support * this.namesHeader >> 1;
			int offsetY = (int)support * this.versionPosition >> 1;
			short[] weights = this.reasonAvailable.ShowIcon;
			do
			{
				this.optionsHeader.HideCommand(ref x, ref y);
				x += this.parentCancel - offsetX;
				y += this.childFilter - offsetY;
				sum = 8192;
				int startY = y >> 8;
				// This is the start index into the weights table, and it advances by caption per
				// source row. With caption 256 and fraction 0 it is 255, so rows = (512 - 255 +
				// 255) / 256 = 2, using indices 255 and 511.
				int weightY = (255 - (y & 255)) * this.caption >> 8;
				int totalWeight = 0;
				int startX = x >> 8;
				int weightX = (255 - (x & 255)) * this.valuesLength >> 8;
				int firstWeightX = weightX;
				int columns = (limit - weightX + this.valuesLength - 1) / this.valuesLength;
				int rows = (limit - weightY + this.caption - 1) / this.caption;
				// The row argument syncObjectLength - startY - rows counts from the bottom, which
				// flips the y axis.
				this.ReduceDirectory(startX, this.syncObjectLength - startY - rows, columns, rows, this.sampleBuffer);
				int rowIndex = 0;
				do
				{
					int rowWeight = weights[weightY];
					weightX = firstWeightX;
					int columnIndex = 0;
					do
					{
						// A set bit weighs in as 255 and a clear bit as 0.
						sample = 255 * this.sampleBuffer[rowIndex * columns + columnIndex];
						int weight = rowWeight * weights[weightX] + 8192 >> this.childName;
						sum += sample * weight;
						totalWeight += weight;
						weightX += this.valuesLength;
						columnIndex++;
					}
					while (weightX < limit);
					weightY += this.caption;
					rowIndex++;
				}
				while (weightY < limit);
				sum /= totalWeight;
				if (sum < 0)
				{
					sum = 0;
				}
				else if (sum > 255)
				{
					sum = 255;
				}
				// -16777216 is 0xFF000000, so the grey value goes into all three colour channels
				// with full alpha.
				pixels[offset] = -16777216 + (sum << 16) + (sum << 8) + sum;
				offset++;
				this.optionsHeader = PluginSite.SearchGroup(this.optionsHeader);
			}
			while (--count > 0);
		}
	}
}
