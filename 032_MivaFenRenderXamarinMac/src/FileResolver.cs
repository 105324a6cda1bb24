/*
 * Produces packed 32-bit colour pixels by bilinear sampling of four-byte pixels from the image's
 * first strip. The interpolator receives the start point and pixel count, then yields one
 * fixed-point source position per output pixel, with 8 fractional bits. After each pixel it is
 * replaced through GroupOptions.InfoQueue. Fully transparent neighbours count as white with no
 * alpha, and alpha is scaled by matteColorComponent; a mask sampler, if given, overwrites alpha
 * afterwards.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class FileResolver : StoreEditor
	{
		private StoreEditor maskImage;

		internal FileResolver(PdfVisualImage image, GroupOptions coder1, byte matteColorComponent, StoreEditor maskImage)
			: base(image, coder1, matteColorComponent)
		{
			maxChannels = 4;
			this.maskImage = maskImage;
		}

		internal override void Info(int[] pixelArray, int pixelArrayOffset, int x, int y, int count)
		{
			// xScale and yScale are 0.5, so sampling starts from the pixel centre.
			interpolator.NotifyProcess(x + xScale, y + yScale, count);

			byte[] pixels = (image.ImageStream as PdfImageStream).Strips[0];
			int imageWidth = image.Width;
			int imageHeight = image.Height;
			int[] sample = new int[4];
			int[] maskSample = new int[count];
			int channelPixelDataStart;
			int firstPixelOffset = pixelArrayOffset;

			if (maskImage != null)
			{
				maskImage.Info(maskSample, 0, x, y, count);
			}

			// The body runs before count is tested, so at least one pixel is always written.
			do
			{
				int fx = 0;
				int fy = 0;
				/* Fetch the top left pixel. */
				interpolator.Extract(ref fx, ref fy);
				// Removing 128, half a pixel in 1/256 units, undoes the centre offset so intX and
				// intY name the top-left neighbour and the low byte holds the blend fraction.
				fx -= imageMask;
				fy -= imageMaskOffset;
				int intX = fx >> 8;
				int intY = fy >> 8;

				sample[0] = sample[1] = sample[2] = sample[3] = 32768; /* .5 in integer form. */

				fx &= MAX;
				fy &= MAX;
				int u;

				int px = intX;
				if (px < 0)
				{
					px = 0;
				}

				if (px >= imageWidth)
				{
					px = imageWidth - 1;
				}

				int py = intY;
				if (py < 0)
				{
					py = 0;
				}

				if (py >= imageHeight)
				{
					py = imageHeight - 1;
				}

				// Rows are stored bottom-up: py = 0 reads the last row of the buffer, and each
				// pixel takes maxChannels = 4 bytes.
				channelPixelDataStart = ((image.Height - py - 1) * imageWidth + px) * maxChannels;
				// The four weights sum to 256 * 256 = 65536; with fx = 64 and fy = 0 they are
				// 49152, 16384, 0 and 0, so red values of 200 and 100 give (32768 + 9830400 +
				// 1638400) >> 16 = 175.
				u = (RESTRICT - fx) * (RESTRICT - fy);

				// A zero alpha byte adds white to the colour sums and nothing to alpha.
				if (pixels[channelPixelDataStart + 3] == 0)
				{
					/* Transparent region. */
					sample[0] += u * 255;
					sample[1] += u * 255;
					sample[2] += u * 255;
				}
				else
				{
					sample[0] += u * pixels[channelPixelDataStart++];
					sample[1] += u * pixels[channelPixelDataStart++];
					sample[2] += u * pixels[channelPixelDataStart++];
					sample[3] += u * pixels[channelPixelDataStart];
				}

				/* Fetch the top right pixel. */
				px = intX + 1;
				if (px < 0)
				{
					px = 0;
				}

				if (px >= imageWidth)
				{
					px = imageWidth - 1;
				}

				channelPixelDataStart = ((image.Height - py - 1) * imageWidth + px) * maxChannels;
				u = fx * (RESTRICT - fy);

				if (pixels[channelPixelDataStart + 3] == 0)
				{
					/* Transparent region. */
					sample[0] += u * 255;
					sample[1] += u * 255;
					sample[2] += u * 255;
				}
				else
				{
					sample[0] += u * pixels[channelPixelDataStart++];
					sample[1] += u * pixels[channelPixelDataStart++];
					sample[2] += u * pixels[channelPixelDataStart++];
					sample[3] += u * pixels[channelPixelDataStart];
				}

				/* Fetch the bottom left pixel. */
				px = intX;
				if (px < 0)
				{
					px = 0;
				}

				if (px >= imageWidth)
				{
					px = imageWidth - 1;
				}

				py = intY + 1;
				if (py < 0)
				{
					py = 0;
				}

				if (py >= imageHeight)
				{
					py = imageHeight - 1;
				}
			

				if (py >= imageHeight)
				{
					py = imageHeight - 1;
				}

				channelPixelDataStart = ((image.Height - py - 1) * imageWidth + px) * maxChannels;
				u = (RESTRICT - fx) * fy;

				if (pixels[channelPixelDataStart + 3] == 0)
				{
					/* Transparent region. */
					sample[0] += u * 255;
					sample[1] += u * 255;
					sample[2] += u * 255;
				}
				else
				{
					sample[0] += u * pixels[channelPixelDataStart++];
					sample[1] += u * pixels[channelPixelDataStart++];
					sample[2] += u * pixels[channelPixelDataStart++];
					sample[3] += u * pixels[channelPixelDataStart];
				}

				/* Fetch the bottom right pixel. */
				px = intX + 1;
				if (px < 0)
				{
					px = 0;
				}

				if (px >= imageWidth)
				{
					px = imageWidth - 1;
				}

				channelPixelDataStart = ((image.Height - py - 1) * imageWidth + px) * maxChannels;
				u = fx * fy;

				if (pixels[channelPixelDataStart + 3] == 0)
				{
					/* Transparent region. */
					sample[0] += u * 255;
					sample[1] += u * 255;
					sample[2] += u * 255;
				}
				else
				{
					sample[0] += u * pixels[channelPixelDataStart++];
					sample[1] += u * pixels[channelPixelDataStart++];
					sample[2] += u * pixels[channelPixelDataStart++];
					sample[3] += u * pixels[channelPixelDataStart];
				}

				// Bytes 0, 1 and 2 land in bits 16, 8 and 0; alpha goes to the top byte after
				// scaling by matteColorComponent / 255.
				pixelArray[pixelArrayOffset] = ((sample[3] >> 16) * matteColorComponent / 255 << 24) +
				                               ((sample[0] >> 16) << 16) + ((sample[1] >> 16) << 8) +
				                               ((sample[2] >> 16));
				pixelArrayOffset++;
				interpolator = GroupOptions.InfoQueue(interpolator);
				count--;
			} while (count > 0);

			if (maskImage != null)
			{
				/* Replace the alpha values with the mask values. */
				for (int i = 0; i < maskSample.Length; i++)
				{
					// The mask sample's low byte replaces alpha, scaled by matteColorComponent and
					// rounded up: 255 and 255 give (65025 + 255) >> 8 = 255.
					pixelArray[firstPixelOffset + i] =
						(pixelArray[firstPixelOffset + i] & 0x00FFFFFF) +
						((((maskSample[i] & 0x0ff) * matteColorComponent + 0xff) >> 8) << 24);
				}
			}
		}
	}
}
