/*
 * Produces a span of ARGB output pixels from a source with four bytes per pixel, using bilinear
 * interpolation. For each output pixel the mapper gives a source position in 1/256 pixel units.
 * The four neighbouring source pixels are clamped to the image edges, read with rows flipped, and
 * weighted by their fractional distances before being summed. A source pixel whose fourth byte is
 * zero adds white and no alpha. When a mask resampler is given, it fills an array for the same
 * span first, and its low byte then replaces the alpha of every written pixel, scaled by opacity.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// This is the actual resampling operation.
	/// </summary>
	internal class AspectInvoker : LineTree
	{
		/// <summary>
		/// Optional resampler whose output for the same span supplies the alpha channel; null keeps
		/// the interpolated alpha.
		/// </summary>
		private LineTree maskResampler;

		internal AspectInvoker(PdfVisualImage image, MenuTree mapper, byte opacity, LineTree mask)
			: base(image, mapper, opacity)
		{
			// Four bytes per source pixel; every byte offset below is multiplied by this.
			this.sessionMap = 4;

			this.maskResampler = mask;
		}

		internal override void HideTeltanex(int[] pixels, int offset, int x, int y, int count)
		{
			// The span start goes to the mapper with half a pixel added to x and y. count must be
			// at least one, because the do-while writes a pixel before it tests count.
			this.containerLength.DisconnectFile(x + this.keywordsInitialized, y + this.firstManager, count);

			byte[] imgData = (this.nextGenerator.ImageStream as PdfImageStream).Strips[0];
			int width = this.nextGenerator.Width;
			int height = this.nextGenerator.Height;
			int[] color = new int[4];

			int pixelIndex;
			// One mask entry per output pixel. It is filled before the main loop, so it covers the
			// same span that starts at x, y.
			int[] mask = new int[count];

			int org = offset;
			if (this.maskResampler != null)
				this.maskResampler.HideTeltanex(mask, 0, x, y, count);

			do
			{
				int posX = 0, posY = 0;
				// The mapper returns the source position in 8.8 fixed point. After half a pixel
				// (128) is subtracted, the integer part picks the top-left neighbour and the low
				// byte gives the blend fraction.
				this.containerLength.UncheckNode(ref posX, ref posY);

				// We take work in fractional parts of a pixel here...
				posX -= this.lineCache;
				posY -= this.idCollection;
				int baseX = (posX >> 8); // devide by 256 pixels...
				int baseY = (posY >> 8); // devide by 256 pixels...

				color[0] = color[1] = color[2] = color[3] = 0x8000; // rounding is the half...
				posX &= 0xff; // fractional part...
				posY &= 0xff; // fractional part...
				int iX, iY, currentFactor;

				// First pixel...
				iX = baseX;
				if (iX < 0)
					iX = 0;

				if (iX >= width)
					iX = width - 1;

				// Invert image rows because the internal image is stored inverted ...
				iY = baseY;
				if (iY < 0)
					iY = 0;

				if (iY >= height)
					iY = height - 1;

				// The clamps above repeat the edge pixel for neighbours that fall outside the
				// image, and the row is flipped before the byte offset is formed.
				pixelIndex = ((this.nextGenerator.Height - iY - 1) * width + iX) * this.sessionMap;
				// The four factors always sum to 0x10000, so the >> 16 at the end normalises them.
				// With fractions posX 64 and posY 0, the factors are 192*256 = 49152, 64*256 =
				// 16384, 0 and 0.
				currentFactor = (0x100 - posX) * (0x100 - posY);
				// A zero fourth byte adds full white to the colour channels and nothing to alpha.
				if (imgData[pixelIndex + 3] == 0)
				{
					color[0] += currentFactor * 0xFF;
					color[1] += currentFactor * 0xFF;
					color[2] += currentFactor * 0xFF;
				}
				else
				{
					color[0] += currentFactor * imgData[pixelIndex++];
					color[1] += currentFactor * imgData[pixelIndex++];
					color[2] += currentFactor * imgData[pixelIndex++];
					color[3] += currentFactor * imgData[pixelIndex];
				}

				// Second pixel...
				iX = baseX + 1;
				if (iX < 0)
					iX = 0;

				if (iX >= width)
					iX = width - 1;

				pixelIndex = ((this.nextGenerator.Height - iY - 1) * width + iX) * this.sessionMap;
				currentFactor = posX * (0x100 - posY);
				if (imgData[pixelIndex + 3] == 0)
				{
					color[0] += currentFactor * 0xFF;
					color[1] += currentFactor * 0xFF;
					color[2] += currentFactor * 0xFF;
				}
				else
				{
					color[0] += currentFactor * imgData[pixelIndex++];
					color[1] += currentFactor * imgData[pixelIndex++];
					color[2] += currentFactor * imgData[pixelIndex++];
					color[3] += currentFactor * imgData[pixelIndex];
				}

				// Third pixel...
				iX = baseX;
				if (iX < 0)
					iX = 0;

				if (iX >= width)
					iX = width - 1;

				// Invert image rows because the internal image is stored inverted ...
				iY = baseY + 1;
				if (iY < 0)
					iY = 0;

				if (iY >= height)
					iY = height - 1;

				if (iY >= height)
					iY = height - 1;

				pixelIndex = ((this.nextGenerator.Height - iY - 1) * width + iX) * this.sessionMap;
				currentFactor = (0x100 - posX) * posY;
				if (imgData[pixelIndex + 3] == 0)
				{
					color[0] += currentFactor * 0xFF;
					color[1] += currentFactor * 0xFF;
					color[2] += currentFactor * 0xFF;
				}
				else
				{
					color[0] += currentFactor * imgData[pixelIndex++];
					color[1] += currentFactor * imgData[pixelIndex++];
					color[2] += currentFactor * imgData[pixelIndex++];
					color[3] += currentFactor * imgData[pixelIndex];
				}

				// Fourth pixel...
				iX = baseX + 1;
				if (iX < 0)
					iX = 0;

				if (iX >= width)
					iX = width - 1;

				pixelIndex = ((this.nextGenerator.Height - iY - 1) * width + iX) * this.sessionMap;
				currentFactor = posX * posY;
				if (imgData[pixelIndex + 3] == 0)
				{
					color[0] += currentFactor * 0xFF;
					color[1] += currentFactor * 0xFF;
					color[2] += currentFactor * 0xFF;
				}
				else
				{
					color[0] += currentFactor * imgData[pixelIndex++];
					color[1] += currentFactor * imgData[pixelIndex++];
					color[2] += currentFactor * imgData[pixelIndex++];
					color[3] += currentFactor * imgData[pixelIndex];
				}

				// Each channel is the top 16 bits of its sum. Alpha is also scaled by opacity/255:
				// alpha 200 at opacity 128 gives 200*128/255 = 100.
				pixels[offset] = ((((color[3] >> 16) * this.parentFilter) / 0xFF) << 24) + ((color[0] >> 16) << 16) + ((color[1] >> 16) << 8) + (color[2] >> 16);
				offset++;
				// The mapper is replaced by the result of SelectTreeNode before the next output
				// pixel is read.
				this.containerLength = MenuTree.SelectTreeNode(this.containerLength);
				count--;
			} while (count > 0);

			if (this.maskResampler != null)
			{
				// Keeps the interpolated RGB and sets alpha to (mask * opacity + 255) >> 8; mask
				// 255 at opacity 255 gives 255.
				for (int i = 0; i < mask.Length; ++i)
					pixels[org + i] = (pixels[org + i] & 0x00ffffff) + (((mask[i] & 0xff) * this.parentFilter + 0xff) >> 8 << 24);
			}
		}
	}
}
