/*
 * Samples an 8-bit RGBA image bilinearly into packed ARGB pixels, scales the alpha by the constant
 * alpha, and can replace that alpha with values from a second sampler used as a soft mask. The
 * mask span is filled first for the same x, y and count. The image loop then writes every pixel,
 * and a final pass swaps in the mask alpha.
 */
using System;
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac;

internal class MethodSerializer : GroupSerializer
{
	/// <summary>
	/// Optional sampler whose output's low byte becomes the alpha of each pixel; when it is null,
	/// the image keeps its own interpolated alpha.
	/// </summary>
	private GroupSerializer maskSampler;

	internal MethodSerializer(PdfVisualImage image, ImageToken transform, byte alpha, GroupSerializer softMask)
		: base(image, transform, alpha)
	{
		nextKeywords = 4;
		maskSampler = softMask;
	}

	internal override void LoadFunction(int[] buffer, int offset, int x, int y, int count)
	{
		lineMap.ShowDisk(x + variableLength, y + nodeList, count);
		byte[] strips = (currentHandler.ImageStream as PdfImageStream).Strips[0];
		int width = currentHandler.Width;
		int height = currentHandler.Height;
		// Empty or too-short image data clears the span rather than reading past the strip, and
		// the mask is not consulted.
		if (width <= 0 || height <= 0 || strips.Length < (long)width * height * nextKeywords)
		{
			Array.Clear(buffer, offset, count);
			return;
		}
		int[] sums = new int[4];
		// Sized to count so that the mask pass can index it from zero while the output span starts
		// at offset.
		int[] maskValues = new int[count];
		int startOffset = offset;
		if (maskSampler != null)
		{
			maskSampler.LoadFunction(maskValues, 0, x, y, count);
		}
		// The do-while writes at least one pixel, so callers pass a positive count.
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
			pixelIndex = ((currentHandler.Height - row - 1) * width + column) * nextKeywords;
			int weight = (256 - fractionX) * (256 - fractionY);
			// A neighbour with alpha 0 adds white at its weight to the colour sums and nothing to
			// alpha, whatever colour bytes it holds.
			if (strips[pixelIndex + 3] == 0)
			{
				sums[0] += weight * 255;
				sums[1] += weight * 255;
				sums[2] += weight * 255;
			}
			else
			{
				sums[0] += weight * strips[pixelIndex++];
				sums[1] += weight * strips[pixelIndex++];
				sums[2] += weight * strips[pixelIndex++];
				sums[3] += weight * strips[pixelIndex];
			}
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
			if (strips[pixelIndex + 3] == 0)
			{
				sums[0] += weight * 255;
				sums[1] += weight * 255;
				sums[2] += weight * 255;
			}
			else
			{
				sums[0] += weight * strips[pixelIndex++];
				sums[1] += weight * strips[pixelIndex++];
				sums[2] += weight * strips[pixelIndex++];
				sums[3] += weight * strips[pixelIndex];
			}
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
			if (strips[pixelIndex + 3] == 0)
			{
				sums[0] += weight * 255;
				sums[1] += weight * 255;
				sums[2] += weight * 255;
			}
			else
			{
				sums[0] += weight * strips[pixelIndex++];
				sums[1] += weight * strips[pixelIndex++];
				sums[2] += weight * strips[pixelIndex++];
				sums[3] += weight * strips[pixelIndex];
			}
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
			if (strips[pixelIndex + 3] == 0)
			{
				sums[0] += weight * 255;
				sums[1] += weight * 255;
				sums[2] += weight * 255;
			}
			else
			{
				sums[0] += weight * strips[pixelIndex++];
				sums[1] += weight * strips[pixelIndex++];
				sums[2] += weight * strips[pixelIndex++];
				sums[3] += weight * strips[pixelIndex];
			}
			// Alpha is rescaled by the constant alpha: an interpolated 200 with alpha 128 gives
			// 200*128/255 = 100.
			buffer[offset] = (((sums[3] >> 16) * nextId / 255) << 24) + ((sums[0] >> 16) << 16) + ((sums[1] >> 16) << 8) + (sums[2] >> 16);
			offset++;
			lineMap = ImageToken.UncheckPartition(lineMap);
			count--;
		}
		while (count > 0);
		if (maskSampler != null)
		{
			for (int i = 0; i < maskValues.Length; i++)
			{
				// This keeps the interpolated colour and replaces alpha with the mask's low byte
				// scaled by the constant alpha and rounded: mask 255 with alpha 255 gives
				// (65025+255)>>8 = 255.
				buffer[startOffset + i] = (buffer[startOffset + i] & 0xFFFFFF) + (((maskValues[i] & 0xFF) * nextId + 255) >> 8 << 24);
			}
		}
	}
}
