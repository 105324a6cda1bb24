/*
 * Reads image samples of 1, 2, 4 or 8 bits, packed with the most significant bits first, and
 * clamps out-of-range coordinates to the nearest edge pixel. DetachDrive returns one sample, and
 * ReduceDirectory fills a width-by-height block with the same index and shift arithmetic.
 */
using MivaFen;
namespace SeldaZo
{
	internal class PackageResolver : StoreDesigner
	{
		private int bitMask;

		private int pixelsPerByte;

		private int bytesPerRow;

		private int bitsPerComponent;

		internal PackageResolver(MivaFen.Content.PdfVisualImage image, PluginSite mapper, DeploymentStack kernel, byte[] data, byte precision) : base(image, mapper, kernel, data, precision)
		{
			this.valuesID = 1;
			this.bitsPerComponent = image.BitsPerComponent;
			this.pixelsPerByte = 8 / this.bitsPerComponent;
			// Rows are padded to whole bytes: with 2 bits, a width of 5 needs (5 + 3) / 4 = 2
			// bytes.
			switch (this.bitsPerComponent)
			{
			case 1:
				this.bitMask = 1;
				this.bytesPerRow = (this.parentAddress + 7) / 8;
				break;
			case 2:
				this.bitMask = 3;
				this.bytesPerRow = (this.parentAddress + 3) / 4;
				break;
			case 4:
				this.bitMask = 15;
				this.bytesPerRow = (this.parentAddress + 1) / 2;
				break;
			default:
				this.bitMask = 255;
				break;
			}
		}

		internal override int DetachDrive(int x, int y)
		{
			if (x < 0)
			{
				x = 0;
			}
			if (x >= this.parentAddress)
			{
				x = this.parentAddress - 1;
			}
			if (y < 0)
			{
				y = 0;
			}
			if (y >= this.syncObjectLength)
			{
				y = this.syncObjectLength - 1;
			}
			int index = y * this.bytesPerRow + x / this.pixelsPerByte;
			int position = x % this.pixelsPerByte;
			// Earlier pixels sit in higher bits. With 2 bits, x = 5 reads byte 1 of the row at
			// position 1, with shift (4 - 1 - 1) * 2 = 4 and mask 3.
			int shift = (this.pixelsPerByte - 1 - position) * this.bitsPerComponent;
			return (int)(this.currentManager[index] >> shift & this.bitMask);
		}

		/// <summary>
		/// Each coordinate is clamped separately, so pixels outside the image repeat the nearest
		/// edge pixel.
		/// </summary>
		internal override void ReduceDirectory(int x, int y, int width, int height, byte[] samples)
		{
			for (int i = 0; i < height; i++)
			{
				int row = y + i;
				if (row < 0)
				{
					row = 0;
				}
				if (row >= this.syncObjectLength)
				{
					row = this.syncObjectLength - 1;
				}
				for (int j = 0; j < width; j++)
				{
					int column = x + j;
					if (column < 0)
					{
						column = 0;
					}
					if (column >= this.parentAddress)
					{
						column = this.parentAddress - 1;
					}
					int index = row * this.bytesPerRow + column / this.pixelsPerByte;
					int position = column % this.pixelsPerByte;
					int shift = (this.pixelsPerByte - 1 - position) * this.bitsPerComponent;
					samples[i * width + j] = (byte)(this.currentManager[index] >> shift & this.bitMask);
				}
			}
		}
	}
}
