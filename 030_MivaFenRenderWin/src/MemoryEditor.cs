/*
 * Reads a one-bit-per-pixel image, packed most significant bit first in rows of rowStride bytes.
 * ListTextFile copies a rectangle of these bits into a byte buffer as 0 or 1, repeating edge
 * pixels outside the image. FreeSelection uses it to build each output pixel as a weighted average
 * of nearby bits, giving opaque grey values.
 */
using MivaFen.Content;
using System;
using MivaFen.Rendering;
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Render.Win
{
	internal class MemoryEditor : ResourceCollection
	{
		private int bitMask;
		private int pixelsPerByte;
		private int rowStride;
		private byte[] sampleBuffer;

		internal MemoryEditor(PdfVisualImage image, DialogSettings settings, DockingPaneResolver resolver, byte[] data, byte value)
			: base(image, settings, resolver, data, value)
		{
			syncObjectSet = 1;
			this.pixelsPerByte = 8;
			this.bitMask = 1;
			// Rounds the row width up to whole bytes; 10 pixels need (10+7)/8 = 2 bytes.
			this.rowStride = (nextMessage + 7) / 8;
			this.sampleBuffer = new byte[65536];
		}

		internal override int TogglePath(int x, int y)
		{
			return 0;
		}

		internal override void ListTextFile(int left, int top, int width, int height, byte[] buffer)
		{
			byte b = 0;
			int x = 0;
			int y = 0;
			int index = 0;
			int shift = 0;
			for (int i = 0; i < height; i++)
			{
				y = top + i;
				// Rows above or below the image are clamped to the first or last row.
				if (y < 0)
				{
					y = 0;
				}
				else if (y >= captionLength)
				{
					y = captionLength - 1;
				}
				index = y * this.rowStride;
				int j = 0;
				x = left + j;
				if (x < 0)
				{
					x = 0;
					shift = 7;
					// A byte shifted right by 7 leaves only its top bit, which is the row's first
					// pixel; that value fills every column left of 0.
					b = (byte)(lineAvailable[index] >> shift);
					buffer[i * width + j] = b;
					j++;
					while (left + j < 0)
					{
						buffer[i * width + j] = b;
						j++;
					}
				}
				int limit = Math.Min(width, nextMessage - left);
				while (j < limit)
				{
					x = left + j;
					index = y * this.rowStride + x / this.pixelsPerByte;
					// Bits run from high to low: x 10 reads byte 1 at shift 7 - 2 = 5.
					shift = 7 - (x % this.pixelsPerByte);
					b = (byte)((lineAvailable[index] >> shift) & this.bitMask);
					buffer[i * width + j] = b;
					j++;
				}
				// Columns past the right edge repeat the last value read.
				while (j < width)
				{
					buffer[i * width + j] = b;
					j++;
				}
			}
		}

		internal override void FreeSelection(int[] pixels, int index, int x, int y, int count)
		{
			filterEnabled.AttachStream(x + dataInitialized, y + reasonHandle, count);
			int argb = 0, sum = 0, xTotal = 0, xOffset = 0, yOffset = 0, lineOffset = 0, matchedPixels = 0, skipSum = 0;
			uint s = reasonInitialized.TestStream;
			// Coordinates are fixed point with 8 fraction bits, as x >> 8 and x & 255 below show;
			// xTotal is the span in those units.
			xTotal = ((int)s << 8);
			xOffset = ((int)s * previousId) >> 1;
			yOffset = ((int)s * nodeAvailable) >> 1;
			short[] squares = reasonInitialized.ExitNode;
			do
			{
				filterEnabled.QuotePage(ref x, ref y);
				x += optionsEnabled - xOffset;
				y += valuesInstance - yOffset;
				sum = 8192;
				int row = y >> 8;
				lineOffset = (255 - (y & 255)) * nodeInitialized >> 8;
				matchedPixels = 0;
				int column = x >> 8;
				skipSum = (255 - (x & 255)) * variableToken >> 8;
				//ROUND up
				int skipOffset = skipSum;
				// Ceiling division: with xTotal 512, skipSum 100 and a step of 256, (512 - 100 +
				// 255) / 256 gives 2 columns, matching the inner loop, which stops once skipSum
				// passes 512.
				int colsCount = (xTotal - skipSum + variableToken - 1) / variableToken;
				int rowsCount = (xTotal - lineOffset + nodeInitialized - 1) / nodeInitialized;
				// The source row is counted from the bottom, so samples are taken flipped
				// vertically.
				ListTextFile(column, captionLength - row - rowsCount, colsCount, rowsCount, this.sampleBuffer);
				int i = 0;
				do
				{
					int squareIndex = squares[lineOffset];
					skipSum = skipOffset;
					int j = 0;
					do
					{
						argb = 255 * this.sampleBuffer[i * colsCount + j];
						// Each weight is the product of a row table entry and a column table
						// entry, shifted down by parentHandler.
						int square = (squareIndex * squares[skipSum] + 8192) >> parentHandler;

						sum += argb * square;
						matchedPixels += square;
						skipSum += variableToken;
						if (skipSum >= xTotal)
						{
							break;
						}
						j++;
					}
					while (true);
					lineOffset += nodeInitialized;
					if (lineOffset >= xTotal)
					{
						break;
					}
					i++;
				}
				while (true);

				// The 8192 set at the start is divided along with the weighted sum; the result is
				// clamped to 0..255 and written as an opaque grey.
				sum /= matchedPixels;
				if (sum < 0)
				{
					sum = 0;
				}
				else if (sum > 255)
				{
					sum = 255;
				}
				pixels[index] = ((255 << 24) | (sum << 16) | (sum << 8) | sum);
				index++;
				filterEnabled = DialogSettings.JoinPage(filterEnabled);
				count--;
			}
			while (count > 0);
		}
	}
}
