/*
 * Samples a raw four-byte-per-pixel image into packed int pixels along a span. It reads the first
 * strip of the image stream directly instead of going through a palette. Clamping, the row flip
 * and the byte order match ConditionSerializer.CloneProcess.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	internal class ConnectionContext : BuilderSite
	{
		internal ConnectionContext(PdfVisualImage image, ReferenceScope interpolator, byte flags)
			: base(image, interpolator, flags)
		{
			// This is the number of bytes per pixel, used as the stride in the index computed
			// below.
			lastHandler = 4;
		}

		internal override void CloneProcess(int[] destination, int offset, int x, int y, int count)
		{
			categoryHeader.EnableXmlFile(x + nextLine, y + variableSet, count);
			byte[] array = (handlerAvailable.ImageStream as PdfImageStream).Strips[0];
			int width = handlerAvailable.Width;
			int height = handlerAvailable.Height;
			do
			{
				int index = 0;
				int sampleX = 0;
				int sampleY = 0;
				categoryHeader.ResolveSymbol(ref sampleX, ref sampleY);
				int pixelX = sampleX >> 8;
				int pixelY = sampleY >> 8;
				if (pixelX < 0)
				{
					pixelX = 0;
				}
				if (pixelX >= width)
				{
					pixelX = width - 1;
				}
				if (pixelY < 0)
				{
					pixelY = 0;
				}
				if (pixelY >= height)
				{
					pixelY = height - 1;
				}
				// For width 10 and height 5, pixel (3, 1) reads row 3, starting at byte (3 * 10 +
				// 3) * 4 = 132.
				index = ((handlerAvailable.Height - pixelY - 1) * width + pixelX) * lastHandler;
				destination[offset] = (array[index + 3] << 24) + (array[index] << 16) + (array[index + 1] << 8) + array[index + 2];
				offset++;
				categoryHeader = ReferenceScope.UncheckQueue(categoryHeader);
				count--;
			}
			while (count > 0);
		}
	}
}
