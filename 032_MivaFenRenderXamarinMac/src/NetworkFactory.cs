/*
 * Fills a run of output pixels from a three-byte-per-pixel image by bilinear interpolation; the
 * image is stored bottom row first. Each pixel's source position comes from the transformation in
 * 1/256 units. The four surrounding samples are weighted by the fractional parts, and the three
 * blended bytes are packed under a constant alpha byte.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class NetworkFactory : MethodEditor
	{
		internal NetworkFactory(PdfVisualImage image, AssistantAttribute transformation, byte alpha) : base(image, transformation, alpha)
		{
			this.lockCount = 3;
		}

		internal override void ReplaceGroup(int[] pixels, int offset, int x, int y, int count)
		{
			this.logMap.ToggleBuilder((double)x + this.variablePosition, (double)y + this.nodeDisposed, count);
			byte[] data = ((PdfImageStream)this.firstSession.ImageStream).Strips[0];
			int width = this.firstSession.Width;
			int height = this.firstSession.Height;
			// Each sum starts at 32768 so the final >> 16 rounds to the nearest value; the four
			// weights add up to 65536.
			int[] sums = new int[3];
			do
			{
				int fractionX = 0;
				int fractionY = 0;
				this.logMap.ClonePackage(ref fractionX, ref fractionY);
				// Removing half a pixel (128) places the position among the four neighbours. For a
				// position of 640, left is 2 and the fraction is 0, so only the left-hand column
				// carries weight.
				fractionX -= this.nameLength;
				fractionY -= this.outputLength;
				int left = fractionX >> 8;
				int top = fractionY >> 8;
				sums[0] = (sums[1] = (sums[2] = 32768));
				fractionX &= 255;
				fractionY &= 255;
				int column = left;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				int row = top;
				if (row < 0)
				{
					row = 0;
				}
				if (row >= height)
				{
					row = height - 1;
				}
				// The row is flipped because the buffer stores the bottom row first, and each
				// pixel takes three bytes.
				int index = ((this.firstSession.Height - row - 1) * width + column) * this.lockCount;
				int weight = (256 - fractionX) * (256 - fractionY);
				sums[0] += weight * (int)data[index++];
				sums[1] += weight * (int)data[index++];
				sums[2] += weight * (int)data[index];
				column = left + 1;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				index = ((this.firstSession.Height - row - 1) * width + column) * this.lockCount;
				weight = fractionX * (256 - fractionY);
				sums[0] += weight * (int)data[index++];
				sums[1] += weight * (int)data[index++];
				sums[2] += weight * (int)data[index];
				column = left;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				row = top + 1;
				if (row < 0)
				{
					row = 0;
				}
				if (row >= height)
				{
					row = height - 1;
				}
				index = ((this.firstSession.Height - row - 1) * width + column) * this.lockCount;
				weight = (256 - fractionX) * fractionY;
				sums[0] += weight * (int)data[index++];
				sums[1] += weight * (int)data[index++];
				sums[2] += weight * (int)data[index];
				column = left + 1;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				index = ((this.firstSession.Height - row - 1) * width + column) * this.lockCount;
				weight = fractionX * fractionY;
				sums[0] += weight * (int)data[index++];
				sums[1] += weight * (int)data[index++];
				sums[2] += weight * (int)data[index];
				// Alpha is colorDisposed unchanged, and the first, second and third bytes land in
				// bits 16, 8 and 0.
				pixels[offset] = ((int)this.colorDisposed << 24) + (sums[0] >> 16 << 16) + (sums[1] >> 16 << 8) + (sums[2] >> 16);
				offset++;
				// Steps the transformation on to the next output pixel before the count is
				// checked.
				this.logMap = AssistantAttribute.SearchDeployment(this.logMap);
				count--;
			}
			while (count > 0);
		}
	}
}
