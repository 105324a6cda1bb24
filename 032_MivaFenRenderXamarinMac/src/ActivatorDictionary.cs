/*
 * Samples an 8-bit RGB image with bilinear filtering into packed ARGB pixels that all carry the
 * constant alpha given at construction. For each output pixel it takes a 24.8 fixed-point source
 * position from the transform, blends the four neighbouring pixels with weights that add up to
 * 65536, and then replaces the transform with the next one before moving on.
 */
using System;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac;

internal class ActivatorDictionary : GroupSerializer
{
	internal ActivatorDictionary(PdfVisualImage image, ImageToken transform, byte alpha)
		: base(image, transform, alpha)
	{
		nextKeywords = 3;
	}

	internal override void LoadFunction(int[] buffer, int offset, int x, int y, int count)
	{
		lineMap.ShowDisk(x + variableLength, y + nodeList, count);
		byte[] strips = (currentHandler.ImageStream as PdfImageStream).Strips[0];
		int width = currentHandler.Width;
		int height = currentHandler.Height;
		// An empty image, or a strip shorter than width*height*3 bytes, yields zeros for the whole
		// span instead of reading past the strip.
		if (width <= 0 || height <= 0 || strips.Length < (long)width * height * nextKeywords)
		{
			Array.Clear(buffer, offset, count);
			return;
		}
		int[] sums = new int[3];
		do
		{
			int fractionX = 0;
			int fractionY = 0;
			lineMap.UnregisterView(ref fractionX, ref fractionY);
			// Subtracting 128 (half a pixel) centres the sample, so the integer part selects the
			// upper-left of the four neighbours and the low 8 bits give the blend fractions.
			fractionX -= timerList;
			fractionY -= fontList;
			int baseColumn = fractionX >> 8;
			int baseRow = fractionY >> 8;
			// Starting each sum at 32768 rounds the final >>16: with fractionX 64, fractionY 0 and
			// neighbours 100 and 200, 32768 + 49152*100 + 16384*200 = 8224768, which shifts to
			// 125.
			sums[0] = (sums[1] = (sums[2] = 32768));
			fractionX &= 0xFF;
			fractionY &= 0xFF;
			int pixelIndex;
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
			// Rows are read bottom-up, so sample row r is stored at row Height-1-r, and any
			// neighbour past an edge is clamped to the edge pixel.
			pixelIndex = ((currentHandler.Height - row - 1) * width + column) * nextKeywords;
			int weight = (256 - fractionX) * (256 - fractionY);
			sums[0] += weight * strips[pixelIndex++];
			sums[1] += weight * strips[pixelIndex++];
			sums[2] += weight * strips[pixelIndex];
			column = baseColumn + 1;
			if (column < 0)
			{
				column = 0;
			}
			if (column >= width)
			{
				column = width - 1;
			}
			pixelIndex = ((currentHandler.Height - row - 1) * width + column) * nextKeywords;
			weight = fractionX * (256 - fractionY);
			sums[0] += weight * strips[pixelIndex++];
			sums[1] += weight * strips[pixelIndex++];
			sums[2] += weight * strips[pixelIndex];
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
			pixelIndex = ((currentHandler.Height - row - 1) * width + column) * nextKeywords;
			weight = (256 - fractionX) * fractionY;
			sums[0] += weight * strips[pixelIndex++];
			sums[1] += weight * strips[pixelIndex++];
			sums[2] += weight * strips[pixelIndex];
			column = baseColumn + 1;
			if (column < 0)
			{
				column = 0;
			}
			if (column >= width)
			{
				column = width - 1;
			}
			pixelIndex = ((currentHandler.Height - row - 1) * width + column) * nextKeywords;
			weight = fractionX * fractionY;
			sums[0] += weight * strips[pixelIndex++];
			sums[1] += weight * strips[pixelIndex++];
			sums[2] += weight * strips[pixelIndex];
			buffer[offset] = (nextId << 24) + ((sums[0] >> 16) << 16) + ((sums[1] >> 16) << 8) + (sums[2] >> 16);
			offset++;
			lineMap = ImageToken.UncheckPartition(lineMap);
			count--;
		}
		while (count > 0);
	}
}
