/*
 * Decodes palette indices packed at 1, 2, 4 or 8 bits per pixel for the bilinear palette sampler.
 * The constructor derives the mask, the pixels per byte and the row stride from the image's bit
 * depth. RegisterToolbar then picks the byte and the shift for a given column and row.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.iOS
{
	class QueueResolver : IconEventArgs
	{
		int bitMask;
		int pixelsPerByte;
		int bytesPerRow;
		int bitsPerComponent;

		internal QueueResolver (PdfVisualImage previousMessage, ActivatorInfo firstColor, byte[] generatorList, byte queryInstance)
			: base (previousMessage, firstColor, generatorList, queryInstance)
		{
			this.uriHeader = 1;
			this.bitsPerComponent = previousMessage.BitsPerComponent;
			this.pixelsPerByte = 8 / this.bitsPerComponent;
			switch (this.bitsPerComponent) {
			case 1:
				this.bitMask = 1;
				// Rows round up to whole bytes; a width of 10 at one bit needs (10 + 7) / 8 = 2
				// bytes.
				this.bytesPerRow = (previousMessage.Width + 7) / 8;
				return;

			case 2:
				this.bitMask = 3;
				this.bytesPerRow = (previousMessage.Width + 3) / 4;
				return;

			case 4:
				this.bitMask = 15;
				this.bytesPerRow = (previousMessage.Width + 1) / 2;
				return;

			// With 8 bits, each pixel fills one whole byte.
			default:
				this.bitMask = 255;
				this.bytesPerRow = previousMessage.Width;
				return;
			}
		}

		internal override int RegisterToolbar (int previousMessage, int firstColor)
		{
			byte[] data = (nameToken.ImageStream as PdfImageStream).Strips [0];
			int offset = firstColor * bytesPerRow + (previousMessage / this.pixelsPerByte);
			int position = previousMessage % this.pixelsPerByte;
			// The first pixel of a byte sits in its most significant bits; at 2 bits, column 5 is
			// position 1 of byte 1, with shift (4 - 1 - 1) * 2 = 4.
			int shift = (this.pixelsPerByte - 1 - position) * bitsPerComponent;
			int value = (data [offset] >> shift) & this.bitMask;
			return value;
		}
	}
}
