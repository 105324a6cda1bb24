/*
 * Reads single samples or rectangles from packed image rows of 1, 2, 4 or 8 bits per sample, with
 * each row rounded up to whole bytes and samples taken from the high bits first.
 */
using MivaFen.Content;

namespace MivaFen.Render.Uwp
{
	internal class TextFileCollection : ServerTable
	{
		internal TextFileCollection(PdfVisualImage image, DatabaseEditor editor, AspectSerializer serializer, byte[] data, byte fillValue) : base(image, editor, serializer, data, fillValue)
		{
			outputCache = 1;

			bitsPerComponent = image.BitsPerComponent;
			// Only 1, 2, 4 and 8 bits divide a byte evenly; for 8 bits a row takes one byte per
			// pixel.
			pixelsPerByte = 8 / bitsPerComponent;
			switch (bitsPerComponent)
			{
				case 1:
					componentMask = 0x1;
					// Rounds up so a partial last byte still counts: 10 samples at 1 bit need
					// (10+7)/8 = 2 bytes.
					stride = (propStoreAvailable + 7) / 8;
					break;
				case 2:
					componentMask = 0x3;
					stride = (propStoreAvailable + 3) / 4;
					break;
				case 4:
					componentMask = 0xF;
					stride = (propStoreAvailable + 1) / 2;
					break;
				default:
					componentMask = 0xFF;
					stride = propStoreAvailable;
					break;
			}
		}

		internal override int ReplaceConnection(int x, int y)
		{
			// Coordinates outside the image are clamped to the nearest edge sample, not rejected.
			if (x < 0) x = 0;
			if (x >= propStoreAvailable) x = propStoreAvailable - 1;
			if (y < 0) y = 0;
			if (y >= urlID) y = urlID - 1;
			int index = y * stride + x / pixelsPerByte;
			int remIndex = x % pixelsPerByte;
			// At 2 bits, x = 5 reads byte 1 of the row with remainder 1 and shift (4-1-1)*2 = 4,
			// giving bits 5 and 4.
			int shift = (pixelsPerByte - 1 - remIndex) * bitsPerComponent;
			return (lastFont[index] >> shift) & componentMask;
		}

		internal override void SortSelection(int x, int y, int width, int height, byte[] output)
		{
			int realX;
			int realY;
			int destIndex = 0;
			// Output is filled row by row as width*height bytes, one sample per byte, with edge
			// samples repeated outside the image.
			for (int j = 0; j < height; j++)
			{
				realY = y + j;
				if (realY < 0) realY = 0;
				if (realY >= urlID) realY = urlID - 1;
				for (int i = 0; i < width; i++)
				{
					realX = x + i;
					if (realX < 0) realX = 0;
					if (realX >= propStoreAvailable) realX = propStoreAvailable - 1;
					int index = realY * stride + realX / pixelsPerByte;
					int remIndex = realX % pixelsPerByte;
					int shift = (pixelsPerByte - 1 - remIndex) * bitsPerComponent;
					output[destIndex++] = (byte)((lastFont[index] >> shift) & componentMask);
				}
			}
		}

		private int componentMask;
		private int pixelsPerByte;
		private int stride;
		private int bitsPerComponent;
	}
}
