/*
 * Renders a span of a three-byte RGB image with bilinear filtering and a constant alpha of
 * syncObjectCount. windowHeader gives each pixel's source position in 1/256 units. The four cells
 * around it are weighted by the fractional parts and summed in 16-bit fixed point, then packed
 * into one ARGB int.
 */
using System.Windows;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Content;

namespace SeldaZo
{
	internal class PaneConverter : NetworkToken
	{
		internal PaneConverter(PdfVisualImage image, ActivatorList interpolator, byte alpha) : base(image, interpolator, alpha)
		{
			this.lineSet = 3;
		}

		internal override void DeployTreeNode(int[] pixels, int offset, int x, int y, int length)
		{
			this.windowHeader.TestAssembly(x + nodePosition, y + nodeList, length);

			byte[] source = (this.wrapperLength.ImageStream as PdfImageStream).Strips[0];
			int columns = this.wrapperLength.Width;
			int rows = this.wrapperLength.Height;
			int[] outputArray = new int[3];
			do
			{
				int index;
				int px = 0;
				int py = 0;
				this.windowHeader.ProcessBuilder(ref px, ref py);
				px -= this.lockCount;
				py -= this.previousWrapper;
				// The position is taken relative to lockCount and previousWrapper; the high bits
				// pick the top-left cell and the low 8 bits the fraction.
				int cellX = px >> 8;
				int cellY = py >> 8;
				outputArray[0] = outputArray[1] = outputArray[2] = 32768;
				px = px & 0xff;
				py = py & 0xff;
				int sx = cellX;
				if (sx < 0)
					sx = 0;
				if (sx >= columns)
					sx = columns - 1;
				int sy = cellY;
				if (sy < 0)
					sy = 0;
				if (sy >= rows)
					sy = rows - 1;
				// Sampled row 0 reads the last stored row, and clamping repeats the edge cells at
				// the borders.
				index = ((((this.wrapperLength.Height - sy) - 1) * columns) + sx) * this.lineSet;
				// If previousVersion is 256, fractions 64 and 128 give corner weights 24576, 8192,
				// 24576 and 8192. These sum to 65536, so the 32768 start and the >> 16 round each
				// channel to nearest.
				int weight = ((previousVersion - px) * (previousVersion - py));
				outputArray[0] += weight * source[index++];
				outputArray[1] += weight * source[index++];
				outputArray[2] += weight * source[index];
				sx = cellX + 1;
				if (sx < 0)
					sx = 0;
				if (sx >= columns)
					sx = columns - 1;
				index = ((((this.wrapperLength.Height - sy) - 1) * columns) + sx) * this.lineSet;
				weight = px * (previousVersion - py);
				outputArray[0] += weight * source[index++];
				outputArray[1] += weight * source[index++];
				outputArray[2] += weight * source[index];
				sx = cellX;
				if (sx < 0)
					sx = 0;
				if (sx >= columns)
					sx = columns - 1;
				sy = cellY + 1;
				if (sy < 0)
					sy = 0;
				if (sy >= rows)
					sy = rows - 1;
				if (sy >= rows)
					sy = rows - 1;
				index = ((((this.wrapperLength.Height - sy) - 1) * columns) + sx) * this.lineSet;
				weight = ((previousVersion - px) * py);
				outputArray[0] += weight * source[index++];
				outputArray[1] += weight * source[index++];
				outputArray[2] += weight * source[index];
				sx = cellX + 1;
				if (sx < 0)
					sx = 0;
				if (sx >= columns)
					sx = columns - 1;
				index = ((((this.wrapperLength.Height - sy) - 1) * columns) + sx) * this.lineSet;
				weight = px * py;
				outputArray[0] += weight * source[index++];
				outputArray[1] += weight * source[index++];
				outputArray[2] += weight * source[index];

				// Alpha ignores the image and is always syncObjectCount in the top byte.
				pixels[offset] = ((this.syncObjectCount << 24) | ((outputArray[0] >> 16) << 16) | ((outputArray[1] >> 16) << 8) | (outputArray[2] >> 16));
				offset++;

				// Steps the walker for the next pixel; the do-while writes at least one pixel even
				// when length is zero.
				this.windowHeader = ActivatorList.RegisterQueue(this.windowHeader);
			} while (--length > 0);
		}
	}
}
