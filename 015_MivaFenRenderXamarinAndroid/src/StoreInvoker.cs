/*
 * Unpacks an index of 1, 2, 4 or 8 bits per pixel from the first strip of the image for a given
 * column and row, overriding CloseAddin of NodeTable.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
	class StoreInvoker : NodeTable
	{
		private int bitMask, pixelsPerByte, bytesPerRow;
		private int bitsPerComponent;

		internal StoreInvoker(PdfVisualImage image, ReferenceQueue transform, byte[] mask, byte alpha)
			: base(image, transform, mask, alpha)
		{
			this.pathPosition = 1;

			this.bitsPerComponent = image.BitsPerComponent;
			this.pixelsPerByte = 8 / this.bitsPerComponent;
			// Rows are padded to whole bytes; width 5 at 1 bit gives (5+7)>>3 = 1 byte per row.
			switch (this.bitsPerComponent)
			{
				case 1:
					this.bitMask = 1;
					this.bytesPerRow = (image.Width + 7) >> 3;
					break;
				case 2:
					this.bitMask = 3;
					this.bytesPerRow = (image.Width + 3) >> 2;
					break;
				case 4:
					this.bitMask = 15;
					this.bytesPerRow = (image.Width + 1) >> 1;
					break;
				// For 8 bits each pixel takes one whole byte.
				default:
					this.bitMask = 255;
					this.bytesPerRow = image.Width;
					break;
			}
		}

		internal override int CloseAddin(int xPosIndex, int yPosIndex)
		{
			//getting strip in this way avoids copy operation
			byte[] sourceStrip = ((this.valuesCache.ImageStream) as PdfImageStream).Strips[0];
			int stripIndex = yPosIndex * bytesPerRow + xPosIndex / pixelsPerByte;
			int progressIndex = xPosIndex % pixelsPerByte;
			// The first pixel of a byte sits in its high bits: at 4 bits, column 3 reads byte 1 of
			// the row with shift (2-1-1)*4 = 0.
			int shift = ((pixelsPerByte - 1 - progressIndex) * bitsPerComponent);
			return ((sourceStrip[stripIndex] >> shift) & bitMask);
		}
	}
}
