/*
 * Bilinearly samples a four-channel image held in the first strip of its stream and writes one
 * packed 32-bit value per output pixel, stepping through source space with the DomainEventArgs
 * interpolator.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Win
{
	internal class MenuItem : ImageTree
	{
		internal MenuItem(PdfVisualImage image, DomainEventArgs interpolator, byte alpha) : base(image, interpolator, alpha)
		{
			this.valuesCount = 4;
		}

		internal override void ViewOutline(int[] duration, int offset, int normXPos, int normYPos, int stepsCount)
		{
			this.outputEnabled.LoadTextFile(normXPos + previousValues, normYPos + containerPosition, stepsCount);
			byte[] pixels = (this.generatorInstance.ImageStream as PdfImageStream).Strips[0];
			int width = this.generatorInstance.Width;
			int height = this.generatorInstance.Height;
			int[] sums = new int[4];
			do
			{
				int fx = 0;
				int fy = 0;
				this.outputEnabled.ResolveXmlFile(ref fx, ref fy);
				// Positions are fixed point with eight fraction bits; after the offsets
				// childManager and lastId are subtracted, the high bits pick the pixel and the low
				// eight bits become the weight.
				fx -= this.childManager;
				fy -= this.lastId;
				int px = fx >> 8;
				int py = fy >> 8;
				// Each sum starts at 32768, half of 1 << 16, so the later shift by 16 rounds to
				// nearest instead of truncating.
				sums[0] = (sums[1] = (sums[2] = (sums[3] = 32768)));
				fx &= 255;
				fy &= 255;
				if (px < 0)
				{
					px = 0;
				}
				if (px >= width)
				{
					px = width - 1;
				}
				if (py < 0)
				{
					py = 0;
				}
				if (py >= height)
				{
					py = height - 1;
				}
				// Rows are read from the bottom up, so py 0 maps to the last stored row;
				// neighbours past the right or bottom edge are clamped to the edge pixel.
				int index = ((this.generatorInstance.Height - py - 1) * width + px) * this.valuesCount;
				int x0 = px;
				int weight = (ImageTree.keywordsEnabled - fx) * (ImageTree.keywordsEnabled - fy);
				sums[0] += weight * (int)pixels[index++];
				sums[1] += weight * (int)pixels[index++];
				sums[2] += weight * (int)pixels[index++];
				sums[3] += weight * (int)pixels[index];
				px++;
				if (px >= width)
				{
					px = width - 1;
				}
				index = ((this.generatorInstance.Height - py - 1) * width + px) * this.valuesCount;
				weight = fx * (ImageTree.keywordsEnabled - fy);
				sums[0] += weight * (int)pixels[index++];
				sums[1] += weight * (int)pixels[index++];
				sums[2] += weight * (int)pixels[index++];
				sums[3] += weight * (int)pixels[index];
				py++;
				if (py >= height)
				{
					py = height - 1;
				}
				px = x0;
				index = ((this.generatorInstance.Height - py - 1) * width + px) * this.valuesCount;
				weight = (ImageTree.keywordsEnabled - fx) * fy;
				sums[0] += weight * (int)pixels[index++];
				sums[1] += weight * (int)pixels[index++];
				sums[2] += weight * (int)pixels[index++];
				sums[3] += weight * (int)pixels[index];
				px++;
				if (px >= width)
				{
					px = width - 1;
				}
				index = ((this.generatorInstance.Height - py - 1) * width + px) * this.valuesCount;
				weight = fx * fy;
				sums[0] += weight * (int)pixels[index++];
				sums[1] += weight * (int)pixels[index++];
				sums[2] += weight * (int)pixels[index++];
				sums[3] += weight * (int)pixels[index];
				// Alpha is the fourth channel scaled by urlInstance, so a sample alpha of 255 with
				// urlInstance 128 gives 128; the first three channels fill bits 16, 8 and 0.
				duration[offset] = (((sums[3] >> 16) * (int)this.urlInstance / 255 << 24) + (sums[0] >> 16 << 16) + (sums[1] >> 16 << 8) + (sums[2] >> 16));
				offset++;
				this.outputEnabled = DomainEventArgs.BuildRegistry(this.outputEnabled);
				stepsCount--;
			}
			while (stepsCount > 0);
		}
	}
}
