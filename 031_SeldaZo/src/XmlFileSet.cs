/*
 * Resamples a three-byte-per-pixel image into packed 32-bit values, using the same fixed-point
 * filtering as the four-channel variant. Out-of-range rows and columns are clamped to the edges,
 * and the result is normalized and clamped to 0..255. Alpha has no source channel, so it comes
 * only from lastValues.
 */
using MivaFen.Core;

namespace SeldaZo
{
	internal class XmlFileSet : DialogHelper
	{
		protected byte[] pixels;

		protected int imageWidth;

		protected int imageHeight;

		protected int weightShift = 14;

		internal XmlFileSet(MivaFen.Content.PdfVisualImage imageSource, IconSet decoder, ToolboxLoader xref, byte fillValue)
			: base(imageSource, decoder, xref, fillValue)
		{
			// Used as the per-pixel byte stride when indexing pixels.
			messageEnabled = 3;
			imageWidth = imageSource.Width;
			imageHeight = imageSource.Height;
			pixels = ((PdfImageStream)imageSource.ImageStream).Strips[0];
		}

		internal override void ExtractToolbar(int[] dest, int start, int area_x, int area_y, int area_w)
		{
			activeOutput.DetachVector(area_x + keywordsCollection, area_y + childVersion, area_w);
			int[] sums = new int[3];
			uint filterSize = rootFont.OrderOutline;
			int filterLimit = (int)filterSize << 8;
			int halfWidth = (int)filterSize * messageToken >> 1;
			int halfHeight = (int)filterSize * activeCancel >> 1;
			short[] weights = rootFont.AllocateAssistant;
			do
			{
				activeOutput.ClearLine(ref area_x, ref area_y);
				area_x += wrapperInitialized - halfWidth;
				area_y += userDataCache - halfHeight;
				sums[0] = (sums[1] = (sums[2] = 8192));
				int firstRow = area_y >> 8;
				int weightY = (255 - (area_y & 0xFF)) * firstId >> 8;
				int weightSum = 0;
				int firstColumn = area_x >> 8;
				int startWeightX = (255 - (area_x & 0xFF)) * outputID >> 8;
				int column = firstColumn;
				int row = firstRow;
				while (true)
				{
					int sourceRow = row;
					// Taps before the first row or past the last reuse the edge row, so the filter
					// never reads outside the pixel array vertically.
					if (sourceRow < 0)
					{
						sourceRow = 0;
					}
					else if (sourceRow >= imageHeight)
					{
						sourceRow = imageHeight - 1;
					}
					int rowWeight = weights[weightY];
					int weightX = startWeightX;
					while (true)
					{
						int sourceColumn = column;
						if (sourceColumn < 0)
						{
							sourceColumn = 0;
						}
						else if (sourceColumn >= imageWidth)
						{
							sourceColumn = imageWidth - 1;
						}
						// Rows are stored bottom-up, three bytes per pixel.
						int offset = ((imageHeight - sourceRow - 1) * imageWidth + sourceColumn) * messageEnabled;
						int weight = (rowWeight * weights[weightX] + 8192) >> weightShift;
						sums[0] += pixels[offset] * weight;
						sums[1] += pixels[offset + 1] * weight;
						sums[2] += pixels[offset + 2] * weight;
						weightSum += weight;
						weightX += outputID;
						if (weightX >= filterLimit)
						{
							break;
						}
						column++;
					}
					weightY += firstId;
					if (weightY >= filterLimit)
					{
						break;
					}
					column = firstColumn;
					row++;
				}
				sums[0] /= weightSum;
				sums[1] /= weightSum;
				sums[2] /= weightSum;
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
				// Opaque alpha is scaled by lastValues. For example, 255 gives (65025 + 255) >> 8
				// = 255, and 0 gives 0.
				dest[start] = (255 * lastValues + 255 >> 8 << 24) + (sums[0] << 16) + (sums[1] << 8) + sums[2];
				start++;
				activeOutput = IconSet.RemoveVector(activeOutput);
				area_w--;
			}
			while (area_w > 0);
		}
	}
}
