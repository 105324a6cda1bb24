/*
 * Draws a four-byte-per-pixel image by bilinear interpolation of the four source pixels around
 * each sample point, writing packed ARGB values. Positions come from the Project in 1/256 pixel
 * units, and each neighbour is clamped to the image edge and read with its row flipped. Samples
 * whose fourth byte is zero count as white with zero alpha. An optional mask sampler runs over the
 * same span first; at the end, its low byte scaled by the opacity replaces each output alpha.
 */
using global::MivaFen.Content;
using global::MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DeviceContext : global::MivaFen.Render.Xamarin.Mac.WindowInvoker
	{
		private global::MivaFen.Render.Xamarin.Mac.WindowInvoker maskSampler;

		internal DeviceContext(global::MivaFen.Content.PdfVisualImage image, global::MivaFen.Render.Xamarin.Mac.Project transform, byte opacity, global::MivaFen.Render.Xamarin.Mac.WindowInvoker mask)
			: base(image, transform, opacity)
		{
			base.versionDisposed = 4;
			maskSampler = mask;
		}

		internal override void ToggleXmlFile(int[] pixels, int offset, int x, int y, int count)
		{
			base.idPosition.PrintServer((double)x + base.childTimer, (double)y + nodeCache, count);
			// The image data, width and height are read on each call rather than stored.
			byte[] data = ((PdfImageStream)base.currentPropStore.ImageStream).Strips[0];
			int width = base.currentPropStore.Width;
			int height = base.currentPropStore.Height;
			int[] sum = new int[4];
			// Sized by count, so the mask pass writes one value per output pixel starting at index
			// 0.
			int[] maskPixels = new int[count];
			int index;
			// startOffset keeps where this span began, since offset advances in the loop and the
			// mask pass rewrites from here.
			int startOffset = offset;
			if (maskSampler != null)
			{
				maskSampler.ToggleXmlFile(maskPixels, 0, x, y, count);
			}
			do
			{
				int sampleX = 0;
				int sampleY = 0;
				base.idPosition.BuildActivity(ref sampleX, ref sampleY);
				sampleX -= base.currentQuery;
				sampleY -= base.firstLine;
				int column = sampleX >> 8;
				int row = sampleY >> 8;
				int weight;
				// The four bilinear weights total 65536, so the 32768 start makes >> 16 round to
				// nearest.
				sum[0] = (sum[1] = (sum[2] = (sum[3] = 32768)));
				sampleX &= 255;
				sampleY &= 255;
				int clampedColumn = column;
				if (clampedColumn < 0)
				{
					clampedColumn = 0;
				}
				if (clampedColumn >= width)
				{
					clampedColumn = width - 1;
				}
				int clampedRow = row;
				if (clampedRow < 0)
				{
					clampedRow = 0;
				}
				if (clampedRow >= height)
				{
					clampedRow = height - 1;
				}
				// versionDisposed is 4, so index is the byte offset of the pixel's first
				// component.
				index = ((base.currentPropStore.Height - clampedRow - 1) * width + clampedColumn) * versionDisposed;
				weight = (256 - sampleX) * (256 - sampleY);
				// A transparent neighbour adds white to the colour sums and nothing to alpha.
				// Half-way between an opaque (255, 0, 0) pixel and a transparent one, the result
				// is (255, 128, 128) with alpha 128 before opacity.
				if (data[index + 3] == 0)
				{
					sum[0] += weight * 255;
					sum[1] += weight * 255;
					sum[2] += weight * 255;
				}
				else
				{
					// The post-increments walk the three colour bytes; alpha is read at index
					// without moving further.
					sum[0] += weight * data[index++];
					sum[1] += weight * data[index++];
					sum[2] += weight * data[index++];
					sum[3] += weight * data[index];
				}
				clampedColumn = column + 1;
				if (clampedColumn < 0)
				{
					clampedColumn = 0;
				}
				if (clampedColumn >= width)
				{
					clampedColumn = width - 1;
				}
				index = ((base.currentPropStore.Height - clampedRow - 1) * width + clampedColumn) * versionDisposed;
				weight = sampleX * (256 - sampleY);
				if (data[index + 3] == 0)
				{
					sum[0] += weight * 255;
					sum[1] += weight * 255;
					sum[2] += weight * 255;
				}
				else
				{
					sum[0] += weight * data[index++];
					sum[1] += weight * data[index++];
					sum[2] += weight * data[index++];
					sum[3] += weight * data[index];
				}
				clampedColumn = column;
				if (clampedColumn < 0)
				{
					clampedColumn = 0;
				}
				if (clampedColumn >= width)
				{
					clampedColumn = width - 1;
				}
				clampedRow = row + 1;
				if (clampedRow < 0)
				{
					clampedRow = 0;
				}
				if (clampedRow >= height)
				{
					clampedRow = height - 1;
				}
				index = ((base.currentPropStore.Height - clampedRow - 1) * width + clampedColumn) * versionDisposed;
				weight = (256 - sampleX) * sampleY;
				if (data[index + 3] == 0)
				{
					sum[0] += weight * 255;
					sum[1] += weight * 255;
					sum[2] += weight * 255;
				}
				else
				{
					sum[0] += weight * data[index++];
					sum[1] += weight * data[index++];
					sum[2] += weight * data[index++];
					sum[3] += weight * data[index];
				}
				clampedColumn = column + 1;
				if (clampedColumn < 0)
				{
					clampedColumn = 0;
				}
				if (clampedColumn >= width)
				{
					clampedColumn = width - 1;
				}
				index = ((base.currentPropStore.Height - clampedRow - 1) * width + clampedColumn) * versionDisposed;
				weight = sampleX * sampleY;
				if (data[index + 3] == 0)
				{
					sum[0] += weight * 255;
					sum[1] += weight * 255;
					sum[2] += weight * 255;
				}
				else
				{
					sum[0] += weight * data[index++];
					sum[1] += weight * data[index++];
					sum[2] += weight * data[index++];
					sum[3] += weight * data[index];
				}
				// Alpha is scaled by opacity through a division by 255, so 255 with rootFont 128
				// gives 128.
				int alpha = (sum[3] >> 16) * rootFont / 255;
				int red = (sum[0] >> 16) << 16;
				int green = (sum[1] >> 16) << 8;
				int blue = sum[2] >> 16;
				pixels[offset] = (alpha << 24) + red + green + blue;
				offset++;
				base.idPosition = global::MivaFen.Render.Xamarin.Mac.Project.ProcessLine(base.idPosition);
				count--;
			}
			while (count > 0);
			if (maskSampler == null)
			{
				return;
			}
			for (int i = 0; i < maskPixels.Length; i++)
			{
				// The colour bits are kept and only the top byte is replaced.
				pixels[startOffset + i] = (pixels[startOffset + i] & 0xFFFFFF) + ((maskPixels[i] & 0xFF) * rootFont + 255 >> 8 << 24);
			}
		}
	}
}
