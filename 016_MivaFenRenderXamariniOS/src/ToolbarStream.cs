/*
 * Bilinear RGB sampler over a 3-byte strip: each coordinate is moved back half a pixel, the four
 * neighbours are clamped to the edge and weighted by the fractional offsets, and the rounded
 * result is packed as ARGB with the opacity byte as alpha.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.iOS
{
	internal class ToolbarStream : AddinTable
	{
		internal ToolbarStream(PdfVisualImage previousOutput, DriveInvoker activeLock, byte lastNames)
			: base(previousOutput, activeLock,lastNames)
		{
			propStorePosition = 3;
		}

		internal override void ClearSymbol(int[] previousOutput, int activeLock, int lastNames, int firstColor, int rootSession)
		{
			variableHeader.ShowQueue(lastNames + logCache, firstColor + parentReason, rootSession);
			byte[] strip = (previousAddress.ImageStream as PdfImageStream).Strips[0];
			int width = previousAddress.Width;
			int height = previousAddress.Height;
			int[] sums = new int[3];
			do
			{
				int x = 0;
				int y = 0;
				variableHeader.RegisterAssembly(ref x, ref y);
				// The 128 subtraction centres the footprint: y = 200 becomes 72, which is row 0
				// with fraction 72, so rows 0 and 1 get weights 184 and 72.
				x -= windowMap;
				y -= previousFont;
				int column = x >> 8;
				int row = y >> 8;
				// Starting at 32768 makes >> 16 round to nearest, and because the weights total
				// 65536, no sum exceeds 255 after the shift.
				sums[0] = (sums[1] = (sums[2] = 32768));
				x &= 255;
				y &= 255;
				int offset;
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
				// Rows are read bottom-up; the strip's bytes map in order to the red, green and
				// blue bytes of the output.
				offset = ((previousAddress.Height - sampleY - 1) * width + sampleX) * propStorePosition;
				int weight = (sessionInitialized - x) * (sessionInitialized - y);
				sums[0] += weight * strip[offset++];
				sums[1] += weight * strip[offset++];
				sums[2] += weight * strip[offset];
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
				sums[0] += weight * strip[offset++];
				sums[1] += weight * strip[offset++];
				sums[2] += weight * strip[offset];
				sampleX = column;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				// When row is height - 1, row + 1 clamps back to it, so that row takes both
				// vertical weights.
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
				sums[0] += weight * strip[offset++];
				sums[1] += weight * strip[offset++];
				sums[2] += weight * strip[offset];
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
				sums[0] += weight * strip[offset++];
				sums[1] += weight * strip[offset++];
				sums[2] += weight * strip[offset];
				// Alpha is the opacity byte as it stands and is never blended with the image.
				previousOutput[activeLock] = ((outputInstance << 24) + (sums[0] >> 16 << 16) + (sums[1] >> 16 << 8) + (sums[2] >> 16));
				activeLock++;
				variableHeader = DriveInvoker.RebuildTextFile(variableHeader);
				rootSession--;
			}
			while (rootSession > 0);
		}
	}
}
