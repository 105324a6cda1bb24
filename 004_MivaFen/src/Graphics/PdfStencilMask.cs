using MivaFen.Core;
using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Stencil image mask, used for defining areas of image that should be painted.
    /// </summary>
    public class PdfStencilMask : PdfImageMask
    {
        /// <summary>
        /// Cos stream that holds the mask image.
        /// </summary>
        protected Core.Cos.PdfCosStream maskObject;

        /// <summary> 
        /// Constructor for derive types        
        /// </summary> 
		protected PdfStencilMask() { }

        /// <summary>
        /// Constructs implicit stencil mask from the specified image source. Bits per pixel and color space components must multiply to unit.
        /// </summary>
        /// <param name="sourceImage">Image used for stencil mask construction.</param>
        public PdfStencilMask(PdfImage sourceImage)
        {
            // Both the image and its color space must be present before the bit-depth check can
            // run.
            if (sourceImage == null)
            {
                throw new System.ArgumentNullException(FunctionResolver.OpenNode(77151));
            }

            if (sourceImage.ColorSpace == null)
            {
                throw new System.ArgumentNullException(FunctionResolver.OpenNode(77208));
            }

            // The product must be exactly 1, so only 1-bit, single-component images pass.
            if (sourceImage.BitsPerComponent * sourceImage.ColorSpace.ColorComponentCount != 1)
            {
                throw new System.ArgumentOutOfRangeException(FunctionResolver.OpenNode(74136), FunctionResolver.OpenNode(77407));
            }

            // The source image's own object is changed and then shared as the mask, not copied.
            sourceImage.ColorSpace = PdfGrayColorSpace.Instance;
            sourceImage.PrintCommand[PdfNames.ImageMask] = new Core.Cos.PdfCosBoolean(true);
            maskObject = sourceImage.PrintCommand;
        }

        /// <summary>
        /// Gets the Cos object representing instance.
        /// </summary>
        /// <returns>Cos object that represents image.</returns>
        internal override Core.Cos.PdfCosObject NavigateMenuItem()
        {
            return maskObject;
        }
    }
}
