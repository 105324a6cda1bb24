/*
 * Bilinearly samples a palette-indexed image into packed ARGB pixels. Subclasses override
 * ProcessImage to return the palette index at a column and a stored row. LoadFunction clamps the
 * four neighbours to the image, asks ProcessImage for each index, and adds the matching four-byte
 * palette entry at its weight. It then packs the result with the alpha scaled by the constant
 * alpha.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac;

internal class NetworkResolver : GroupSerializer
{
	/// <summary>
	/// Four bytes per entry: the first three become the red, green and blue of the output, and the
	/// fourth becomes its alpha.
	/// </summary>
	private byte[] palette;

	internal NetworkResolver(PdfVisualImage image, ImageToken transform, byte[] palette, byte alpha)
		: base(image, transform, alpha)
	{
		nextKeywords = 1;
		this.palette = palette;
	}

	/// <summary>
	/// The base version returns index 0 for every pixel.
	/// </summary>
	internal virtual int ProcessImage(int column, int row)
	{
		return 0;
	}

	private void AddPaletteColor(int[] sums, int weight, int colorIndex)
	{
		int entry = 4 * colorIndex;
		// An index whose entry would run past the palette adds nothing, so that neighbour's weight
		// is lost and the pixel comes out darker and more transparent.
		if (entry < 0 || entry + 3 >= palette.Length)
		{
			return;
		}
		sums[0] += weight * palette[entry];
		sums[1] += weight * palette[entry + 1];
		sums[2] += weight * palette[entry + 2];
		sums[3] += weight * palette[entry + 3];
	}

	internal override void LoadFunction(int[] buffer, int offset, int x, int y, int count)
	{
		lineMap.ShowDisk(x + variableLength, y + nodeList, count);
		int width = currentHandler.Width;
		int height = currentHandler.Height;
		int[] sums = new int[4];
		do
		{
			int fractionX = 0;
			int fractionY = 0;
			lineMap.UnregisterView(ref fractionX, ref fractionY);
			fractionX -= timerList;
			fractionY -= fontList;
			int baseColumn = fractionX >> 8;
			int baseRow = fractionY >> 8;
			sums[0] = (sums[1] = (sums[2] = (sums[3] = 32768)));
			fractionX &= 0xFF;
			fractionY &= 0xFF;
			int colorIndex;
			int column = baseColumn;
			if (column < 0)
			{
				column = 0;
			}
			if (column >= width)
			{
				column = width - 1;
			}
			int row = baseRow;
			if (row < 0)
			{
				row = 0;
			}
			if (row >= height)
			{
				row = height - 1;
			}
			// The row is flipped to Height-1-row before it reaches ProcessImage.
			colorIndex = ProcessImage(column, currentHandler.Height - row - 1);
			int weight = (256 - fractionX) * (256 - fractionY);
			AddPaletteColor(sums, weight, colorIndex);
			column = baseColumn + 1;
			if (column < 0)
			{
				column = 0;
			}
			if (column >= width)
			{
				column = width - 1;
			}
			colorIndex = ProcessImage(column, currentHandler.Height - row - 1);
			weight = fractionX * (256 - fractionY);
			AddPaletteColor(sums, weight, colorIndex);
			column = baseColumn;
			if (column < 0)
			{
				column = 0;
			}
			if (column >= width)
			{
				column = width - 1;
			}
			row = baseRow + 1;
			if (row < 0)
			{
				row = 0;
			}
			if (row >= height)
			{
				row = height - 1;
			}
			colorIndex = ProcessImage(column, currentHandler.Height - row - 1);
			weight = (256 - fractionX) * fractionY;
			AddPaletteColor(sums, weight, colorIndex);
			column = baseColumn + 1;
			if (column < 0)
			{
				column = 0;
			}
			if (column >= width)
			{
				column = width - 1;
			}
			colorIndex = ProcessImage(column, currentHandler.Height - row - 1);
			weight = fractionX * fractionY;
			AddPaletteColor(sums, weight, colorIndex);
			// Alpha is multiplied by the constant alpha, 255 is added, and the result is shifted
			// by 8: interpolated alpha 255 with constant alpha 128 gives (32640+255)>>8 = 128.
			buffer[offset] = ((((sums[3] >> 16) * nextId + 255) >> 8) << 24) + ((sums[0] >> 16) << 16) + ((sums[1] >> 16) << 8) + (sums[2] >> 16);
			offset++;
			lineMap = ImageToken.UncheckPartition(lineMap);
			count--;
		}
		while (count > 0);
	}
}
