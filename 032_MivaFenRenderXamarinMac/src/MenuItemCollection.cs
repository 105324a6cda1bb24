/*
 * Fills a run of output pixels from a four-byte-per-pixel image by bilinear interpolation; the
 * image is stored bottom row first. For each pixel it reads the current source position from the
 * transformation, blends the four surrounding samples and packs one int, scaling the fourth byte
 * by the constant alpha. A sample whose fourth byte is zero adds 255 to the first three sums and
 * nothing to the fourth. When a soft mask is present, it renders the same run first, and its
 * values replace the alpha byte afterwards.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class MenuItemCollection : MethodEditor
	{
		internal MenuItemCollection(PdfVisualImage image, AssistantAttribute transformation, byte alpha, MethodEditor softMask) : base(image, transformation, alpha)
		{
			this.lockCount = 4;
			this.softMask = softMask;
		}

		internal override void ReplaceGroup(int[] pixels, int offset, int x, int y, int count)
		{
			// Adding half a pixel makes sampling start at the centre of pixel (x, y).
			this.logMap.ToggleBuilder((double)x + this.variablePosition, (double)y + this.nodeDisposed, count);
			byte[] data = ((PdfImageStream)this.firstSession.ImageStream).Strips[0];
			int width = this.firstSession.Width;
			int height = this.firstSession.Height;
			// Sums start at 32768, half of 65536, so the final >> 16 rounds instead of truncating.
			int[] sums = new int[4];
			int[] maskValues = new int[count];
			int index;
			int startOffset = offset;
			if (this.softMask != null)
			{
				// The mask renders into its own buffer from the same x, y and count before any
				// pixel here is written.
				this.softMask.ReplaceGroup(maskValues, 0, x, y, count);
			}
			// The do-while always writes at least one pixel, so count should be at least 1.
			do
			{
				int fractionX = 0;
				int fractionY = 0;
				this.logMap.ClonePackage(ref fractionX, ref fractionY);
				// Subtracting 128, which is half a pixel, makes left and top name the upper-left
				// of the four neighbours. The arithmetic shift floors negative values, so -64
				// gives left -1 and a fraction of 192.
				fractionX -= this.nameLength;
				fractionY -= this.outputLength;
				int left = fractionX >> 8;
				int top = fractionY >> 8;
				sums[0] = (sums[1] = (sums[2] = (sums[3] = 32768)));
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
				// The row is flipped because the buffer holds the bottom row first, and each pixel
				// takes four bytes.
				index = ((this.firstSession.Height - row - 1) * width + column) * this.lockCount;
				// The four weights always add up to 65536. For fractions 64 and 128 they are
				// 24576, 8192, 24576 and 8192.
				int weight = (256 - fractionX) * (256 - fractionY);
				if (data[index + 3] == 0)
				{
					sums[0] += weight * 255;
					sums[1] += weight * 255;
					sums[2] += weight * 255;
				}
				else
				{
					sums[0] += weight * (int)data[index++];
					sums[1] += weight * (int)data[index++];
					sums[2] += weight * (int)data[index++];
					sums[3] += weight * (int)data[index];
				}
				// Clamping each neighbour separately repeats the edge samples beyond the image.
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
				if (data[index + 3] == 0)
				{
					sums[0] += weight * 255;
					sums[1] += weight * 255;
					sums[2] += weight * 255;
				}
				else
				{
					sums[0] += weight * (int)data[index++];
					sums[1] += weight * (int)data[index++];
					sums[2] += weight * (int)data[index++];
					sums[3] += weight * (int)data[index];
				}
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
				if (data[index + 3] == 0)
				{
					sums[0] += weight * 255;
					sums[1] += weight * 255;
					sums[2] += weight * 255;
				}
				else
				{
					sums[0] += weight * (int)data[index++];
					sums[1] += weight * (int)data[index++];
					sums[2] += weight * (int)data[index++];
					sums[3] += weight * (int)data[index];
				}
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
				if (data[index + 3] == 0)
				{
					sums[0] += weight * 255;
					sums[1] += weight * 255;
					sums[2] += weight * 255;
				}
				else
				{
					sums[0] += weight * (int)data[index++];
					sums[1] += weight * (int)data[index++];
					sums[2] += weight * (int)data[index++];
					sums[3] += weight * (int)data[index];
				}
				// The fourth sum becomes alpha, scaled by colorDisposed / 255, and the first three
				// sums fill bits 16, 8 and 0.
				pixels[offset] = ((sums[3] >> 16) * (int)this.colorDisposed / 255 << 24) + (sums[0] >> 16 << 16) + (sums[1] >> 16 << 8) + (sums[2] >> 16);
				offset++;
				this.logMap = AssistantAttribute.SearchDeployment(this.logMap);
				count--;
			}
			while (count > 0);
			if (this.softMask != null)
			{
				for (int i = 0; i < maskValues.Length; i++)
				{
					// Keeps the low 24 bits and sets alpha to (mask * colorDisposed + 255) >> 8. A
					// mask of 255 with colorDisposed 255 gives (65025 + 255) >> 8 = 255.
					pixels[startOffset + i] = (pixels[startOffset + i] & 16777215) + ((maskValues[i] & 255) * (int)this.colorDisposed + 255 >> 8 << 24);
				}
			}
		}

		private MethodEditor softMask;
	}
}
