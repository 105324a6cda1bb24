/*
 * Computes each output pixel as a weighted average of palette colours over a block of source
 * samples, using a table of filter weights. Subclasses supply the per-sample index lookup through
 * UncheckTextFile. For each pixel, the mapper yields an 8.8 fixed-point source position. The taps
 * are summed as integers, normalised by their total weight, clamped and packed as ARGB.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace SeldaZo
{
	internal class FileTree : ReferenceContext
	{
		protected byte[] colorHeader;

		protected int propStoreAvailable;

		protected int nodeCount;

		protected byte[] captionCount;

		protected int activeVersion = 14;

		internal FileTree(PdfVisualImage image, ConnectionFactory mapper, OptionsService options, byte[] palette, byte alpha)
			: base(image, mapper, options, alpha)
		{
			syncObjectHandle = 1;
			captionCount = palette;
			this.propStoreAvailable = image.Width;
			this.nodeCount = image.Height;
			this.colorHeader = (image.ImageStream as PdfImageStream).Strips[0];
		}

		/// <summary>
		/// The default lookup always returns index 0, and subclasses override it to decode real
		/// samples.
		/// </summary>
		internal virtual int UncheckTextFile(int x, int y)
		{
			return 0;
		}

		internal virtual void IncreasePlugin(int x, int y, int width, int height, byte[] buffer)
		{
		}

		internal override void FormatStub(int[] pixels, int offset, int x, int y, int count)
		{
			dataAvailable.SearchAspect(x + firstUrl, y + wrapperList, count);
			int[] color = new int[4];
			int index = 0;
			uint scale = firstData.QuoteMethod;
			int limit = (int)scale << 8;
			int offsetX = (int)scale * filterCollection >> 1;
			int offsetY = (int)scale * messageInstance >> 1;
			short[] weights = firstData.AllocateProject;
			do
			{
				dataAvailable.UncheckPlugin(ref x, ref y);
				x += valuesCache - offsetX;
				y += propStoreCache - offsetY;
				color[0] = (color[1] = (color[2] = (color[3] = 8192)));
				int row = y >> 8;
				int weightY = (255 - (y & 0xFF)) * variableCount >> 8;
				int weightSum = 0;
				int column = x >> 8;
				int weightX = (255 - (x & 0xFF)) * currentCategory >> 8;
				int startWeightX = weightX;
				// Source rows are read in reverse order: output row r reads stored row nodeCount -
				// r - 1.
				index = UncheckTextFile(column, this.nodeCount - row - 1);
				int sampleX = column;
				int sampleY = row;
				while (true)
				{
					int rowWeight = weights[weightY];
					weightX = startWeightX;
					while (true)
					{
						// Each tap weight is the product of the row and column table entries,
						// rounded and then scaled down by 2^14.
						int weight = rowWeight * weights[weightX] + 8192 >> this.activeVersion;
						color[0] += captionCount[index * 4] * weight;
						color[1] += captionCount[index * 4 + 1] * weight;
						color[2] += captionCount[index * 4 + 2] * weight;
						color[3] += captionCount[index * 4 + 3] * weight;
						weightSum += weight;
						// Column taps step through the weight table by currentCategory until they
						// reach scale << 8. The number of taps therefore depends on the fractional
						// start and the step size.
						weightX += currentCategory;
						if (weightX >= limit)
						{
							break;
						}
						sampleX++;
						index = UncheckTextFile(sampleX, this.nodeCount - sampleY - 1);
					}
					weightY += variableCount;
					if (weightY >= limit)
					{
						break;
					}
					sampleX = column;
					sampleY++;
					index = UncheckTextFile(sampleX, this.nodeCount - sampleY - 1);
				}
				// Dividing by the summed weight normalises the average. The table holds shorts, so
				// weights can be negative, and results may fall outside 0..255; they are clamped
				// below.
				color[0] /= weightSum;
				color[1] /= weightSum;
				color[2] /= weightSum;
				color[3] /= weightSum;
				if (color[0] < 0)
				{
					color[0] = 0;
				}
				if (color[1] < 0)
				{
					color[1] = 0;
				}
				if (color[2] < 0)
				{
					color[2] = 0;
				}
				if (color[3] < 0)
				{
					color[3] = 0;
				}
				if (color[3] > 255)
				{
					color[3] = 255;
				}
				// Global alpha scales channel 3: 255 with alpha 128 gives (32640 + 255) >> 8 =
				// 128.
				color[3] = color[3] * childQuery + 255 >> 8;
				if (color[0] > 255)
				{
					color[0] = 255;
				}
				if (color[1] > 255)
				{
					color[1] = 255;
				}
				if (color[2] > 255)
				{
					color[2] = 255;
				}
				// Channel 3 becomes alpha, and channels 0, 1 and 2 become red, green and blue.
				pixels[offset] = (color[3] << 24) + (color[0] << 16) + (color[1] << 8) + color[2];
				offset++;
				dataAvailable = ConnectionFactory.AllocateStub(dataAvailable);
				count--;
			}
			while (count > 0);
		}
	}
}
