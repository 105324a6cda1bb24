/*
 * Reads pixel values packed 1, 2, 4 or 8 bits to a byte, most significant bits first, for its
 * ServerProvider base; rows are padded to whole bytes.
 */
using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Xamarin.Android
{
	internal class ServerDesigner : ServerProvider
	{
		private int mask;
		private int pixelsPerByte;
		private int bytesPerRow;
		private int bitsPerComponent;

		internal ServerDesigner(PdfVisualImage image,
		   StoreType interpolator, byte[] palette, byte options)
		   : base(image, interpolator, palette, options) {
			versionSet = 1; bitsPerComponent =
image.BitsPerComponent; this.pixelsPerByte = 8 /
bitsPerComponent; switch (bitsPerComponent) { case
1: this.mask = 1;
// Example: width 10 at 1 bit gives (10 + 7) / 8 = 2 bytes per row.
this.bytesPerRow = (image.Width + 7) / 8;
break; case 2: this.mask = 3;
this.bytesPerRow = (image.Width + 3) / 4;
break; case 4: this.mask = 15;
this.bytesPerRow = (image.Width + 1) / 2;
// In the default case each pixel takes one whole byte, so a row is image.Width bytes.
break; default: this.mask = 255; this.bytesPerRow = image.Width; break; } }

		internal override int CloneOptions(int x, int
y) {
			byte[] data = (pathSet.ImageStream as
PdfImageStream).Strips[0];
			int byteIndex = y * bytesPerRow + x /
this.pixelsPerByte;
			int position = x % this.pixelsPerByte;
			// Example: 2 bits, x 5 gives four pixels per byte, byte x/4 = 1, position 1, shift
			// (4-1-1)*2 = 4, value (byte >> 4) & 3.
			int shift = (this.pixelsPerByte - 1 - position) * bitsPerComponent;
			return data[byteIndex] >> shift & this.mask;
	}
	}
}
