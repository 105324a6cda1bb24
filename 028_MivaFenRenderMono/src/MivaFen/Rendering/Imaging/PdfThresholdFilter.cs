/*
 * Binarizes an 8-bit grey image with one fixed threshold. A pixel at or above it sets its bit in
 * the packed 1-bit target, most significant bit first; a darker pixel leaves the bit as it was, so
 * the target must start zeroed.
 */
using MivaFen.Rendering.RenderingSurfaces;

namespace MivaFen.Rendering.Imaging
{
	public class PdfThresholdFilter : PdfBinarizationFilter
	{
		private byte _threshold;
		#region constructs
		public PdfThresholdFilter(byte threshold)
		{
			_threshold = threshold;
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
			j = 0;
			while (j < source.Height)
			{
				for (i = 0; i < source.Width; i++)
				{

					index = (j * source.Width + i) * sourceBytesPerPixel;
					pixel = source.Bitmap[index];
					// A threshold of 0 sets every bit; with 200, a pixel of 199 leaves its bit
					// clear and a pixel of 200 sets it.
					bit = (byte)((pixel >= _threshold) ? 1 : 0);
					if (bit == 1)
					{
						// Flat target rows are (Width + 7) / 8 bytes wide: with width 10, pixel 9
						// of row 2 writes byte 2*2 + 1 = 5 with mask 0x40.
						index = j * targetBytesPerLine + i / 8;
						temp = target.Bitmap[index];
						temp = (byte)(temp|(bit << (7 - (i % 8))));
						target.Bitmap[index] = temp;
					}
				}
				j++;
			}
		}

		internal override void ApplyToStripRenderingSurface(PdfGray8StripRenderingSurface source, PdfBlackWhiteStripRenderingSurface target)
		{
			int targetBytesPerLine = (target.Width + 7) / 8;
            int i, j;
			byte temp, pixel, bit;

            byte[][] sourceSurfaceStrip = source.Bitmap;
            byte[][] targetSurfaceStrip = target.Bitmap;

			for (j = 0; j < source.Height; j++)
			{
				i = 0;
				while (i < source.Width)
				{
					pixel = sourceSurfaceStrip[j][i];
					bit = (byte)((pixel >= _threshold) ? 1 : 0);
					if (bit == 1)
					{
						temp = targetSurfaceStrip[j][i / 8];
						temp = (byte)(temp|(bit << (7 - (i % 8))));
						targetSurfaceStrip[j][i / 8] = temp;
					}
					i++;
				}
			}
		}

		#endregion
	}
}
