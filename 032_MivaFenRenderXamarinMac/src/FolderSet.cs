/*
 * Produces packed 32-bit pixels from palette-indexed images by nearest-neighbour lookup.
 * ImageEventArgs walks the span, clamps and flips each coordinate, and asks the virtual
 * DisableStub for a palette index; ViewCollection supplies that index by unpacking 1-, 2-, 4- or
 * 8-bit samples.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
	internal  class ViewCollection : ImageEventArgs
	{
		int mask, pixelsPerByte, bytesPerRow, bitsPerComponent;

		internal ViewCollection (PdfVisualImage image, MenuEventArgs mapper, byte[] palette, byte alpha) : base (image, mapper, palette, alpha)
		{
			lockAvailable = 1;
			bitsPerComponent = image.BitsPerComponent;
			pixelsPerByte = 8 / bitsPerComponent;
			// Rows are padded to whole bytes, so bytesPerRow rounds the width up; any other depth
			// falls back to one byte per sample.
			switch (bitsPerComponent) {
			case 1:
				mask = 1;
				bytesPerRow = (image.Width + 7) / 8;
				break;
			case 2:
				mask = 3;
				bytesPerRow = (image.Width + 3) / 4;
				break;
			case 4:
				mask = 15;
				bytesPerRow = (image.Width + 1) / 2;
				break;
			default:
				mask = 255;
				bytesPerRow = image.Width;
				break;
			}
		}

		internal override int DisableStub (int x, int y)
		{
			byte[] data = (nextFilter.ImageStream as PdfImageStream).Strips[0];
			// Samples are packed most significant first: with 2 bits, x = 5 lies in byte 1 at
			// pixelInByte 1, shifted by (4-1-1)*2 = 4, then masked with 3.
			int byteIndex = y * bytesPerRow + x / pixelsPerByte;
			int pixelInByte = x % pixelsPerByte;
			int shift = (pixelsPerByte - 1 - pixelInByte) * bitsPerComponent;
			return ((data[byteIndex] >> shift) & mask);
		}
	}

	internal class ImageEventArgs : QueueLoader
	{
		byte[] palette;

		internal ImageEventArgs (PdfVisualImage image, MenuEventArgs mapper, byte[] palette, byte alpha) : base (image, mapper, alpha)
		{
			lockAvailable = 1;
			this.palette = palette;
		}

		/// <summary>
		/// Returns index 0 unless a subclass reads the real sample.
		/// </summary>
		internal virtual int DisableStub (int x, int y)
		{		
			return 0;
		}

		internal override void ReduceAspect (int[] pixels, int offset, int x, int y, int count)
		{
			handlerID.ClearImage (x + lineLength, y + categoryPosition, count);
			int width = nextFilter.Width, height = nextFilter.Height;
			do {
				int paletteIndex, fx, fy;
				fx = fy = 0;
				handlerID.ReplaceTemplate (ref fx, ref fy);
				int column = fx >> 8, row = fy >> 8;
				if (column < 0)
					column = 0;
				if (column >= width)
					column = width - 1;
				if (row < 0)
					row = 0;
				if (row >= height)
					row = height - 1;
				paletteIndex = DisableStub (column, nextFilter.Height - row - 1);
				// Each palette entry is four bytes; byte 3 becomes the top byte and bytes 0 to 2
				// the lower three.
				pixels [offset] = (palette [4 * paletteIndex + 3] << 24) + (palette [4 * paletteIndex] << 16) + (palette [4 * paletteIndex + 1] << 8) + palette [4 * paletteIndex + 2];
				offset++;
				handlerID = MenuEventArgs.ResolveProcess (handlerID);
				count--;
			} while (count > 0);
		}
	}
}
