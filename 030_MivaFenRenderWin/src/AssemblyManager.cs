/*
 * Reads one packed sample of 1, 2, 4 or 8 bits per pixel from the first strip of an image whose
 * rows are padded to whole bytes. The constructor works out the mask, the samples per byte and the
 * row stride once, and RegisterMethod uses them on each lookup.
 */
namespace MivaFen.Render.Win
{
	class AssemblyManager : OutlineList
	{
		int bitMask;
		int pixelsPerByte;
		int bytesPerRow;
		int bitsPerComponent;

		internal AssemblyManager (MivaFen.Content.PdfVisualImage image, PartitionInvoker clipPath, byte[] imageStream, byte imageMask)
			: base(image, clipPath, imageStream, imageMask)
		{
			this.reasonCount = 1;
			bitsPerComponent = image.BitsPerComponent;
			// Must come before the switch. For 8 bits this gives 1, and bytesPerRow is then the
			// image width, set by the default case.
			pixelsPerByte = (8 / bitsPerComponent);
			switch (bitsPerComponent) {
				case 1:
					this.bitMask = 1;
					bytesPerRow = ((image.Width + 7) / 8);
					break;
				case 2:
					this.bitMask = 3;
					bytesPerRow = ((image.Width + 3) / 4);
					break;
				case 4:
					this.bitMask = 15;
					bytesPerRow = ((image.Width + 1) / 2);
					break;
				default:
					this.bitMask = 255;
					bytesPerRow = image.Width;
					break;
			}
		}

		internal override int RegisterMethod (int x, int y)
		{
			byte[] imageStream;
			int mapx;
			int offset;
			int shift;

			imageStream = (this.managerSet.ImageStream as MivaFen.Core.PdfImageStream).Strips[0];
			// With 2 bits, width 10 (3 bytes per row), x 5 and y 1, the byte is 3+1 = 4, the
			// offset is 1 and the shift is (4-1-1)*2 = 4, so the leftmost pixel sits in the high
			// bits.
			mapx = ((y * bytesPerRow) + x / this.pixelsPerByte);
			offset = x % this.pixelsPerByte;
			shift = ((this.pixelsPerByte - 1 - offset) * bitsPerComponent);
			return ((imageStream[mapx] >> shift) & this.bitMask);
		}
	}
}
