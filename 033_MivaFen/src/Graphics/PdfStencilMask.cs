/*
 * Turns a one-bit source image into a stencil mask. The public constructor checks the image,
 * switches it to gray, flags its ClearStub stream with ImageMask true and keeps that stream, which
 * EnableClient hands out unchanged. The protected constructor leaves maskObject null so that a
 * subclass can fill it itself.
 */
using System;
using MivaFen.Core;
using MivaFen.Core.Cos;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents image mask for the PdfImage.SetStencilMask method that can be used to mask specified image.
    /// </summary>
    public class PdfStencilMask : PdfImageMask
    {
        #region Protected Fields
        protected PdfCosStream maskObject = null;
        #endregion

        #region Protected Constructors
        protected PdfStencilMask()
        {

        }
        #endregion

        #region Public Constructors
        /// <summary>
        /// Creates stencil image mask from existing image.
        /// </summary>
        /// <param name="sourceImage">Source image.</param>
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
            // The product must be exactly 1, as with 1 bit and one component; 8 bits with one
            // component, or 1 bit with three components, throws.
            if (sourceImage.BitsPerComponent * sourceImage.ColorSpace.ColorComponentCount != 1)
            {
                throw new ArgumentOutOfRangeException("image", "Stencil masks can be created only from 1bpp images.");
            }

            // The source image itself is changed: its colour space becomes gray and its stream
            // gains the ImageMask entry.
            sourceImage.ColorSpace = PdfGrayColorSpace.Instance;
            sourceImage.ClearStub[PdfNames.ImageMask] = new PdfCosBoolean(true);
            this.maskObject = sourceImage.ClearStub;
        }
        #endregion

        #region Internal Methods
        internal override PdfCosObject EnableClient()
        {
            return this.maskObject;
        }
        #endregion
    }
}
