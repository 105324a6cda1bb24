/*
 * Base for resamplers of palette-indexed images. It keeps the image size, the first strip's bytes
 * and a palette with four bytes per entry, and SelectSymbol averages palette colours under the
 * filter table for each output pixel. Subclasses override CleanAssistant to turn a column and
 * storage row into a palette index, and AllocateDialog to copy blocks of samples. Without an
 * override, CleanAssistant returns 0, so every pixel takes palette entry 0.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	internal class SymbolSite : DomainType
	{
		/// <summary>
		/// This right shift brings the product of two table weights back to 14 fractional bits.
		/// </summary>
		protected int
			parentVersion = 14;

		protected byte[]
			rootName;

		protected int
			addressID,
			uriHeader;

		/// <summary>
		/// The palette holds four bytes per index; channels 0, 1 and 2 are packed as red, green and
		/// blue, and channel 3 as alpha.
		/// </summary>
		protected byte[]
			syncObjectPosition;

		internal SymbolSite(PdfVisualImage image, ProjectInvoker invoker, ProcessSerializer filter, byte[] palette, byte alpha)
			: base(image, invoker, filter, alpha)
		{
			userDataInstance = 1;

			syncObjectPosition = palette;

			addressID = image.Width;
			uriHeader = image.Height;

			rootName = (image.ImageStream as PdfImageStream).Strips[0];
		}

		internal virtual int CleanAssistant(int x, int y)
		{
			return 0;
		}

		internal virtual void AllocateDialog(int left, int top, int width, int height, byte[] buffer)
		{
		}

		internal override void SelectSymbol(int[] pixels, int offset, int x, int y, int count)
		{
			categoryList.CheckSymbol(x + dataAvailable, y + categorySet, count);

			int[]
				c = new int[4];

			int
				index = 0,
				v = (int)(timer.ClearNetwork << 8),
				vHalfs = (int)(timer.ClearNetwork * containerCount) >> 1,
				hHalfs = (int)(timer.ClearNetwork * nextData) >> 1,
				hMaskSaved;

			short[] rows = timer.DeployToolbox;

			do
			{
				categoryList.ClearNetwork(ref x, ref y);

				x += activeVariable - vHalfs;
				y += currentNames - hHalfs;

				// 8192 is half of 16384, so it rounds each channel's division when the weights sum
				// to one unit.
				c[0] = c[1] = c[2] = c[3] = 8192;

				int
					weightSum = 0,
					chr = y >> 8;

				// Row offsets start at the complement of the y fraction times currentFilter;
				// column offsets do the same with the x fraction and optionsAvailable.
				hMaskSaved = ((255 - (y & 255)) * currentFilter) >> 8;

				int
					cptY = x >> 8,
					vMask = ((255 - (x & 255)) * optionsAvailable) >> 8,
					vMaskSaved = vMask;

				// Rows are counted from the bottom of storage, so source row chr reads storage row
				// uriHeader - chr - 1.
				index = CleanAssistant(cptY, uriHeader - chr - 1);

				int
					j = cptY,
					i = chr;

				do
				{
					int
						rowW = rows[hMaskSaved];

					vMask = vMaskSaved;

					do
					{
						int
							weight = rowW * rows[vMask] + 8192 >> parentVersion;

						c[0] += syncObjectPosition[index * 4] * weight;
						c[1] += syncObjectPosition[index * 4 + 1] * weight;
						c[2] += syncObjectPosition[index * 4 + 2] * weight;
						c[3] += syncObjectPosition[index * 4 + 3] * weight;

						weightSum += weight;

						vMask += optionsAvailable;

						// The inner loop ends once the column offset reaches v, and j moves one
						// column right for each further tap.
						if (vMask >= v)
						{
							break;
						}

						j++;
						index = CleanAssistant(j, uriHeader - i - 1);
					}
					while (true);

					hMaskSaved += currentFilter;

					if (hMaskSaved >= v)
					{
						break;
					}

					// On each new row, the column restarts at cptY and i moves one source row on.
					j = cptY;
					i++;
					index = CleanAssistant(j, uriHeader - i - 1);
				}
				while (true);

				// Dividing by the actual weight total keeps the result a weighted average even
				// when the table's columns do not sum to 16384.
				c[0] /= weightSum;
				c[1] /= weightSum;
				c[2] /= weightSum;
				c[3] /= weightSum;

				if (c[0] < 0)
				{
					c[0] = 0;
				}
				if (c[1] < 0)
				{
					c[1] = 0;
				}
				if (c[2] < 0)
				{
					c[2] = 0;
				}
				if (c[3] < 0)
				{
					c[3] = 0;
				}
				if (c[3] > 255)
				{
					c[3] = 255;
				}
				// Alpha is scaled by rootUri with rounding: 255 at rootUri 128 gives (32640 + 255)
				// >> 8 = 128.
				c[3] = ((c[3] * rootUri) + 255) >> 8;

				if (c[0] > 255)
				{
					c[0] = 255;
				}
				if (c[1] > 255)
				{
					c[1] = 255;
				}
				if (c[2] > 255)
				{
					c[2] = 255;
				}

				pixels[offset] = (c[3] << 24) + (c[0] << 16) + (c[1] << 8) + c[2];
				offset++;

				categoryList = ProjectInvoker.NavigateControl(categoryList);
			}
			while (--count > 0);
		}
	}
}
