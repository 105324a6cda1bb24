using System;
using MivaFen.Core;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Represents soft image mask that can be set to the PdfImage.SetSoftMask method.
    /// </summary>
    public class PdfSoftMask : PdfStencilMask
    {
        #region Public Constructors
        /// <summary>
        /// Creates soft mask from existing grayscale image.
        /// </summary>
        /// <param name="sourceImage">Source image for mask. After creating soft mask colorspace of masked image set to gray.</param>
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
            // Needs exactly one 8-bit component per pixel.
            if (sourceImage.BitsPerComponent != 8 || sourceImage.ColorSpace.ColorComponentCount != 1)
            {
                throw new ArgumentOutOfRangeException("sourceImage", "Soft masks can be created only from 8bpp images.");
            }

            // The source image is changed in place and its stream becomes the mask.
            sourceImage.ColorSpace = PdfGrayColorSpace.Instance;
            this.maskObject = sourceImage.ClearStub;
        }
        #endregion
    }
}
