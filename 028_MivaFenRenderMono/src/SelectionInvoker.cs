/*
 * Packed-index source for the palette kernel resampler. It unpacks 1-, 2-, 4- or 8-bit palette
 * indexes and clamps requested coordinates to the image, which the base loop depends on because
 * that loop walks past the edges unclamped. CloseDockingPane copies a rectangle of indexes into a
 * byte buffer with the same clamping.
 */
using MivaFen.Content;

namespace MivaFen.Render.Mono
{
	internal class SelectionInvoker : ContextManager
	{
		private int bitMask;
		private int pixelsPerByte;
		private int bytesPerRow;
		private int bitsPerComponent;

		internal SelectionInvoker(PdfVisualImage image, MenuTree mapper, SelectionType filter, byte[] palette, byte opacity)
			: base(image, mapper, filter, palette, opacity)
		{
			this.sessionMap = 1;
			this.bitsPerComponent = image.BitsPerComponent;
			this.pixelsPerByte = 8 / this.bitsPerComponent;

			switch (this.bitsPerComponent)
			{
				case 1:
					this.bitMask = 0x1;
					// Rows are padded to whole bytes: width 10 at 1 bit takes 2 bytes.
					this.bytesPerRow = (this.childWrapper + 7) / 8;
					break;
				case 2:
					this.bitMask = 0x3;
					this.bytesPerRow = (this.childWrapper + 3) / 4;
					break;
				case 4:
					this.bitMask = 0xf;
					this.bytesPerRow = (this.childWrapper + 1) / 2;
					break;
				default:
					// At 8 bits each byte holds one index, so a row takes width bytes.
					this.bitMask = 0xff;
					this.bytesPerRow = this.childWrapper;
					break;
			}
		}

		internal override int ResolveAspect(int x, int y)
		{
			// Out-of-range coordinates are pulled to the nearest edge pixel, so kernel taps past
			// the border repeat it.
			if (x < 0)
				x = 0;

			if (x >= this.childWrapper)
				x = this.childWrapper - 1;

			if (y < 0)
				y = 0;

			if (y >= this.urlInstance)
				y = this.urlInstance - 1;
			
			// Image is row-wise: first line first...
			int byteIndex = y * (this.bytesPerRow) + x / this.pixelsPerByte;
			int pixelInByte = x % this.pixelsPerByte;
			// High bits come first. At 4 bits, x = 3 lands in byte 1 with shift (2 - 1 - 1) * 4 =
			// 0, which is the low nibble.
			int shift = (this.pixelsPerByte - 1 - pixelInByte) * this.bitsPerComponent;
			int index = ((int)this.variableCollection[byteIndex] >> shift) & this.bitMask;
			return index;
		}

		internal override void CloseDockingPane(int x, int y, int width, int height, byte[] buffer)
		{
			int column, row;
			for (int i = 0; i < height; ++i)
			{
				row = y + i;
				if (row < 0)
					row = 0;

				if (row >= this.urlInstance)
					row = this.urlInstance - 1;

				for (int j = 0; j < width; ++j)
				{
					column = x + j;
					if (column < 0)
						column = 0;

					if (column >= this.childWrapper)
						column = this.childWrapper - 1;

					// Image is row-wise: first line first...
					int byteIndex = row * (this.bytesPerRow) + column / this.pixelsPerByte;
					int pixelInByte = column % this.pixelsPerByte;
					int shift = (this.pixelsPerByte - 1 - pixelInByte) * this.bitsPerComponent;
					// buffer is filled row by row with width entries per row, so it must hold
					// width * height bytes. Rows are read as given, without the flip applied in
					// resampling.
					buffer[i * width + j] = (byte)(((int)this.variableCollection[byteIndex] >> shift) & this.bitMask);
				}
			}
		}
	}
}
