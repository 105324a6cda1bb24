/*
 * Turns an 8-bit, single-component image into a soft mask by relabelling it as gray and using its
 * stream as the mask. The caller's image itself is changed. No ImageMask flag is set, unlike a
 * stencil mask.
 */
namespace MivaFen.Graphics
{
	using System;
	public class PdfSoftMask : PdfStencilMask
	{
		public PdfSoftMask(PdfImage sourceImage)
		{
			if (sourceImage == null)
			{
				throw new ArgumentNullException("Source image cannot be null.");
			}
			if (sourceImage.ColorSpace == null)
			{
				throw new ArgumentNullException("Source image colorspace cannot be null.");
			}
			if (sourceImage.BitsPerComponent != 8 || sourceImage.ColorSpace.ColorComponentCount != 1)
			{
				throw new ArgumentOutOfRangeException("sourceImage", "Soft masks can be created only from 8bpp images.");
			}
			sourceImage.ColorSpace = new PdfGrayColorSpace();
			maskObject = sourceImage.ImageStream;
		}
	}
}
