/*
 * Reads colour-table indices packed 1, 2, 4 or 8 bits per pixel from the image's first strip, for
 * the filtered palette sampler in ContextSet. The constructor works out the value mask, pixels per
 * byte and row stride once. QuoteImage then fetches one index and ListSelection fills a block of
 * them, both clamping coordinates to the image edge first.
 */
using global::MivaFen.Core;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class AssemblySet : global::MivaFen.Render.Xamarin.Mac.ContextSet
	{
		private int valueMask;

		private int pixelsPerByte;

		private int bytesPerRow;

		private int bitsPerComponent;

		internal AssemblySet(global::MivaFen.Content.PdfVisualImage image, global::MivaFen.Render.Xamarin.Mac.Project transform, global::MivaFen.Render.Xamarin.Mac.WindowEditor filter, byte[] palette, byte opacity)
			: base(image, transform, filter, palette, opacity)
		{
			base.versionDisposed = 1;
			bitsPerComponent = image.BitsPerComponent;
			pixelsPerByte = 8 / bitsPerComponent;
			switch (bitsPerComponent)
			{
			case 1:
				valueMask = 1;
				// Each row is padded to a whole byte: a 10-pixel row at 1 bit takes (10 + 7) / 8 =
				// 2 bytes.
				bytesPerRow = (base.pathPosition + 7) / 8;
				break;
			case 2:
				valueMask = 3;
				bytesPerRow = (base.pathPosition + 3) / 4;
				break;
			case 4:
				valueMask = 15;
				bytesPerRow = (base.pathPosition + 1) / 2;
				break;
			// Any other depth is read as one byte per pixel with the full 8-bit mask.
			default:
				valueMask = 255;
				bytesPerRow = base.pathPosition;
				break;
			}
		}

		internal override int QuoteImage(int x, int y)
		{
			if (x < 0)
			{
				x = 0;
			}
			if (x >= base.pathPosition)
			{
				x = base.pathPosition - 1;
			}
			if (y < 0)
			{
				y = 0;
			}
			if (y >= base.variableCollection)
			{
				y = base.variableCollection - 1;
			}
			int byteIndex = y * bytesPerRow + x / pixelsPerByte;
			int pixelInByte = x % pixelsPerByte;
			// Pixels are packed from the high bits down. With 2 bits per pixel, x = 5 gives byte x
			// / 4 = 1, pixelInByte 1 and shift (4 - 1 - 1) * 2 = 4, so bits 5 and 4 are returned.
			int shift = (pixelsPerByte - 1 - pixelInByte) * bitsPerComponent;
			return (uriToken[byteIndex] >> shift) & valueMask;
		}

		internal override void ListSelection(int x, int y, int width, int height, byte[] indices)
		{
			for (int i = 0; i < height; i++)
			{
				int row = y + i;
				if (row < 0)
				{
					row = 0;
				}
				if (row >= base.variableCollection)
				{
					row = base.variableCollection - 1;
				}
				for (int j = 0; j < width; j++)
				{
					int column = x + j;
					if (column < 0)
					{
						column = 0;
					}
					if (column >= base.pathPosition)
					{
						column = base.pathPosition - 1;
					}
					int byteIndex = row * bytesPerRow + column / pixelsPerByte;
					int pixelInByte = column % pixelsPerByte;
					int shift = (pixelsPerByte - 1 - pixelInByte) * bitsPerComponent;
					// indices is filled row-major with stride width, so it must hold at least
					// width * height bytes.
					indices[i * width + j] = (byte)((int)(uriToken[byteIndex] >> shift) & valueMask);
				}
			}
		}
	}
}
