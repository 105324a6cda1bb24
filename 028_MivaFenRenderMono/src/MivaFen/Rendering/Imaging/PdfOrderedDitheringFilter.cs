/*
 * Binarizes an 8-bit grey image by comparing each pixel with an entry of a threshold matrix tiled
 * across the image, at row j modulo the matrix height and column i modulo its width. The packed
 * target bit is set when the pixel is at or above that entry. No error is carried between pixels,
 * so the source is left untouched. The public constructor uses a 4×4 matrix, and the internal one
 * accepts a matrix of any shape.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Imaging
{
	public class PdfOrderedDitheringFilter : PdfBinarizationFilter
	{
		protected byte[,] matrix;
		private int _lengthY;
		private int _lengthX;
		#region constructs
		public PdfOrderedDitheringFilter()
		{
            matrix = new byte[, ]{	{  15, 143, 47, 175 },
											{ 207,  79, 239, 111 },
											{  63, 191, 31, 159 },
											{ 255, 127, 223, 95 }};

			_lengthY = 4;
			_lengthX = 4;
		}

		internal PdfOrderedDitheringFilter(byte[,] threshold)
		{
			matrix = threshold;
			// Dimensions are read from the array itself, so a matrix of any shape tiles correctly.
			_lengthY = threshold.GetLength(0);
			_lengthX = threshold.GetLength(1);
		}
		#endregion

		#region overrides
		internal override void ApplyToRenderingSurface(PdfByteRenderingSurface source, PdfBlackWhiteRenderingSurface target)
		{
			int i, j, index;
			byte temp = 0;
			byte pixel = 0;
			byte bit = 0;
			int sourceBytesPerPixel = 1;
			int targetBytesPerLine = (target.Width + 7) / 8;
			for (j = 0; j < source.Height; j++)
			{
				for (i = 0; i < source.Width; i++)
				{

					index = (j * source.Width + i) * sourceBytesPerPixel;
					pixel = source.Bitmap[index];
					// Pixel (i = 5, j = 6) is compared with matrix[2, 1]. Bits are only set, so
					// the target must start zeroed; bit 7 of each byte holds the leftmost of its 8
					// pixels.
					bit = (byte)((pixel >= matrix[j % _lengthY, i % _lengthX]) ? 1 : 0);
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

		internal override void ApplyToStripRenderingSurface(PdfGray8StripRenderingSurface source, PdfBlackWhiteStripRenderingSurface target)
		{
			int targetBytesPerLine = (target.Width + 7) / 8;
			int i, j;
			byte temp, pixel , bit;
            byte[][] sourceSurfaceStrip = source.Bitmap;
            byte[][] targetSurfaceStrip = target.Bitmap;

			j = 0;
			while (j < source.Height)
			{
				i = 0;
				while (i < source.Width)
				{
					#region thresholding
					pixel = sourceSurfaceStrip[j][i];
					// Same tiled comparison as the flat path, indexing the per-row arrays
					// directly.
					bit = (byte)((pixel >= matrix[j % _lengthY, i % _lengthX]) ? 1 : 0);
					#endregion

					#region pack 8 pixels into byte
					if (bit == 1)
					{
						temp = targetSurfaceStrip[j][i / 8];
						temp = (byte)(temp|(bit << (7 - (i % 8))));
						targetSurfaceStrip[j][i / 8] = temp;
					}
					#endregion
					i++;
				}
				j++;
			}
		}
		#endregion
	}
}
