/*
 * Resamples a four-byte-per-pixel image from its first strip into packed ARGB ints, filtering the
 * fourth byte as alpha. Rows are read bottom-up, and coordinates outside the image are clamped to
 * the nearest edge. When a maskSampler is given, it samples the same run before resampling starts.
 * Its low byte then replaces each output alpha, leaving red, green and blue untouched.
 */
namespace SeldaZo
{
	using MivaFen.Content;
	using MivaFen.Core;

	internal class FunctionSet : OutlineTree
	{
		internal FunctionSet(PdfVisualImage image, SymbolResolver resolver, AspectDesigner designer, byte mode, DatabaseHelper maskSampler) : base(image, resolver, designer, mode)
		{
			this.managerPosition = 4;
			this.childVersion = image.Width;
			this.previousCaption = image.Height;
			this.maskSampler = maskSampler;
			this.generatorDisposed = ((PdfImageStream)image.ImageStream).Strips[0];
		}

		internal override void NavigateReference(int[] pixels, int offset, int x, int y, int count)
		{
			this.nodeHandle.PublishPartition(x + this.nodeHeader, y + this.categoryInstance, count);
			int[] sums = new int[4];
			int sampleIndex = 0;
			// This is kept because offset advances during the loop, and the mask pass must start
			// again at the run's first pixel.
			int startOffset = offset;
			uint kernelSize = currentNames.PublishTreeNode;
			int kernelLimit = (int)kernelSize << 8;
			int offsetX = (int)kernelSize * lastColor >> 1;
			int offsetY = (int)kernelSize * idCollection >> 1;
			short[] weights = currentNames.IncreaseFile;
			int[] maskValues = new int[count];
			if (this.maskSampler != null)
			{
				// The sampler is called before the loop, while x and y still hold the caller's
				// coordinates, because the loop rewrites them for each pixel.
				this.maskSampler.NavigateReference(maskValues, 0, x, y, count);
			}
			do
			{
				this.nodeHandle.AddPackage(ref x, ref y);
				x += this.uriLength - offsetX;
				y += this.colorMap - offsetY;
				sums[0] = (sums[1] = (sums[2] = (sums[3] = 8192)));
				int firstRow = y >> 8;
				// Weight indices start from each coordinate's 1/256 fraction. They step by
				// wrapperCollection in y and by userDataID in x until they reach kernelSize*256.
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
						// Four bytes per sample. The row term flips vertically, so image row
						// height-1 is stored first.
						sampleIndex = ((this.previousCaption - sampleRow - 1) * this.childVersion + sampleColumn) * this.managerPosition;
						int weight = rowWeight * (int)weights[columnWeightIndex] + 8192 >> this.activeSession;
						sums[0] += (int)this.generatorDisposed[sampleIndex] * weight;
						sums[1] += (int)this.generatorDisposed[sampleIndex + 1] * weight;
						sums[2] += (int)this.generatorDisposed[sampleIndex + 2] * weight;
						sums[3] += (int)this.generatorDisposed[sampleIndex + 3] * weight;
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
				sums[3] /= weightSum;
				// Negative filter weights can overshoot, so every channel is clamped to 0..255
				// before packing.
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
				if (sums[3] < 0)
				{
					sums[3] = 0;
				}
				if (sums[3] > 255)
				{
					sums[3] = 255;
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
				// Alpha is the filtered fourth byte scaled by firstVersion. With 200 and 256 this
				// gives (200*256+255)>>8 = 200.
				pixels[offset] = ((sums[3] * firstVersion + 255 >> 8 << 24) + (sums[0] << 16) + (sums[1] << 8) + sums[2]);
				offset++;
				this.nodeHandle = SymbolResolver.ClearView(this.nodeHandle);
			}
			while (--count > 0);
			if (this.maskSampler != null)
			{
				for (int i = 0; i < maskValues.Length; i++)
				{
					// 16777215 keeps the low 24 color bits. A mask byte of 128 with firstVersion
					// 256 gives alpha (128*256+255)>>8 = 128.
					pixels[startOffset + i] = ((pixels[startOffset + i] & 16777215) + ((maskValues[i] & 255) * firstVersion + 255 >> 8 << 24));
				}
			}
		}

		private DatabaseHelper maskSampler;

		protected byte[] generatorDisposed;

		protected int childVersion;

		protected int previousCaption;

		protected int activeSession = 14;
	}
}
