/*
 * Performs a nearest-neighbour palette lookup. For each output pixel it takes the current source
 * position and clamps it to the image. It then gets the palette index from OpenOutline, which
 * subclasses override, limits that index to the palette and packs the four palette bytes into one
 * int.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class ProcessQueue : MethodEditor
	{
		internal ProcessQueue(PdfVisualImage image, AssistantAttribute transformation, byte[] indexData, byte background) : base(image, transformation, background)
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
			do
			{
				int sourceX = 0;
				int sourceY = 0;
				this.logMap.ClonePackage(ref sourceX, ref sourceY);
				// Dropping the 8 fraction bits after the half-pixel offset selects the source
				// pixel that contains the sample point.
				int column = sourceX >> 8;
				int row = sourceY >> 8;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				if (row < 0)
				{
					row = 0;
				}
				if (row >= height)
				{
					row = height - 1;
				}
				// The row is flipped because source rows are stored bottom first.
				int index = this.LimitIndex(this.OpenOutline(column, this.firstSession.Height - row - 1));
				// Palette entries are 4 bytes each: bytes 0, 1 and 2 go to bits 16, 8 and 0, and
				// byte 3 goes to the top byte.
				pixels[offset] = ((int)this.palette[index * 4 + 3] << 24) + ((int)this.palette[index * 4] << 16) + ((int)this.palette[index * 4 + 1] << 8) + (int)this.palette[index * 4 + 2];
				offset++;
				this.logMap = AssistantAttribute.SearchDeployment(this.logMap);
				count--;
			}
			while (count > 0);
		}

		/// <summary>
		/// Clamps the index to the entry range. A 16-byte palette has 4 entries, so 7 becomes 3 and
		/// -2 becomes 0.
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
