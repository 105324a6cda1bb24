/*
 * Reads single-channel samples packed 1, 2, 4 or 8 bits per pixel, with the leftmost pixel in the
 * high bits and each row padded to whole bytes. Coordinates are clamped to the image. EditBuilder
 * returns one sample, and RegisterMenuItem copies a rectangle of samples into a buffer, one byte
 * each.
 */
using System.Windows;
using MivaFen.Content;
using MivaFen.Rendering.Core;

namespace SeldaZo
{
	internal class ResourceDictionary : TemplateConverter
	{
		private int mask;

		private int pixelsPerByte;

		private int bytesPerRow;

		private int bitsPerComponent;

		/// <summary>
		/// Any depth other than 1, 2 or 4 is read as 8 bits. At 2 bits, a 10-pixel row takes (10 +
		/// 3) / 4 = 3 bytes.
		/// </summary>
		internal ResourceDictionary(PdfVisualImage image, ReferenceCollection interpolator, NodeConverter filter, byte[] data, byte alpha) : base(image, interpolator, filter, data, alpha)
		{
			optionsCount = 1;
			bitsPerComponent = image.BitsPerComponent;
			pixelsPerByte = 8 / bitsPerComponent;
			if (bitsPerComponent == 1)
			{
				mask = 1;
				bytesPerRow = (this.currentNames + 7) / 8;
				return;
			}
			if (bitsPerComponent == 2)
			{
				mask = 3;
				bytesPerRow = (this.currentNames + 3) / 4;
				return;
			}
			if (bitsPerComponent == 4)
			{
				mask = 15;
				bytesPerRow = (this.currentNames + 1) / 2;
				return;
			}
			mask = 255;
			bytesPerRow = this.currentNames;
		}

		/// <summary>
		/// currentNames acts as the row length in pixels and nextTimer as the row count, so
		/// out-of-range coordinates read the nearest edge sample.
		/// </summary>
		internal override int EditBuilder(int x, int y)
		{
			if (x < 0)
			{
				x = 0;
			}
			if (x >= currentNames)
			{
				x = currentNames - 1;
			}
			if (y < 0)
			{
				y = 0;
			}
			if (y >= nextTimer)
			{
				y = nextTimer - 1;
			}
			int byteIndex = y * bytesPerRow + x / pixelsPerByte;
			int pixelIndex = x % pixelsPerByte;
			// At 2 bits, pixel 1 of a byte has shift (4 - 1 - 1) * 2 = 4, which selects bits 4-5.
			int shift = (pixelsPerByte - 1 - pixelIndex) * bitsPerComponent;
			return this.dataInitialized[byteIndex] >> shift & mask;
		}

		/// <summary>
		/// The buffer is filled row-major, width samples per row for height rows, and must hold
		/// width times height bytes.
		/// </summary>
		internal override void RegisterMenuItem(int x, int y, int width, int height, byte[] buffer)
		{
			int row;
			for (int i = 0; i < height; i++)
			{
				row = y + i;
				if (row < 0)
				{
					row = 0;
				}
				if (row >= this.nextTimer)
				{
					row = this.nextTimer - 1;
				}
				for (int j = 0; j < width; j++)
				{
					int column = x + j;
					if (column < 0)
					{
						column = 0;
					}
					if (column >= this.currentNames)
					{
						column = this.currentNames - 1;
					}
					int byteIndex = row * bytesPerRow + column / pixelsPerByte;
					int pixelIndex = column % pixelsPerByte;
					int shift = (pixelsPerByte - 1 - pixelIndex) * bitsPerComponent;
					buffer[i * width + j] = (byte)(this.dataInitialized[byteIndex] >> shift & mask);
				}
			}
		}
	}
}
