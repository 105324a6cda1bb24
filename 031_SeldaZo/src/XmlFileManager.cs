/*
 * Unpacks 1, 2, 4 or 8-bit palette indices for ToolboxLayout's nearest-neighbour rendering.
 */
using System.Windows;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Content;

namespace SeldaZo
{
	internal class XmlFileManager : ToolboxLayout
	{
		private int mask;
		private int pixelsPerByte;
		private int bytesPerRow;
		private int bitsPerComponent;

		internal XmlFileManager(PdfVisualImage image, ActivatorList interpolator, byte[] palette, byte alpha) : base(image, interpolator, palette, alpha)
		{
			this.lineSet = 1;
			bitsPerComponent = image.BitsPerComponent;
			pixelsPerByte = 8 / this.bitsPerComponent;

			// The row stride rounds up to whole bytes: width 9 at 4 bits gives (9 + 1) / 2 = 5
			// bytes. Other depths are read as one byte per pixel.
			switch (bitsPerComponent)
			{
				case 1:
					mask = 1;
					bytesPerRow = (image.Width + 7) / 8;
					return;
				case 2:
					mask = 3;
					bytesPerRow = (image.Width + 3) / 4;
					return;
				case 4:
					mask = 15;
					bytesPerRow = (image.Width + 1) / 2;
					return;
				default:
					mask = 255;
					bytesPerRow = image.Width;
					return;
			}
		}

		internal override int RebuildPartition(int x, int y)
		{
			byte[] source = (this.wrapperLength.ImageStream as PdfImageStream).Strips[0];
			// Pixels fill each byte from the high bits down. At 1 bit, x 10 reads byte 1 of the
			// row, shifted right by 8 - 1 - 2 = 5 and masked with 1.
			int index = (y * bytesPerRow) + (x / pixelsPerByte);
			int bitIndex = x % pixelsPerByte;
			int shift = (pixelsPerByte - 1 - bitIndex) * this.bitsPerComponent;
			return (source[index] >> shift) & this.mask;
		}
	}
}
