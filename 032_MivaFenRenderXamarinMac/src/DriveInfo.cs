/*
 * Draws a three-byte-per-pixel image by bilinear interpolation of the four source pixels around
 * each sample point. The Project supplies positions in 1/256 pixel units, and each neighbour is
 * clamped to the image edge with its row flipped. The weighted sums are packed as ARGB, with the
 * opacity used directly as alpha. No mask and no weight table are used, so each output pixel draws
 * on four source pixels at most.
 */
using global::MivaFen.Content;
using global::MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DriveInfo : global::MivaFen.Render.Xamarin.Mac.WindowInvoker
	{
		internal DriveInfo(global::MivaFen.Content.PdfVisualImage image, global::MivaFen.Render.Xamarin.Mac.Project transform, byte opacity)
			: base(image, transform, opacity)
		{
			// Three bytes per pixel, used as the stride in every index below.
			base.versionDisposed = 3;
		}

		internal override void ToggleXmlFile(int[] pixels, int offset, int x, int y, int count)
		{
			// Adding 0.5 samples at the centre of each destination pixel.
			base.idPosition.PrintServer((double)x + base.childTimer, (double)y + nodeCache, count);
			byte[] data = ((PdfImageStream)base.currentPropStore.ImageStream).Strips[0];
			int width = base.currentPropStore.Width;
			int height = base.currentPropStore.Height;
			int[] sum = new int[3];
			do
			{
				int index;
				int sampleX = 0;
				int sampleY = 0;
				base.idPosition.BuildActivity(ref sampleX, ref sampleY);
				sampleX -= base.currentQuery;
				sampleY -= base.firstLine;
				int column = sampleX >> 8;
				int row = sampleY >> 8;
				// The bilinear weights sum to 65536, so the 32768 start rounds the >> 16 below to
				// nearest.
				sum[0] = (sum[1] = (sum[2] = 32768));
				// The whole-pixel part has already been taken by the shifts above, so only the
				// 8-bit fraction is left for weighting; sampleX 128 splits the weight evenly
				// between the two columns.
				sampleX &= 255;
				sampleY &= 255;
				int weight;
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
				// The row is flipped so sampling row 0 reads the last stored row.
				index = ((base.currentPropStore.Height - clampedRow - 1) * width + clampedColumn) * versionDisposed;
				weight = (256 - sampleX) * (256 - sampleY);
				sum[0] += weight * data[index++];
				sum[1] += weight * data[index++];
				sum[2] += weight * data[index];
				// At the right edge column + 1 is clamped back to width - 1, so the same pixel is
				// counted twice.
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
				sum[0] += weight * data[index++];
				sum[1] += weight * data[index++];
				sum[2] += weight * data[index];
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
				sum[0] += weight * data[index++];
				sum[1] += weight * data[index++];
				sum[2] += weight * data[index];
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
				sum[0] += weight * data[index++];
				sum[1] += weight * data[index++];
				sum[2] += weight * data[index];
				int red = (sum[0] >> 16) << 16;
				int green = (sum[1] >> 16) << 8;
				int blue = sum[2] >> 16;
				// Alpha is rootFont unchanged, so every output pixel of this image has the same
				// alpha.
				pixels[offset] = (rootFont << 24) + red + green + blue;
				offset++;
				base.idPosition = global::MivaFen.Render.Xamarin.Mac.Project.ProcessLine(base.idPosition);
				count--;
			}
			while (count > 0);
		}
	}
}
