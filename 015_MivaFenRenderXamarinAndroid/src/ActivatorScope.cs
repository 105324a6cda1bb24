/*
 * Fills a run of ARGB pixels by nearest-texel lookup. The mapper turns each output position into
 * fixed-point image coordinates with 8 fractional bits, which are truncated, clamped to the image
 * edges and read as three bytes from the first strip.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	class ActivatorScope : ProjectStream
	{
		internal ActivatorScope(PdfVisualImage image, TemplateDictionary mapper, byte alpha) : base(image, mapper, alpha)
		{
			timerCount = 3;
		}

		internal override void AllocateDialog(int[] pixels, int offset, int x, int y, int count)
		{
			firstFont.DisconnectServer(x + rootSession, y + propStoreCount, count);

			byte[] strip = ((PdfImageStream)nextOutput.ImageStream).Strips[0];
			int texture_width = nextOutput.Width;
			int texture_height = nextOutput.Height;

			// A do-while writes at least one pixel, so a count of zero still writes one.
			do
			{
				int texel_index;
				int xFrac = 0;
				int yFrac = 0;
				firstFont.AttachView(ref xFrac, ref yFrac);

				// Shifting right by 8 drops the fraction, e.g. xFrac 896 (3.5) gives column 3.
				int texture_x = xFrac >> 8;
				int texture_y = yFrac >> 8;

				// U, V (x, y)
				int texel_x = texture_x;
				if (texel_x < 0)
				{
					texel_x = 0;
				}
				if (texel_x >= texture_width)
				{
					texel_x = texture_width - 1;
				}

				int texel_y = texture_y;
				if (texel_y < 0)
				{
					texel_y = 0;
				}
				if (texel_y >= texture_height)
				{
					texel_y = texture_height - 1;
				}

				// Rows are read bottom-up: texel_y 0 maps to strip row Height-1. timerCount (3) is
				// the byte stride per texel.
				texel_index = ((nextOutput.Height - texel_y - 1) * texture_width + texel_x) * timerCount;
				pixels[offset] = (idID << 24) + (strip[texel_index] << 16) + (strip[texel_index + 1] << 8) + strip[texel_index + 2];
				offset++;
				// Steps the mapper to the next output pixel's coordinates.
				firstFont = TemplateDictionary.ResolveReference(firstFont);
				count--;
			} while (count > 0);

		}
	}
}
