/*
 * Resamples an 8-bit RGB image with a table-driven separable filter into packed ARGB pixels of
 * constant alpha. For each output pixel it takes a fixed-point position from the transform and
 * walks a grid of taps through the weight table, clamping each tap to the image. It sums weighted
 * RGB from the bottom-up rows, divides by the total weight and clamps each channel to 0..255.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac;

internal class TreeNodeConverter : ActivatorType
{
	protected byte[] reasonCache;

	protected int windowCollection;

	protected int nodeInstance;

	protected int messageCache = 14;

	internal TreeNodeConverter(MivaFen.Content.PdfVisualImage image, ImageToken transform, ActivityType filter, byte alpha)
		: base(image, transform, filter, alpha)
	{
		nextKeywords = 3;
		windowCollection = image.Width;
		nodeInstance = image.Height;
		reasonCache = (image.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
	}

	internal override void LoadFunction(int[] buffer, int offset, int x, int y, int count)
	{
		lineMap.ShowDisk(x + variableLength, y + nodeList, count);
		int[] sums = new int[3];
		int pixelIndex = 0;
		uint scale = nodeCollection.ConnectRegistry;
		int limit = (int)scale * 256;
		int offsetX = (int)scale * variableList >> 1;
		int offsetY = (int)scale * valuesList >> 1;
		short[] weights = nodeCollection.BatchBuildTemplate;
		// This check runs before any sampling: empty dimensions, or a strip shorter than
		// width*height*3 bytes, clear the span.
		if (windowCollection <= 0 || nodeInstance <= 0 || reasonCache.Length < (long)windowCollection * nodeInstance * nextKeywords)
		{
			Array.Clear(buffer, offset, count);
			return;
		}
		do
		{
			// x and y are reused as the running fixed-point position, so the call arguments only
			// reach ShowDisk.
			lineMap.UnregisterView(ref x, ref y);
			x += timerList - offsetX;
			y += fontList - offsetY;
			sums[0] = (sums[1] = (sums[2] = 8192));
			int startRow = y >> 8;
			int fractionY = 255 - (y & 0xFF);
			int weightY = (fractionY * categoryEnabled) >> 8;
			int totalWeight = 0;
			int startColumn = x >> 8;
			int fractionX = 255 - (x & 0xFF);
			int weightX = (fractionX * childSession) >> 8;
			int startWeightX = weightX;
			int column = startColumn;
			int row = startRow;
			while (true)
			{
				// Taps above or below the image repeat the edge row, and the column is clamped the
				// same way in the inner loop.
				int clampedRow = row;
				if (clampedRow < 0)
				{
					clampedRow = 0;
				}
				else if (clampedRow >= nodeInstance)
				{
					clampedRow = nodeInstance - 1;
				}
				int rowWeight = weights[weightY];
				weightX = startWeightX;
				while (true)
				{
					int clampedColumn = column;
					if (clampedColumn < 0)
					{
						clampedColumn = 0;
					}
					else if (clampedColumn >= windowCollection)
					{
						clampedColumn = windowCollection - 1;
					}
					pixelIndex = ((nodeInstance - clampedRow - 1) * windowCollection + clampedColumn) * nextKeywords;
					int weight = (rowWeight * weights[weightX] + 8192) >> messageCache;
					sums[0] += reasonCache[pixelIndex] * weight;
					sums[1] += reasonCache[pixelIndex + 1] * weight;
					sums[2] += reasonCache[pixelIndex + 2] * weight;
					totalWeight += weight;
					weightX += childSession;
					if (weightX >= limit)
					{
						break;
					}
					column++;
				}
				weightY += categoryEnabled;
				if (weightY >= limit)
				{
					break;
				}
				column = startColumn;
				row++;
			}
			// Dividing by the sum of the tap weights normalises the filter whatever the table's
			// scale, and the 8192 starting value is divided along with it.
			sums[0] /= totalWeight;
			sums[1] /= totalWeight;
			sums[2] /= totalWeight;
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
			// Alpha is constant for every pixel: 255 times the alpha, plus 255, shifted by 8,
			// gives 255 for alpha 255 and 128 for alpha 128.
			buffer[offset] = (((255 * nextId + 255) >> 8) << 24) + (sums[0] << 16) + (sums[1] << 8) + sums[2];
			offset++;
			lineMap = ImageToken.UncheckPartition(lineMap);
			count--;
		}
		while (count > 0);
	}
}
