/*
 * Resamples a four-byte-per-pixel image by bilinear interpolation into packed 32-bit pixels for a
 * span, with an optional soft mask that overrides alpha. For each output pixel the mapper yields
 * fixed-point source coordinates with eight fractional bits, and the four surrounding texels are
 * weighted by their fractional distances. If a mask loader is given, it first fills a parallel
 * array for the same span, and afterwards its low byte, scaled by the constant alpha, replaces
 * each pixel's alpha.
 */
using MivaFen.Core;
using MivaFen.Content;

namespace MivaFen.Render.Xamarin.Mac
{
	internal class DeviceSet : QueueLoader
	{
		#region Fields

		/// <summary>
		/// Optional; when null, alpha comes from the image's own fourth byte.
		/// </summary>
		QueueLoader maskFilter;

		#endregion // Fields


		#region Constructors and Destructor

		internal DeviceSet (PdfVisualImage image, MenuEventArgs mapper, byte alpha, QueueLoader softMask) : base (image, mapper, alpha)
		{
			lockAvailable = 4;
			maskFilter = softMask;
		}

		#endregion // Constructors and Destructor


		#region Methods

		/// <summary>
		/// The loop body runs before its test, so count must be at least 1.
		/// </summary>
		internal override void ReduceAspect (int[] pixels, int offset, int x, int y, int count)
		{
			handlerID.ClearImage (x + lineLength, y + categoryPosition, count);
			byte[] data = (nextFilter.ImageStream as PdfImageStream).Strips[0];
			int width = nextFilter.Width, height = nextFilter.Height;
			int[] sum = new int[4];
			int[] maskValues = new int[count];
			int index;
			int start = offset;
			if (maskFilter != null)
				maskFilter.ReduceAspect(maskValues, 0, x, y, count);
			do {
				int fx, fy, px, py;
				fx = fy = 0;
				handlerID.ReplaceTemplate (ref fx, ref fy);
				fx -= idCache;
				fy -= containerList;
				// Splits the fixed-point value into texel and fraction: fx = 0x2C0 gives column 2
				// and fraction 0xC0 (192).
				int column = fx >> 8, row = fy >> 8;
				// Starting at 0x8000 makes the final shift by 16 round to nearest instead of
				// truncating.
				sum [0] = sum [1] = sum [2] = sum [3] = 0x8000;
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
				// The row is flipped, so source row 0 reads the last stored row; each texel takes
				// lockAvailable bytes.
				index = ((nextFilter.Height - py - 1) * width + px) * lockAvailable;
				weight = ((@lock - fx) * (@lock - fy));
				// A texel whose fourth byte is zero adds white to the colour sums and nothing to
				// the alpha sum.
				if (data [index + 3] == 0) {
					sum [0] += weight * 0xff;
					sum [1] += weight * 0xff;
					sum [2] += weight * 0xff;
				} else {
					sum [0] += weight * data [index++];
					sum [1] += weight * data [index++];
					sum [2] += weight * data [index++];
					sum [3] += weight * data [index];
				}
				px = column + 1;
				if (px < 0)
					px = 0;
				if (px >= width)
					px = width - 1;
				index = ((nextFilter.Height - py - 1) * width + px) * lockAvailable;
				weight = fx * (@lock - fy);
				if (data [index + 3] == 0) {
					sum [0] += weight * 0xff;
					sum [1] += weight * 0xff;
					sum [2] += weight * 0xff;
				} else {
					sum [0] += weight * data [index++];
					sum [1] += weight * data [index++];
					sum [2] += weight * data [index++];
					sum [3] += weight * data [index];
				}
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
				if (data [index + 3] == 0) {
					sum [0] += weight * 0xff;
					sum [1] += weight * 0xff;
					sum [2] += weight * 0xff;
				} else {
					sum [0] += weight * data [index++];
					sum [1] += weight * data [index++];
					sum [2] += weight * data [index++];
					sum [3] += weight * data [index];
				}
				px = column + 1;
				if (px < 0)
					px = 0;
				if (px >= width)
					px = width - 1;
				index = ((nextFilter.Height - py - 1) * width + px) * lockAvailable;
				weight = fx * fy;
				if (data [index + 3] == 0) {
					sum [0] += weight * 0xff;
					sum [1] += weight * 0xff;
					sum [2] += weight * 0xff;
				} else {
					sum [0] += weight * data [index++];
					sum [1] += weight * data [index++];
					sum [2] += weight * data [index++];
					sum [3] += weight * data [index];
				}
				// Alpha is scaled by the constant: an averaged 200 with generatorInitialized 128
				// gives 200*128/255 = 100.
				pixels [offset] = (((sum [3] >> 16) * generatorInitialized / 255) << 24) +
					((sum [0] >> 16) << 16) + ((sum [1] >> 16) << 8) + (sum [2] >> 16);
				offset++;
				handlerID = MenuEventArgs.ResolveProcess (handlerID);
				count--;
			} while (count > 0);
			// Only the alpha byte is replaced; mask 255 with constant 255 gives (65025+255)>>8 =
			// 255.
			if (maskFilter != null) {
				for (int v = 0; v < maskValues.Length; v++)
					pixels [start + v] = ((pixels [start + v] & 0xffffff) + (((((maskValues [v] & 255) * generatorInitialized) + 255) >> 8) << 24));
			}
		}

		#endregion // Methods
	}
}
