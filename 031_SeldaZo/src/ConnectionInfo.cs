/*
 * Renders a span of a four-byte-per-pixel image with bilinear filtering, and can replace its alpha
 * with a second NetworkToken used as a soft mask. The ActivatorList in windowHeader gives each
 * pixel's source position in 1/256 units. The four neighbouring cells are weighted by the
 * fractional part and summed in 16-bit fixed point.
 */
using System.Windows;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Content;

namespace SeldaZo
{
	internal class ConnectionInfo : NetworkToken
	{
		private NetworkToken softMask;
		internal ConnectionInfo(PdfVisualImage image, ActivatorList interpolator, byte alpha, NetworkToken softMask) : base(image, interpolator, alpha)
		{
			this.lineSet = 4;
			this.softMask = softMask;
		}

		internal override void DeployTreeNode(int[] pixels, int offset, int x, int y, int length)
		{
			this.windowHeader.TestAssembly(x + nodePosition, y + nodeList, length);

			byte[] source = (this.wrapperLength.ImageStream as PdfImageStream).Strips[0];
			int columns = this.wrapperLength.Width;
			int rows = this.wrapperLength.Height;
			int[] outputArray = new int[4];

			// The mask renders the same span into delta first; only the low byte of each value is
			// used, in the final pass.
			int[] delta = new int[length];
			int index;
			// offset advances with each pixel, so the first index of the span is kept here for the
			// mask pass.
			int start = offset;
			if (this.softMask != null)
				this.softMask.DeployTreeNode(delta, 0, x, y, length);

			do
			{
				int px = 0;
				int py = 0;
				this.windowHeader.ProcessBuilder(ref px, ref py);
				px -= this.lockCount;
				py -= this.previousWrapper;
				// The high bits pick the top-left cell and the low 8 bits are the fraction inside
				// it; px 900 gives cell 3 and fraction 132.
				int cellX = px >> 8;
				int cellY = py >> 8;
				// The sums are shifted right by 16, so 32768 is a half-unit rounding bias when the
				// four weights sum to 65536.
				outputArray[0] = outputArray[1] = outputArray[2] = outputArray[3] = 32768;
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
				// The row is flipped, so sampled row 0 reads the last stored row. Clamping repeats
				// the edge cells instead of reading outside the strip.
				index = ((((this.wrapperLength.Height - sy) - 1) * columns) + sx) * this.lineSet;
				int weight = ((previousVersion - px) * (previousVersion - py));
				// A cell with zero alpha adds white to the colour channels and nothing to alpha,
				// so its colour never darkens the blend.
				if (source[index + 3] == 0)
				{
					outputArray[0] += 0xff * weight;
					outputArray[1] += 0xff * weight;
					outputArray[2] += 0xff * weight;
				}
				else
				{
					outputArray[0] += source[index++] * weight;
					outputArray[1] += source[index++] * weight;
					outputArray[2] += source[index++] * weight;
					outputArray[3] += source[index] * weight;
				}
				sx = cellX + 1;
				if (sx < 0)
					sx = 0;
				if (sx >= columns)
					sx = columns - 1;
				index = ((((this.wrapperLength.Height - sy) - 1) * columns) + sx) * this.lineSet;
				weight = px * (previousVersion - py);
				if (source[index + 3] == 0)
				{
					outputArray[0] += 0xff * weight;
					outputArray[1] += 0xff * weight;
					outputArray[2] += 0xff * weight;
				}
				else
				{
					outputArray[0] += source[index++] * weight;
					outputArray[1] += source[index++] * weight;
					outputArray[2] += source[index++] * weight;
					outputArray[3] += source[index] * weight;
				}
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
				if (source[index + 3] == 0)
				{
					outputArray[0] += 0xff * weight;
					outputArray[1] += 0xff * weight;
					outputArray[2] += 0xff * weight;
				}
				else
				{
					outputArray[0] += source[index++] * weight;
					outputArray[1] += source[index++] * weight;
					outputArray[2] += source[index++] * weight;
					outputArray[3] += source[index] * weight;
				}
				sx = cellX + 1;
				if (sx < 0)
					sx = 0;
				if (sx >= columns)
					sx = columns - 1;
				index = ((((this.wrapperLength.Height - sy) - 1) * columns) + sx) * this.lineSet;
				weight = px * py;
				if (source[index + 3] == 0)
				{
					outputArray[0] += 0xff * weight;
					outputArray[1] += 0xff * weight;
					outputArray[2] += 0xff * weight;
				}
				else
				{
					outputArray[0] += source[index++] * weight;
					outputArray[1] += source[index++] * weight;
					outputArray[2] += source[index++] * weight;
					outputArray[3] += source[index] * weight;
				}

				// Alpha is the blended sample alpha scaled by syncObjectCount over 255, so 255 and
				// 128 give 128. Each colour channel takes the top of its sum.
				pixels[offset] = ((((outputArray[3] >> 16) * syncObjectCount) / 255) << 24) | ((outputArray[0] >> 16) << 16) | ((outputArray[1] >> 16) << 8) | (outputArray[2] >> 16);
				offset++;

				// Steps the walker so the next pass reads the next pixel's position. The do-while
				// writes at least one pixel.
				this.windowHeader = ActivatorList.RegisterQueue(this.windowHeader);
			} while (--length > 0);

			if (this.softMask != null)
			{
				// Alpha becomes the mask's low byte times syncObjectCount, plus 255, shifted right
				// by 8; mask 128 with 255 gives (32640 + 255) >> 8 = 128. The colour bits are
				// kept.
				for (int i = 0; i < delta.Length; i++)
					pixels[start + i] = (pixels[start + i] & 0x00FFFFFF) + ((((delta[i] & 0xFF) * syncObjectCount + 255) >> 8) << 24);
			}
		}
	}
}
