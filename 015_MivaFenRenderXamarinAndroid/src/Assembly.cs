/*
 * Fills a run of ARGB pixels by bilinear filtering of a 3-byte-per-texel image. Each fixed-point
 * sample position is shifted by a centring offset and split into an integer texel and an 8-bit
 * fraction. The four surrounding texels, each clamped to the image edges, are then blended with
 * weights built from that fraction. At an edge, the clamped neighbours fall on the same texel, so
 * the border colour repeats.
 */
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;

namespace MivaFen.Render.Xamarin.Android
{
	class Assembly : ProjectStream
	{
		internal Assembly(PdfVisualImage image, TemplateDictionary mapper, byte alpha) : base(image, mapper, alpha)
		{
			timerCount = 3;
		}

		internal override void AllocateDialog(int[] pixels, int offset, int x, int y, int count)
		{
			firstFont.DisconnectServer(x + rootSession, y + propStoreCount, count);

			byte[] strip = ((PdfImageStream)nextOutput.ImageStream).Strips[0];
			int texture_width = nextOutput.Width;
			int texture_height = nextOutput.Height;

			// The array is allocated once per call and reset for every pixel.
			int[] texel = new int[3];

			do
			{
				int texel_index;
				int xFrac = 0;
				int yFrac = 0;
				firstFont.AttachView(ref xFrac, ref yFrac);

				//center texel
				xFrac -= cancelID;
				yFrac -= urlDisposed;

				int texture_x = xFrac >> 8;
				int texture_y = yFrac >> 8;

				// 0x8000 is half of 1 << 16, so the final >> 16 rounds to nearest instead of
				// truncating.
				texel[0] = texel[1] = texel[2] = 0x8000;

				// Keeps only the fractional part (0-255) as the blend factor, e.g. xFrac 832 gives
				// column 3 and fraction 64.
				xFrac &= 255;
				yFrac &= 255;

				// U + 1, V + 1 (x0, y0)
				int texel_x = texture_x;
				if (texel_x < 0) {
					texel_x = 0;
				}
				if (texel_x >= texture_width) {
					texel_x = texture_width - 1;
				}

				int texel_y = texture_y;
				if (texel_y < 0) {
					texel_y = 0;
				}
				if (texel_y >= texture_height) {
					texel_y = texture_height - 1;
				}

				// The strip is read bottom-up, with timerCount (3) bytes per texel, as in the
				// nearest-texel sampler.
				texel_index = ((nextOutput.Height - texel_y - 1) * texture_width + texel_x) * timerCount;
				// The four weights sum to uriToken squared: (u-x)(u-y) + x(u-y) + (u-x)y + xy =
				// u².
				int weight = (uriToken - xFrac) * (uriToken - yFrac);
				texel[0] += weight * strip[texel_index++];
				texel[1] += weight * strip[texel_index++];
				texel[2] += weight * strip[texel_index];

				// U, V + 1 (x1, y0)
				texel_x = texture_x +1;
				if (texel_x < 0) {
					texel_x = 0;
				}
				if (texel_x >= texture_width) {
					texel_x = texture_width - 1;
				}

				texel_index = ((nextOutput.Height - texel_y - 1) * texture_width + texel_x) * timerCount;
				weight = xFrac * (uriToken - yFrac);
				texel[0] += weight * strip[texel_index++];
				texel[1] += weight * strip[texel_index++];
				texel[2] += weight * strip[texel_index];

				// U + 1, V (x0, y1)
				texel_x = texture_x;
				if (texel_x < 0) {
					texel_x = 0;
				}
				if (texel_x >= texture_width) {
					texel_x = texture_width - 1;
				}

				// This row stays in texel_y for the last sample as well.
				texel_y = texture_y + 1;
				if (texel_y < 0){
					texel_y = 0;
				}
				if (texel_y >= texture_height) {
					texel_y = texture_height - 1;
				}

				texel_index = ((nextOutput.Height - texel_y - 1) * texture_width + texel_x) * timerCount;
				weight = (uriToken - xFrac) * yFrac;
				texel[0] += weight * strip[texel_index++];
				texel[1] += weight * strip[texel_index++];
				texel[2] += weight * strip[texel_index];

				// U, V (x1, y1)
				texel_x = texture_x + 1;
				if (texel_x < 0) {
					texel_x = 0;
				}
				if (texel_x >= texture_width) {
					texel_x = texture_width - 1;
				}

				texel_index = ((nextOutput.Height - texel_y - 1) * texture_width + texel_x) * timerCount;
				weight = xFrac * yFrac;
				texel[0] += weight * strip[texel_index++];
				texel[1] += weight * strip[texel_index++];
				texel[2] += weight * strip[texel_index];

				// >> 16 removes the weight scaling from each channel before it is packed into R, G
				// and B; idID fills the alpha byte.
				pixels[offset] = (idID << 24) + ((texel[0] >> 16) << 16) + ((texel[1] >> 16) << 8) + (texel[2] >> 16);
				offset++;
				// Advances the mapper to the next output pixel.
				firstFont = TemplateDictionary.ResolveReference(firstFont);

				count--;
			} while (count > 0);
		}
	}
}
