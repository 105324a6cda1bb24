/*
 * Unpacks 1-, 2- or 4-bit palette indices for SymbolToken's nearest-pixel lookup; the indices are
 * packed most significant first, with each row padded to whole bytes.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using MivaFen.Content;
	using MivaFen.Core;

	internal class RegistrySerializer : SymbolToken
	{
		private int bitMask;
		private int pixelsPerByte;
		private int bytesPerRow;
		private int bitsPerComponent;

		internal RegistrySerializer(PdfVisualImage image, QueueFactory interpolator, byte[] palette, byte opacity) : base(image, interpolator, palette, opacity)
		{
			this.activeTimer = 1;
			bitsPerComponent = image.BitsPerComponent;
			this.pixelsPerByte = 8 / bitsPerComponent;

			switch (bitsPerComponent)
			{
				case 1:
					this.bitMask = 1;
					// For example, a width of 10 at one bit per pixel needs (10+7)/8 = 2 bytes per
					// row.
					this.bytesPerRow = (image.Width + 8 - 1) / 8;
					break;

				case 2:
					this.bitMask = 3;
					this.bytesPerRow = (image.Width + 4 - 1) / 4;
					break;

				case 4:
					this.bitMask = 15;
					this.bytesPerRow = (image.Width + 2 - 1) / 2;
					break;

				default:
					this.bitMask = 0xFF;
					return;
			}
		}

		internal override int ShowServer(int x, int y)
		{
			byte[] data = (this.colorMap.ImageStream as PdfImageStream).Strips[0];
			// With 2 bits per pixel, x = 5 sits in byte 1 at slot 1, so the shift is (4-1-1)*2 = 4
			// and the value is (b>>4)&3.
			int byteIndex = y * bytesPerRow + x / this.pixelsPerByte;
			int pixelIndex = x % this.pixelsPerByte;
			int shift = ((this.pixelsPerByte - 1 - pixelIndex) * bitsPerComponent);
			return (data[byteIndex] >> shift) & this.bitMask;
		}
	}
}
