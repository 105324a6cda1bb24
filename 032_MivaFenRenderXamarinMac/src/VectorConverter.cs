/*
 * Performs bilinear interpolation over a palette image. For each output pixel it finds the four
 * source pixels around the current position and turns each into a palette index through
 * OpenOutline and LimitIndex. It then blends the four palette entries with weights that add up to
 * 65536. Subclasses supply OpenOutline to unpack indices, while the base version returns 0. The
 * blended fourth palette byte, scaled by the constant alpha, becomes the top byte.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class VectorConverter : MethodEditor
	{
		internal VectorConverter(PdfVisualImage image, AssistantAttribute transformation, byte[] indexData, byte background) : base(image, transformation, background)
		{
			this.lockCount = 1;
			this.palette = indexData;
		}

		internal virtual int OpenOutline(int x, int y)
		{
			return 0;
		}

		internal override void ReplaceGroup(int[] pixels, int offset, int x, int y, int count)
		{
			this.logMap.ToggleBuilder((double)x + this.variablePosition, (double)y + this.nodeDisposed, count);
			int width = this.firstSession.Width;
			int height = this.firstSession.Height;
			int[] sums = new int[4];
			do
			{
				int fractionX = 0;
				int fractionY = 0;
				this.logMap.ClonePackage(ref fractionX, ref fractionY);
				// Half a pixel (128) is removed so the fractions weight the neighbours. A position
				// of 704 gives left 2 and a fraction of 64, which splits the weight 192 to 64
				// between the two columns.
				fractionX -= this.nameLength;
				fractionY -= this.outputLength;
				int left = fractionX >> 8;
				int top = fractionY >> 8;
				// The bias of 32768 makes the final >> 16 round to the nearest value.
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
				// The row is flipped because rows are stored bottom first, and clamping before the
				// call keeps OpenOutline inside the image.
				int index = this.LimitIndex(this.OpenOutline(column, this.firstSession.Height - row - 1));
				int weight = (256 - fractionX) * (256 - fractionY);
				// Palette entries are 4 bytes each, and all four channels blend with the same
				// weight.
				sums[0] += weight * (int)this.palette[index * 4];
				sums[1] += weight * (int)this.palette[index * 4 + 1];
				sums[2] += weight * (int)this.palette[index * 4 + 2];
				sums[3] += weight * (int)this.palette[index * 4 + 3];
				column = left + 1;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				index = this.LimitIndex(this.OpenOutline(column, height - row - 1));
				weight = fractionX * (256 - fractionY);
				sums[0] += weight * (int)this.palette[index * 4];
				sums[1] += weight * (int)this.palette[index * 4 + 1];
				sums[2] += weight * (int)this.palette[index * 4 + 2];
				sums[3] += weight * (int)this.palette[index * 4 + 3];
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
				index = this.LimitIndex(this.OpenOutline(column, height - row - 1));
				weight = (256 - fractionX) * fractionY;
				sums[0] += weight * (int)this.palette[index * 4];
				sums[1] += weight * (int)this.palette[index * 4 + 1];
				sums[2] += weight * (int)this.palette[index * 4 + 2];
				sums[3] += weight * (int)this.palette[index * 4 + 3];
				column = left + 1;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				index = this.LimitIndex(this.OpenOutline(column, height - row - 1));
				weight = fractionX * fractionY;
				sums[0] += weight * (int)this.palette[index * 4];
				sums[1] += weight * (int)this.palette[index * 4 + 1];
				sums[2] += weight * (int)this.palette[index * 4 + 2];
				sums[3] += weight * (int)this.palette[index * 4 + 3];
				// Alpha is (255 + blended * colorDisposed) >> 8, so a blended 255 with
				// colorDisposed 255 gives 65280 >> 8 = 255.
				pixels[offset] = (255 + (sums[3] >> 16) * (int)this.colorDisposed >> 8 << 24) + (sums[0] >> 16 << 16) + (sums[1] >> 16 << 8) + (sums[2] >> 16);
				offset++;
				// Steps the transformation on to the next output pixel.
				this.logMap = AssistantAttribute.SearchDeployment(this.logMap);
				count--;
			}
			while (count > 0);
		}

		/// <summary>
		/// Clamps the index to 0..entries-1. A 12-byte palette holds 3 entries, so 5 becomes 2 and
		/// -1 becomes 0.
		/// </summary>
		private int LimitIndex(int index)
		{
			int last = this.palette.Length / 4 - 1;
			if (index > last)
			{
				index = last;
			}
			return index < 0 ? 0 : index;
		}

		private byte[] palette;
	}
}
