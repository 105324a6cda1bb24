/*
 * Resamples a one-bit-per-pixel image into opaque grey ARGB pixels. For each output pixel,
 * BuildFunction maps the pixel through lockInstance and works out a filter footprint.
 * BatchBuildFile then unpacks that block of source bits into the shared 65536-byte buffer, one
 * byte per pixel. BuildFunction sums those values times weights taken from managerLength's filter
 * table.
 */
using System;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;

namespace MivaFen.Render.Win
{
	internal class BitmapType : ProcessSettings
	{
		private Int32 pixelsPerByte, mask, byteWidth;
		private Byte[] buffer;

		internal BitmapType(PdfVisualImage image, DialogTree viewSite, PluginSettings cache, Byte[] data, Byte background)
			: base(image, viewSite, cache, data, background)
		{
			lastLog = 1;
			pixelsPerByte = 8;
			mask = (1 << 1) - 1;
			// Rows are padded to whole bytes: a width of 10 gives (10 + 7) / 8 = 2 bytes per row.
			byteWidth = (lineInstance + 7) / 8;

			buffer = new Byte[65536];
		}

		internal override Int32 FormatDialog(Int32 x2, Int32 windowCascade)
		{
			return 0;
		}

		internal override void BatchBuildFile(Int32 start, Int32 yStart, Int32 width, Int32 coloff, Byte[] pix)
		{
			Int32 yappr, xApprox, index, xa, b;
			Byte val = 0;

			for (Int32 y = 0; y < coloff; ++y)
			{
				yappr = yStart + y;
				if (yappr < 0) yappr = 0; else if (yappr >= parentMessage) yappr = parentMessage - 1;

				Int32 rowOffset = yappr * byteWidth;

				Int32 x = 0;
				xa = start + x;
				// Columns left of the image repeat the value of column 0, which is the top bit of
				// the row's first byte.
				if (xa < 0)
				{
					xa = 0;
					index = rowOffset;
					b = 7;
					val = (Byte)(childName[index] >> b);
					pix[y * width + x] = val;
					x++;
					for (; start + x < 0; ++x)
					{
						pix[y * width + x] = val;
					}
				}
				// With start not negative, this stops at the last image column: image width 100,
				// start 95 and width 10 read columns 95 to 99, and the next loop repeats column
				// 99's value for the rest.
				Int32 xEnd = Math.Min(width, lineInstance - start - x);
				for (; x < xEnd; ++x)
				{
					xa = start + x;

					// Bits are stored most significant first: column 10 is in byte 1 of the row,
					// at bit 7 - 2 = 5.
					index = yappr * byteWidth + xa / pixelsPerByte;
					xApprox = xa % pixelsPerByte;
					b = 7 - xApprox;
					val = (Byte)((childName[index] >> b) & mask);
					pix[y * width + x] = val;
				}
				for (; x < width; ++x)
				{
					pix[y * width + x] = val;
				}
			}
		}

		internal override void BuildFunction(Int32[] pixel, Int32 offset, Int32 xx, Int32 yy, Int32 length)
		{
			lockInstance.SelectComponent(xx + managerDisposed, yy + rootLine, length);

			Int32 xsub;

			Int32 pcount = 0;

			UInt32 windowWidth = managerLength.PrintLine;
			Int32 windowWidthShift = (Int32)windowWidth << 8;
			Int32 xAdjust = ((Int32)windowWidth * firstPropStore) >> 1;
			Int32 yAdjust = ((Int32)windowWidth * pathList) >> 1;
			Int16[] filterResult = managerLength.UncheckDirectory;
			do
			{
				lockInstance.InsertPlugin(ref xx, ref yy);

				xx += currentNames - xAdjust; yy += valuesPosition - yAdjust;
				xsub = 8192;

				Int32 yfl = yy >> 8;

				Int32 v = (255 - (yy & 255)) * lastValues >> 8;
				Int32 accumulatedWeight = 0;
				Int32 xfl = xx >> 8;

				Int32 u = (255 - (xx & 255)) * containerCount >> 8;

				Int32 uOriginal = u;
				Int32 xRef = xfl;
				Int32 yRef = yfl;

				// Tap count per row: the k loop runs while u + k * containerCount stays below
				// windowWidthShift, so windowWidth 4 (1024), containerCount 256 and u 100 give
				// (1024 - 100 + 255) / 256 = 4 taps; xEnd counts rows the same way from v.
				Int32 yEnd = (windowWidthShift - u + containerCount - 1) / containerCount;
				Int32 xEnd = (windowWidthShift - v + lastValues - 1) / lastValues;

				// yEnd is passed as the block width and xEnd as its row count; the block starts at
				// parentMessage - yRef - xEnd because rows are addressed from the bottom of the
				// image.
				BatchBuildFile(xRef, parentMessage - yRef - xEnd, yEnd, xEnd, buffer);
				for (Int32 j = 0; ; ++j)
				{
					Int32 omegaV = filterResult[v];
					u = uOriginal;
					for (Int32 k = 0; ; ++k)
					{
						pcount = 255 * buffer[j * yEnd + k];

						Int32 weight = (omegaV * filterResult[u] + 8192) >> categoryID;
						xsub += pcount * weight;
						accumulatedWeight += weight;

						u += containerCount;
						if (u >= windowWidthShift)
						{
							break;
						}
					}
					v += lastValues;
					if (v >= windowWidthShift)
					{
						break;
					}
				}
				xsub /= accumulatedWeight;
				if (xsub < 0)
				{
					xsub = 0;
				}
				else if (xsub > 255)
				{
					xsub = 255;
				}
				// The same clamped level goes into red, green and blue, with alpha 255: a level of
				// 128 gives 0xFF808080.
				pixel[offset] = unchecked((Int32)0xff000000) + (xsub << 16) + (xsub << 8) + xsub;

				offset++;
				lockInstance = DialogTree.CheckTemplate(lockInstance);
				length--;
			} while (length > 0);
		}
	}
}
