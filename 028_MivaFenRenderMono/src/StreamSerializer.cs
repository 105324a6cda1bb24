/*
 * Resamples a 1-bit image into opaque gray pixels with the filter weight table, where each sample
 * counts as 0 or 255. For each output pixel, SelectSymbol finds the filter footprint and has
 * AllocateDialog copy that block of bits into a reusable buffer, clamped to the image. It then
 * sums the weighted samples. Bits are read high bit first from byte-aligned rows.
 */
using System;
using System.Linq;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	internal class StreamSerializer : SymbolSite
	{
		int
			bitMask,
			pixelsPerByte,
			stride;
		byte[] samples;

		internal StreamSerializer(PdfVisualImage image, ProjectInvoker invoker, ProcessSerializer filter, byte[] palette, byte alpha)
			: base(image, invoker, filter, palette, alpha)
		{
			userDataInstance = 1;
			pixelsPerByte = 8;
			bitMask = 1;
			stride = (addressID + 7) / 8;

			// This is scratch space for one footprint, so hCount * vCount must not exceed 65536.
			samples = new byte[UInt16.MaxValue + 1];
		}

		internal override int CleanAssistant(int x, int y)
		{
			return 0;
		}

		internal override void AllocateDialog(int left, int top, int width, int height, byte[] buffer)
		{
			int ptX, ptY, ptr, mask, bit;
			byte val = 0;

			for (int pos = 0; pos < height; pos++)
			{
				ptY = top + pos;

				if (ptY < 0)
				{
					ptY = 0;
				}
				else if (ptY >= uriHeader)
				{
					ptY = uriHeader - 1;
				}

				int ptrY = ptY * stride;
				int x = 0;
				ptX = left + x;
				// Columns to the left of the image repeat the row's first bit, the top bit of its
				// first byte.
				if (ptX < 0)
				{
					ptX = 0;
					ptr = ptrY;
					bit = 7;
					val = (byte)(rootName[ptr] >> bit);
					buffer[pos * width + x] = val;

					x++;

					while (left + x < 0)
					{
						buffer[pos * width + x] = val;
						x++;
					}
				}

				// Copies the bits that lie inside the image; w stops at the right edge.
				for (int w = Math.Min(width, addressID - left); x < w; x++)
				{
					ptX = left + x;
					ptr = ptY * stride + ptX / pixelsPerByte;
					mask = ptX % pixelsPerByte;
					bit = 7 - mask;
					val = (byte)((rootName[ptr] >> bit) & bitMask);
					buffer[pos * width + x] = val;
				}

				// Columns past the right edge repeat the last value read.
				for (; x < width; x++)
				{
					buffer[pos * width + x] = val;
				}
			}
		}

		internal override void SelectSymbol(int[] pixels, int offset, int x, int y, int count)
		{
			categoryList.CheckSymbol(x + dataAvailable, y + categorySet, count);

			// v is the tap count in units of 256 table steps, and the weighted offsets run up to
			// it.
			int
				hammingDist = 0,
				v = (int)(timer.ClearNetwork << 8),
				vHalfs = (int)(timer.ClearNetwork * containerCount) >> 1,
				hHalfs = (int)(timer.ClearNetwork * nextData) >> 1,
				hMaskSaved;

			short[] rows = timer.DeployToolbox;

			do
			{
				categoryList.ClearNetwork(ref x, ref y);

				// x and y are reused here as fixed-point source positions, shifted by the base
				// offsets minus the half extents.
				x += activeVariable - vHalfs;
				y += currentNames - hHalfs;

				// 8192 is half a unit when the weights total 16384, which rounds the division
				// below.
				int sum = 8192, weightSum = 0;

				int chr = y >> 8;

				// The first table offset comes from the complement of the fraction, and each
				// further tap adds currentFilter until the offset reaches v.
				hMaskSaved = ((255 - (y & 255)) * currentFilter) >> 8;

				int cptY = x >> 8;
				int vMask = ((255 - (x & 255)) * optionsAvailable) >> 8;
				int vMaskSaved = vMask;

				int baseX = cptY;
				int baseY = chr;

				// Taps per axis, rounded up: v = 1024, vMask = 100 and a step of 256 give (1024 -
				// 100 + 255) / 256 = 4, matching offsets 100, 356, 612 and 868.
				int hCount = (v - vMask + optionsAvailable - 1) / optionsAvailable;
				int vCount = (v - hMaskSaved + currentFilter - 1) / currentFilter;

				AllocateDialog(baseX, uriHeader - baseY - vCount, hCount, vCount, samples);

				int row = 0;

				do
				{
					int rowW = rows[hMaskSaved];

					vMask = vMaskSaved;

					int position = 0;

					do
					{
						// A set bit contributes 255 and a clear bit contributes 0.
						hammingDist = 255 * samples[row * hCount + position];

						// The product of two 14-bit weights is rounded and shifted back by
						// parentVersion, so it stays in units of 16384.
						int weight = rowW * rows[vMask] + 8192 >> parentVersion;

						sum += hammingDist * weight;
						weightSum += weight;

						vMask += optionsAvailable;
						position++;
					}
					while (vMask < v);

					hMaskSaved += currentFilter;
					row++;
				}
				while (hMaskSaved < v);

				sum /= weightSum;

				// Table weights are signed shorts, so the average can leave 0..255 and is clamped.
				if (sum < 0)
				{
					sum = 0;
				}
				else if (sum > 255)
				{
					sum = 255;
				}

				pixels[offset] = unchecked((int)0xFF000000) | (sum << 16) | (sum << 8) | sum;
				offset++;

				categoryList = ProjectInvoker.NavigateControl(categoryList);
			}
			while (--count > 0);
		}
	}
}
