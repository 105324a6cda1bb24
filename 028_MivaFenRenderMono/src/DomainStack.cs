/*
 * Samples a 1-bit-per-pixel image through a transform and returns grey opaque pixels.
 * ExtractAssembly unpacks a window of bits into one byte per pixel, clamped to the image edges.
 * JoinTemplate calls it for each output pixel and then takes a weighted average over that window.
 * Rows are packed MSB-first with stride (width + 7) / 8 bytes; a width of 10 gives 2 bytes per
 * row.
 */
using System;

namespace MivaFen.Render.Mono
{
    internal class DomainStack : MenuItemTree
	{
		#region Fields

		private int bitMask;
		private int pixelsPerByte;
		private int stride;
		private byte[] sampleBuffer;

		#endregion

		#region Constructors

		internal DomainStack(Content.PdfVisualImage image, BookmarkManager interpolator, ComponentCollection filter, byte[] colorTable, byte alpha) 
			: base(image, interpolator, filter, colorTable, alpha)
		{
			// One sample per pixel here; MenuContext sets 4 and multiplies pixel indices by it.
			childFont = 1;
			this.pixelsPerByte = 8;
			this.bitMask = 1;
			this.stride = (previousCancel + 7) / 8;
			// Fixed scratch window; columns × rows in JoinTemplate must not go above 65536.
			this.sampleBuffer = new byte[65536];
		}

        #endregion

		#region Methods

		internal override int RebuildView(int x, int y)
		{
			return 0;
		}

		/// <summary>
		/// Fills destination with width × height values of 0 or 1. Rows outside the image are
		/// clamped to the first or last row. Columns left of the image repeat pixel 0, and columns
		/// past the right edge repeat the last sampled value.
		/// </summary>
		internal override void ExtractAssembly(int srcX, int srcY, int width, int height, byte[] destination)
		{
			int x, y, i, j, k;
			byte final = 0;

			for (int yi = 0; yi < height; yi++)
			{
				y = srcY + yi;
				if (y < 0)
					y = 0;
				else if (y >= outputCount)
					y = outputCount - 1;

				var dstOffset = y * this.stride;

				int xi = 0;
				x = srcX + xi;
				if (x < 0)
				{
					x = 0;
					i = dstOffset;
					k = 7;
					// Shifting the first byte of the row right by 7 gives the top bit, which is
					// pixel 0.
					final = (byte)(firstCategory[i] >> k);
					destination[yi * width + xi] = final;
					xi++;
					for (; srcX + xi < 0; xi++)
					{
						destination[yi * width + xi] = final;
					}
				}

				int limit = Math.Min(width, previousCancel - srcX - xi);
				for (; xi < limit; xi++)
				{
					x = srcX + xi;
					i = y * this.stride + x / this.pixelsPerByte;
					j = x % this.pixelsPerByte;
					// MSB-first order: pixel 0 of a byte is bit 7 and pixel 7 is bit 0.
					k = 7 - j;

					final = (byte)((firstCategory[i] >> k) & this.bitMask);

					destination[yi * width + xi] = final;
				}

				for (; xi < width; xi++)
				{
					destination[yi * width + xi] = final;
				}
			}
		}

		internal override void JoinTemplate(int[] span, int offset, int x, int y, int length)
		{
			// Coordinates come back from the interpolator in fixed point with 8 fractional bits: x
			// >> 8 is the pixel and x & 255 is the fraction.
			firstGenerator.UpdateControl(x + fontDisposed, y + lastFont, length);

			int accum = 0;
			int value = 0;

			uint a = previousVariable.PublishPlugin;
			int width = (int)a << 8;
			int aHalf = (int)a * reasonToken >> 1;
			int oneOverAHalf = (int)a * generatorList >> 1;
			short[] weightCoeff = previousVariable.AllocateToolbar;
			do
			{
				firstGenerator.EditReference(ref x, ref y);

				x += childTimer - aHalf;
				y += currentAddress - oneOverAHalf;

				accum = 8192;

				int tw = y >> 8;
				// The starting index into the weight table is taken from the inverted fraction.
				// Stepping by namesHandle walks the filter taps until it reaches width (a << 8).
				int rem = (255 - (y & 255)) * namesHandle >> 8;
				int l = 0;
				int twr = x >> 8;
				int remr = (255 - (x & 255)) * lockEnabled >> 8;
				int remrr = remr;

				int columns = (width - remr + lockEnabled - 1) / lockEnabled;
				int rows = (width - rem + namesHandle - 1) / namesHandle;
				// The window's rows are addressed from the bottom of the image (outputCount - tw -
				// rows).
				ExtractAssembly(twr, outputCount - tw - rows, columns, rows, this.sampleBuffer);

				int row = 0;
				while (true)
				{
					int weightY = weightCoeff[rem];
					remr = remrr;
					int column = 0;
					while (true)
					{
						value = 255 * this.sampleBuffer[row * columns + column];
						// Adding 8192 before the 14-bit shift (versionHandle) rounds the product
						// of the two weights to the nearest integer.
						int weight = weightY * weightCoeff[remr] + 8192 >> versionHandle;
						accum += value * weight;
						l += weight;

						remr += lockEnabled;
						if (remr >= width)
						{
							break;
						}

						column++;
					}

					rem += namesHandle;
					if (rem >= width)
					{
						break;
					}

					row++;
				}

				accum /= l;

				if (accum < 0)
					accum = 0;
				else if (accum > 255) accum = 255;

				// The same value goes into red, green and blue, and ORing in -16777216
				// (0xFF000000) makes alpha fully opaque.
				span[offset] = accum << 16 | accum << 8 | accum | -16777216;

				offset++;

				firstGenerator = BookmarkManager.FreeWindow(firstGenerator);

				length--;
			}
			while (length > 0);
		}

		#endregion
	}
}
