/*
 * Fills a run of 32-bit pixels from a three-byte-per-pixel image by nearest-neighbour lookup,
 * stepping the interpolator once per output pixel.
 */
using System.Windows;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class DomainCollection : MemoryCollection
	{
		internal DomainCollection(PdfVisualImage image, ReferenceCollection interpolator, byte alpha) : base(image, interpolator, alpha)
		{
			optionsCount = 3;
		}

		internal override void HideReference(int[] span, int offset, int x, int y, int length)
		{
			managerDisposed.ListVector(((double)x + queryInitialized), ((double)y + dataHandle), length);
			byte[] pixels = (lastNode.ImageStream as PdfImageStream).Strips[0];
			int width = lastNode.Width;
			int height = lastNode.Height;
			do
			{
				int sourceX = 0;
				int sourceY = 0;
				// No half-texel offset is subtracted here, so shifting right by 8 picks the texel
				// that contains the sample point, and edge positions are clamped.
				managerDisposed.InsertAction(ref sourceX, ref sourceY);
				int pixelX = sourceX >> 8;
				int pixelY = sourceY >> 8;
				int column = pixelX;
				if (column < 0)
				{
					column = 0;
				}
				if (column >= width)
				{
					column = width - 1;
				}
				int row = pixelY;
				if (row < 0)
				{
					row = 0;
				}
				if (row >= height)
				{
					row = height - 1;
				}
				var index = ((lastNode.Height - row - 1) * width + column) * optionsCount;
				// Alpha is the constant parentHandler, and the three source bytes fill bits 16-23,
				// 8-15 and 0-7. At least one pixel is written even when length is zero or less.
				span[offset] = (parentHandler << 24) + (pixels[index] << 16) + (pixels[index + 1] << 8) + pixels[index + 2];
				offset++;
				managerDisposed = ReferenceCollection.DeployCommand(managerDisposed);
				length--;
			}
			while (length > 0);
		}
	}
}
