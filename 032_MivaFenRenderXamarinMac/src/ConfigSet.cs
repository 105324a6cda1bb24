/*
 * Draws a palette-indexed image by bilinear interpolation between the four source pixels around
 * each sample point. Subclasses supply QuoteImage to read an index at a clamped, vertically
 * flipped position. AddPaletteEntry looks that index up in a table of four bytes per entry and
 * adds the weighted components. Sample positions come from the Project in 1/256 pixel units, and
 * the result is packed as ARGB with the opacity applied to alpha.
 */
using global::MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ConfigSet : global::MivaFen.Render.Xamarin.Mac.WindowInvoker
	{
		private byte[] palette;

		internal ConfigSet(global::MivaFen.Content.PdfVisualImage image, global::MivaFen.Render.Xamarin.Mac.Project transform, byte[] palette, byte opacity)
			: base(image, transform, opacity)
		{
			base.versionDisposed = 1;
			this.palette = palette;
		}

		/// <summary>
		/// Returns index 0 here; subclasses decode their own pixel storage.
		/// </summary>
		internal virtual int QuoteImage(int x, int y)
		{
			return 0;
		}

		private void AddPaletteEntry(int[] sum, int index, int weight)
		{
			// An index above the last entry reuses the last colour, and a negative one uses entry
			// 0. A palette shorter than four bytes adds nothing, leaving the pixel black with
			// alpha (255 + 0) >> 8 = 0.
			int last = palette.Length / 4 - 1;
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
			int entry = 4 * index;
			sum[0] += weight * palette[entry];
			sum[1] += weight * palette[entry + 1];
			sum[2] += weight * palette[entry + 2];
			sum[3] += weight * palette[entry + 3];
		}

		internal override void ToggleXmlFile(int[] pixels, int offset, int x, int y, int count)
		{
			base.idPosition.PrintServer((double)x + base.childTimer, (double)y + nodeCache, count);
			int width = base.currentPropStore.Width;
			int height = base.currentPropStore.Height;
			int[] sum = new int[4];
			do
			{
				int sampleX = 0;
				int sampleY = 0;
				base.idPosition.BuildActivity(ref sampleX, ref sampleY);
				sampleX -= base.currentQuery;
				sampleY -= base.firstLine;
				int column = sampleX >> 8;
				int row = sampleY >> 8;
				// The four weights always total 256 * 256 = 65536, so starting each sum at 32768
				// makes the later >> 16 round to nearest.
				sum[0] = (sum[1] = (sum[2] = (sum[3] = 32768)));
				sampleX &= 255;
				sampleY &= 255;
				int clampedColumn = column;
				if (clampedColumn < 0)
				{
					clampedColumn = 0;
				}
				if (clampedColumn >= width)
				{
					clampedColumn = width - 1;
				}
				int clampedRow = row;
				if (clampedRow < 0)
				{
					clampedRow = 0;
				}
				if (clampedRow >= height)
				{
					clampedRow = height - 1;
				}
				// The row is flipped with Height - row - 1 before the lookup.
				int index = QuoteImage(clampedColumn, base.currentPropStore.Height - clampedRow - 1);
				// With sampleX 64 and sampleY 0 the four weights are 192 * 256, 64 * 256, 0 and 0,
				// a quarter-pixel step toward the right neighbour.
				int weight = (256 - sampleX) * (256 - sampleY);
				AddPaletteEntry(sum, index, weight);
				clampedColumn = column + 1;
				if (clampedColumn < 0)
				{
					clampedColumn = 0;
				}
				if (clampedColumn >= width)
				{
					clampedColumn = width - 1;
				}
				index = QuoteImage(clampedColumn, base.currentPropStore.Height - clampedRow - 1);
				weight = sampleX * (256 - sampleY);
				AddPaletteEntry(sum, index, weight);
				clampedColumn = column;
				if (clampedColumn < 0)
				{
					clampedColumn = 0;
				}
				if (clampedColumn >= width)
				{
					clampedColumn = width - 1;
				}
				clampedRow = row + 1;
				if (clampedRow < 0)
				{
					clampedRow = 0;
				}
				if (clampedRow >= height)
				{
					clampedRow = height - 1;
				}
				index = QuoteImage(clampedColumn, base.currentPropStore.Height - clampedRow - 1);
				weight = (256 - sampleX) * sampleY;
				AddPaletteEntry(sum, index, weight);
				clampedColumn = column + 1;
				if (clampedColumn < 0)
				{
					clampedColumn = 0;
				}
				if (clampedColumn >= width)
				{
					clampedColumn = width - 1;
				}
				index = QuoteImage(clampedColumn, base.currentPropStore.Height - clampedRow - 1);
				weight = sampleX * sampleY;
				AddPaletteEntry(sum, index, weight);
				// The addition binds before the shift, so this is (255 + alpha * rootFont) >> 8;
				// alpha 255 with rootFont 255 gives 255.
				int alpha = 255 + (sum[3] >> 16) * rootFont >> 8;
				pixels[offset] = (alpha << 24) + ((sum[0] >> 16) << 16) + ((sum[1] >> 16) << 8) + (sum[2] >> 16);
				offset++;
				base.idPosition = global::MivaFen.Render.Xamarin.Mac.Project.ProcessLine(base.idPosition);
				count--;
			}
			while (count > 0);
		}
	}
}
