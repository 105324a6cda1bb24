/*
 * Samples a three-byte-per-pixel image at the nearest source pixel and packs it with a constant
 * top byte taken from windowSet.
 */
namespace MivaFen.Render.Xamarin.Android
{
	using MivaFen.Core;
	using MivaFen.Content;

	internal class VectorHelper : GroupLoader
	{
		internal VectorHelper(PdfVisualImage image, QueueFactory interpolator, byte opacity) : base(image, interpolator, opacity)
		{
			this.activeTimer = 3;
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
				// Coordinates carry 8 fraction bits; columns and rows that fall out of range are
				// clamped to the image edge.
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

				// activeTimer is 3 here, so in a width-4 image the pixel at column 2, storage row
				// 1 starts at byte (1*4+2)*3 = 18.
				index = ((this.colorMap.Height - row - 1) * width + column) * this.activeTimer;
				pixels[offset] = (this.windowSet << 24) + (data[index] << 16) + (data[index + 1] << 8) + data[index + 2];
				offset++;
				messageAvailable = QueueFactory.AttachSolution(messageAvailable);
				count--;
			} while (count > 0);
		}
	}
}
