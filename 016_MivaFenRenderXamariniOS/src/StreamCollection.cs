/*
 * Bilinear RGBA sampler over a 4-byte strip: each coordinate is moved back half a pixel, the four
 * neighbouring pixels are clamped to the edge and weighted by the fractional offsets, and the
 * result is packed as ARGB. Fully transparent pixels add white colour and no alpha. When an
 * AddinTable is given, it fills an alpha mask for the span first, and that mask then replaces each
 * output pixel's alpha.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class StreamCollection : AddinTable
	{
		private AddinTable firstUserData;

		internal StreamCollection(PdfVisualImage previousOutput, DriveInvoker activeLock, byte lastNames, AddinTable firstColor)
			: base(previousOutput, activeLock,lastNames)
		{
			propStorePosition = 4;
			firstUserData = firstColor;
		}

		internal override void ClearSymbol(int[] previousOutput, int activeLock, int lastNames, int firstColor, int rootSession)
		{
			variableHeader.ShowQueue(lastNames + logCache, firstColor + parentReason, rootSession);
			byte[] strip = (previousAddress.ImageStream as PdfImageStream).Strips[0];
			int width = previousAddress.Width;
			int height = previousAddress.Height;
			int[] sums = new int[4];
			int[] alphaMask = new int[rootSession];
			int offset;
			int startIndex = activeLock;
			if (firstUserData != null)
			{
				// The mask is sampled before the loop, with the same span start and length as the
				// colour pass.
				firstUserData.ClearSymbol(alphaMask, 0, lastNames, firstColor, rootSession);
			}
			do
			{
				int x = 0;
				int y = 0;
				variableHeader.RegisterAssembly(ref x, ref y);
				// Subtracting 128 (half a pixel in 1/256 units) makes the four taps straddle the
				// point: x = 640 becomes 512, which is column 2 with fraction 0, so pixel 2 takes
				// all the weight.
				x -= windowMap;
				y -= previousFont;
				int column = x >> 8;
				int row = y >> 8;
				// Each sum starts at 32768, half of 65536, so the final >> 16 rounds; the four
				// weights always total 256 * 256 = 65536.
				sums[0] = (sums[1] = (sums[2] = (sums[3] = 32768)));
				x &= 255;
				y &= 255;
				int weight;
				int sampleX = column;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				int sampleY = row;
				if (sampleY < 0)
				{
					sampleY = 0;
				}
				if (sampleY >= height)
				{
					sampleY = height - 1;
				}
				offset = ((previousAddress.Height - sampleY - 1) * width + sampleX) * propStorePosition;
				// For fractions x = 64, y = 0 the weights are 192 * 256, 64 * 256, 0 and 0; values
				// 100 and 200 give (32768 + 49152 * 100 + 16384 * 200) >> 16 = 125.
				weight = (sessionInitialized - x) * (sessionInitialized - y);
				// A pixel with alpha 0 adds white to the colour sums and nothing to alpha, which
				// pulls the blended colour toward white.
				if (strip[offset + 3] == 0)
				{
					sums[0] += weight * 255;
					sums[1] += weight * 255;
					sums[2] += weight * 255;
				}
				else
				{
					sums[0] += weight * strip[offset++];
					sums[1] += weight * strip[offset++];
					sums[2] += weight * strip[offset++];
					sums[3] += weight * strip[offset];
				}
				sampleX = column + 1;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				offset = ((previousAddress.Height - sampleY - 1) * width + sampleX) * propStorePosition;
				weight = x * (sessionInitialized - y);
				if (strip[offset + 3] == 0)
				{
					sums[0] += weight * 255;
					sums[1] += weight * 255;
					sums[2] += weight * 255;
				}
				else
				{
					sums[0] += weight * strip[offset++];
					sums[1] += weight * strip[offset++];
					sums[2] += weight * strip[offset++];
					sums[3] += weight * strip[offset];
				}
				sampleX = column;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				sampleY = row + 1;
				if (sampleY < 0)
				{
					sampleY = 0;
				}
				if (sampleY >= height)
				{
					sampleY = height - 1;
				}
				if (sampleY >= height)
				{
					sampleY = height - 1;
				}
				offset = ((previousAddress.Height - sampleY - 1) * width + sampleX) * propStorePosition;
				weight = (sessionInitialized - x) * y;
				if (strip[offset + 3] == 0)
				{
					sums[0] += weight * 255;
					sums[1] += weight * 255;
					sums[2] += weight * 255;
				}
				else
				{
					sums[0] += weight * strip[offset++];
					sums[1] += weight * strip[offset++];
					sums[2] += weight * strip[offset++];
					sums[3] += weight * strip[offset];
				}
				sampleX = column + 1;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				offset = ((previousAddress.Height - sampleY - 1) * width + sampleX) * propStorePosition;
				weight = x * y;
				if (strip[offset + 3] == 0)
				{
					sums[0] += weight * 255;
					sums[1] += weight * 255;
					sums[2] += weight * 255;
				}
				else
				{
					sums[0] += weight * strip[offset++];
					sums[1] += weight * strip[offset++];
					sums[2] += weight * strip[offset++];
					sums[3] += weight * strip[offset];
				}
				// Alpha is scaled by opacity after rounding: alpha 255 with opacity 128 gives 255
				// * 128 / 255 = 128.
				previousOutput[activeLock] = ((sums[3] >> 16) * outputInstance / 255 << 24) + (sums[0] >> 16 << 16) + (sums[1] >> 16 << 8) + (sums[2] >> 16);
				activeLock++;
				variableHeader = DriveInvoker.RebuildTextFile(variableHeader);
				rootSession--;
			}
			while (rootSession > 0);
			if (firstUserData != null)
			{
				for (int i = 0; i < alphaMask.Length; i++)
				{
					previousOutput[startIndex + i] = (((previousOutput[startIndex + i]) & 16777215) + ((((alphaMask[i]) & 255) * outputInstance + 255 >> 8) << 24));
				}
			}
		}
	}
}
