/*
 * Bilinear resampling of a three-byte-per-pixel image into packed 32-bit pixels with constant
 * alpha. The mapper supplies each output position as fixed-point coordinates with eight fractional
 * bits, offset by idCache and containerList, and the four neighbouring texels are blended by their
 * fractional distances.
 */
using MivaFen.Core;
using MivaFen.Content;


namespace MivaFen.Render.Xamarin.Mac
{
	internal  class ProcessDesigner : QueueLoader
	{
		internal ProcessDesigner (PdfVisualImage image, MenuEventArgs mapper, byte alpha) : base (image, mapper, alpha)
		{
			lockAvailable = 3;
		}

		internal override void ReduceAspect (int[] pixels, int offset, int x, int y, int count)
		{
			handlerID.ClearImage (x + lineLength, y + categoryPosition, count);
			byte[] data = (nextFilter.ImageStream as PdfImageStream).Strips[0];
			int width = nextFilter.Width, height = nextFilter.Height;
			int[] sum = new int[3];
			do {
				// count must be at least 1, because the loop body runs before its test.
				int fx, fy, px, py, index;
				fx = fy = 0;
				handlerID.ReplaceTemplate (ref fx, ref fy);
				fx -= idCache;
				fy -= containerList;
				int column = fx >> 8, row = fy >> 8;
				// The 0x8000 start rounds the final >>16: a weighted total of 0x7F8000 becomes
				// 0x800000, giving 128 rather than 127.
				sum [0] = sum [1] = sum [2] = 0x8000;
				fx &= 0xff;
				fy &= 0xff;
				int weight;
				px = column;
				if (px < 0)
					px = 0;
				if (px >= width)
					px = width - 1;
				py = row;
				if (py < 0)
					py = 0;
				if (py >= height)
					py = height - 1;
				// Clamped texel coordinates repeat the image edge, and the row is flipped so
				// source row 0 reads the last stored row.
				index = ((nextFilter.Height - py - 1) * width + px) * lockAvailable;
				// The four weights pair @lock - fx or fx with @lock - fy or fy.
				weight = ((@lock - fx) * (@lock - fy));
				sum [0] += weight * data [index++];
				sum [1] += weight * data [index++];
				sum [2] += weight * data [index];
				px = column + 1;
				if (px < 0)
					px = 0;
				if (px >= width)
					px = width - 1;
				index = ((nextFilter.Height - py - 1) * width + px) * lockAvailable;
				weight = fx * (@lock - fy);
				sum [0] += weight * data [index++];
				sum [1] += weight * data [index++];
				sum [2] += weight * data [index];
				px = column;
				if (px < 0)
					px = 0;
				if (px >= width)
					px = width - 1;
				py = row + 1;
				if (py < 0)
					py = 0;
				if (py >= height)
					py = height - 1;
				if (py >= height)
					py = height - 1;
				index = ((nextFilter.Height - py - 1) * width + px) * lockAvailable;
				weight = ((@lock - fx) * fy);
				sum [0] += weight * data [index++];
				sum [1] += weight * data [index++];
				sum [2] += weight * data [index];
				px = column + 1;
				if (px < 0)
					px = 0;
				if (px >= width)
					px = width - 1;
				index = ((nextFilter.Height - py - 1) * width + px) * lockAvailable;
				weight = fx * fy;
				sum [0] += weight * data [index++];
				sum [1] += weight * data [index++];
				sum [2] += weight * data [index];
				// Each channel sum is shifted down 16 bits into its byte, and alpha is the
				// constant generatorInitialized.
				pixels [offset] = (generatorInitialized << 24) +
					((sum [0] >> 16) << 16) + ((sum [1] >> 16) << 8) + (sum [2] >> 16);
				offset++;
				handlerID = MenuEventArgs.ResolveProcess (handlerID);
				count--;
			} while (count > 0);
		}
	}
}
