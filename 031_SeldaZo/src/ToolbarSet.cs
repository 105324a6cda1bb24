/*
 * Resamples a four-byte-per-pixel image into packed 32-bit values, one per destination pixel,
 * using a separable filter weight table. Each pixel's source position comes in 8-bit fixed point.
 * Sample rows and columns are clamped to the image edges, and the weighted sums are normalized and
 * clamped to 0..255. An optional second source can then replace the alpha byte of every pixel
 * written.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace SeldaZo
{
	internal class ToolbarSet : DialogHelper
	{
		private DeploymentType alphaSource;

		protected byte[] pixels;

		protected int imageWidth;

		protected int imageHeight;

		/// <summary>
		/// The product of two table weights is shifted right by this amount, with 8192 (half of
		/// 2^14) added first for rounding.
		/// </summary>
		protected int weightShift = 14;

		internal ToolbarSet(PdfVisualImage imageSource, IconSet decoder, ToolboxLoader xref, byte fillValue, DeploymentType alpha)
			: base(imageSource, decoder, xref, fillValue)
		{
			messageEnabled = 4;
			imageWidth = imageSource.Width;
			imageHeight = imageSource.Height;
			alphaSource = alpha;
			// Only the first strip is read, and it is indexed as the whole image.
			pixels = ((PdfImageStream)imageSource.ImageStream).Strips[0];
		}

		internal override void ExtractToolbar(int[] dest, int start, int area_x, int area_y, int area_w)
		{
			activeOutput.DetachVector(area_x + keywordsCollection, area_y + childVersion, area_w);
			int[] sums = new int[4];
			int destIndex = start;
			uint filterSize = rootFont.OrderOutline;
			int filterLimit = (int)filterSize << 8;
			int halfWidth = (int)filterSize * messageToken >> 1;
			int halfHeight = (int)filterSize * activeCancel >> 1;
			short[] weights = rootFont.AllocateAssistant;
			int[] alphaValues = new int[area_w];
			// Must run before the loop, because ClearLine overwrites area_x and area_y through ref
			// and area_w counts down.
			if (alphaSource != null)
			{
				alphaSource.ExtractToolbar(alphaValues, 0, area_x, area_y, area_w);
			}
			do
			{
				activeOutput.ClearLine(ref area_x, ref area_y);
				area_x += wrapperInitialized - halfWidth;
				area_y += userDataCache - halfHeight;
				sums[0] = (sums[1] = (sums[2] = (sums[3] = 8192)));
				// Positions carry 8 fractional bits. For example, area_y = 0x1280 gives row 0x12,
				// and the starting weight index is (255 - 0x80) scaled by firstId and shifted
				// right by 8.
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
						// Rows are stored bottom-up, so source row 0 reads the last stored row.
						int offset = ((imageHeight - sourceRow - 1) * imageWidth + sourceColumn) * messageEnabled;
						int weight = (rowWeight * weights[weightX] + 8192) >> weightShift;
						sums[0] += pixels[offset] * weight;
						sums[1] += pixels[offset + 1] * weight;
						sums[2] += pixels[offset + 2] * weight;
						sums[3] += pixels[offset + 3] * weight;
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
				sums[3] /= weightSum;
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
				// Alpha is scaled by lastValues with rounding. For example, alpha 128 with
				// lastValues 128 gives (16384 + 255) >> 8 = 64.
				dest[destIndex] = (((sums[3] * lastValues + 255) >> 8) << 24) + (sums[0] << 16) + (sums[1] << 8) + sums[2];
				destIndex++;
				activeOutput = IconSet.RemoveVector(activeOutput);
				area_w--;
			}
			while (area_w > 0);
			if (alphaSource != null)
			{
				for (int index = 0; index < alphaValues.Length; index++)
				{
					dest[start + index] = (dest[start + index] & 0xFFFFFF) + (((alphaValues[index] & 0xFF) * lastValues + 255) >> 8 << 24);
				}
			}
		}
	}
}
