/*
 * Resamples an image whose first strip holds three bytes per pixel into a run of packed ARGB ints.
 * For each output pixel, nodeHandle maps the pixel to an 8.8 fixed-point source position. A kernel
 * whose weights come from currentNames.IncreaseFile is then walked over that position. The samples
 * are read with edge clamping and averaged. Alpha is always 255 scaled by firstVersion.
 */
namespace SeldaZo
{
	using MivaFen.Content;
	using MivaFen.Core;

	internal class AssistantEditor : OutlineTree
	{
		internal AssistantEditor(PdfVisualImage image, SymbolResolver resolver, AspectDesigner designer, byte mode) : base(image, resolver, designer, mode)
		{
			// Three bytes per sample; this is the stride used in sampleIndex.
			this.managerPosition = 3;
			this.childVersion = image.Width;
			this.previousCaption = image.Height;
			// Only strip 0 is read, so the whole image has to sit in that one strip.
			this.generatorDisposed = ((PdfImageStream)image.ImageStream).Strips[0];
		}

		internal override void NavigateReference(int[] pixels, int offset, int x, int y, int count)
		{
			this.nodeHandle.PublishPartition(x + this.nodeHeader, y + this.categoryInstance, count);
			int[] sums = new int[3];
			int sampleIndex = 0;
			uint kernelSize = currentNames.PublishTreeNode;
			// Weight indices run in 1/256 steps, so the kernel ends once an index reaches
			// kernelSize*256.
			int kernelLimit = (int)kernelSize << 8;
			int offsetX = (int)kernelSize * lastColor >> 1;
			int offsetY = (int)kernelSize * idCollection >> 1;
			short[] weights = currentNames.IncreaseFile;
			do
			{
				this.nodeHandle.AddPackage(ref x, ref y);
				x += this.uriLength - offsetX;
				y += this.colorMap - offsetY;
				sums[0] = (sums[1] = (sums[2] = 8192));
				int firstRow = y >> 8;
				// The starting weight index comes from the fraction of y. For y=0x0380 (row 3,
				// fraction 128) it is 127*wrapperCollection>>8.
				int rowWeightIndex = (255 - (y & 255)) * wrapperCollection >> 8;
				int weightSum = 0;
				int firstColumn = x >> 8;
				int firstColumnWeightIndex = (255 - (x & 255)) * userDataID >> 8;
				int row = firstRow;
				while (true)
				{
					int sampleRow;
					if ((sampleRow = row) < 0)
					{
						sampleRow = 0;
					}
					else if (sampleRow >= this.previousCaption)
					{
						sampleRow = this.previousCaption - 1;
					}
					int rowWeight = (int)weights[rowWeightIndex];
					int column = firstColumn;
					int columnWeightIndex = firstColumnWeightIndex;
					while (true)
					{
						int sampleColumn;
						if ((sampleColumn = column) < 0)
						{
							sampleColumn = 0;
						}
						else if (sampleColumn >= this.childVersion)
						{
							sampleColumn = this.childVersion - 1;
						}
						// Rows are read bottom-up. For example, width 10, height 4, row 0 and
						// column 2 give ((4-0-1)*10+2)*3 = 96.
						sampleIndex = ((this.previousCaption - sampleRow - 1) * this.childVersion + sampleColumn) * this.managerPosition;
						// Adding 8192, half of 1<<14, rounds the product to nearest when
						// activeSession is 14.
						int weight = rowWeight * (int)weights[columnWeightIndex] + 8192 >> this.activeSession;
						sums[0] += (int)this.generatorDisposed[sampleIndex] * weight;
						sums[1] += (int)this.generatorDisposed[sampleIndex + 1] * weight;
						sums[2] += (int)this.generatorDisposed[sampleIndex + 2] * weight;
						weightSum += weight;
						columnWeightIndex += userDataID;
						if (columnWeightIndex >= kernelLimit)
						{
							break;
						}
						column++;
					}
					rowWeightIndex += wrapperCollection;
					if (rowWeightIndex >= kernelLimit)
					{
						break;
					}
					row++;
				}
				sums[0] /= weightSum;
				sums[1] /= weightSum;
				sums[2] /= weightSum;
				// Negative kernel weights can push the average outside 0..255, which is why each
				// channel is clamped.
				if (sums[0] < 0)
				{
					sums[0] = 0;
				}
				if (sums[1] < 0)
				{
					sums[1] = 0;
				}
				if (sums[2] < 0)
				{
					sums[2] = 0;
				}
				if (sums[0] > 255)
				{
					sums[0] = 255;
				}
				if (sums[1] > 255)
				{
					sums[1] = 255;
				}
				if (sums[2] > 255)
				{
					sums[2] = 255;
				}
				// With firstVersion 256, the alpha term is (255*256+255)>>8 = 255.
				pixels[offset] = ((255 * firstVersion + 255 >> 8 << 24) + (sums[0] << 16) + (sums[1] << 8) + sums[2]);
				offset++;
				this.nodeHandle = SymbolResolver.ClearView(this.nodeHandle);
			}
			while (--count > 0);
		}

		protected byte[] generatorDisposed;

		protected int childVersion;

		protected int previousCaption;

		protected int activeSession = 14;
	}
}
