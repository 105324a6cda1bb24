/*
 * The factory uses this provider for DeviceCmyk images. It reads samples packed at 1, 2, 4 or 8
 * bits from the first strip. Each row starts on a whole byte, and samples are read from the high
 * bits of each byte first.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.PixelProviders;


namespace MivaFen.Render.Xamarin.Android
{
	internal class ProcessAttribute : PixelProvider
	{
		private int pixelPadding;
		private int pixelMask;
		private int bytesPerRow;
		private int bitsPerPixel;
		private int bitsPerComponent;

		internal ProcessAttribute(PdfVisualImage image):
			base(image)
		{
			propStoreHandle = 1;
			this.bitsPerComponent = image.BitsPerComponent;
			// bitsPerPixel holds how many samples fit in one byte, for example 4 for 2-bit
			// samples.
			this.bitsPerPixel = 8 / this.bitsPerComponent;
			switch(this.bitsPerComponent)
			{

				case 1:
					this.pixelMask = 0x1;
					this.bytesPerRow = (image.Width + 7) / 8;
					break;
				case 2:
					this.pixelMask = 0x3;
					this.bytesPerRow = (image.Width + 3) / 4;
					break;
				case 4:
					this.pixelMask = 0xf;
					this.bytesPerRow = (image.Width + 1) / 2;
					break;
				default:
					// For 8 bits, each pixel takes a whole byte, so a row is as many bytes as the
					// image is wide.
					this.pixelMask = 0xff;
					this.bytesPerRow = image.Width;
					break;
			}
		}

		/// <summary>
		/// With 2-bit samples and width 10 a row has 3 bytes. For x 5 and y 0 the code reads byte
		/// 1, takes sample 1 in it, shifts right by (4 - 1 - 1) × 2 = 4 and masks with 0x3.
		/// </summary>
		internal override int UnregisterPane(int x, int y)
		{
			byte[] data = ((PdfImageStream)this.propStorePosition.ImageStream).Strips[0];

			int pixelStartIndex = (y * this.bytesPerRow) + (x / this.bitsPerPixel);
			int pixelStartBitOffset = (x % this.bitsPerPixel);
			int srcBitOffset = (this.bitsPerPixel - 1 - pixelStartBitOffset) * this.bitsPerComponent;
			return (data[pixelStartIndex] >> srcBitOffset) & this.pixelMask;
		}
	}
}
