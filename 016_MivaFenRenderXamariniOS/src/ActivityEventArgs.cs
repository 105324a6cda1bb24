/*
 * Turns a one-bit-per-pixel source, packed eight pixels per byte with the highest bit first, into
 * filtered opaque gray pixels. DisconnectPartition maps each output position through
 * propStorePosition. It has EditServer copy the covered source block into m_buffer as one byte of
 * 0 or 1 per pixel, then sums that block against the weight table from logInitialized.
 */
using System;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ActivityEventArgs : MenuSerializer
	{
		private int m_max_val;
		private int m_depth;
		private int m_bres;
		private byte[] m_buffer;

		internal ActivityEventArgs(PdfVisualImage image, PageManager device, ProcessQueue resources, byte[] table, byte mask)
			: base(image, device, resources, table, mask)
		{
			userDataDisposed = 1;
			m_depth = 8;
			m_max_val = 1;
			// Bytes per packed row, rounded up: a width of 13 gives (13 + 7) / 8 = 2.
			m_bres = (pathCollection + (8 - 1)) / 8;
			m_buffer = new byte[1 << 16];
		}

		internal override int DisconnectBuilder(int x, int y)
		{
			return 0;
		}

		internal override void EditServer(int startX, int startY, int width, int height, byte[] data)
		{
			int real_y, real_x;
			int pixel_index, sShift, end;
			byte pixel_value = 0;

			for (var j = 0; j < height; j++)
			{
				real_y = startY + j;
				// Rows outside 0 to lastWrapper - 1 are clamped to the nearest edge row.
				if (real_y < 0)
				{
					real_y = 0;
				}
				else if (real_y >= lastWrapper)
				{
					real_y = lastWrapper - 1;
				}
				var x = real_y * m_bres;
				var i = 0;
				real_x = startX + i;
				if (real_x < 0)
				{
					// repeat the first pixel of the row
					pixel_index = x;
					sShift = 7;
					pixel_value = (byte)(previousContainer[pixel_index] >> sShift);
					data[j * width + i] = pixel_value;
					++i;
					for (; (startX + i) < 0; i++)
					{
						data[j * width + i] = pixel_value;
					}
				}
				// pixel_value is declared outside the row loop, so on a row where no bit is read,
				// the right-hand fill repeats the previous row's value, or 0 on the first row.
				for (end = Math.Min(width, pathCollection - startX - i); i < end; i++)
				{
					real_x = startX + i;
					pixel_index = real_y * m_bres + real_x / m_depth;
					// Highest bit first: x = 10 reads byte 1 of the row at shift 7 - 2 = 5.
					sShift = 7 - real_x % m_depth;
					pixel_value = (byte)((previousContainer[pixel_index] >> sShift) & m_max_val);
					data[j * width + i] = pixel_value;
				}
				// repeat the last pixel read
				for (; i < width; i++)
				{
					data[j * width + i] = pixel_value;
				}
			}
		}

		internal override void DisconnectPartition(int[] src, int pixel, int xpos, int ypos, int count)
		{
			propStorePosition.DetachVector(xpos + namesCache, ypos + nameMap, count);
			int m_sum = 0;
			int DISPATCH = 0;
			uint w1 = logInitialized.ShowTeltanex;
			int filt_width = (int)w1 << 8;
			int sumWidth = (int)w1 * variablePosition >> 1;
			int sumHeight = (int)w1 * urlInitialized >> 1;
			short[] weight = logInitialized.BatchBuildToolbox;

			// The do-while writes one pixel even when count is zero or negative.
			do
			{
				propStorePosition.ProcessSymbol(ref xpos, ref ypos);
				xpos += parentLock - sumWidth;
				ypos += lastPath - sumHeight;
				m_sum = 8192;
				var height = (255 - (ypos & 255)) * cancelHandle >> 8;
				var weightSum = 0;
				var width = (255 - (xpos & 255)) * variableCollection >> 8;
				var width2 = width;

				// ceiling((filt_width - width) / variableCollection)
				var filt_width_extended = (filt_width - width + variableCollection - 1) / variableCollection;

				// ceiling((filt_width - height) / cancelHandle)
				var filt_height_extended = (filt_width - height + cancelHandle - 1) / cancelHandle;

				// Source rows count from the bottom, so the block's first row is lastWrapper minus
				// (ypos >> 8) minus the block height; width times height must fit in the
				// 65536-byte m_buffer.
				EditServer(xpos >> 8, lastWrapper - (ypos >> 8) - filt_height_extended, filt_width_extended, filt_height_extended, m_buffer);
				var data_line = 0;
				while (true)
				{
					int ffx = weight[height];
					width = width2;
					var xpos3 = 0;
					while (true)
					{
						// A set bit counts as 255 and a clear bit as 0.
						DISPATCH = 255 * m_buffer[data_line * filt_width_extended + xpos3];
						var val = ffx * weight[width] + 8192 >> parentAddress;
						m_sum += DISPATCH * val;
						weightSum += val;
						width += variableCollection;
						if (width >= filt_width)
						{
							break;
						}
						++xpos3;
					}
					height += cancelHandle;
					if (height >= filt_width)
					{
						break;
					}
					++data_line;
				}
				// A weightSum of 0 throws DivideByZeroException; the quotient is then clamped to
				// 0..255.
				m_sum /= weightSum;
				if (m_sum < 0)
				{
					m_sum = 0;
				}
				else if (m_sum > 255)
				{
					m_sum = 255;
				}
				// Opaque gray ARGB with equal channels: an m_sum of 128 gives 0xFF808080.
				src[pixel] = unchecked((int)0xFF000000) + (m_sum << 16) + (m_sum << 8) + m_sum;
				pixel++;
				propStorePosition = PageManager.LoadConfig(propStorePosition);
				count--;

			} while (count > 0);
		}
	}
}
