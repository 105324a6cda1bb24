/*
 * Reads palette indices from packed image rows for GroupTable's filtered sampler. The constructor
 * derives the mask, the pixels per byte and the row stride in bytes from the bit depth and the
 * width in versionMap. IncreaseOutline returns one index with its coordinates clamped to the
 * image. PublishBitmap fills a block of indices row by row. Samples are taken from the high bits
 * of each byte first.
 */
#region DirectoryEventArgs

using MivaFen.Graphics;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
	/// <summary>
	/// Provides methods to calculate PdfVisualBrush for PdfVisualImage with 1, 2, and 4 bits per component.
	/// </summary>
	internal class DirectoryEventArgs : GroupTable
	{
		private int valueMask;
		private int pixelsPerByte;
		private int bytesPerRow;
		private int bitsPerComponent;

		#region DirectoryEventArgs(PdfVisualImage bitmap, DomainTree matrix, NodeType container, byte[] palette, byte interpolationMode)

		/// <summary>
		/// Initializes new instance that draws Visual Image with 1, 2, or 4 bits per component.
		/// </summary>
		/// <param name="bitmap">Source PdfVisualImage</param>
		/// <param name="matrix">DomainTree matrix transformation</param>
		/// <param name="container">Container</param>
		/// <param name="palette">Palette</param>
		/// <param name="interpolationMode">Visual interpolation mode</param>
		internal DirectoryEventArgs(PdfVisualImage bitmap, DomainTree matrix, NodeType container, byte[] palette, byte interpolationMode)
			: base(bitmap, matrix, container, palette, interpolationMode)
		{
			this.messageLength = 1;
			this.bitsPerComponent = bitmap.BitsPerComponent;
			// For example, 2 bits per component gives 8 / 2 = 4 pixels per byte. A depth of 0
			// falls back to 1 and so avoids a division by zero.
			this.pixelsPerByte = this.bitsPerComponent > 0 ? 8 / this.bitsPerComponent : 1;

			switch ((int)this.bitsPerComponent)
			{
				case 1:
					this.valueMask = 1;
					// Rows are padded to whole bytes: a width of 10 at 1 bit gives (10 + 7) / 8 =
					// 2 bytes per row.
					this.bytesPerRow = (this.versionMap + 7) / 8;
					break;
				case 2:
					this.valueMask = 3;
					this.bytesPerRow = (this.versionMap + 3) / 4;
					break;
				case 4:
					this.valueMask = 15;
					this.bytesPerRow = (this.versionMap + 1) / 2;
					break;
				// Any other depth, 8 included, is read as one full byte per index.
				default:
					this.valueMask = 255;
					this.pixelsPerByte = 1;
					this.bytesPerRow = this.versionMap;
					break;
			}
		}

		#endregion

		#region IncreaseOutline(int x, int y)

		internal override int IncreaseOutline(int x, int y)
		{
			if (x < 0)
				x = 0;

			if (x >= this.versionMap)
				x = this.versionMap - 1;

			if (y < 0)
				y = 0;

			if (y >= this.nextNames)
				y = this.nextNames - 1;

			int byteIndex = y * this.bytesPerRow + x / this.pixelsPerByte;
			// Missing data or a byte outside the array yields index 0.
			if (byteIndex < 0 || this.syncObjectHeader == null || byteIndex >= this.syncObjectHeader.Length)
				return 0;

			int pixelInByte = x % this.pixelsPerByte;
			// At 4 bits, x = 4 gives pixelInByte 0 and a shift of 4, so the high nibble; x = 5
			// gives a shift of 0, so the low nibble of the same byte.
			int shift = (this.pixelsPerByte - 1 - pixelInByte) * this.bitsPerComponent;
			return (this.syncObjectHeader[byteIndex] >> shift) & this.valueMask;
		}

		#endregion

		#region PublishBitmap(int startX, int startY, int width, int height, byte[] colorMap)

		/// <summary>
		/// colorMap is filled row-major with a stride of width, at index j * width + i, so it must
		/// hold at least width * height bytes. Coordinates outside the image repeat the nearest
		/// edge pixel.
		/// </summary>
		internal override void PublishBitmap(int startX, int startY, int width, int height, byte[] colorMap)
		{
			int x, y;

			for (int j = 0; j < height; j++)
			{
				y = startY + j;

				if (y < 0)
					y = 0;

				if (y >= this.nextNames)
					y = this.nextNames - 1;

				for (int i = 0; i < width; i++)
				{
					x = startX + i;

					if (x < 0)
						x = 0;

					if (x >= this.versionMap)
						x = this.versionMap - 1;

					int byteIndex = y * this.bytesPerRow + x / this.pixelsPerByte;
					if (byteIndex < 0 || this.syncObjectHeader == null || byteIndex >= this.syncObjectHeader.Length)
					{
						colorMap[j * width + i] = 0;
						continue;
					}

					int pixelInByte = x % this.pixelsPerByte;
					int shift = (this.pixelsPerByte - 1 - pixelInByte) * this.bitsPerComponent;
					colorMap[j * width + i] = (byte)((this.syncObjectHeader[byteIndex] >> shift) & this.valueMask);
				}
			}
		}

		#endregion		
	}

	#endregion
}
