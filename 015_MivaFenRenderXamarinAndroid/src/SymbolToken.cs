/*
 * Maps each output pixel to its nearest source pixel, asks ShowServer for that pixel's palette
 * index, and packs the four palette bytes into one int.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using MivaFen.Content;
	using MivaFen.Core;

	internal class SymbolToken : GroupLoader
	{
		private byte[] palette;

		internal SymbolToken(PdfVisualImage image, QueueFactory interpolator, byte[] palette, byte opacity) : base(image, interpolator, opacity)
		{
			this.activeTimer = 1;
			this.palette = palette;
		}

		/// <summary>
		/// The base version returns 0; RegistrySerializer overrides it to unpack packed indices.
		/// </summary>
		internal virtual int ShowServer(int x, int y)
		{
			return 0;
		}

		internal override void AttachDockingPane(int[] pixels, int offset, int x, int y, int count)
		{
			messageAvailable.CheckPartition(x + userData, y + optionsMap, count);
			int width = this.colorMap.Width;
			int height = this.colorMap.Height;

			do
			{
				int paletteIndex;
				int fixedX = 0;
				int fixedY = 0;
				messageAvailable.BuildNetwork(ref fixedX, ref fixedY);
				int column = fixedX >> 8;
				int row = fixedY >> 8;

				if (column < 0)
				{
					column = 0;
				}

				if (column >= width)
				{
					column = width - 1;
				}

				if (row < 0)
				{
					row = 0;
				}

				if (row >= height)
				{
					row = height - 1;
				}

				// The row is flipped because stored rows run bottom-up, so ShowServer receives
				// storage coordinates.
				paletteIndex = ShowServer(column, this.colorMap.Height - row - 1);
				// Each palette entry is four bytes, and byte 3 goes to the top byte of the result.
				pixels[offset] = (this.palette[4 * paletteIndex + 3] << 24) + (this.palette[4 * paletteIndex] << 16) + (this.palette[4 * paletteIndex + 1] << 8) + this.palette[4 * paletteIndex + 2];
				offset++;
				messageAvailable = QueueFactory.AttachSolution(messageAvailable);
				count--;
			} while (count > 0);
		}
	}
}
