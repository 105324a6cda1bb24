/*
 * Renders palette-indexed images by nearest-neighbour sampling; subclasses decode each index
 * through RebuildPartition.
 */
using System.Windows;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Content;

namespace SeldaZo
{
	internal class ToolboxLayout : NetworkToken
	{
		/// <summary>
		/// Each entry is four bytes: bytes 0, 1 and 2 go to the red, green and blue positions and
		/// byte 3 to alpha.
		/// </summary>
		private byte[] palette;
		internal ToolboxLayout(PdfVisualImage image, ActivatorList interpolator, byte[] palette, byte alpha) : base(image, interpolator, alpha)
		{
			this.lineSet = 1;
			this.palette = palette;
		}

		internal virtual int RebuildPartition(int x, int y)
		{
			return 0;
		}

		internal override void DeployTreeNode(int[] pixels, int offset, int x, int y, int length)
		{
			this.windowHeader.TestAssembly(x + nodePosition, y + nodeList, length);

			int width = this.wrapperLength.Width;
			int height = this.wrapperLength.Height;
			do
			{
				int index;
				int px = 0;
				int py = 0;
				this.windowHeader.ProcessBuilder(ref px, ref py);
				// Dropping the 8 fraction bits picks the cell the position falls in, and the clamp
				// makes edge cells repeat.
				int sx = px >> 8;
				int sy = py >> 8;
				if (sx < 0)
					sx = 0;
				if (sx >= width)
					sx = width - 1;
				if (sy < 0)
					sy = 0;
				if (sy >= height)
					sy = height - 1;
				// The row is flipped before the lookup, so sampled row 0 reads the last stored
				// row. Palette alpha is used as stored, with no syncObjectCount scaling.
				index = this.RebuildPartition(sx, this.wrapperLength.Height - sy - 1);
				pixels[offset] = (this.palette[(4 * index) + 3] << 24) + (this.palette[4 * index] << 16) + (this.palette[(4 * index) + 1] << 8) + this.palette[(4 * index) + 2];
				offset++;
				this.windowHeader = ActivatorList.RegisterQueue(this.windowHeader);
			} while (--length > 0);
		}
	}
}
