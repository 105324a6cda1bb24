/*
 * Renders a span of pixels from a 3-byte-per-pixel image by bilinear interpolation, and gives
 * every output pixel the constant alpha rootUri. The base invoker is set at the span start by
 * CheckSymbol, read for each pixel and advanced with NavigateControl. Positions carry 8 fractional
 * bits: the integer part picks the top-left of four neighbours and the fraction sets their
 * weights.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	internal class NetworkOptions : BookmarkQueue
	{
		internal NetworkOptions(PdfVisualImage image, ProjectInvoker invoker, byte alpha) 
			: base(image, invoker, alpha)
		{
			userDataInstance = 3;
		}

		internal override void SelectSymbol(int[] pixels, int offset, int x, int y, int count)
		{
			categoryList.CheckSymbol(x + dataAvailable, y + categorySet, count);

			byte[]
				rootName = (childKeywords.ImageStream as PdfImageStream).Strips[0];

			int
				width = childKeywords.Width,
				height = childKeywords.Height;

			int[]
				c = new int[3];

			do
			{
				int
					index,
					cptX = 0,
					cptY = 0;

				categoryList.ClearNetwork(ref cptX, ref cptY);

				cptX -= activeVariable;
				cptY -= currentNames;

				// A position of 0x380 splits into column 3 and fraction 0x80; the fraction is the
				// share that goes to column 4.
				int
					chr = cptX >> 8,
					cvr = cptY >> 8;

				c[0] = c[1] = c[2] = 1 << 15; // += point 0.5

				cptX &= 255;
				cptY &= 255;

				int
					k,
					i = chr;

				// Neighbours beyond an edge clamp to the last row or column, so border pixels
				// repeat.
				if (i < 0)
				{
					i = 0;
				}
				if (i >= width)
				{
					i = width - 1;
				}
				int
					j = cvr;

				if (j < 0)
				{
					j = 0;
				}
				if (j >= height)
				{
					j = height - 1;
				}

				// Storage rows run bottom-up, with three bytes per sample taken in strip order.
				index = ((childKeywords.Height - j - 1) * width + i) * userDataInstance;
				// With R as rootTimer, the four weights (R-fx)(R-fy), fx(R-fy), (R-fx)fy and fx*fy
				// add up to R squared, so the result is a weighted average.
				k = (rootTimer - cptX) * (rootTimer - cptY);

				c[0] += k * rootName[index++];
				c[1] += k * rootName[index++];
				c[2] += k * rootName[index];

				i = chr + 1;

				if (i < 0)
				{
					i = 0;
				}
				if (i >= width)
				{
					i = width - 1;
				}

				index = ((childKeywords.Height - j - 1) * width + i) * userDataInstance;
				k = cptX * (rootTimer - cptY);
				c[0] += k * rootName[index++];
				c[1] += k * rootName[index++];
				c[2] += k * rootName[index];

				i = chr;

				if (i < 0)
				{
					i = 0;
				}
				if (i >= width)
				{
					i = width - 1;
				}
				j = cvr + 1;

				if (j < 0)
				{
					j = 0;
				}
				if (j >= height)
				{
					j = height - 1;
				}
				if (j >= height)
				{
					j = height - 1;
				}

				index = ((childKeywords.Height - j - 1) * width + i) * userDataInstance;
				k = (rootTimer - cptX) * cptY;
				c[0] += k * rootName[index++];
				c[1] += k * rootName[index++];
				c[2] += k * rootName[index];

				i = chr + 1;

				if (i < 0)
				{
					i = 0;
				}
				if (i >= width)
				{
					i = width - 1;
				}

				index = ((childKeywords.Height - j - 1) * width + i) * userDataInstance;
				k = cptX * cptY;
				c[0] += k * rootName[index++];
				c[1] += k * rootName[index++];
				c[2] += k * rootName[index];

				// Each channel drops its 16 fractional bits, and the image adds nothing to the
				// alpha.
				pixels[offset] = (rootUri << 24) | ((c[0] >> 16) << 16) | ((c[1] >> 16) << 8) | (c[2] >> 16);

				offset++;

				categoryList = ProjectInvoker.NavigateControl(categoryList);
			}
			while (--count > 0);
		}
	}
}
