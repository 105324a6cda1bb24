/*
 * Samples a palette-indexed image bilinearly into packed 32-bit ARGB span pixels. For each output
 * pixel, AttachPartition takes a fixed-point source position from the interpolator, reads the four
 * neighbouring pixels through SelectMethod with each coordinate clamped to the image, and blends
 * their palette colours by the fractional parts. SelectMethod returns 0 here, so subclasses such
 * as PartitionSerializer supply the real indices.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace SeldaZo
{
	internal class XmlFileProvider : MethodFactory
	{
		private byte[] palette;

		internal XmlFileProvider(PdfVisualImage image, ToolbarLoader interpolator, byte[] colors, byte alpha)
			: base(image, interpolator, alpha)
		{
			optionsLength = 1;
			palette = colors;
		}

		internal virtual int SelectMethod(int x, int y)
		{
			return 0;
		}

		internal override void AttachPartition(int[] span, int index, int x, int y, int length)
		{
			lastFont.ExtractReference(x + parentSyncObject, y + versionInstance, length);
			int width = childManager.Width;
			int height = childManager.Height;
			int[] color = new int[4];
			do
			{
				int pointX = 0;
				int pointY = 0;
				lastFont.FormatAssistant(ref pointX, ref pointY);
				pointX -= filterDisposed;
				pointY -= previousOptions;
				// Positions carry 8 fractional bits: pointX 640 gives xLow 2 and, after the mask
				// below, fraction 128.
				int xLow = pointX >> 8;
				int yLow = pointY >> 8;
				// Each channel starts at 32768, so the final >> 16 rounds to nearest when the four
				// weights total 1 << 16.
				color[0] = (color[1] = (color[2] = (color[3] = 32768)));
				pointX &= 0xFF;
				pointY &= 0xFF;
				int imageHeight = childManager.Height;
				// Edge pixels are repeated: a position left of the image reads column 0, and one
				// past the right edge reads width - 1.
				int pixelX = xLow;
				if (pixelX < 0)
				{
					pixelX = 0;
				}
				if (pixelX >= width)
				{
					pixelX = width - 1;
				}
				int pixelY = yLow;
				if (pixelY < 0)
				{
					pixelY = 0;
				}
				if (pixelY >= height)
				{
					pixelY = height - 1;
				}
				// Rows are flipped against the height before lookup.
				int colorIndex = SelectMethod(pixelX, imageHeight - pixelY - 1);
				// Each neighbour's weight is the product of the distances to the opposite
				// neighbour on each axis, built from previousLock and the 8-bit fractions.
				int weight = (previousLock - pointX) * (previousLock - pointY);
				color[0] += weight * palette[4 * colorIndex];
				color[1] += weight * palette[4 * colorIndex + 1];
				color[2] += weight * palette[4 * colorIndex + 2];
				color[3] += weight * palette[4 * colorIndex + 3];
				int nextX = xLow + 1;
				if (nextX < 0)
				{
					nextX = 0;
				}
				if (nextX >= width)
				{
					nextX = width - 1;
				}
				colorIndex = SelectMethod(nextX, imageHeight - pixelY - 1);
				weight = pointX * (previousLock - pointY);
				color[0] += weight * palette[4 * colorIndex];
				color[1] += weight * palette[4 * colorIndex + 1];
				color[2] += weight * palette[4 * colorIndex + 2];
				color[3] += weight * palette[4 * colorIndex + 3];
				nextX = xLow;
				if (nextX < 0)
				{
					nextX = 0;
				}
				if (nextX >= width)
				{
					nextX = width - 1;
				}
				pixelY = yLow + 1;
				if (pixelY < 0)
				{
					pixelY = 0;
				}
				if (pixelY >= height)
				{
					pixelY = height - 1;
				}
				colorIndex = SelectMethod(nextX, imageHeight - pixelY - 1);
				weight = (previousLock - pointX) * pointY;
				color[0] += weight * palette[4 * colorIndex];
				color[1] += weight * palette[4 * colorIndex + 1];
				color[2] += weight * palette[4 * colorIndex + 2];
				color[3] += weight * palette[4 * colorIndex + 3];
				nextX = xLow + 1;
				if (nextX < 0)
				{
					nextX = 0;
				}
				if (nextX >= width)
				{
					nextX = width - 1;
				}
				colorIndex = SelectMethod(nextX, imageHeight - pixelY - 1);
				weight = pointX * pointY;
				color[0] += weight * palette[4 * colorIndex];
				color[1] += weight * palette[4 * colorIndex + 1];
				color[2] += weight * palette[4 * colorIndex + 2];
				color[3] += weight * palette[4 * colorIndex + 3];
				// Takes the top 16 bits of each sum. Alpha is then scaled by lineToken, with 255
				// added before >> 8, and channel 0 lands in bits 16 to 23.
				span[index] = (255 + (color[3] >> 16) * lineToken >> 8 << 24) + (color[0] >> 16 << 16) + (color[1] >> 16 << 8) + (color[2] >> 16);
				index++;
				lastFont = ToolbarLoader.EnableQueue(lastFont);
				length--;
			}
			while (length > 0);
		}
	}
}
