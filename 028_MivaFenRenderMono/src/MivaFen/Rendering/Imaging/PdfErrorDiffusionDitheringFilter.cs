/*
 * Binarizes an 8-bit grey image by error diffusion. Each pixel at or above the threshold of 128
 * sets its bit in a packed 1-bit target. The difference between the pixel and the level it was
 * rounded to (255 or 0) is added to pixels not yet visited in the same source, so the source is
 * changed in place. A subclass's coefficient table drives the spread: row 0 goes to pixels right
 * of the current one, and row k to row j+k centred on the current column. Each share is
 * error*weight divided by the sum of all weights. The flat and strip paths repeat the same steps
 * over one array or over per-row arrays.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Imaging
{
	public class PdfErrorDiffusionDitheringFilter : PdfBinarizationFilter
	{
		private byte _threshold;
		private int[][] _coefficients;
		/// <summary>
		/// Sum of all weights and the divisor for every share; it must be nonzero, since ApplyError
		/// divides by it.
		/// </summary>
		private int _coefficientMax;
		#region constructs
		private PdfErrorDiffusionDitheringFilter()
		{
			_threshold = 128;
		}

		protected PdfErrorDiffusionDitheringFilter(int[][] coefficients)
			: this()
		{
			_coefficients = coefficients;
			_coefficientMax = 0;

			for (int i = 0; i < coefficients.Length; i++)
			{
				for (int j = 0; j < coefficients[i].Length; j++)
				{
					_coefficientMax += coefficients[i][j];
				}
			}
		}
		#endregion

		#region overrides
		internal override void ApplyToRenderingSurface(PdfByteRenderingSurface source, PdfBlackWhiteRenderingSurface target)
		{
			int i, j, index, value, error;
			byte temp = 0;
			byte pixel = 0;
			byte bit = 0;
			int sourceBytesPerPixel = 1;
			// Target rows pack 8 pixels per byte, rounded up, so a width of 10 needs 2 bytes.
			int targetBytesPerLine = (target.Width + 7) / 8;
			for (j = 0; j < source.Height; j++)
			{
				for (i = 0; i < source.Width; i++)
				{
					index = (j * source.Width + i) * sourceBytesPerPixel;
					pixel = source.Bitmap[index];
					// Light pixels become 1 with a negative error; dark pixels become 0 with a
					// positive error equal to their value.
					if (pixel >= _threshold)
					{
						bit = 1;
						error = pixel - 255;
					}
					else
					{
						bit = 0;
						error = pixel;
					}

					// The error is spread before the next pixel is read, because that pixel's
					// value must already include its share.
					ApplyError(error, source.Bitmap, i, j, source.Width, source.Height);

					// Bits are only set, never cleared, so the target must start with all bits
					// zero. The most significant bit is the leftmost pixel: pixel 10 sets 0x20 in
					// byte 1.
					if (bit == 1)
					{
						index = j * targetBytesPerLine + i / 8;
						temp = target.Bitmap[index];
						temp = (byte)(temp|(bit << (7 - (i % 8))));
						target.Bitmap[index] = temp;
					}

				}
			}
		}

		/// <summary>
		/// index is the current column and stride the row width in pixels. Each share truncates
		/// toward zero, so a little error can be lost: Floyd-Steinberg with error -55 gives -24 to
		/// the right and -10, -17 and -3 below, a total of -54. Results are clamped to 0..255.
		/// </summary>
		internal void ApplyError(int error, byte[] surface, int index, int j, int stride, int height)
		{
			int[] row = _coefficients[0];
            int rowIndex = 1;
			int value;
			for (int p = 0, q = row.Length; p < q; p++)
			{
                // Past the right edge every further weight in this row would also fall outside, so
                // the loop stops.
                if (index + rowIndex >= stride) break;

                value = surface[j * stride + index + rowIndex] + ((error * row[p]) / _coefficientMax);
				value = (value < 0) ? 0 : ((value > 255) ? 255 : value);
                surface[j * stride + index + rowIndex] = (byte)value;
                rowIndex++;
			}

			for (int k = 1; k < _coefficients.Length; k++)
			{
                if (j + k >= height) break;
                // j is advanced so that it names the row being written, while k only checks
                // against the height.
                j++;
                row = _coefficients[k];
				int rowOffset = 0;
				int rowLength = row.Length;
				// Centres the row on the current column: a length of 3 starts at -1 and a length
				// of 5 at -2. Columns left of 0 are skipped but still advance rowCount.
				int rowCount = -(rowLength >> 1);

				for (; rowOffset < rowLength; rowOffset++)
				{
                    if (index + rowCount >= stride) break;
                    if (index + rowCount >= 0)
                    {
                        value = surface[j * stride + index + rowCount] + ((error * row[rowOffset]) / _coefficientMax);
                        value = (value < 0) ? 0 : ((value > 255) ? 255 : value);
                        surface[j * stride + index + rowCount] = (byte)value;
                    }

                    rowCount++;
				}
			}
		}

		internal override void ApplyToStripRenderingSurface(PdfGray8StripRenderingSurface source, PdfBlackWhiteStripRenderingSurface target)
		{
			int targetBytesPerLine = (target.Width + 7) / 8;

            byte[][] sourceSurfaceStrip = source.Bitmap;
            byte[][] targetSurfaceStrip = target.Bitmap;

			int i, j, index, value, error;
			byte temp, pixel, bit;
			j = 0;
			while (j < source.Height)
			{
				i = 0;
				while (i < source.Width)
				{
					pixel = sourceSurfaceStrip[j][i];
					if (pixel >= _threshold)
					{
						bit = 1;
						error = pixel - 255;
					}
					else
					{
						bit = 0;
						error = pixel;
					}

					// Same diffusion as the flat path, over the per-row strip arrays.
					ApplyError(error, sourceSurfaceStrip, i, j, source.Width, source.Height);

					if (bit == 1)
					{
						temp = targetSurfaceStrip[j][i / 8];
						temp = (byte)(temp|(bit << (7 - (i % 8))));
						targetSurfaceStrip[j][i / 8] = temp;
					}
					i++;
				}
				j++;
			}
		}

		internal void ApplyError(int error, byte[][] surface, int index, int j, int stride, int height)
		{
            int[] row = _coefficients[0];
            int rowIndex = 1;
			int value;
			for (int p = 0, q = row.Length; p < q; p++)
			{
                if (index + rowIndex >= stride) break;

                value = surface[j][index + rowIndex] + ((error * row[p]) / _coefficientMax);
				value = (value < 0) ? 0 : ((value > 255) ? 255 : value);
				surface[j][index + rowIndex] = (byte)value;
                rowIndex++;
			}

			for (int k = 1; k < _coefficients.Length; k++)
			{
                if (j + k >= height) break;
                j++;
                row = _coefficients[k];
				int rowOffset = 0;
				int rowLength = row.Length;
				int rowCount = -(rowLength >> 1);

				for (; rowOffset < rowLength; rowOffset++)
				{
                    if (index + rowCount >= stride) break;
                    if (index + rowCount >= 0)
                    {
                        value = surface[j][index + rowCount] + ((error * row[rowOffset]) / _coefficientMax);
                        value = (value < 0) ? 0 : ((value > 255) ? 255 : value);
                        surface[j][index + rowCount] = (byte)value;
                    }

                    rowCount++;
				}
			}
		}
		#endregion
	}
}
