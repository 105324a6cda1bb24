/*
 * Turns an 8-bit grey surface into a 1-bit one by error diffusion: each pixel is split at 128, and
 * the gap between its value and the chosen black or white is shared out over later pixels by a
 * coefficient table, each share divided by the table's total. Row 0 of the table feeds pixels
 * right of x, and row k feeds line y + k centred on x. Source bytes are overwritten as error
 * spreads, and only white pixels write a bit. One overload works on a flat bitmap, the other on
 * row arrays.
 */
using MivaFen.Rendering.RenderingSurfaces;
using MivaFen.Render.Xamarin.Mac;

#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member

namespace MivaFen.Rendering.Imaging
{
    public class PdfErrorDiffusionDitheringFilter : PdfBinarizationFilter
    {
        private byte threshold;
        private int[][] coef;
        /// <summary>
        /// Total of all coefficients and the divisor for each share, so it must be nonzero.
        /// </summary>
        private int sum;

        private PdfErrorDiffusionDitheringFilter()
        {
            this.threshold = 128;
        }

        protected PdfErrorDiffusionDitheringFilter(int[][] coefficients)
            : this()
        {
            this.coef = coefficients;
            this.sum = 0;

            for (int i = 0; i < coefficients.Length; i++)
            {
                for (int j = 0; j < coefficients[i].Length; j++)
                {
                    this.sum += coefficients[i][j];
                }
            }
        }

        internal override void DoFilter(PdfByteRenderingSurface source, PdfBlackWhiteRenderingSurface destination)
        {
            int x, y, err;
            byte s, v1;
            int c;
            // Packed bytes per output row, rounded up: width 10 gives 2.
            int stride = (destination.Width + 7) / 8;

            for (y = 0; y < source.Height; y++)
            {
                x = 0;
                while (x < source.Width)
                {
                    s = source.Bitmap[y * source.Width + x];

                    if (s >= this.threshold)
                    {
                        v1 = 1; //white
                        // White leaves a negative error that darkens neighbours; black passes its
                        // whole value on.
                        err = s - 255;
                    }
                    else
                    {
                        v1 = 0; //black;
                        err = s;
                    }

					// Runs before the next pixel, so later pixels are tested with error already
					// added.
					apply7(err, source.Bitmap, x, y, source.Width, source.Height);

                    if (v1 == 1)
                    {
                        c = destination.Bitmap[y * stride + x / 8];
                        // Most significant bit first: x = 0 sets 0x80, x = 9 sets 0x40 of byte 1.
                        // Black leaves the bit as it was.
                        c = c | (v1 << (7 - (x % 8)));
                        destination.Bitmap[y * stride + x / 8] = (byte)c;
                    }

                    x += 1;
                }
            }
        }

        /// <summary>
        /// Shares truncate toward zero, so small errors vanish: err 10, coefficient 1, sum 16 adds
        /// 0. Each result is clamped to 0..255, and shares past the right edge are dropped.
        /// </summary>
        internal void apply7(int err, byte[] distr, int x, int y, int w, int h)
        {
            int f;
            int[] coef = this.coef[0];
            int i = 1;
            for (int j = 0, l = coef.Length; j < l; ++j)
            {
                if (x + i >= w)
                {
                    break;
                }

                f = distr[y * w + x + i] + err * coef[j] / this.sum;
				f = f < 0 ? 0 : f > 255 ? 255 : f;
				distr[y * w + x + i] = (byte)f;
				i += 1;
            }

            for (int k = 1; k < this.coef.Length; ++k)
            {
                if (y + k >= h)
                {
                    break;
                }

				y += 1;
				coef = this.coef[k];
				
				int cfl = coef.Length;
				// Centres the row on x: three entries cover x − 1..x + 1, five cover x − 2..x + 2,
				// two cover x − 1 and x. Columns left of 0 are skipped but still advance si.
				int si = -(cfl >> 1);
				
	            for (int j = 0, l = cfl; j < l; ++j)
	            {
					if (x + si >= w)
					{
						break;
					}

					if (x + si >= 0)
					{
		                f = distr[y * w + x + si] + err * coef[j] / this.sum;
						f = f < 0 ? 0 : f > 255 ? 255 : f;
						distr[y * w + x + si] = (byte)f;
					}
	                si += 1;
	            }
            }
        }

        /// <summary>
        /// Same steps as the flat overload, addressing each destination row by y.
        /// </summary>
        internal override void DoFilter(PdfGray8StripRenderingSurface source, PdfBlackWhiteStripRenderingSurface destination)
        {
            int x, y, err;
            byte s, v1;
            int c;
            int stride = (destination.Width + 7) / 8;
			byte[][] srcBitmap = source.Bitmap;
			byte[][] destBitmap = destination.Bitmap;

			for (y = 0; y < source.Height; y++)
            {
                x = 0;
                while (x < source.Width)
                {
                    s = srcBitmap[y][x];

                    if (s >= this.threshold)
                    {
                        v1 = 1; //white
                        err = s - 255;
                    }
                    else
                    {
                        v1 = 0; //black;
                        err = s;
                    }

					apply7(err, srcBitmap, x, y, source.Width, source.Height);

                    if (v1 == 1)
                    {
						c = destBitmap[y][x / 8];
                        c = c | (v1 << (7 - (x % 8)));
						destBitmap[y][x / 8] = (byte)c;
                    }

                    x += 1;
                }
            }
        }

		/// <summary>
		/// Row-array twin of the flat apply7, fetching each row once.
		/// </summary>
		internal void apply7(int err, byte[][] distr, int x, int y, int w, int h)
		{
            int f;
            int[] coef = this.coef[0];
            int i = 1;
			byte[] row = distr[y];

            for (int j = 0, l = coef.Length; j < l; ++j)
            {
                if (x + i >= w)
                {
                    break;
                }

                f = row[x + i] + err * coef[j] / this.sum;
				f = f < 0 ? 0 : f > 255 ? 255 : f;
           	    row[x + i] = (byte)f;
				i += 1;
            }

            for (int k = 1; k < this.coef.Length; ++k)
            {
                if (y + k >= h)
                {
                    break;
                }

				y += 1;
				coef = this.coef[k];
				row = distr[y];

				int cfl = coef.Length;
				int si = -(cfl >> 1);

	            for (int j = 0, l = cfl; j < l; ++j)
	            {
					if (x + si >= w)
					{
						break;
					}

					if (x + si >= 0)
					{
		                f = row[x + si] + err * coef[j] / this.sum;
						f = f < 0 ? 0 : f > 255 ? 255 : f;
		                row[x + si] = (byte)f;
					}
	                si += 1;
				}
			}
		}
	}
}
