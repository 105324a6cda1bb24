/*
 * Renders a span of pixels from a palette-indexed image by bilinear blending of four palette
 * colours, with the alpha scaled by rootUri. Subclasses supply CleanAssistant, which maps a column
 * and a bottom-up storage row to a palette index; the base version returns 0, so every pixel would
 * take entry 0. The invoker is set for the span with CheckSymbol, read for each pixel and advanced
 * with NavigateControl.
 */
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
	internal class ToolboxList : BookmarkQueue
	{
		/// <summary>
		/// Palette entry n uses bytes 4n to 4n + 3.
		/// </summary>
		byte[]
			colors;

		internal ToolboxList(PdfVisualImage image, ProjectInvoker invoker, byte[] palette, byte alpha)
			: base(image, invoker, alpha)
		{
			userDataInstance = 1;
			colors = palette;
		}

		internal virtual int CleanAssistant(int x, int y)
		{
			return 0;
		}

		internal override void SelectSymbol(int[] pixels, int offset, int x, int y, int count)
		{
			categoryList.CheckSymbol(x + dataAvailable, y + categorySet, count);

			int
				width = childKeywords.Width,
				height = childKeywords.Height;

			int[]
				c = new int[4];

			do
			{
				int
					cptX = 0,
					cptY = 0;

				categoryList.ClearNetwork(ref cptX, ref cptY);

				cptX -= activeVariable;
				cptY -= currentNames;

				// A position of 0x1A0 splits into sample 1 and fraction 0xA0, which is the share
				// given to sample 2.
				int
					chr = cptX >> 8,
					cvr = cptY >> 8;

				c[0] = c[1] = c[2] = c[3] = (1 << 15); // += point 0.5

				cptX &= 255;
				cptY &= 255;

				int
					index;

				int
					i = chr;

				// Coordinates are clamped to the edges, so CleanAssistant is only asked for
				// in-range pixels.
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

				// Rows are flipped for bottom-up storage, and each neighbour's palette index is
				// looked up before its colour.
				index = CleanAssistant(i, childKeywords.Height - j - 1);
				int
					k = (rootTimer - cptX) * (rootTimer - cptY);

				// Palette colours are blended rather than indices, so the result does not depend
				// on the order of palette entries.
				c[0] += k * colors[4 * index];
				c[1] += k * colors[4 * index + 1];
				c[2] += k * colors[4 * index + 2];
				c[3] += k * colors[4 * index + 3];

				i = chr + 1;

				if (i < 0)
				{
					i = 0;
				}
				if (i >= width)
				{
					i = width - 1;
				}

				index = CleanAssistant(i, childKeywords.Height - j - 1);
				k = cptX * (rootTimer - cptY);
				c[0] += k * colors[4 * index];
				c[1] += k * colors[4 * index + 1];
				c[2] += k * colors[4 * index + 2];
				c[3] += k * colors[4 * index + 3];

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

				index = CleanAssistant(i, childKeywords.Height - j - 1);
				k = (rootTimer - cptX) * cptY;
				c[0] += k * colors[4 * index];
				c[1] += k * colors[4 * index + 1];
				c[2] += k * colors[4 * index + 2];
				c[3] += k * colors[4 * index + 3];

				i = chr + 1;

				if (i < 0)
				{
					i = 0;
				}
				if (i >= width)
				{
					i = width - 1;
				}

				index = CleanAssistant(i, childKeywords.Height - j - 1);
				k = cptX * cptY;
				c[0] += k * colors[4 * index];
				c[1] += k * colors[4 * index + 1];
				c[2] += k * colors[4 * index + 2];
				c[3] += k * colors[4 * index + 3];

				// Each channel drops 16 fractional bits, and alpha is then multiplied by rootUri
				// and rounded with + 255 >> 8.
				pixels[offset] = (((((c[3] >> 16) * rootUri) + 255) >> 8) << 24) | ((c[0] >> 16) << 16) | ((c[1] >> 16) << 8) | (c[2] >> 16);
				offset++;

				categoryList = ProjectInvoker.NavigateControl(categoryList);
			}
			while (--count > 0);
		}
	}
}
