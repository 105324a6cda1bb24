/*
 * Samples a four-byte-per-pixel image at the nearest source pixel for each output pixel and packs
 * that pixel's bytes into one int.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using MivaFen.Core;
	using MivaFen.Content;

	internal class ContextEventArgs : GroupLoader
	{
		internal ContextEventArgs(PdfVisualImage image, QueueFactory interpolator, byte opacity) : base(image, interpolator, opacity)
		{
			this.activeTimer = 4;
		}

		internal override void AttachDockingPane(int[] pixels, int offset, int x, int y, int count)
		{
			messageAvailable.CheckPartition(x + userData, y + optionsMap, count);
			byte[] data = (this.colorMap.ImageStream as PdfImageStream).Strips[0];
			int width = this.colorMap.Width;
			int height = this.colorMap.Height;

			do
			{
				int index;
				int fixedX = 0;
				int fixedY = 0;
				messageAvailable.BuildNetwork(ref fixedX, ref fixedY);
				// The interpolator's coordinates carry 8 fraction bits, so a fixed x of 416
				// (0x1A0) gives column 1.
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

				// Stored rows run bottom-up, which is why the row is flipped here; activeTimer is
				// 4 bytes per pixel.
				index = ((this.colorMap.Height - row - 1) * width + column) * this.activeTimer;
				// Byte 3 goes to the top byte, and bytes 0 to 2 fill the three bytes below it.
				pixels[offset] = (data[index + 3] << 24) + (data[index] << 16) + (data[index + 1] << 8) + data[index + 2];
				offset++;
				messageAvailable = QueueFactory.AttachSolution(messageAvailable);
				count--;
			} while (count > 0);
		}
	}
}
