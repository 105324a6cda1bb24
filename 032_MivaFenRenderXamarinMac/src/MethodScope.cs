/*
 * Nearest-neighbour sampling of a three-byte-per-pixel image into packed 32-bit pixels, each
 * output taking the constant generatorInitialized as its top byte.
 */
using MivaFen.Content;
using MivaFen.Core;


namespace MivaFen.Render.Xamarin.Mac
{
	internal  class MethodScope : QueueLoader
	{
		internal MethodScope (PdfVisualImage image, MenuEventArgs mapper, byte alpha) : base (image, mapper, alpha)
		{
			lockAvailable = 3;
		}

		internal override void ReduceAspect (int[] pixels, int offset, int x, int y, int count)
		{
			handlerID.ClearImage (x + lineLength, y + categoryPosition, count);
			byte[] data = (nextFilter.ImageStream as PdfImageStream).Strips[0];
			int width = nextFilter.Width, height = nextFilter.Height;
			do {
				int fx, fy, index;
				fx = fy = 0;
				handlerID.ReplaceTemplate (ref fx, ref fy);
				// Only the integer part of each fixed-point coordinate is used; clamping repeats
				// edge texels, and the row is flipped so source row 0 reads the last stored row.
				int column = fx >> 8, row = fy >> 8;
				if (column < 0)
					column = 0;
				if (column >= width)
					column = width - 1;
				if (row < 0)
					row = 0;
				if (row >= height)
					row = height - 1;
				index = ((nextFilter.Height - row - 1) * width + column) * lockAvailable;
				pixels [offset] = ((generatorInitialized << 24) + (data [index] << 16) + (data [index + 1] << 8) + data [index + 2]);
				offset++;
				handlerID = MenuEventArgs.ResolveProcess (handlerID);
				count--;
			} while (count > 0);
		}
	}
}
