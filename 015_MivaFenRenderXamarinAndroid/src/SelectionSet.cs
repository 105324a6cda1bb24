/*
 * Reads samples packed at 1, 2, 4 or 8 bits from the first strip of an image whose EmulatorFactory
 * base also receives a color space, palette and component count. Each row starts on a whole byte,
 * and samples come from the high bits first.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.PixelProviders;


namespace MivaFen.Render.Xamarin.Android
{
	internal class SelectionSet : EmulatorFactory
	{
		int bitReadMask;
		int pixelsPerByte;
		int dataBitsPerPixel;
		int bytesPerRow;

		internal SelectionSet(PdfVisualImage image, MenuAttribute colorSpace, byte[] palette, byte nComps):
			base(image,colorSpace,palette,nComps)
		{
			propStoreHandle = 1;
			this.dataBitsPerPixel = image.BitsPerComponent;
			this.pixelsPerByte = 8 / this.dataBitsPerPixel;
			switch(this.dataBitsPerPixel)
			{
				case 1: 
					this.bitReadMask = 0x1;
					this.bytesPerRow = (image.Width + 7) / 8;
					break;
				case 2:
					this.bitReadMask = 0x3;
					this.bytesPerRow = (image.Width + 3) / 4;
					break;
				case 4: 
					this.bitReadMask = 0xf;
					this.bytesPerRow = (image.Width + 1) / 2;
					break;
				default:
					this.bitReadMask = 0xff;
					this.bytesPerRow = image.Width;
					break;
			}
		}

		/// <summary>
		/// With 4-bit samples and width 5, a row has 3 bytes. For x 3 and y 1 the code reads byte 3
		/// + 1 = 4, takes sample 1 in it, shifts by 0 and masks with 0xf, which gives the low
		/// nibble.
		/// </summary>
		internal override int UnregisterPane(int x, int y)
		{
			byte[] data = ((PdfImageStream)this.propStorePosition.ImageStream).Strips[0];

			int pixelStartIndex = (y * this.bytesPerRow) + (x / this.pixelsPerByte);
			int pixelStartBitOffset = (x % this.pixelsPerByte);
			int srcBitOffset = (this.pixelsPerByte - 1 - pixelStartBitOffset) * this.dataBitsPerPixel;
			return (data[pixelStartIndex] >> srcBitOffset) & this.bitReadMask;
		}
	}
}
