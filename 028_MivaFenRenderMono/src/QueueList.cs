/*
 * Supplies palette indexes packed at 1, 2, 4 or 8 bits per pixel to the bilinear palette resampler
 * by unpacking them from the first strip of the image stream.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	internal class QueueList : ContextContext
	{
		private int bitMask;
		private int pixelsPerByte;
		private int bytesPerRow;
		private int bitsPerComponent;

		internal QueueList(PdfVisualImage image, MenuTree mapper, byte[] palette, byte opacity)
			: base(image, mapper, palette, opacity)
		{
			this.sessionMap = 1;

			this.bitsPerComponent = image.BitsPerComponent;
			this.pixelsPerByte = 8 / this.bitsPerComponent;

			switch (this.bitsPerComponent)
			{
				case 1:
					this.bitMask = 0x1;
					// Rows are padded to whole bytes: a 10-pixel row at 1 bit takes (10 + 7) / 8 =
					// 2 bytes.
					this.bytesPerRow = (image.Width + 7) / 8;
					break;
				case 2:
					this.bitMask = 0x3;
					this.bytesPerRow = (image.Width + 3) / 4;
					break;
				case 4:
					this.bitMask = 0xf;
					this.bytesPerRow = (image.Width + 1) / 2;
					break;
				default:
					// At 8 bits each index takes one whole byte.
					this.bitMask = 0xff;
					this.bytesPerRow = image.Width;
					break;
			}
		}

		internal override int ResolveAspect(int x, int y)
		{
			byte[] imgData = (this.nextGenerator.ImageStream as PdfImageStream).Strips[0];
			
			// Image is row-wise: first line first...
			int byteIndex = y * (this.bytesPerRow) + x / this.pixelsPerByte;
			int pixelInByte = x % this.pixelsPerByte;
			// The leftmost pixel sits in the high bits. At 2 bits, x = 5 gives byte 1 of the row
			// and a shift of (4 - 1 - 1) * 2 = 4.
			int shift = (this.pixelsPerByte - 1 - pixelInByte) * this.bitsPerComponent;
			int index = ((int)imgData[byteIndex] >> shift) & this.bitMask;
			return index;
		}
	}
}
