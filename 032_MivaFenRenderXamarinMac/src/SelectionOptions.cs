/*
 * Samples an 8-bit RGB image by nearest neighbour into packed ARGB pixels with the constant alpha.
 * Each output pixel takes the integer part of the transform's 24.8 fixed-point position, clamps it
 * to the image, and reads three bytes from the bottom-up row. Empty or too-short data clears the
 * span.
 */
using System;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac;

internal class SelectionOptions : GroupSerializer
{
	internal SelectionOptions(PdfVisualImage image, ImageToken transform, byte alpha)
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
		if (width <= 0 || height <= 0 || strips.Length < (long)width * height * nextKeywords)
		{
			Array.Clear(buffer, offset, count);
			return;
		}
		do
		{
			int sampleX = 0;
			int sampleY = 0;
			lineMap.UnregisterView(ref sampleX, ref sampleY);
			// Unlike the bilinear samplers, this one does not subtract the 128 offset, so the
			// integer part alone picks the source pixel.
			int column = sampleX >> 8;
			int row = sampleY >> 8;
			if (column < 0)
			{
				column = 0;
			}
			if (column >= width)
			{
				column = width - 1;
			}
			if (row < 0)
			{
				row = 0;
			}
			if (row >= height)
			{
				row = height - 1;
			}
			int pixelIndex = ((currentHandler.Height - row - 1) * width + column) * nextKeywords;
			buffer[offset] = (nextId << 24) + (strips[pixelIndex] << 16) + (strips[pixelIndex + 1] << 8) + strips[pixelIndex + 2];
			offset++;
			lineMap = ImageToken.UncheckPartition(lineMap);
			count--;
		}
		while (count > 0);
	}
}
