/*
 * Fills a run of packed pixels by bilinear sampling of a three-byte-per-texel image. For each
 * pixel, the uriHandle stepper yields coordinates with eight fraction bits, from which the origin
 * offsets are subtracted. The four neighbouring texels are weighted by the fractional parts and
 * summed, and the result is packed with an alpha byte. The stepper is then advanced to the next
 * pixel.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Win
{

	internal class XmlFile : ContextResolver
	{
		internal XmlFile(PdfVisualImage image, SolutionStack stack, byte storeID)
			: base(image, stack, storeID)
		{
			this.valuesEnabled = 3;
		}

		internal override void PublishAssistant(int[] rgba, int pos, int storeID, int z, int numAux)
		{
			// Positions the stepper at the first pixel. numAux is the pixel count, and the
			// do-while writes at least one pixel even when it is zero.
			this.uriHandle.GeneratePackage(storeID + this.generatorToken,
					z + this.namesDisposed, numAux);

			byte[] stripe = (this.currentMessage.ImageStream as PdfImageStream).Strips[0];
			int w = this.currentMessage.Width;
			int h = this.currentMessage.Height;

			int[] vec = new int[3];

			do
			{
				int index;
				int x = 0;
				int y = 0;
				this.uriHandle.FormatPath(ref x, ref y);
				x -= this.colorAvailable;
				y -= this.parentHandler;
				int xf = x >> 8;
				int yf = y >> 8;
				// Starting each channel at half of the 1<<16 divisor makes the final >>16 round to
				// nearest. The four weights sum to nextUserData squared, which yields byte-scale
				// channels when that square is 65536.
				vec[0] = vec[1] = vec[2] = (1 << 15);
				x &= 0xff;
				y &= 0xff;
				// Neighbours are clamped to the image edges so samples past the border repeat the
				// edge texel; for example, xf = -1 reads column 0.
				int tmp = xf;
				if (tmp < 0)
					tmp = 0;
				if (tmp >= w)
					tmp = w - 1;
				int tmp1 = yf;
				if (tmp1 < 0)
					tmp1 = 0;
				if (tmp1 >= h)
					tmp1 = h - 1;
				// Rows are addressed bottom-up: tmp1 = 0 reads the last stored row of strip 0.
				index = ((this.currentMessage.Height - tmp1 - 1) * w + tmp) *
					this.valuesEnabled;
				int weight = (this.nextUserData - x) * (this.nextUserData - y);
				vec[0] += weight * stripe[index++];
				vec[1] += weight * stripe[index++];
				vec[2] += weight * stripe[index];

				tmp = xf + 1;
				if (tmp < 0)
					tmp = 0;
				if (tmp >= w)
					tmp = w - 1;
				index = ((this.currentMessage.Height - tmp1 - 1) * w + tmp) *
					this.valuesEnabled;
				weight = x * (this.nextUserData - y);
				vec[0] += weight * stripe[index++];
				vec[1] += weight * stripe[index++];
				vec[2] += weight * stripe[index];
				tmp = xf;
				if (tmp < 0)
					tmp = 0;
				if (tmp >= w)
					tmp = w - 1;
				tmp1 = yf + 1;
				if (tmp1 < 0)
					tmp1 = 0;
				if (tmp1 >= h)
					tmp1 = h - 1;
				if (tmp1 >= h)
					tmp1 = h - 1;
				index = ((this.currentMessage.Height - tmp1 - 1) * w + tmp) *
					this.valuesEnabled;
				weight = (this.nextUserData - x) * y;
				vec[0] += weight * stripe[index++];
				vec[1] += weight * stripe[index++];
				vec[2] += weight * stripe[index];
				tmp = xf + 1;
				if (tmp < 0)
					tmp = 0;
				if (tmp >= w)
					tmp = w - 1;
				index = ((this.currentMessage.Height - tmp1 - 1) * w + tmp) *
					this.valuesEnabled;
				weight = x * y;
				vec[0] += weight * stripe[index++];
				vec[1] += weight * stripe[index++];
				vec[2] += weight * stripe[index];

				// Packs firstQuery into the top byte and the three channels into the lower bytes,
				// in stripe order from high to low.
				rgba[pos++] = (this.firstQuery << 24) + ((vec[0] >> 16) << 16) + ((vec[1] >> 16) << 8) + (vec[2] >> 16);
				this.uriHandle = SolutionStack.HideEmulator(this.uriHandle);
			} while (--numAux > 0);
		}
	}
}
