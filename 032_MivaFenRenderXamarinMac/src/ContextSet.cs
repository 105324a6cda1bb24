/*
 * Draws a palette-indexed image through the same weight-table filter as BitmapFactory, for images
 * that are scaled down. Palette indices come from QuoteImage, which subclasses such as AssemblySet
 * override. AddPaletteEntry turns each index into four colour bytes before weighting.
 * RegisterCondition from ProcessLoader must run before ToggleXmlFile so that the tap steps are
 * set.
 */
using global::MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ContextSet : global::MivaFen.Render.Xamarin.Mac.ProcessLoader
	{
		protected byte[] uriToken;

		protected int pathPosition;

		protected int variableCollection;

		protected byte[] namesToken;

		protected int managerCount = 14;

		internal ContextSet(global::MivaFen.Content.PdfVisualImage image, global::MivaFen.Render.Xamarin.Mac.Project transform, global::MivaFen.Render.Xamarin.Mac.WindowEditor filter, byte[] palette, byte opacity)
			: base(image, transform, filter, opacity)
		{
			base.versionDisposed = 1;
			// namesToken holds four bytes per palette entry, read as components 0 to 3.
			namesToken = palette;
			pathPosition = image.Width;
			variableCollection = image.Height;
			uriToken = ((PdfImageStream)image.ImageStream).Strips[0];
		}

		/// <summary>
		/// The base version returns index 0 for every pixel.
		/// </summary>
		internal virtual int QuoteImage(int x, int y)
		{
			return 0;
		}

		private void AddPaletteEntry(int[] sum, int index, int weight)
		{
			// Out-of-range indices are pinned to the first or last entry; a palette of fewer than
			// four bytes adds nothing.
			int last = namesToken.Length / 4 - 1;
			if (last < 0)
			{
				return;
			}
			if (index < 0)
			{
				index = 0;
			}
			else if (index > last)
			{
				index = last;
			}
			int entry = index * 4;
			sum[0] += namesToken[entry] * weight;
			sum[1] += namesToken[entry + 1] * weight;
			sum[2] += namesToken[entry + 2] * weight;
			sum[3] += namesToken[entry + 3] * weight;
		}

		/// <summary>
		/// Fills a width-by-height block of indices; the base version does nothing.
		/// </summary>
		internal virtual void ListSelection(int x, int y, int width, int height, byte[] indices)
		{
		}

		internal override void ToggleXmlFile(int[] pixels, int offset, int x, int y, int count)
		{
			base.idPosition.PrintServer((double)x + base.childTimer, (double)y + nodeCache, count);
			int[] sum = new int[4];
			uint filterSize = base.parentManager.DisconnectCommand;
			int weightLimit = (int)filterSize << 8;
			int halfWidth = (int)filterSize * logHandle >> 1;
			int halfHeight = (int)filterSize * activeUrl >> 1;
			short[] weights = base.parentManager.DisconnectPlugin;
			do
			{
				base.idPosition.BuildActivity(ref x, ref y);
				x += base.currentQuery - halfWidth;
				y += base.firstLine - halfHeight;
				sum[0] = sum[1] = sum[2] = sum[3] = 8192;
				int startRow = y >> 8;
				int weightY = (255 - (y & 0xFF)) * nextWindow >> 8;
				int totalWeight = 0;
				int startColumn = x >> 8;
				int startWeightX = (255 - (x & 0xFF)) * namesCount >> 8;
				// Coordinates reach QuoteImage unclamped and flipped with variableCollection - row
				// - 1, so edge handling is left to the override; AssemblySet clamps inside
				// QuoteImage.
				int index = QuoteImage(startColumn, variableCollection - startRow - 1);
				int column = startColumn;
				int row = startRow;
				while (true)
				{
					int rowWeight = weights[weightY];
					int weightX = startWeightX;
					while (true)
					{
						// Each tap weight is the product of the row and column table entries,
						// rounded by adding 8192 before the shift by 14.
						int weight = (rowWeight * weights[weightX] + 8192) >> managerCount;
						AddPaletteEntry(sum, index, weight);
						totalWeight += weight;
						weightX += namesCount;
						if (weightX >= weightLimit)
						{
							break;
						}
						column++;
						// The next index is fetched only after the weight check, so no lookup is
						// made past the last column.
						index = QuoteImage(column, variableCollection - row - 1);
					}
					weightY += nextWindow;
					if (weightY >= weightLimit)
					{
						break;
					}
					column = startColumn;
					row++;
					index = QuoteImage(column, variableCollection - row - 1);
				}
				sum[0] /= totalWeight;
				sum[1] /= totalWeight;
				sum[2] /= totalWeight;
				sum[3] /= totalWeight;
				if (sum[0] < 0)
				{
					sum[0] = 0;
				}
				if (sum[1] < 0)
				{
					sum[1] = 0;
				}
				if (sum[2] < 0)
				{
					sum[2] = 0;
				}
				if (sum[3] < 0)
				{
					sum[3] = 0;
				}
				if (sum[3] > 255)
				{
					sum[3] = 255;
				}
				// Opacity is applied to alpha before the colour channels are clamped; alpha 255
				// with rootFont 128 gives (32640 + 255) >> 8 = 128.
				sum[3] = (sum[3] * rootFont + 255) >> 8;
				if (sum[0] > 255)
				{
					sum[0] = 255;
				}
				if (sum[1] > 255)
				{
					sum[1] = 255;
				}
				if (sum[2] > 255)
				{
					sum[2] = 255;
				}
				pixels[offset] = (sum[3] << 24) + (sum[0] << 16) + (sum[1] << 8) + sum[2];
				offset++;
				base.idPosition = global::MivaFen.Render.Xamarin.Mac.Project.ProcessLine(base.idPosition);
				count--;
			}
			while (count > 0);
		}
	}
}
