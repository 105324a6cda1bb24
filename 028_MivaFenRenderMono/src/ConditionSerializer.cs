/*
 * Samples a palette-indexed image into packed int pixels along a span. An interpolator supplies
 * the source positions, and CopyStore supplies the palette index; it returns 0 here unless
 * overridden.
 */
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
	internal class ConditionSerializer : BuilderSite
	{
		private byte[] palette;

		internal ConditionSerializer(PdfVisualImage image, ReferenceScope interpolator, byte[] palette, byte flags)
			: base(image, interpolator, flags)
		{
			lastHandler = 1;
			this.palette = palette;
		}

		internal virtual int CopyStore(int x, int y)
		{
			return 0;
		}

		internal override void CloneProcess(int[] destination, int offset, int x, int y, int count)
		{
			categoryHeader.EnableXmlFile(x + nextLine, y + variableSet, count);
			int width = handlerAvailable.Width;
			int height = handlerAvailable.Height;
			// Because count is tested after writing, a count of zero or less still writes one
			// pixel.
			do
			{
				int index = 0;
				int sampleX = 0;
				int sampleY = 0;
				categoryHeader.ResolveSymbol(ref sampleX, ref sampleY);
				// Positions carry 8 fractional bits, so 6784 >> 8 gives pixel 26. Out-of-range
				// pixels are clamped to the nearest edge.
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
				// Rows are flipped, so pixelY 0 reads the image's bottom row.
				index = CopyStore(pixelX, handlerAvailable.Height - pixelY - 1);
				// Each palette entry is four bytes. Byte 3 goes to the top byte of the result,
				// followed by bytes 0, 1 and 2.
				destination[offset] = (palette[4 * index + 3] << 24) + (palette[4 * index] << 16) + (palette[4 * index + 1] << 8) + palette[4 * index + 2];
				offset++;
				categoryHeader = ReferenceScope.UncheckQueue(categoryHeader);
				count--;
			}
			while (count > 0);
		}
	}
}
