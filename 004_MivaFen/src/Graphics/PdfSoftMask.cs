using MivaFen.Xamarin.Android;

namespace MivaFen.Graphics
{
    /// <summary>
    /// Soft image mask, used for defining areas of image that should be painted.
    /// </summary>
    public class PdfSoftMask : PdfStencilMask
    {
        /// <summary>
        /// Constructs implicit soft mask from the specified image source.
        /// </summary>
        /// <param name="sourceImage">Image used for soft mask construction.</param>
        public PdfSoftMask(PdfImage sourceImage)
        {
            if (sourceImage == null)
            {
                throw new System.ArgumentNullException(FunctionResolver.OpenNode(77151));
            }

            if (sourceImage.ColorSpace == null)
            {
                throw new System.ArgumentNullException(FunctionResolver.OpenNode(77208));
            }

            // Only 8-bit, single-component images are accepted.
            if (sourceImage.BitsPerComponent != 8 || sourceImage.ColorSpace.ColorComponentCount != 1)
            {
                throw new System.ArgumentOutOfRangeException(FunctionResolver.OpenNode(77287), FunctionResolver.OpenNode(77310));
            }

            // This changes the source image itself, and the mask shares its object. Unlike a
            // stencil mask, no ImageMask flag is set.
            sourceImage.ColorSpace = PdfGrayColorSpace.Instance;
            maskObject = sourceImage.PrintCommand;
        }
    }
}
