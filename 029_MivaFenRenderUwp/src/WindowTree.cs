/*
 * Samples a palette-indexed layer bilinearly and writes packed ARGB pixels. ListConfig hands the
 * start point to the VectorStack and reads each pixel's 8.8 fixed-point source position. It then
 * blends the four nearest pixels using clamped coordinates and advances the stack once per output
 * pixel. Subclasses override AddResource to map a position to a palette index, and appState holds
 * four bytes per index.
 */
using MivaFen.Content;

namespace MivaFen.Render.Uwp
{
	internal class WindowTree : PartitionStream
	{
		private byte[] appState;
		internal WindowTree(PdfVisualImage layer, VectorStack timer, byte[] palette, byte opacity) : base(layer, timer, opacity)
		{
			this.rootTimer = 1;
			this.appState = palette;
		}

		internal virtual int AddResource(int x, int y)
		{
			return 0;
		}

		internal override void ListConfig(int[] dps, int index, int sx, int sy, int count)
		{
			this.systemNames.RegisterStub((double)sx + this.combinedOffset, (double)sy + this.newGroup, count);
			int width = this.objState.Width;
			int height = this.objState.Height;
			int[] array = new int[4];
			do
			{
				int num = 0;
				int num2 = 0;
				this.systemNames.EditFunction(ref num, ref num2);
				// Removing half a pixel puts whole positions at pixel centres. The bits above the
				// low 8 then pick the top-left neighbour, and the low 8 bits give the blend
				// fraction.
				num -= this.textUntrusted;
				num2 -= this.selectBookmark;
				int num3 = num >> 8;
				int num4 = num2 >> 8;
				// The four weights always sum to 65536, so starting each channel at 32768 rounds
				// the later >> 16.
				array[0] = (array[1] = (array[2] = (array[3] = 32768)));
				num &= 255;
				num2 &= 255;
				int x = num3;
				if (x < 0)
				{
					x = 0;
				}
				if (x >= width)
				{
					x = width - 1;
				}
				int num5 = num4;
				if (num5 < 0)
				{
					num5 = 0;
				}
				if (num5 >= height)
				{
					num5 = height - 1;
				}
				// The row index is flipped, so row r reads height - r - 1.
				int num6 = this.AddResource(x, this.objState.Height - num5 - 1);
				int num7 = 256 - num;
				int num8 = 256 - num2;
				// For a fraction of 64 across and 0 down, the left weight is 192*256 = 49152, the
				// right is 64*256 = 16384, and the lower pair is zero.
				int num9 = num7 * num8;
				array[0] += (int)((uint)this.appState[4 * num6] * num9);
				array[1] += (int)((uint)this.appState[4 * num6 + 1] * num9);
				array[2] += (int)((uint)this.appState[4 * num6 + 2] * num9);
				array[3] += (int)((uint)this.appState[4 * num6 + 3] * num9);
				x = num3 + 1;
				if (x < 0)
				{
					x = 0;
				}
				if (x >= width)
				{
					x = width - 1;
				}
				num6 = this.AddResource(x, this.objState.Height - num5 - 1);
				num9 = num * num8;
				array[0] += (int)((uint)this.appState[4 * num6] * num9);
				array[1] += (int)((uint)this.appState[4 * num6 + 1] * num9);
				array[2] += (int)((uint)this.appState[4 * num6 + 2] * num9);
				array[3] += (int)((uint)this.appState[4 * num6 + 3] * num9);
				x = num3;
				if (x < 0)
				{
					x = 0;
				}
				if (x >= width)
				{
					x = width - 1;
				}
				num5 = num4 + 1;
				if (num5 < 0)
				{
					num5 = 0;
				}
				if (num5 >= height)
				{
					num5 = height - 1;
				}
				if (num5 >= height)
				{
					num5 = height - 1;
				}
				num6 = this.AddResource(x, this.objState.Height - num5 - 1);
				num9 = num7 * num2;
				array[0] += (int)((uint)this.appState[4 * num6] * num9);
				array[1] += (int)((uint)this.appState[4 * num6 + 1] * num9);
				array[2] += (int)((uint)this.appState[4 * num6 + 2] * num9);
				array[3] += (int)((uint)this.appState[4 * num6 + 3] * num9);
				x = num3 + 1;
				if (x < 0)
				{
					x = 0;
				}
				if (x >= width)
				{
					x = width - 1;
				}
				num6 = this.AddResource(x, this.objState.Height - num5 - 1);
				num9 = num * num2;
				array[0] += (int)((uint)this.appState[4 * num6] * num9);
				array[1] += (int)((uint)this.appState[4 * num6 + 1] * num9);
				array[2] += (int)((uint)this.appState[4 * num6 + 2] * num9);
				array[3] += (int)((uint)this.appState[4 * num6 + 3] * num9);
				// Palette bytes 0, 1 and 2 land in bits 16, 8 and 0. Byte 3 is alpha, which is
				// scaled by opacity as (255 + a*opacity) >> 8 before it goes into bits 24.
				dps[index] = (255 + (array[3] >> 16) * this.viewports >> 8 << 24) + (array[0] >> 16 << 16) + (array[1] >> 16 << 8) + (array[2] >> 16);
				index++;
				// The stack returned by BatchBuildEmulator replaces systemNames before the next
				// pixel is read.
				this.systemNames = VectorStack.BatchBuildEmulator(this.systemNames);
				count--;
			}
			while (count > 0);
		}
	}
}
