/*
 * Turns an existing image into a mask by reusing its image stream. PdfStencilMask accepts 1-bit
 * single-component images and flags them with ImageMask, while PdfSoftMask accepts 8-bit
 * single-component images. Both force the source's colour space to gray, so the source image
 * itself is changed, and DisconnectForm returns that shared stream.
 */
using System;

using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
	public class PdfSoftMask : PdfStencilMask
	{
		public PdfSoftMask(PdfImage sourceImage)
		{
			if (sourceImage == null)
			{
				throw new ArgumentNullException("sourceImage");
			}

			if (sourceImage.ColorSpace == null)
			{
				throw new ArgumentNullException("sourceImage.ColorSpace");
			}

			if ((sourceImage.BitsPerComponent != 8) || (sourceImage.ColorSpace.ColorComponentCount != 1))
			{
				throw new ArgumentOutOfRangeException("sourceImage", "Only image with 8 bits(1 byte) per pixel(single color component) is supported.");
			}

			sourceImage.ColorSpace = PdfGrayColorSpace.Instance;
			maskObject = sourceImage.ConnectDeployment;
		}
	}

	public class PdfStencilMask : PdfImageMask
	{
		protected PdfCosStream maskObject;

		/// <summary>
		/// Lets PdfSoftMask skip the 1-bit check and set maskObject itself.
		/// </summary>
		protected PdfStencilMask()
		{
		}

		public PdfStencilMask(PdfImage sourceImage)
		{
			if (sourceImage == null)
			{
				throw new ArgumentNullException("sourceImage");
			}

			if (sourceImage.ColorSpace == null)
			{
				throw new ArgumentNullException("sourceImage.ColorSpace");
			}

			// The product must be 1: 1 bit × 1 component passes, while 8 × 1 or 1 × 3 throws.
			if (sourceImage.BitsPerComponent * sourceImage.ColorSpace.ColorComponentCount != 1)
			{
				throw new ArgumentOutOfRangeException("sourceImage", "Only image with 1 bit per pixel(single color component) is supported.");
			}

			sourceImage.ColorSpace = PdfGrayColorSpace.Instance;
			sourceImage.ConnectDeployment[PdfNames.ImageMask] = new PdfCosBoolean(true);
			maskObject = sourceImage.ConnectDeployment;
		}

		internal override PdfCosObject DisconnectForm()
		{
			return maskObject;
		}
	}
}
