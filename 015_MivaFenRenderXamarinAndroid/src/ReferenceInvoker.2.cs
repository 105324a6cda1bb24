/*
 * The factory uses this provider for RGB, CalRGB and Lab images; it reads one byte per pixel from
 * the first strip.
 */
using MivaFen;
using MivaFen.Content;
using MivaFen.Core;
using MivaFen.Graphics;
using MivaFen.Rendering.Core;
using MivaFen.Rendering.Core.PixelProviders;


namespace MivaFen.Render.Xamarin.Android
{
	internal class ReferenceInvoker : PixelProvider
	{
		private int pixelPadding;
		private int bytesPerRow;

		internal ReferenceInvoker(PdfVisualImage image):
			base(image)
		{
			propStoreHandle = 1;
			this.bytesPerRow = image.Width;
		}

		/// <summary>
		/// Rows are width bytes long with no padding: width 10, x 3 and y 2 read byte 23.
		/// </summary>
		internal override int UnregisterPane(int x, int y)
		{
			byte[] data = ((PdfImageStream)this.propStorePosition.ImageStream).Strips[0];

			int pixelStartIndex = (y * this.bytesPerRow) + x;
			return data[pixelStartIndex] & 0xff;
		}
	}
}
