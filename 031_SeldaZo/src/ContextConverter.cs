/*
 * Fills a run of 32-bit pixels by bilinear sampling of a source image stored as four bytes per
 * pixel. The interpolator is started at the span's first pixel plus queryInitialized and
 * dataHandle. It then yields source positions in 1/256-pixel units, one per output pixel, and
 * DeployCommand replaces it after each pixel. If an alpha source is given, it fills its own run
 * first, and the low byte of each value it writes then overrides the alpha of the matching output
 * pixel.
 */
using System.Windows;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class ContextConverter : MemoryCollection
	{
		private MemoryCollection alphaSource;

		/// <summary>
		/// optionsCount 4 is the byte stride per texel that every index computation below
		/// multiplies by.
		/// </summary>
		internal ContextConverter(PdfVisualImage image, ReferenceCollection interpolator, byte alpha, MemoryCollection alphaSource) : base(image, interpolator, alpha)
		{
			optionsCount = 4;
			this.alphaSource = alphaSource;
		}

		internal override void HideReference(int[] span, int offset, int x, int y, int length)
		{
			managerDisposed.ListVector(((double)x + queryInitialized), ((double)y + dataHandle), length);
			byte[] pixels = (lastNode.ImageStream as PdfImageStream).Strips[0];
			int width = lastNode.Width;
			int height = lastNode.Height;
			int[] accumulator = new int[4];
			// alphaValues holds one value per output pixel; the alpha source fills it before the
			// main loop and it is read after the loop.
			int[] alphaValues = new int[length];
			int start = offset;
			if (this.alphaSource != null)
			{
				this.alphaSource.HideReference(alphaValues, 0, x, y, length);
			}
			// The loop is a do-while, so one pixel is written even when length is zero or less.
			do
			{
				int sourceX = 0;
				int sourceY = 0;
				managerDisposed.InsertAction(ref sourceX, ref sourceY);
				// This subtracts half a texel (128 of 256), so the integer part names the
				// upper-left of the four neighbours and the low byte is the blend fraction. For
				// example, 0x1A0 minus 0x80 gives 0x120, which is column 1 with fraction 0x20.
				sourceX = sourceX - nextHandler;
				sourceY = sourceY - dataCollection;
				int lowX = sourceX >> 8;
				int lowY = sourceY >> 8;
				// Each channel starts at 32768, half of 65536, so the final shift right by 16
				// rounds the value instead of truncating it.
				accumulator[0] = accumulator[1] = accumulator[2] = accumulator[3] = 32768;
				sourceX = sourceX & 255;
				sourceY = sourceY & 255;
				// Neighbours outside the image are clamped to the nearest edge texel, which
				// repeats the border.
				int leftColumn = lowX;
				if (leftColumn < 0)
				{
					leftColumn = 0;
				}
				if (leftColumn >= width)
				{
					leftColumn = width - 1;
				}
				int row = lowY;
				if (row < 0)
				{
					row = 0;
				}
				if (row >= height)
				{
					row = height - 1;
				}
				// Rows are read flipped vertically: row 0 maps to the last stored row of the
				// strip.
				var index = ((lastNode.Height - row - 1) * width + leftColumn) * optionsCount;
				// Each weight is (256 - f) or f on each axis, and the four weights always sum to
				// 65536. With fx = 64 and fy = 0, the left texel gets 49152 and the right one
				// 16384.
				int weight00 = (256 - sourceX) * (256 - sourceY);
				// A texel whose fourth byte is 0 adds white (255) to the three colour channels and
				// nothing to alpha.
				if (pixels[index + 3] != 0)
				{
					accumulator[0] = accumulator[0] + weight00 * pixels[index++];
					accumulator[1] = accumulator[1] + weight00 * pixels[index++];
					accumulator[2] = accumulator[2] + weight00 * pixels[index++];
					accumulator[3] = accumulator[3] + weight00 * pixels[index];
				}
				else
				{
					accumulator[0] = accumulator[0] + weight00 * 255;
					accumulator[1] = accumulator[1] + weight00 * 255;
					accumulator[2] = accumulator[2] + weight00 * 255;
				}
				int rightColumn = lowX + 1;
				if (rightColumn < 0)
				{
					rightColumn = 0;
				}
				if (rightColumn >= width)
				{
					rightColumn = width - 1;
				}
				index = ((lastNode.Height - row - 1) * width + rightColumn) * optionsCount;
				int weight10 = sourceX * (256 - sourceY);
				if (pixels[index + 3] != 0)
				{
					accumulator[0] = accumulator[0] + weight10 * pixels[index++];
					accumulator[1] = accumulator[1] + weight10 * pixels[index++];
					accumulator[2] = accumulator[2] + weight10 * pixels[index++];
					accumulator[3] = accumulator[3] + weight10 * pixels[index];
				}
				else
				{
					accumulator[0] = accumulator[0] + weight10 * 255;
					accumulator[1] = accumulator[1] + weight10 * 255;
					accumulator[2] = accumulator[2] + weight10 * 255;
				}
				int leftColumn2 = leftColumn;
				if (leftColumn2 < 0)
				{
					leftColumn2 = 0;
				}
				if (leftColumn2 >= width)
				{
					leftColumn2 = width - 1;
				}
				row = lowY + 1;
				if (row < 0)
				{
					row = 0;
				}
				if (row >= height)
				{
					row = height - 1;
				}
				index = ((lastNode.Height - row - 1) * width + leftColumn2) * optionsCount;
				int weight01 = (256 - sourceX) * sourceY;
				if (pixels[index + 3] != 0)
				{
					accumulator[0] = accumulator[0] + weight01 * pixels[index++];
					accumulator[1] = accumulator[1] + weight01 * pixels[index++];
					accumulator[2] = accumulator[2] + weight01 * pixels[index++];
					accumulator[3] = accumulator[3] + weight01 * pixels[index];
				}
				else
				{
					accumulator[0] = accumulator[0] + weight01 * 255;
					accumulator[1] = accumulator[1] + weight01 * 255;
					accumulator[2] = accumulator[2] + weight01 * 255;
				}
				int rightColumn2 = lowX + 1;
				if (rightColumn2 < 0)
				{
					rightColumn2 = 0;
				}
				if (rightColumn2 >= width)
				{
					rightColumn2 = width - 1;
				}
				index = ((lastNode.Height - row - 1) * width + rightColumn2) * optionsCount;
				int weight11 = sourceX * sourceY;
				if (pixels[index + 3] != 0)
				{
					accumulator[0] = accumulator[0] + weight11 * pixels[index++];
					accumulator[1] = accumulator[1] + weight11 * pixels[index++];
					accumulator[2] = accumulator[2] + weight11 * pixels[index++];
					accumulator[3] = accumulator[3] + weight11 * pixels[index];
				}
				else
				{
					accumulator[0] = accumulator[0] + weight11 * 255;
					accumulator[1] = accumulator[1] + weight11 * 255;
					accumulator[2] = accumulator[2] + weight11 * 255;
				}
				// Packs the sums back into 0..255: the fourth byte scaled by parentHandler/255
				// goes into bits 24-31, and the first, second and third bytes go into bits 16-23,
				// 8-15 and 0-7.
				span[offset] = ((accumulator[3] >> 16) * parentHandler / 255 << 24) + (accumulator[0] >> 16 << 16) + (accumulator[1] >> 16 << 8) + (accumulator[2] >> 16);
				offset++;
				managerDisposed = ReferenceCollection.DeployCommand(managerDisposed);
				length--;
			}
			while (length > 0);
			if (this.alphaSource != null)
			{
				for (int i = 0; i < alphaValues.Length; i++)
				{
					// Keeps the low 24 colour bits and sets alpha to (v * parentHandler + 255) >>
					// 8, a fast approximate divide by 256. For example, v = 255 with parentHandler
					// 255 gives 65280 >> 8 = 255.
					span[start + i] = (span[start + i] & 16777215) + (((alphaValues[i] & 255) * parentHandler + 255) >> 8 << 24);
				}
			}
		}
	}
}
