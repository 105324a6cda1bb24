/*
 * Resamples a palette-indexed image with a separable filter whose weights come from a table on
 * nodeCollection. Subclasses supply indexes through ProcessImage. For each output pixel,
 * LoadFunction walks a grid of taps around the source position and sums weighted four-byte palette
 * entries. It then divides by the total weight, clamps each channel to 0..255 and scales the alpha
 * by the constant alpha.
 */
namespace MivaFen.Render.Xamarin.Mac;

internal class ReferenceInfo : ActivatorType
{
	protected byte[] reasonCache;

	protected int windowCollection;

	protected int nodeInstance;

	protected byte[] childKeywords;

	/// <summary>
	/// Right shift that brings the product of two table weights back to a single tap weight, with
	/// 8192 added first so the result rounds.
	/// </summary>
	protected int messageCache = 14;

	internal ReferenceInfo(MivaFen.Content.PdfVisualImage image, ImageToken transform, ActivityType filter, byte[] palette, byte alpha)
		: base(image, transform, filter, alpha)
	{
		nextKeywords = 1;
		childKeywords = palette;
		windowCollection = image.Width;
		nodeInstance = image.Height;
		reasonCache = (image.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
	}

	/// <summary>
	/// The base version returns index 0, and DiskSet overrides it; column and row arrive unclamped,
	/// so overrides must handle positions past the edges.
	/// </summary>
	internal virtual int ProcessImage(int column, int row)
	{
		return 0;
	}

	internal virtual void SortComponent(int fontHeader, int reasonPosition, int messageToken, int outputHeader, byte[] dataList)
	{
	}

	internal override void LoadFunction(int[] buffer, int offset, int x, int y, int count)
	{
		lineMap.ShowDisk(x + variableLength, y + nodeList, count);
		int[] sums = new int[4];
		int colorIndex = 0;
		uint scale = nodeCollection.ConnectRegistry;
		int limit = (int)scale * 256;
		int offsetX = (int)scale * variableList >> 1;
		int offsetY = (int)scale * valuesList >> 1;
		short[] weights = nodeCollection.BatchBuildTemplate;
		do
		{
			// x and y are overwritten with each new fixed-point position, so the original
			// arguments are gone after the first pixel.
			lineMap.UnregisterView(ref x, ref y);
			x += timerList - offsetX;
			y += fontList - offsetY;
			sums[0] = (sums[1] = (sums[2] = (sums[3] = 8192)));
			int startRow = y >> 8;
			int fractionY = 255 - (y & 0xFF);
			int weightY = (fractionY * categoryEnabled) >> 8;
			int totalWeight = 0;
			int startColumn = x >> 8;
			int fractionX = 255 - (x & 0xFF);
			// The fractional part picks the first tap's place in the weight table, and taps step
			// by childSession until they reach limit. With childSession 256 and scale 2, limit is
			// 512, positions 255 and 511 are used, and the step to 767 stops the row after two
			// columns.
			int startWeightX = (fractionX * childSession) >> 8;
			int weightX = startWeightX;
			colorIndex = ProcessImage(startColumn, nodeInstance - startRow - 1);
			int column = startColumn;
			int row = startRow;
			while (true)
			{
				int rowWeight = weights[weightY];
				weightX = startWeightX;
				while (true)
				{
					int weight = (rowWeight * weights[weightX] + 8192) >> messageCache;
					int paletteIndex = colorIndex * 4;
					// An index with no full palette entry adds no colour, but its weight still
					// counts in totalWeight.
					if (paletteIndex >= 0 && paletteIndex + 3 < childKeywords.Length)
					{
						sums[0] += childKeywords[paletteIndex] * weight;
						sums[1] += childKeywords[paletteIndex + 1] * weight;
						sums[2] += childKeywords[paletteIndex + 2] * weight;
						sums[3] += childKeywords[paletteIndex + 3] * weight;
					}
					totalWeight += weight;
					weightX += childSession;
					if (weightX >= limit)
					{
						break;
					}
					column++;
					colorIndex = ProcessImage(column, nodeInstance - row - 1);
				}
				weightY += categoryEnabled;
				if (weightY >= limit)
				{
					break;
				}
				column = startColumn;
				row++;
				colorIndex = ProcessImage(column, nodeInstance - row - 1);
			}
			sums[0] /= totalWeight;
			sums[1] /= totalWeight;
			sums[2] /= totalWeight;
			sums[3] /= totalWeight;
			if (sums[0] < 0)
			{
				sums[0] = 0;
			}
			if (sums[1] < 0)
			{
				sums[1] = 0;
			}
			if (sums[2] < 0)
			{
				sums[2] = 0;
			}
			if (sums[3] < 0)
			{
				sums[3] = 0;
			}
			if (sums[3] > 255)
			{
				sums[3] = 255;
			}
			sums[3] = (sums[3] * nextId + 255) >> 8;
			if (sums[0] > 255)
			{
				sums[0] = 255;
			}
			if (sums[1] > 255)
			{
				sums[1] = 255;
			}
			if (sums[2] > 255)
			{
				sums[2] = 255;
			}
			buffer[offset] = (sums[3] << 24) + (sums[0] << 16) + (sums[1] << 8) + sums[2];
			offset++;
			lineMap = ImageToken.UncheckPartition(lineMap);
			count--;
		}
		while (count > 0);
	}
}
