/*
 * Resamples a 3-byte RGB image into ARGB output pixels with a fixed-point filter. The constructor
 * keeps the width, height and first strip of the image stream. DeployTreeNode maps each
 * destination pixel through windowHeader to a source position, adds up weighted source pixels over
 * the filter footprint and advances windowHeader once per pixel.
 */
using MivaFen.Graphics;
using MivaFen.Content;
using MivaFen.Rendering;
using MivaFen.Rendering.Core;
using MivaFen.Core;

namespace SeldaZo
{
	internal class EmulatorSet : ProjectDesigner
	{
		/// <summary>
		/// Shift applied to each product of two filter weights.
		/// </summary>
		protected int timerDisposed = 14;

		protected byte[] userDataInitialized;

		protected int valuesAvailable;

		protected int colorHandle;

		internal EmulatorSet(PdfVisualImage image, ActivatorList mapper, TemplateDesigner designer, byte parameter)
			: base(image, mapper, designer, parameter)
		{
			// Three bytes per source pixel.
			lineSet = 3;
			valuesAvailable = image.Width;
			colorHandle = image.Height;
			userDataInitialized = ((PdfImageStream)image.ImageStream).Strips[0];
		}

		internal override void DeployTreeNode(int[] pixels, int pixelIndex, int x, int y, int count)
		{
			windowHeader.TestAssembly(x + nodePosition, y + nodeList, count);
			int[] sums = new int[3];
			int offset = 0;
			uint jointReference = wrapperSet.JoinReference;
			// Positions and weight indices are in 8.8 fixed point: limit is JoinReference scaled
			// by 256, and shiftX and shiftY move the start back by half of JoinReference times
			// variableInstance or queryInstance.
			int limit = (int)jointReference << 8;
			int shiftX = (int)jointReference * variableInstance >> 1;
			int shiftY = (int)jointReference * queryInstance >> 1;
			short[] weights = wrapperSet.OpenAddin;
			do
			{
				windowHeader.ProcessBuilder(ref x, ref y);
				x += lockCount - shiftX;
				y += previousWrapper - shiftY;
				sums[0] = (sums[1] = (sums[2] = 8192));
				int row = y >> 8;
				// The fraction of y picks the first weight: y & 255 = 64 gives (255 - 64) *
				// optionsCount >> 8 as the starting index.
				int rowWeightIndex = (255 - (y & 255)) * optionsCount >> 8;
				int totalWeight = 0;
				int startColumn = x >> 8;
				int startColumnWeightIndex = (255 - (x & 255)) * namesCache >> 8;
				while (true)
				{
					int sourceRow = row;
					// Rows and columns outside the image are clamped to the nearest edge.
					if (sourceRow < 0)
					{
						sourceRow = 0;
					}
					else if (sourceRow >= colorHandle)
					{
						sourceRow = colorHandle - 1;
					}
					int rowWeight = weights[rowWeightIndex];
					int columnWeightIndex = startColumnWeightIndex;
					int column = startColumn;
					do
					{
						int sourceColumn = column;
						if (sourceColumn < 0)
						{
							sourceColumn = 0;
						}
						else if (sourceColumn >= valuesAvailable)
						{
							sourceColumn = valuesAvailable - 1;
						}
						// Rows are read bottom-up, so source row 0 is the last row of the strip.
						offset = ((colorHandle - sourceRow - 1) * valuesAvailable + sourceColumn) * lineSet;
						int weight = rowWeight * weights[columnWeightIndex] + 8192 >> timerDisposed;
						sums[0] += userDataInitialized[offset] * weight;
						sums[1] += userDataInitialized[offset + 1] * weight;
						sums[2] += userDataInitialized[offset + 2] * weight;
						totalWeight += weight;
						columnWeightIndex += namesCache;
						column++;
					}
					while (columnWeightIndex < limit);
					rowWeightIndex += optionsCount;
					if (rowWeightIndex >= limit)
					{
						break;
					}
					row++;
				}
				// Dividing by the summed weight normalizes each channel, which is then clamped to
				// 0..255.
				sums[0] /= totalWeight;
				sums[1] /= totalWeight;
				sums[2] /= totalWeight;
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
				// Alpha is (255 * syncObjectCount + 255) >> 8, which is 255 when syncObjectCount
				// is 256.
				pixels[pixelIndex] = ((255 * syncObjectCount + 255 >> 8) << 24) + (sums[0] << 16) + (sums[1] << 8) + sums[2];
				pixelIndex++;
				windowHeader = ActivatorList.RegisterQueue(windowHeader);
				count--;
			}
			while (count > 0);
		}
	}
}
