/*
 * Bilinearly samples a three-channel image from the first strip of its stream and packs each
 * result with the fixed alpha urlInstance into one 32-bit value, advancing the DomainEventArgs
 * interpolator once per output pixel.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Win
{
	internal class ServerCollection : ImageTree
	{
		internal ServerCollection(PdfVisualImage image, DomainEventArgs interpolator, byte alpha) : base(image, interpolator, alpha)
		{
			this.valuesCount = 3;
		}

		internal override void ViewOutline(int[] duration, int offset, int normXPos, int normYPos, int stepsCount)
		{
			this.outputEnabled.LoadTextFile(normXPos + previousValues, normYPos + containerPosition, stepsCount);
			byte[] pixels = (this.generatorInstance.ImageStream as PdfImageStream).Strips[0];
			int width = this.generatorInstance.Width;
			int height = this.generatorInstance.Height;
			int[] sums = new int[3];
			do
			{
				int fx = 0;
				int fy = 0;
				this.outputEnabled.ResolveXmlFile(ref fx, ref fy);
				// After the offsets childManager and lastId are subtracted, the integer part of
				// the fixed-point position picks the top-left source pixel and the low eight bits
				// give its fractional weight.
				fx -= this.childManager;
				fy -= this.lastId;
				int px = fx >> 8;
				int py = fy >> 8;
				// Starting at 32768 makes the final shift by 16 round to nearest.
				sums[0] = (sums[1] = (sums[2] = 32768));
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
				// Rows are addressed from the bottom, and the right and next-row neighbours are
				// clamped to the last column and row.
				int index = ((this.generatorInstance.Height - py - 1) * width + px) * this.valuesCount;
				// The four weights, for top-left, top-right, next-row left and next-row right, add
				// up to the square of ImageTree.keywordsEnabled; fx 0 and fy 0 put all the weight
				// on the top-left pixel.
				int weight = (ImageTree.keywordsEnabled - fx) * (ImageTree.keywordsEnabled - fy);
				sums[0] += weight * (int)pixels[index++];
				sums[1] += weight * (int)pixels[index++];
				sums[2] += weight * (int)pixels[index];
				int left = px;
				px++;
				if (px >= width)
				{
					px = width - 1;
				}
				index = ((this.generatorInstance.Height - py - 1) * width + px) * this.valuesCount;
				weight = fx * (ImageTree.keywordsEnabled - fy);
				sums[0] += weight * (int)pixels[index++];
				sums[1] += weight * (int)pixels[index++];
				sums[2] += weight * (int)pixels[index];
				py++;
				if (py >= height)
				{
					py = height - 1;
				}
				px = left;
				index = ((this.generatorInstance.Height - py - 1) * width + px) * this.valuesCount;
				weight = (ImageTree.keywordsEnabled - fx) * fy;
				sums[0] += weight * (int)pixels[index++];
				sums[1] += weight * (int)pixels[index++];
				sums[2] += weight * (int)pixels[index];
				px++;
				if (px >= width)
				{
					px = width - 1;
				}
				index = ((this.generatorInstance.Height - py - 1) * width + px) * this.valuesCount;
				weight = fx * fy;
				sums[0] += weight * (int)pixels[index++];
				sums[1] += weight * (int)pixels[index++];
				sums[2] += weight * (int)pixels[index];
				// Unlike the four-channel sampler, alpha comes only from urlInstance.
				duration[offset] = ((int)this.urlInstance << 24) + (sums[0] >> 16 << 16) + (sums[1] >> 16 << 8) + (sums[2] >> 16);
				offset++;
				this.outputEnabled = DomainEventArgs.BuildRegistry(this.outputEnabled);
				stepsCount--;
			}
			while (stepsCount > 0);
		}
	}
}
