/*
 * Renders a run of count output pixels from a 4-byte-per-pixel image by bilinear blending of the
 * four nearest samples, and can replace the blended alpha with another queue's output. The invoker
 * is set up for the run with CheckSymbol, read for each pixel through ClearNetwork and advanced
 * with NavigateControl. Its positions carry 8 fractional bits: the integer part picks the top-left
 * sample and the fraction weights the neighbours. Rows are read bottom-up from the first strip.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	internal class FormList : BookmarkQueue
	{
		/// <summary>
		/// Optional; when set, the low byte of its output becomes each pixel's alpha after the
		/// blend.
		/// </summary>
		BookmarkQueue softMask;

		internal FormList(PdfVisualImage image, ProjectInvoker invoker, byte alpha, BookmarkQueue mask)
			: base(image, invoker, alpha)
		{
			userDataInstance = 4;
			softMask = mask;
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
				c = new int[4];

			int[]
				overTab = new int[count];

			int
				index,
				start = offset;

			if (softMask != null)
			{
				// Renders the mask over the same span into overTab before any pixel here is
				// produced; only the low byte of each entry is used later.
				softMask.SelectSymbol(overTab, 0, x, y, count);
			}

			do
			{
				int
					cptX = 0,
					cptY = 0;

				categoryList.ClearNetwork(ref cptX, ref cptY);

				cptX -= activeVariable;
				cptY -= currentNames;

				// The integer parts pick the top-left sample, and the low 8 bits kept below are
				// the blend fractions: 0x2C0 gives column 2 at fraction 0xC0.
				int
					chr = cptX >> 8,
					cvr = cptY >> 8;

				c[0] = c[1] = c[2] = c[3] = (1 << 15); // += point 0.5

				cptX &= 255;
				cptY &= 255;

				int
					i = chr;

				// Neighbours outside the image are clamped to the edge, so border samples repeat
				// instead of being read outside the strip.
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

				// Storage rows run bottom-up, so row j is read at Height - j - 1, with four bytes
				// per sample.
				index = ((childKeywords.Height - j - 1) * width + i) * userDataInstance;
				// This is the top-left weight; together with the three below, the weights
				// (R-fx)(R-fy), fx(R-fy), (R-fx)fy and fx*fy, where R is rootTimer, add up to R
				// squared.
				int
					k = (rootTimer - cptX) * (rootTimer - cptY);

				// A sample whose fourth byte is zero adds white to the colour and nothing to the
				// alpha.
				if (rootName[index + 3] == 0)
				{
					c[0] += k * 255;
					c[1] += k * 255;
					c[2] += k * 255;
				}
				else
				{
					c[0] += k * rootName[index++];
					c[1] += k * rootName[index++];
					c[2] += k * rootName[index++];
					c[3] += k * rootName[index];
				}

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

				if (rootName[index + 3] == 0)
				{
					c[0] += k * 255;
					c[1] += k * 255;
					c[2] += k * 255;
				}
				else
				{
					c[0] += k * rootName[index++];
					c[1] += k * rootName[index++];
					c[2] += k * rootName[index++];
					c[3] += k * rootName[index];
				}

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

				if (rootName[index + 3] == 0)
				{
					c[0] += k * 255;
					c[1] += k * 255;
					c[2] += k * 255;
				}
				else
				{
					c[0] += k * rootName[index++];
					c[1] += k * rootName[index++];
					c[2] += k * rootName[index++];
					c[3] += k * rootName[index];
				}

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

				if (rootName[index + 3] == 0)
				{
					c[0] += k * 255;
					c[1] += k * 255;
					c[2] += k * 255;
				}
				else
				{
					c[0] += k * rootName[index++];
					c[1] += k * rootName[index++];
					c[2] += k * rootName[index++];
					c[3] += k * rootName[index];
				}

				// Each channel drops its 16 fractional bits, and alpha is scaled by rootUri / 0xFF
				// before the channels are packed as ARGB.
				pixels[offset] = (((c[3] >> 16) * rootUri / 0xFF) << 24) | ((c[0] >> 16) << 16) | ((c[1] >> 16) << 8) | (c[2] >> 16);
				offset++;

				categoryList = ProjectInvoker.NavigateControl(categoryList);
			}
			while (--count > 0);

			if (softMask != null)
			{
				for (int t = 0; t < overTab.Length; t++)
				{
					// Replaces the alpha with the mask byte scaled by rootUri: a mask of 255 with
					// rootUri 255 gives (65025 + 255) >> 8 = 255.
					pixels[start + t] = (pixels[start + t] & 0xFFFFFF) + (((overTab[t] & 0xFF) * rootUri + 255) >> 8 << 24);
				}
			}
		}
	}
}
