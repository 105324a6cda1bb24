/*
 * Samples a one-bit-per-pixel image as grayscale. OrderDomain unpacks a block of 0 or 1 values
 * with edge clamping, and NavigatePane walks an interpolator across a scanline, filters the
 * unpacked block around each point with a weight table and writes an opaque gray pixel.
 * NavigatePane relies on OrderDomain filling samples before every weighting pass.
 */
using System;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class RegistryEditor : DeploymentStream
	{
		internal RegistryEditor(PdfVisualImage image, ActionDesigner actionDesigner, ReferenceStream referenceStream, byte[] data, byte value) : base(image, actionDesigner, referenceStream, data, value)
		{
		this.activeTimer = 1;
		this.bitsPerByte = 8;
		this.mask = 1;
		// Rows pack eight pixels per byte, rounded up: with childSyncObject 10, a row takes 2
		// bytes.
		this.stride = (childSyncObject + 7) / 8;
		this.samples = new byte[256 * 256];
		}

		internal override int BatchBuild(int offsetX, int offsetY)
		{
			return 0;
		}

		internal override void OrderDomain(int x, int y, int width, int height, byte[] alpha)
		{
			int offsetX;
			int scanXClipped;

			int offsetY;
			int offsetYClipped;
			int offsetYFull;

			int scanY;
			int scanYOffset;

			int scanWidthClipped;
			int scanXShift;
			byte value = 0;

			for (int i = 0; i < height; ++i)
			{
				offsetY = y + i;
				offsetYClipped = offsetY;

				// Rows above 0 or at firstWrapper and beyond reuse the nearest edge row.
				if (offsetYClipped < 0)
				{
					offsetYClipped = 0;
				}
				else if (offsetYClipped >= firstWrapper)
				{
					offsetYClipped = firstWrapper - 1;
				}

				offsetYFull = offsetYClipped * this.stride;

				int j = 0;
				offsetX = x + j;

				// Left of the image, the top bit of the row's first byte is repeated; no mask is
				// applied, but a byte shifted by 7 is already 0 or 1.
				if (offsetX < 0)
				{
					offsetX = 0;
					scanXClipped = offsetYFull;
					scanXShift = 8 - 1;

					value = (byte)(this.previousMessage[scanXClipped] >> scanXShift);
					alpha[i * width + j] = value;
					++j;

					for (; x + j < 0; ++j)
					{
						alpha[i * width + j] = value;
					}
				}

				scanWidthClipped = Math.Min(width, childSyncObject - x - j);

				for (; j < scanWidthClipped; ++j)
				{
					offsetX = x + j;
					// Pixel 10 reads byte 1 of its row with shift 7 - 2 = 5, most significant bit
					// first.
					scanY = offsetYClipped * this.stride + offsetX / this.bitsPerByte;

					scanYOffset = offsetX % this.bitsPerByte;
					scanXShift = 8 - 1 - scanYOffset;

					value = (byte)((this.previousMessage[scanY] >> scanXShift) & this.mask);
					alpha[i * width + j] = value;
				}

				// Past the right edge the last value read is repeated.
				for (; j < width; ++j)
				{
					alpha[i * width + j] = value;
				}
			}
		}

		internal override void NavigatePane(int[] bitmap, int offset, int x, int y, int len)
		{
			this.previousLine.GenerateCommand(x + firstWindow, y + dataLength, len);

			int alpha = 0;
			int sample = 0;

			UInt32 s = this.handlerList.CheckStub;

			int image_subpixel_s = (int)s << 8;
			int image_filter_s1 = (int)s * this.previousNames >> 1;
			int image_filter_s2 = (int)s * this.idAvailable >> 1;
			Int16[] weight_array = this.handlerList.UncheckAspect;

			do
			{
				this.previousLine.CheckStub(ref x, ref y);
				x += addressAvailable - image_filter_s1;
				y += generatorMap - image_filter_s2;

				alpha = 8192;

				int y_lr = y >> 8;
				int y_hr = ((255 - (y & 255)) * this.optionsHandle) >> 8;

				int weight_total = 0;

				int x_lr = x >> 8;
				int x_hr = ((255 - (x & 255)) * this.previousLock) >> 8;
				int x_hr_start = x_hr;

				// Ceiling division: with s 2, previousLock 256 and x_hr 128, (512 - 128 + 255) /
				// 256 gives 2 columns, matching the inner loop's stops at 128 and 384.
				int x_count = (image_subpixel_s - x_hr + this.previousLock - 1) / this.previousLock;
				int y_count = (image_subpixel_s - y_hr + this.optionsHandle - 1) / this.optionsHandle;

				// The row range is flipped against firstWrapper, hence the reversed y_index lookup
				// below; x_count times y_count must fit the 65536-byte samples buffer.
				this.OrderDomain(x_lr, firstWrapper - y_lr - y_count, x_count, y_count, this.samples);

				int y_index = 0;

				while (true)
				{
					int weight_y = weight_array[y_hr];
					x_hr = x_hr_start;
					int x_index = 0;

					while (true)
					{
						sample = 255 * this.samples[(y_count - 1 - y_index) * x_count + x_index];
						int weight = (weight_y * weight_array[x_hr] + 8192) >> nodePosition;

						alpha += sample * weight;
						weight_total += weight;

						x_hr += this.previousLock;

						if (x_hr >= image_subpixel_s)
						{
							break;
						}

						++x_index;
					}

					y_hr += this.optionsHandle;

					if (y_hr >= image_subpixel_s)
					{
						break;
					}

					++y_index;
				}

				alpha = alpha / weight_total;

				if (alpha < 0)
				{
					alpha = 0;
				}
				else if (alpha > 255)
				{
					alpha = 255;
				}

				// Opaque gray: alpha 255 gives 0xFF000000 + 0xFFFFFF, which is -1.
				bitmap[offset] = -16777216 + (alpha << 16) + (alpha << 8) + alpha;

				++offset;

				this.previousLine = ActionDesigner.IncreaseAssembly(this.previousLine);
				--len;
			}
			while (len > 0);
		}

		private int mask;
		private Int32 bitsPerByte;
		private Int32 stride;
		private Byte[] samples;
	}
}
