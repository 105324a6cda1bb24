/*
 * Supplies palette indices to the bilinear sampler in ConfigSet. Indices are packed 1, 2 or 4 bits
 * per pixel, or take one byte at other depths, and are read most significant bits first.
 */
using global::MivaFen.Content;
using global::MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DriveTree : global::MivaFen.Render.Xamarin.Mac.ConfigSet
	{
		private int valueMask;

		private int pixelsPerByte;

		private int bytesPerRow;

		private int bitsPerComponent;

		internal DriveTree(global::MivaFen.Content.PdfVisualImage image, global::MivaFen.Render.Xamarin.Mac.Project transform, byte[] palette, byte opacity)
			: base(image, transform, palette, opacity)
		{
			base.versionDisposed = 1;
			bitsPerComponent = image.BitsPerComponent;
			pixelsPerByte = 8 / bitsPerComponent;
			switch (bitsPerComponent)
			{
			case 1:
				valueMask = 1;
				// Rows are padded to whole bytes; for example, 10 pixels at 1 bit take 2 bytes.
				bytesPerRow = (image.Width + 7) / 8;
				break;
			case 2:
				valueMask = 3;
				bytesPerRow = (image.Width + 3) / 4;
				break;
			case 4:
				valueMask = 15;
				bytesPerRow = (image.Width + 1) / 2;
				break;
			default:
				valueMask = 255;
				break;
			}
		}

		/// <summary>
		/// Coordinates are not clamped here; ConfigSet clamps them before calling.
		/// </summary>
		internal override int QuoteImage(int x, int y)
		{
			byte[] data = ((PdfImageStream)currentPropStore.ImageStream).Strips[0];
			int byteIndex = y * bytesPerRow + x / pixelsPerByte;
			int pixelInByte = x % pixelsPerByte;
			int shift = (pixelsPerByte - 1 - pixelInByte) * bitsPerComponent;
			return (data[byteIndex] >> shift) & valueMask;
		}
	}
}
