/*
 * Turns a 1-bit, single-component image into a stencil mask. The caller's image is relabelled as
 * gray and flagged as an image mask, and its stream is returned as the mask object. The protected
 * constructor lets subclasses set maskObject themselves.
 */
namespace MivaFen.Graphics
{
	using System;
	using Core;
	using Core.Cos;
	public class PdfStencilMask : PdfImageMask
	{
		protected PdfCosStream maskObject;
		protected PdfStencilMask()
		{ }
		public PdfStencilMask(PdfImage sourceImage)
		{
			if (sourceImage == null)
			{
				throw new ArgumentNullException("Source image cannot be null.");
			}
			if (sourceImage.ColorSpace == null)
			{
				throw new ArgumentNullException("Source image colorspace cannot be null.");
			}
			// The product is 1 only for one component at one bit per component.
			if (sourceImage.BitsPerComponent * sourceImage.ColorSpace.ColorComponentCount != 1)
			{
				throw new ArgumentOutOfRangeException("image", "Stencil masks can be created only from 1bpp images.");
			}
			sourceImage.ColorSpace = new PdfGrayColorSpace();
			// The flag is written into the source image's stream.
			sourceImage.ImageStream[PdfNames.ImageMask] = new PdfCosBoolean(true);
			maskObject = sourceImage.ImageStream;
		}
		internal override PdfCosObject GetMaskObject()
		{
			return maskObject;
		}
	}
}
