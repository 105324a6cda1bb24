/*
 * Fills a run of output pixels by bilinear interpolation between the four palette colours around
 * each mapped source position. For every pixel, the mapper yields an 8.8 fixed-point coordinate.
 * Its integer parts pick the neighbouring samples, clamped to the image, and its fractional parts
 * weight them. The result is then packed as ARGB with global alpha applied.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace SeldaZo
{
	internal class WindowStack : AssistantSettings
	{
		private byte[] palette;

		internal WindowStack(PdfVisualImage image, ConnectionFactory mapper, byte[] palette, byte alpha)
			: base(image, mapper, alpha)
		{
			syncObjectHandle = 1;
			this.palette = palette;
		}

		internal virtual int UncheckTextFile(int x, int y)
		{
			return 0;
		}

		internal override void FormatStub(int[] pixels, int offset, int x, int y, int count)
		{
			dataAvailable.SearchAspect(x + firstUrl, y + wrapperList, count);
			int width = namesToken.Width;
			int height = namesToken.Height;
			int[] color = new int[4];
			do
			{
				int index;
				int positionX = 0;
				int positionY = 0;
				dataAvailable.UncheckPlugin(ref positionX, ref positionY);
				// Subtracting 128, half a pixel, means a mapped position of k × 256 + 128 falls
				// wholly on sample k, with weight 256 × 256.
				positionX -= valuesCache;
				positionY -= propStoreCache;
				int column = positionX >> 8;
				int row = positionY >> 8;
				// Channels start at 32768, half of 65536, so the final >> 16 rounds to nearest.
				color[0] = (color[1] = (color[2] = (color[3] = 32768)));
				positionX &= 255;
				positionY &= 255;
				int weight;
				int sampleX = column;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				int sampleY = row;
				if (sampleY < 0)
				{
					sampleY = 0;
				}
				if (sampleY >= height)
				{
					sampleY = height - 1;
				}
				// Rows are read in reverse order, so output row r comes from stored row Height - r
				// - 1.
				index = UncheckTextFile(sampleX, namesToken.Height - sampleY - 1);
				// The four weights always sum to 65536. With fractions 64 and 0 they are 49152,
				// 16384, 0 and 0, so palette values 100 and 200 give (32768 + 4915200 + 3276800)
				// >> 16 = 125.
				weight = (activeNode - positionX) * (activeNode - positionY);
				color[0] += weight * palette[4 * index];
				color[1] += weight * palette[4 * index + 1];
				color[2] += weight * palette[4 * index + 2];
				color[3] += weight * palette[4 * index + 3];
				sampleX = column + 1;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				index = UncheckTextFile(sampleX, namesToken.Height - sampleY - 1);
				weight = positionX * (activeNode - positionY);
				color[0] += weight * palette[4 * index];
				color[1] += weight * palette[4 * index + 1];
				color[2] += weight * palette[4 * index + 2];
				color[3] += weight * palette[4 * index + 3];
				sampleX = column;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				sampleY = row + 1;
				if (sampleY < 0)
				{
					sampleY = 0;
				}
				if (sampleY >= height)
				{
					sampleY = height - 1;
				}
				index = UncheckTextFile(sampleX, namesToken.Height - sampleY - 1);
				weight = (activeNode - positionX) * positionY;
				color[0] += weight * palette[4 * index];
				color[1] += weight * palette[4 * index + 1];
				color[2] += weight * palette[4 * index + 2];
				color[3] += weight * palette[4 * index + 3];
				sampleX = column + 1;
				if (sampleX < 0)
				{
					sampleX = 0;
				}
				if (sampleX >= width)
				{
					sampleX = width - 1;
				}
				index = UncheckTextFile(sampleX, namesToken.Height - sampleY - 1);
				weight = positionX * positionY;
				color[0] += weight * palette[4 * index];
				color[1] += weight * palette[4 * index + 1];
				color[2] += weight * palette[4 * index + 2];
				color[3] += weight * palette[4 * index + 3];
				// The weights sum to 65536 and palette bytes are at most 255, so each channel
				// stays within 0..255 after >> 16 and needs no clamp. Alpha is then scaled by
				// childQuery.
				pixels[offset] = ((255 + (color[3] >> 16) * childQuery >> 8 << 24) + (color[0] >> 16 << 16) + (color[1] >> 16 << 8) + (color[2] >> 16));
				offset++;
				dataAvailable = ConnectionFactory.AllocateStub(dataAvailable);
				count--;
			}
			while (count > 0);
		}
	}
}
