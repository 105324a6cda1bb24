/*
 * Resamples an 8-bit RGBA image with a table-driven separable filter into packed ARGB pixels, with
 * an optional soft-mask sampler. The mask span is filled first. Each output pixel then sums
 * weighted RGBA over a grid of edge-clamped taps, divides by the total weight, clamps to 0..255
 * and scales its alpha by the constant alpha. A last pass replaces that alpha with the mask when a
 * mask is set.
 */
using System;

namespace MivaFen.Render.Xamarin.Mac;

internal class ViewDictionary : ActivatorType
{
	/// <summary>
	/// When set, the low byte of its output becomes each pixel's alpha after sampling.
	/// </summary>
	private GroupSerializer maskSampler;

	protected byte[] reasonCache;

	protected int windowCollection;

	protected int nodeInstance;

	protected int messageCache = 14;

	internal ViewDictionary(MivaFen.Content.PdfVisualImage image, ImageToken transform, ActivityType filter, byte alpha, GroupSerializer softMask)
		: base(image, transform, filter, alpha)
	{
		nextKeywords = 4;
		windowCollection = image.Width;
		nodeInstance = image.Height;
		maskSampler = softMask;
		reasonCache = (image.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
	}

	internal override void LoadFunction(int[] buffer, int offset, int x, int y, int count)
	{
		lineMap.ShowDisk(x + variableLength, y + nodeList, count);
		int[] sums = new int[4];
		int pixelIndex = 0;
		int startOffset = offset;
		uint scale = nodeCollection.ConnectRegistry;
		int limit = (int)scale * 256;
		int offsetX = (int)scale * variableList >> 1;
		int offsetY = (int)scale * valuesList >> 1;
		short[] weights = nodeCollection.BatchBuildTemplate;
		// Empty dimensions, or a strip shorter than width*height*4 bytes, clear the span before
		// any mask work is done.
		if (windowCollection <= 0 || nodeInstance <= 0 || reasonCache.Length < (long)windowCollection * nodeInstance * nextKeywords)
		{
			Array.Clear(buffer, offset, count);
			return;
		}
		int[] maskValues = new int[count];
		// The mask must be sampled before the loop, because the loop overwrites x and y with the
		// running source position.
		if (maskSampler != null)
		{
			maskSampler.LoadFunction(maskValues, 0, x, y, count);
		}
		do
		{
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
			int weightX = (fractionX * childSession) >> 8;
			int startWeightX = weightX;
			int column = startColumn;
			int row = startRow;
			while (true)
			{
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
					// Rows are stored bottom-up, so tap row r reads stored row Height-1-r.
					pixelIndex = ((nodeInstance - clampedRow - 1) * windowCollection + clampedColumn) * nextKeywords;
					int weight = (rowWeight * weights[weightX] + 8192) >> messageCache;
					sums[0] += reasonCache[pixelIndex] * weight;
					sums[1] += reasonCache[pixelIndex + 1] * weight;
					sums[2] += reasonCache[pixelIndex + 2] * weight;
					sums[3] += reasonCache[pixelIndex + 3] * weight;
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
			// Normalising by the summed tap weights keeps flat areas at their value however many
			// taps the grid held.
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
			// Filtered alpha 200 with constant alpha 255 gives (51000+255)>>8 = 200.
			buffer[offset] = (((sums[3] * nextId + 255) >> 8) << 24) + (sums[0] << 16) + (sums[1] << 8) + sums[2];
			offset++;
			lineMap = ImageToken.UncheckPartition(lineMap);
			count--;
		}
		while (count > 0);
		if (maskSampler != null)
		{
			for (int i = 0; i < maskValues.Length; i++)
			{
				// The colour stays as filtered, and the alpha becomes the mask's low byte times
				// the constant alpha, rounded the same way, so a mask of 0 gives alpha 0.
				buffer[startOffset + i] = (buffer[startOffset + i] & 0xFFFFFF) + (((maskValues[i] & 0xFF) * nextId + 255) >> 8 << 24);
			}
		}
	}
}
