/*
 * Renders a span of a three-byte RGB image by nearest-neighbour sampling, with a constant alpha of
 * syncObjectCount. The integer part of each 1/256 position picks the cell, clamped to the image so
 * the edges repeat.
 */
using System.Windows;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Content;

namespace SeldaZo
{
	internal class XmlFile : NetworkToken
	{
		internal XmlFile(PdfVisualImage image, ActivatorList interpolator, byte alpha) : base(image, interpolator, alpha)
		{
			this.lineSet = 3;
		}

		internal override void DeployTreeNode(int[] pixels, int offset, int x, int y, int length)
		{
			this.windowHeader.TestAssembly(x + nodePosition, y + nodeList, length);

			byte[] source = (this.wrapperLength.ImageStream as PdfImageStream).Strips[0];
			int width = this.wrapperLength.Width;
			int height = this.wrapperLength.Height;
			do
			{
				int index;
				int px = 0;
				int py = 0;
				this.windowHeader.ProcessBuilder(ref px, ref py);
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
				// Sampled row 0 reads the last stored row; each pixel's three consecutive bytes
				// become red, green and blue.
				index = ((((this.wrapperLength.Height - sy) - 1) * width) + sx) * this.lineSet;
				pixels[offset] = (this.syncObjectCount << 24) + (source[index] << 16) + (source[index + 1] << 8) + source[index + 2];
				offset++;
				// Steps to the next pixel's position; the do-while writes at least one pixel.
				this.windowHeader = ActivatorList.RegisterQueue(this.windowHeader);
			} while (--length > 0);
		}
	}
}
