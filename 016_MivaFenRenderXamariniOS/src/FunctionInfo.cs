/*
 * Bilinearly samples a three-byte-per-pixel bitmap. For each output pixel it blends the four
 * source pixels around a fixed-point position and packs the result with currentVariable in the top
 * byte. Every neighbour index is clamped separately, so at an edge the same pixel can be counted
 * more than once. Source rows are stored bottom-up.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Resources;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class FunctionInfo : BitmapLayout
	{
		internal FunctionInfo(PdfVisualImage wrapperMap, AddinOptions rootLog, byte nextPath)
			: base(wrapperMap, rootLog, nextPath)
		{
			timerHeader = 3;
		}

		internal override void ConnectAssistant(int[] wrapperMap, int rootLog, int nextPath, int windowPosition, int managerPosition)
		{
			lineCollection.ShowMenu(nextPath + currentHandler, windowPosition + nextLog, managerPosition);
			byte[] pixels = (propStoreCollection.ImageStream as PdfImageStream).Strips[0];
			int width = propStoreCollection.Width;
			int height = propStoreCollection.Height;
			int[] sum = new int[3];
			do
			{
				int point;
				int x = 0;
				int y = 0;
				lineCollection.SplitComponent(ref x, ref y);
				// The position is shifted by previousPath and addressInitialized before it is
				// split into a whole pixel and an 8-bit fraction.
				x -= previousPath;
				y -= addressInitialized;
				int column = x >> 8;
				int row = y >> 8;
				// 32768 is half of 65536 and rounds the >> 16 applied at the end.
				sum[0] = (sum[1] = (sum[2] = 32768));
				// The fractions run from 0 to 255: x = 0x0340 gives column 3 and fraction 64.
				x &= 0xFF;
				y &= 0xFF;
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
				point = ((propStoreCollection.Height - sampleY - 1) * width + sampleX) * timerHeader;
				// The four weights add up to activeManager squared, since (A−x)(A−y) + x(A−y) +
				// (A−x)y + xy = A².
				weight = (activeManager - x) * (activeManager - y);
				sum[0] += weight * pixels[point++];
				sum[1] += weight * pixels[point++];
				sum[2] += weight * pixels[point];
				// At the right edge, column + 1 clamps back to column, so that pixel also takes
				// this weight.
				sampleX = column + 1;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				point = ((propStoreCollection.Height - sampleY - 1) * width + sampleX) * timerHeader;
				weight = x * (activeManager - y);
				sum[0] += weight * pixels[point++];
				sum[1] += weight * pixels[point++];
				sum[2] += weight * pixels[point];
				// sampleX and sampleY are both reset for the lower pair of samples, which comes
				// from row + 1.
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
				point = ((propStoreCollection.Height - sampleY - 1) * width + sampleX) * timerHeader;
				weight = (activeManager - x) * y;
				sum[0] += weight * pixels[point++];
				sum[1] += weight * pixels[point++];
				sum[2] += weight * pixels[point];
				sampleX = column + 1;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				point = ((propStoreCollection.Height - sampleY - 1) * width + sampleX) * timerHeader;
				weight = x * y;
				sum[0] += weight * pixels[point++];
				sum[1] += weight * pixels[point++];
				sum[2] += weight * pixels[point];
				// Each sum is divided by 65536, then moved into its byte position: first byte to
				// bits 16–23, third to bits 0–7.
				wrapperMap[rootLog] = (currentVariable << 24) + (sum[0] >> 16 << 16) + (sum[1] >> 16 << 8) + (sum[2] >> 16);
				rootLog++;
				lineCollection = AddinOptions.CheckXmlFile(lineCollection);
				managerPosition--;
			}
			while (managerPosition > 0);
		}
	}
}
