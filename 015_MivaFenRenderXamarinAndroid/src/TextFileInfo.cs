/*
 * The factory uses this provider for DeviceN images; it reads three bytes per pixel from the first
 * strip and combines them into one integer.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.PixelProviders;


namespace MivaFen.Render.Xamarin.Android
{
	internal class TextFileInfo : PixelProvider
	{
		private int width;
		public TextFileInfo(PdfVisualImage image) :
			base(image)
		{
			this.width = image.Width;
			pixelPadding = 3;
		}

		internal override int UnregisterPane(int x, int y)
		{
			byte[] data = ((PdfImageStream)this.propStorePosition.ImageStream).Strips[0];

			int pixelIndex = (((y * this.width) + x) * 3);

			// The first byte goes into bits 0–7, the second into bits 8–15 and the third into bits
			// 16–23, so the bytes 0x10, 0x20, 0x30 give 0x302010.
			return (data[pixelIndex]) | (data[pixelIndex + 1]) << 8 | (data[pixelIndex + 2]) << 16;
		}
	}
}
