using MivaFen.Content;
using MivaFen.Core;

namespace MivaFen.Render.Mono
{
	/// <summary>
	/// Specifies a bilinear RGB pixel adapter useful for preparing pixels in Mono format.
	/// </summary>
	internal class ConditionFactory : StreamType
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ConditionFactory"/> class.
		/// </summary>
		/// <param name="image">The source image.</param>
		/// <param name="walker">The source coordinate walker.</param>
		/// <param name="componentSize">The component size in bytes.</param>
		internal ConditionFactory(PdfVisualImage image, ConfigInvoker walker, byte componentSize) : base(image, walker, componentSize)
		{
			// Three bytes per source pixel, so each row is width*3 bytes with no padding between
			// rows.
			idAvailable = 3;
		}

		/// <summary>
		/// Blends from the pixel matrix.
		/// </summary>
		/// <param name="pixels">The target pixels.</param>
		/// <param name="offset">The target offset.</param>
		/// <param name="x">The target x-position.</param>
		/// <param name="y">The target y-position.</param>
		/// <param name="count">The pixel count.</param>
		internal override void EnableToolbox(int[] pixels, int offset, int x, int y, int count)
		{
			// start the walk over the source.
			keywordsHandle.SplitOutline(x + reasonHandle, y + dataSet, count);

			// get the source pixels.
			byte[] source = (previousUserData.ImageStream as PdfImageStream).Strips[0];

			// get the source size.
			int width = previousUserData.Width;
			int height = previousUserData.Height;
			int[] sums = new int[3];
			// blend each destination pixel.
			do
			{
				// stores the source pixel index.
				int index;
				// calculate the location.
				int fx = 0, fy = 0;
				// The walker yields source positions in fixed point with 8 fractional bits: the
				// integer pixel is the value shifted right by 8, and the fraction is the low 8
				// bits.
				keywordsHandle.NavigatePlugin(ref fx, ref fy);
				fx -= containerAvailable;
				fy -= session;
				// The arithmetic shift rounds negative positions down, so -1 gives x0 = -1 and the
				// clamp below maps it to column 0.
				int x0 = fx >> 8;
				int y0 = fy >> 8;

				// initialize the matrix blend.
				sums[0] = sums[1] = sums[2] = 32768;

				// After masking, fx and fy are the 0..255 fractions used as blend weights toward
				// the right and lower neighbours.
				fx &= 255;
				fy &= 255;

				int weight;
				// Out-of-range neighbours are clamped to the edge pixel, so the image border is
				// repeated instead of indexing outside the strip.
				int px = x0;
				if (px < 0)
					px = 0;
				if (px >= width)
					px = width - 1;
				int py = y0;
				if (py < 0)
					py = 0;
				if (py >= height)
					py = height - 1;
				// Source rows are read bottom-up: row py is taken from Height - py - 1, which
				// flips the image vertically.
				index = ((previousUserData.Height - py - 1) * width + px) * idAvailable;
				// The four weights are products of the fractions with their complements. With fx =
				// 64 and fy = 0, the left pixel gets (addressList - 64) * addressList and the
				// right pixel gets 64 * addressList.
				weight = (addressList - fx) * (addressList - fy);
				sums[0] += weight * source[index++];
				sums[1] += weight * source[index++];
				sums[2] += weight * source[index];

				px = x0 + 1;
				if (px < 0)
					px = 0;
				if (px >= width)
					px = width - 1;
				index = ((previousUserData.Height - py - 1) * width + px) * idAvailable;
				weight = fx * (addressList - fy);
				sums[0] += weight * source[index++];
				sums[1] += weight * source[index++];
				sums[2] += weight * source[index];

				px = x0;
				if (px < 0)
					px = 0;
				if (px >= width)
					px = width - 1;
				// py now holds the lower row. The two following samples reuse it, so the order of
				// these four blocks matters.
				py = y0 + 1;
				if (py < 0)
					py = 0;
				if (py >= height)
					py = height - 1;
				index = ((previousUserData.Height - py - 1) * width + px) * idAvailable;
				weight = (addressList - fx) * fy;
				sums[0] += weight * source[index++];
				sums[1] += weight * source[index++];
				sums[2] += weight * source[index];

				px = x0 + 1;
				if (px < 0)
					px = 0;
				if (px >= width)
					px = width - 1;
				index = ((previousUserData.Height - py - 1) * width + px) * idAvailable;
				weight = fx * fy;
				sums[0] += weight * source[index++];
				sums[1] += weight * source[index++];
				sums[2] += weight * source[index];

				// store the destination pixel.
				pixels[offset] = keywordsCache << 24 | sums[0] >> 16 << 16 |
					sums[1] >> 16 << 8 | sums[2] >> 16;

				// advance to the next pixel position of the destination.
				offset++;
				keywordsHandle = ConfigInvoker.TestServer(keywordsHandle);

				// decrease the remaining pixel count.
				count--;
			}
			while (count > 0);
		}
	}
}
