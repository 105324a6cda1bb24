/*
 * Resamples a four-byte-per-pixel image, held in one byte array, into a run of xMax packed 32-bit
 * output pixels per FormatStub call. For each output pixel, the inherited position state maps it
 * into source space in fixed point with 8 fraction bits. A separable weight table from firstData
 * is then walked over a window of source pixels clamped at the image edges. The weighted channel
 * sums are normalized, clamped to 0..255 and packed. When configMeta is set, it is sampled over
 * the same span first, and its low byte then replaces each written pixel's alpha.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace SeldaZo
{
	internal class AddinTable : ReferenceContext
	{
		/// <summary>
		/// Optional second source; when not null, its own FormatStub output supplies the alpha of
		/// every pixel written here.
		/// </summary>
		private AssistantSettings configMeta;

		/// <summary>
		/// Bytes of the image's first strip, four per pixel, with rows stored bottom-up.
		/// </summary>
		protected byte[] data;

		protected int width;

		protected int height;

		/// <summary>
		/// Right shift applied to the product of a row weight and a column weight.
		/// </summary>
		protected int divisor = 14;

		internal AddinTable(PdfVisualImage source, ConnectionFactory retrieving, OptionsService activator, byte merging, AssistantSettings configMeta) : base(source, retrieving, activator, merging)
		{
			syncObjectHandle = 4;
			width = source.Width;
			height = source.Height;
			this.configMeta = configMeta;
			data = (source.ImageStream as PdfImageStream).Strips[0];
		}

		internal override void FormatStub(int[] destination, int destinationOffset, int xMin, int yMin, int xMax)
		{
			dataAvailable.SearchAspect(xMin + firstUrl, yMin + wrapperList, xMax);
			int[] array = new int[4];
			int num = 0;
			int num2 = destinationOffset;
			uint num3 = firstData.QuoteMethod;
			// Tap limit in 1/256 units: a weight index reaching QuoteMethod << 8 ends a row or
			// column of taps.
			int num4 = (int)num3 << 8;
			int num5 = (int)num3 * filterCollection >> 1;
			int num6 = (int)num3 * messageInstance >> 1;
			short[] data = firstData.AllocateProject;
			int[] array2 = new int[xMax];
			if (configMeta != null)
			{
				configMeta.FormatStub(array2, 0, xMin, yMin, xMax);
			}
			do
			{
				dataAvailable.UncheckPlugin(ref xMin, ref yMin);
				// Moves the position back by half of QuoteMethod times the per-axis step before
				// the window is walked.
				xMin += valuesCache - num5;
				yMin += propStoreCache - num6;
				array[0] = (array[1] = (array[2] = (array[3] = 8192)));
				int num7 = yMin >> 8;
				int num8 = (255 - (yMin & 255)) * variableCount >> 8;
				int num9 = 0;
				int num10 = xMin >> 8;
				// Start index from the fraction; e.g. QuoteMethod 2 (limit 512), step 256,
				// fraction 0 gives indices 255 and 511, then 767 stops it, so two taps.
				int num11 = (255 - (xMin & 255)) * currentCategory >> 8;
				int num12 = num11;
				int num13 = num10;
				int num14 = num7;
				int num15;
				int num16;
				while (true)
				{
					num16 = num14;
					if (num16 < 0)
					{
						num16 = 0;
					}
					else if (num16 >= height)
					{
						num16 = height - 1;
					}
					int num18 = (int)data[num8];
					num11 = num12;
					while (true)
					{
						num15 = num13;
						if (num15 < 0)
						{
							num15 = 0;
						}
						else if (num15 >= width)
						{
							num15 = width - 1;
						}
						// The row is flipped with height - row - 1, so source row 0 is read from
						// the end of data.
						num = ((height - num16 - 1) * width + num15) * syncObjectHandle;
						// 8192 is half of 1 << 14, so with the default divisor the combined weight
						// is rounded to nearest.
						int num19 = (int)(num18 * data[num11] + 8192 >> divisor);
						array[0] += (int)this.data[num] * num19;
						array[1] += (int)this.data[num + 1] * num19;
						array[2] += (int)this.data[num + 2] * num19;
						array[3] += (int)this.data[num + 3] * num19;
						num9 += num19;
						num11 += currentCategory;
						if (num11 >= num4)
						{
							break;
						}
						num13++;
					}
					num8 += variableCount;
					if (num8 >= num4)
					{
						break;
					}
					num13 = num10;
					num14++;
				}
				// Dividing by num9, the summed weights, turns the channel sums into a weighted
				// average.
				array[0] /= num9;
				array[1] /= num9;
				array[2] /= num9;
				array[3] /= num9;
				if (array[0] < 0)
				{
					array[0] = 0;
				}
				if (array[1] < 0)
				{
					array[1] = 0;
				}
				if (array[2] < 0)
				{
					array[2] = 0;
				}
				if (array[3] < 0)
				{
					array[3] = 0;
				}
				if (array[3] > 255)
				{
					array[3] = 255;
				}
				if (array[0] > 255)
				{
					array[0] = 255;
				}
				if (array[1] > 255)
				{
					array[1] = 255;
				}
				if (array[2] > 255)
				{
					array[2] = 255;
				}
				// Alpha is scaled by childQuery with rounding: alpha 255 with childQuery 256 gives
				// (65280 + 255) >> 8 = 255, and with childQuery 128 gives 128.
				destination[num2] = (array[3] * childQuery + 255 >> 8 << 24) + (array[0] << 16) + (array[1] << 8) + array[2];
				num2++;
				dataAvailable = ConnectionFactory.AllocateStub(dataAvailable);
				xMax--;
			}
			while (xMax > 0);
			if (configMeta != null)
			{
				for (int num17 = 0; num17 < array2.Length; num17++)
				{
					// Keeps the colour bits and takes alpha from configMeta's low byte, scaled by
					// childQuery the same way.
					destination[destinationOffset + num17] = ((destination[destinationOffset + num17] & 16777215) + ((array2[num17] & 255) * childQuery + 255 >> 8 << 24));
				}
			}
		}
	}
}
